namespace RemitoDeZalretia.Datos.DatosSA
{
    using System.Data;
    using System.Data.SqlClient;

    using RemitoDeZalretia.Datos.Conexiones;

    /// <summary>
    /// Reads the carrier list for the grid.
    /// </summary>
    public class GrillaTransportistaSA
    {
        /// <summary>
        /// Every carrier, ID first, since the list form reads the ID from column 0. Any failure
        /// reaches the caller.
        /// </summary>
        public static GrillaTransportista SelectAll()
        {
            using (var cn = new SqlConnection(Config.ConnectionStringSintia))

            using (var cmd = new SqlCommand("SELECT * FROM Transportistas_Remito", cn))
            {
                cmd.CommandTimeout = 90;
                var grilla = new GrillaTransportista();
                grilla.Datos = new DataTable();
                new SqlDataAdapter(cmd).Fill(grilla.Datos);
                return grilla;
            }
        }
    }
}
