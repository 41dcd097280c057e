namespace RemitoDeZalretia.Datos
{
    /// <summary>
    /// Holds the table read for the carrier grid; the same holder as the importer grid's.
    /// </summary>
    public class GrillaTransportista : RemitoDeZalretia.Importador.GrillaImportador
    {
    }
}
