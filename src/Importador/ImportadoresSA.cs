/*
 * Loads a single importer from Importadores_Remito by ID with a parameterized text query and
 * copies its columns into an Importadores object.
 */
namespace RemitoDeZalretia.Importador
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    using RemitoDeZalretia.Datos.Conexiones;

    public class ImportadoresSA
    {
        /// <summary>
        /// Reads one importer by ID and uses only the first row. Returns null when no row matches;
        /// errors reach the caller.
        /// </summary>
        public static Importadores selectById(int id)
        {
            // Declared outside the try so the finally block can close it on every path. It is
            // still null if opening or executing throws.
            SqlDataReader rdr = null;

            try
            {
                using (var cn = new SqlConnection(Config.ConnectionStringSintia))

                using (var cmd = new SqlCommand())
                {
                    cn.Open();
                    cmd.Connection = cn;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "Select * From Importadores_Remito WHERE ID = @id";
                    cmd.CommandTimeout = 90;
                    // The ID is bound as a parameter rather than concatenated into the query text.
                    cmd.Parameters.AddWithValue("@Id", id);
                    rdr = cmd.ExecuteReader();

                    // Only the first row is read; any further rows with the same ID are ignored.
                    if (rdr.Read())
                    {
                        var imp = new Importadores();
                        // Each column is copied only when not NULL, so a NULL leaves the property
                        // at its empty-string default. A column name missing from the result
                        // throws, and the exception goes to the caller.
                        if (!Convert.IsDBNull(rdr["domicilio"])) { imp.Domicilio = rdr["domicilio"].ToString(); }

                        if (!Convert.IsDBNull(rdr["CUIT"])) { imp.Cuit = rdr["CUIT"].ToString(); }

                        if (!Convert.IsDBNull(rdr["nombre"])) { imp.Señores = rdr["nombre"].ToString(); }

                        if (!Convert.IsDBNull(rdr["iva"])) { imp.Iva = rdr["iva"].ToString(); }

                        if (!Convert.IsDBNull(rdr["Telefono"])) { imp.Telefono = rdr["Telefono"].ToString(); }

                        return imp;
                    }

                    // No row for the ID gives null, not an empty object.
                    return null;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Closes the reader after the using blocks have already disposed the command and
                // connection.
                if (rdr != null)
                {
                    rdr.Close();
                }
            }
        }
    }
}
