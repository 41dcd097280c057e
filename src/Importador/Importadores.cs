/*
 * Holds one importer's fields. ImportadoresSA.selectById fills them, and Importador reads them to
 * set report parameters. Every backing field starts as an empty string, and selectById skips NULL
 * columns, so a NULL column reads back as an empty string.
 */
namespace RemitoDeZalretia.Importador
{
    public class Importadores
    {
        /// <summary>
        /// Filled from the nombre column by selectById and sent to the report as SEÑORES.
        /// </summary>
        private string _señores = "";
        private string _iva = "";
        private string _domicilio = "";
        private string _cuit = "";
        private string _telefono = "";

        public string Señores
        {
            get
            {
                return _señores;
            }
            set
            {
                _señores = value;
            }
        }

        public string Iva
        {
            get
            {
                return _iva;
            }
            set
            {
                _iva = value;
            }
        }

        public string Domicilio
        {
            get
            {
                return _domicilio;
            }
            set
            {
                _domicilio = value;
            }
        }

        public string Cuit
        {
            get
            {
                return _cuit;
            }
            set
            {
                _cuit = value;
            }
        }

        public string Telefono
        {
            get
            {
                return _telefono;
            }
            set
            {
                _telefono = value;
            }
        }
    }
}
