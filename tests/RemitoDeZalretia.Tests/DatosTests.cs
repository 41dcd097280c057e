/*
 * Exercises the data classes and the carrier and importer windows against the database that the
 * connection setting names. Each test makes its own rows under a name with a random suffix, finds
 * the new row's ID through the grid query (column 0), and reads the row back by ID. Window tests
 * show the form, set its controls and call its handlers through VentanasTests, then read the
 * report from the text of the viewer's first control. Parallel runs are off because all tests
 * share one database, one test deletes every carrier, and the chosen carrier lives in the static
 * Transportistas.transportista.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using RemitoDeZalretia.Datos.DatosSA;
using RemitoDeZalretia.Empresa;
using RemitoDeZalretia.Importador;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RemitoDeZalretia.Tests
{
    /// <summary>
    /// Importers and carriers against the SQL Server that the connection setting names: the
    /// stand-in in stubs/SqlServer, started by the test command.
    /// </summary>
    public class DatosTests
    {
        static readonly string nl = Environment.NewLine;

        static string Unico(string prefijo)
        {
            // Ten upper-case hex digits from a new GUID make each name unique per run, e.g. "ALTA
            // " becomes "ALTA 3F2A9C01BE".
            return prefijo + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
        }

        /// <summary>
        /// The ID (column 0) of the row whose column holds the value, or null.
        /// </summary>
        static int? Id(DataTable tabla, string columna, string valor)
        {
            // FirstOrDefault over int? gives null when no row holds the value; Convert.ToInt32
            // accepts column 0 whether it arrives as int or long.
            return tabla.Rows.Cast<DataRow>().Where(f => (string)f[columna] == valor).Select(f => (int?)Convert.ToInt32(f[0])).FirstOrDefault();
        }

        static int? IdImportador(string nombre)
        {
            return Id(GrillaImportadorSA.SelectAll().Datos, "nombre", nombre);
        }

        static int? IdTransportista(string nombre)
        {
            return Id(GrillaTransportistaSA.SelectAll().Datos, "Nombre", nombre);
        }

        static void ElegirFila(DataGridView grilla, int id)
        {
            // Single throws unless exactly one row has the ID; setting CurrentCell makes that row
            // the one the window's handlers read.
            grilla.CurrentCell = grilla.Rows.Cast<DataGridViewRow>().Single(f => Convert.ToInt32(f.Cells[0].Value) == id).Cells[0];
        }

        [Fact]
        public void ElegirUnImportadorLoPoneEnElReporte()
        {
            string nombre = Unico("IMPORTADOR ");
            new ABMImportador().altaImportador(nombre, "SAN MARTIN 100", "20-1", "4444-5555", "RESPONSABLE INSCRIPTO");
            var reporte = VentanasTests.Reporte();
            var ventana = new Importador.Importador(reporte);
            ventana.Show();
            ElegirFila((DataGridView)VentanasTests.Campo(ventana, "DGV_Importador"), IdImportador(nombre).Value);

            VentanasTests.Invocar(ventana, "CargarReporte");

            var texto = reporte.Controls[0].Text;
            // Each expected line ends with a newline, so a longer value that merely starts with
            // the expected text does not match.
            Assert.Contains("SEÑORES: " + nombre + nl + "CUIT: 20-1" + nl + "Domicilio: SAN MARTIN 100" + nl + "IVA: RESPONSABLE INSCRIPTO" + nl + "Telefono: 4444-5555" + nl, texto);
        }

        [Fact]
        public void AltaImportadorGrabaSoloConLosCamposObligatorios()
        {
            string nombre = Unico("ALTA ");
            var alta = new AltaImportador();
            ((TextBox)VentanasTests.Campo(alta, "txt_señor")).Text = nombre;
            ((TextBox)VentanasTests.Campo(alta, "txt_iva")).Text = "MONOTRIBUTO";
            ((TextBox)VentanasTests.Campo(alta, "txt_cuit")).Text = "20-2";

            // The address is empty: nothing is saved, and no message is shown.
            VentanasTests.Invocar(alta, "alta");
            // The form checks the address itself, so nothing reaches the database.
            Assert.Null(IdImportador(nombre));

            // The phone is not required.
            new ABMImportador().altaImportador(nombre, "BELGRANO 5", "20-2", "", "MONOTRIBUTO");
            // Saved through ABMImportador directly, since the form is not involved; the empty
            // phone comes back as "" and not null.
            var importador = ImportadoresSA.selectById(IdImportador(nombre).Value);
            Assert.Equal(new[] { nombre, "BELGRANO 5", "20-2", "", "MONOTRIBUTO" }, new[] { importador.Señores, importador.Domicilio, importador.Cuit, importador.Telefono, importador.Iva });
        }

        [Fact]
        public void ModificarUnImportador()
        {
            string nombre = Unico("MODIFICAR ");
            var abm = new ABMImportador();
            abm.altaImportador(nombre, "MITRE 1", "20-3", "1", "EXENTO");
            int id = IdImportador(nombre).Value;

            // The address is emptied to check that "" is stored and read back as "".
            abm.modificarImportador(id, nombre + " SA", "", "20-33", "2", "CONSUMIDOR FINAL");

            var importador = ImportadoresSA.selectById(id);
            Assert.Equal(new[] { nombre + " SA", "", "20-33", "2", "CONSUMIDOR FINAL" }, new[] { importador.Señores, importador.Domicilio, importador.Cuit, importador.Telefono, importador.Iva });
        }

        [Fact]
        public void BorrarUnImportadorYaNoLoEncuentra()
        {
            string nombre = Unico("BAJA ");
            var abm = new ABMImportador();
            abm.altaImportador(nombre, "SARMIENTO 2", "20-4", "", "EXENTO");
            int id = IdImportador(nombre).Value;

            abm.bajaImportador(id);

            // The row must vanish both from the read by ID and from the grid query.
            Assert.Null(ImportadoresSA.selectById(id));
            Assert.Null(IdImportador(nombre));
        }

        [Fact]
        public void BuscarPorPrefijoYElegirUnTransportista()
        {
            string nombre = Unico("T");
            var amb = new AMBtransportista();
            amb.altaTransportista(nombre + " NORTE", "30-1");
            amb.altaTransportista("EL " + nombre, "30-2");
            var reporte = VentanasTests.Reporte();
            var ventana = new Transportistas(reporte);
            ventana.Show();
            var grilla = (DataGridView)VentanasTests.Campo(ventana, "DGV_Transportistas");

            // Prefix only: "EL ..." holds the text but does not start with it.
            ((TextBox)VentanasTests.Campo(ventana, "txt_buscarTransportista")).Text = nombre;
            // Setting the search text is enough to filter the grid; column 1 holds the name.
            Assert.Equal(new[] { nombre + " NORTE" }, grilla.Rows.Cast<DataGridViewRow>().Select(f => (string)f.Cells[1].Value));

            // The filtered grid has one row, so its first cell selects the carrier just added.
            grilla.CurrentCell = grilla[0, 0];
            VentanasTests.Invocar(ventana, "CargarReporte");
            // As with importers, the trailing newline makes the match end exactly at the name.
            Assert.Contains("LugarCargaDescarga: " + nombre + " NORTE" + nl, reporte.Controls[0].Text);
        }

        [Fact]
        public void AltaGrabaUnTransportistaSoloConNombreYCuit()
        {
            string nombre = Unico("ALTA ");
            var alta = new Alta();
            ((TextBox)VentanasTests.Campo(alta, "txt_nombre")).Text = nombre;

            // The CUIT is empty: nothing is saved, and no message is shown.
            VentanasTests.Invocar(alta, "alta");
            Assert.Null(IdTransportista(nombre));

            // Calling grabar directly skips the form's empty-field check, its message box and
            // Close, and saves straight away.
            VentanasTests.Invocar(alta, "grabar", nombre, "30-3");
            Assert.Equal(nombre, TransporteSeguimientoSA.selectById(IdTransportista(nombre).Value).Nombre);
        }

        static List<string> Tecla(Form ventana, string manejador, Keys tecla)
        {
            // The handler is called with a null sender; the returned list is compared with the
            // captions of the windows the key brings up.
            return VentanasTests.CerrarDialogos(() => VentanasTests.Invocar(ventana, manejador, null, new KeyEventArgs(tecla)));
        }

        [Fact]
        public void ModificacionCambiaElTransportistaGuardado()
        {
            string nombre = Unico("MODIFICAR ");
            new AMBtransportista().altaTransportista(nombre, "30-4");
            var reporte = VentanasTests.Reporte();
            var ventana = new Transportistas(reporte);
            ventana.Show();
            ((TextBox)VentanasTests.Campo(ventana, "txt_buscarTransportista")).Text = nombre;

            // F6 opens the edit dialog for the current row; the report and the list stay as they were.
            Assert.Equal(new[] { "Modificar Transportista" }, Tecla(ventana, "Transportistas_KeyDown", Keys.F6));
            // F6 stores the current row's ID in the static field, which Modificacion.grabar then
            // uses as the carrier to update.
            Assert.Equal(IdTransportista(nombre).Value, Transportistas.transportista);
            Assert.True(ventana.Visible);
            // F6 only opens the dialog; it does not load the report.
            Assert.DoesNotContain(nombre, reporte.Controls[0].Text);

            // A fresh Modificacion updates the carrier whose ID F6 stored, without any row being
            // selected on it.
            VentanasTests.Invocar(new Modificacion(), "grabar", nombre + " SRL", "30-44");

            Assert.Equal(nombre + " SRL", TransporteSeguimientoSA.selectById(Transportistas.transportista).Nombre);
        }

        [Fact]
        public void BorrarUnTransportistaYaNoLoEncuentra()
        {
            string nombre = Unico("BAJA ");
            var amb = new AMBtransportista();
            amb.altaTransportista(nombre, "30-5");
            int id = IdTransportista(nombre).Value;

            amb.bajaTransportista(id);

            Assert.Null(TransporteSeguimientoSA.selectById(id));
        }

        [Fact]
        public void SinFilaActualLasListasNoSeCaenNiEditanOtraFila()
        {
            // With no carriers stored, the list stays empty even after the failed report load
            // reloads it.
            foreach (DataRow fila in GrillaTransportistaSA.SelectAll().Datos.Rows)
            {
                // Every carrier is deleted, which is one reason these tests must not run in
                // parallel.
                new AMBtransportista().bajaTransportista(Convert.ToInt32(fila[0]));
            }
            var transportistas = new Transportistas(VentanasTests.Reporte());
            transportistas.Show();
            // With an empty grid, both Enter and F6 end in an "ERROR" message box rather than an
            // exception.
            Assert.Equal(new[] { "ERROR" }, Tecla(transportistas, "Transportistas_KeyDown", Keys.Return));
            Assert.Equal(new[] { "ERROR" }, Tecla(transportistas, "Transportistas_KeyDown", Keys.F6));

            var importadores = new Importador.Importador(VentanasTests.Reporte());
            importadores.Show();
            ((DataGridView)VentanasTests.Campo(importadores, "DGV_Importador")).CurrentCell = null;
            // With no current cell, F6 on the importer list opens no window at all.
            Assert.Empty(Tecla(importadores, "Importador_KeyDown", Keys.F6));
        }

        [Fact]
        public void LosErroresDelServidorLleganAQuienLlama()
        {
            // A missing name breaks the NOT NULL rule of the tables.
            Assert.Throws<SqlException>(() => new AMBtransportista().altaTransportista(null, "30-6"));
            var abm = new ABMImportador();
            Assert.Throws<SqlException>(() => abm.altaImportador(null, "", "20-5", "", ""));
            string nombre = Unico("ERROR ");
            // The importer is first made with a valid name, so only the update's null name is what
            // fails.
            abm.altaImportador(nombre, "", "20-5", "", "");
            Assert.Throws<SqlException>(() => abm.modificarImportador(IdImportador(nombre).Value, null, "", "20-5", "", ""));
        }
    }
}
