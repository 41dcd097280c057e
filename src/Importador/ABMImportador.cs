/*
 * Sends importer adds, edits and deletes to stored procedures over a connection built from
 * Config.ConnectionStringSintia. Each method creates a fresh connection and command in using
 * blocks, opens the connection, and marks the command as a stored procedure with a 90 second
 * timeout. It then adds named parameters and runs ExecuteNonQuery. Nothing is returned. The
 * AltaImportador, ModificarImportador and Importador forms call these methods and show their own
 * messages when one throws.
 */
namespace RemitoDeZalretia.Importador
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    using RemitoDeZalretia.Datos.Conexiones;

    /// <summary>
    /// Adds, updates and deletes importers through stored procedures. Each call opens and closes
    /// its own connection; errors reach the caller.
    /// </summary>
    class ABMImportador
    {
        /// <summary>
        /// Creates an importer from five strings. AltaImportador checks only that the name,
        /// address, CUIT and IVA are not empty, so the phone can arrive as an empty string.
        /// </summary>
        public void altaImportador(string nombre, string domicilio, string cuit, string telefono, string iva)
        {
            try
            {
                using (var conexion = new SqlConnection(Config.ConnectionStringSintia))

                using (var sql = new SqlCommand())

                {
                    // Leaving the using blocks disposes the command and the connection, even when
                    // ExecuteNonQuery throws, so no connection stays open after a failure.
                    conexion.Open();

                    //establezco el stored procedure como tipo de comando 
                    sql.CommandText = "AltaImportadores_Remito";
                    sql.Connection = conexion;
                    sql.CommandType = CommandType.StoredProcedure;
                    // Allows 90 seconds instead of the SqlCommand default of 30 before a timeout
                    // exception is raised.
                    sql.CommandTimeout = 90;
                    //asigno los parámetros
                    sql.Parameters.Add(new SqlParameter("@nombre", nombre));
                    sql.Parameters.Add(new SqlParameter("@domicilio", domicilio));
                    sql.Parameters.Add(new SqlParameter("@cuit", cuit));
                    sql.Parameters.Add(new SqlParameter("@telefono", telefono));
                    sql.Parameters.Add(new SqlParameter("@iva", iva));

                    // The affected row count is discarded, so a call that matches no row still
                    // completes without an exception.
                    sql.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                // A bare throw rethrows the same exception with its original stack trace, so this
                // catch changes nothing the caller sees.
                throw;
            }
        }

        /// <summary>
        /// ID tells the procedure which importer to change. The other five values are passed as in
        /// altaImportador.
        /// </summary>
        public void modificarImportador(int ID, string nombre, string domicilio, string cuit, string telefono, string iva)
        {
            try
            {
                using (var conexion = new SqlConnection(Config.ConnectionStringSintia))

                using (var sql = new SqlCommand())
                {
                    conexion.Open();

                    //establezco el stored procedure como tipo de comando 
                    sql.CommandText = "Update_Importadores";
                    sql.Connection = conexion;
                    sql.CommandType = CommandType.StoredProcedure;
                    sql.CommandTimeout = 90;

                    //asigno los parámetros
                    sql.Parameters.Add(new SqlParameter("@ID", ID));
                    sql.Parameters.Add(new SqlParameter("@nombre", nombre));
                    sql.Parameters.Add(new SqlParameter("@domicilio", domicilio));
                    sql.Parameters.Add(new SqlParameter("@cuit", cuit));
                    sql.Parameters.Add(new SqlParameter("@telefono", telefono));
                    sql.Parameters.Add(new SqlParameter("@iva", iva));

                    sql.ExecuteNonQuery();
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Only the ID is sent. Importador.baja reads it from column 0 of the grid's current row.
        /// </summary>
        public void bajaImportador(int ID)
        {
            try
            {
                using (var conexion = new SqlConnection(Config.ConnectionStringSintia))

                using (var sql = new SqlCommand())                
                {
                    conexion.Open();

                    //establezco el stored procedure como tipo de comando 
                    sql.CommandText = "BajaImportador";
                    sql.Connection = conexion;
                    sql.CommandType = CommandType.StoredProcedure;
                    sql.CommandTimeout = 90;

                    sql.Parameters.Add(new SqlParameter("@ID", ID));

                    sql.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
