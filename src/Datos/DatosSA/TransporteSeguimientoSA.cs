namespace RemitoDeZalretia.Datos.DatosSA
{
    using System;
    using System.Data.SqlClient;

    using RemitoDeZalretia.Datos.Conexiones;

    public class TransporteSeguimientoSA
    {
        /// <summary>
        /// Reads one carrier by ID. Returns null when no row matches; errors reach the caller.
        /// </summary>
        public static TransporteSeguimiento selectById(int id)
        {
            using (var cn = new SqlConnection(Config.ConnectionStringSintia))

            using (var cmd = new SqlCommand("SELECT Nombre FROM Transportistas_Remito WHERE ID = @id", cn))
            {
                cn.Open();
                cmd.CommandTimeout = 90;
                cmd.Parameters.AddWithValue("@id", id);

                using (var rdr = cmd.ExecuteReader())
                {
                    if (!rdr.Read())
                    {
                        return null;
                    }

                    var transporte = new TransporteSeguimiento();
                    // A NULL name is skipped, so the property keeps its "" default.
                    if (!Convert.IsDBNull(rdr["Nombre"])) { transporte.Nombre = rdr["Nombre"].ToString(); }

                    return transporte;
                }
            }
        }
    }
}
