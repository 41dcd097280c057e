namespace RemitoDeZalretia.Empresa
{
    using System.Data;
    using System.Data.SqlClient;

    using RemitoDeZalretia.Datos.Conexiones;

    /// <summary>
    /// Adds, updates and deletes carriers through stored procedures. Each call opens and closes
    /// its own connection, and errors reach the caller, which shows them.
    /// </summary>
    public class AMBtransportista
    {
        public void altaTransportista(string nombre, string cuit)
        {
            ejecutar("AltaTransportistas_Remito", new SqlParameter("@nombre", nombre), new SqlParameter("@cuit", cuit));
        }

        /// <summary>
        /// ID names the carrier to update: the one kept in Transportistas.transportista.
        /// </summary>
        public void modificarTransportista(int ID, string nombre, string cuit)
        {
            ejecutar("Update_Transportistas", new SqlParameter("@ID", ID), new SqlParameter("@nombre", nombre), new SqlParameter("@cuit", cuit));
        }

        public void bajaTransportista(int ID)
        {
            ejecutar("BajaTransportista", new SqlParameter("@ID", ID));
        }

        private void ejecutar(string procedimiento, params SqlParameter[] parametros)
        {
            using (var conexion = new SqlConnection(Config.ConnectionStringSintia))

            using (var sql = new SqlCommand(procedimiento, conexion))
            {
                conexion.Open();
                sql.CommandType = CommandType.StoredProcedure;
                sql.CommandTimeout = 90;
                sql.Parameters.AddRange(parametros);

                sql.ExecuteNonQuery();
            }
        }
    }
}
