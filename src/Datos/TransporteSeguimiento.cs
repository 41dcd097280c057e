namespace RemitoDeZalretia.Datos
{
    /// <summary>
    /// One carrier's name as it goes into the report. It starts as an empty string, so a NULL
    /// column leaves "" rather than null.
    /// </summary>
    public class TransporteSeguimiento
    {
        private string _nombre = "";

        public string Nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                _nombre = value;
            }
        }
    }
}
