namespace RemitoDeZalretia.Importador
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    using RemitoDeZalretia.Datos.Conexiones;

    /// <summary>
    /// Clase que generea un componente grilla para ser visualizado por la interfaz
    /// </summary>
    public class GrillaImportadorSA
    {
        /// <summary>
        /// Selleciona todas las entradas
        /// </summary>
        /// <returns>Un componente grilla con todas las entradas</returns>
        public static GrillaImportador SelectAll()
        {
            try
            {
                using (var cn = new SqlConnection(Config.ConnectionStringSintia))

                using (var cmd = new SqlCommand())
                {
                    cn.Open();
                    cmd.Connection = cn;
                    cmd.CommandType = CommandType.Text;
                    // Columns come back in table order. The list form reads the importer ID from
                    // column 0, so ID must stay the first column.
                    cmd.CommandText = "SELECT * FROM Importadores_Remito";
                    cmd.CommandTimeout = 90;
                    var grilla = new GrillaImportador();

                    var da = new SqlDataAdapter(cmd);

                    var dts = new DataTable();

                    da.Fill(dts);

                    grilla.Datos = dts;
                    return grilla;
                }
            }
            catch (Exception)
            {
                // Any failure while opening, querying or filling reaches the caller.
                throw;
            }
        }
    }
}
