namespace RemitoDeZalretia.Empresa
{
    /// <summary>
    /// The add dialog, sending new values for the carrier whose ID Transportistas.transportista
    /// holds.
    /// </summary>
    public class Modificacion : Alta
    {
        public Modificacion()
        {
            this.Name = "Modificacion";
            this.Text = "Modificar Transportista";
        }

        protected override string grabar(string nombre, string cuit)
        {
            ABM.modificarTransportista(Transportistas.transportista, nombre, cuit);
            return "El transportista ha sido modificado";
        }
    }
}
