/*
 * Carries the DataTable that GrillaImportadorSA.SelectAll fills, so Importador can bind it to its
 * grid.
 */
namespace RemitoDeZalretia.Importador
{
    using System.Data;

    public class GrillaImportador
    {
        private DataTable _datos;

        public DataTable Datos
        {
            get
            {
                return _datos;
            }
            set
            {
                _datos = value;
            }
        }
    }
}
