namespace RemitoDeZalretia.Datos.Conexiones
{
    using System.Configuration;

    /// <summary>
    /// Connection settings read from the program's config file.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// The "Sintia" connection string, read on every call.
        /// </summary>
        public static string ConnectionStringSintia
        {
            get
            {
                return ConfigurationManager.ConnectionStrings["Sintia"].ConnectionString;
            }
        }
    }
}
