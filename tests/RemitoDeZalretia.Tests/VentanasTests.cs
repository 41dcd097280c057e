/*
 * Drives the program's windows from outside by reading their private instance fields and calling
 * their private handlers through reflection, then checks the text left in the report viewer's
 * first child control and the settings written to the executable's configuration file. The
 * configuration test builds the window around a viewer, fills its controls, simulates Enter, and
 * only then reads the viewer and the saved settings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace RemitoDeZalretia.Tests
{
    public class VentanasTests
    {
        internal static object Campo(object objeto, string nombre)
        {
            // Only non-public instance fields match, so a public field or a wrong name leaves
            // GetField returning null and GetValue throws.
            return objeto.GetType().GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objeto);
        }

        internal static void Invocar(object objeto, string metodo, params object[] argumentos)
        {
            // The handler receives exactly these arguments, so a null sender must be one the
            // handler tolerates.
            objeto.GetType().GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objeto, argumentos);
        }

        /// <summary>
        /// Runs the call, closing each dialog (message boxes included) that it opens; gives their
        /// titles in order.
        /// </summary>
        internal static List<string> CerrarDialogos(Action accion)
        {
            var titulos = new List<string>();
            using (var reloj = new Timer { Interval = 200 })
            {
                // A Windows Forms timer ticks on the UI thread, so its ticks still arrive while a
                // modal dialog runs its own message loop inside accion.
                reloj.Tick += (s, e) =>
                {
                    // ToList takes a snapshot first, because closing a form changes
                    // Application.OpenForms during the loop.
                    foreach (var dialogo in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        titulos.Add(dialogo.Text);
                        dialogo.Close();
                    }
                };
                reloj.Start();
                accion();
            }
            return titulos;
        }

        /// <summary>
        /// The viewer of the main window, as the program hands it to the other windows.
        /// </summary>
        internal static ReportViewer Reporte()
        {
            // The main window is never shown here, so the viewer is in the state its constructor
            // leaves.
            return (ReportViewer)Campo(new Form1(), "reportViewer1");
        }

        [Fact]
        public void LaVentanaPrincipalMuestraElReporte()
        {
            var principal = new Form1();
            principal.Show();
            var lineas = ((ReportViewer)Campo(principal, "reportViewer1")).Controls[0].Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            principal.Close();

            // Splitting with StringSplitOptions.None keeps empty lines, including a trailing empty
            // entry after a final newline, and all of them count toward the 18.
            Assert.Equal(18, lineas.Length);
            Assert.Equal("SEÑORES: ", lineas[0]);
        }

        [Fact]
        public void EnterGuardaLaConfiguracionYLlenaElReporte()
        {
            // Date index 0 ("SI") prints today's date, 1 ("NO") prints none.
            foreach (var fecha in new[] { DateTime.Today.ToShortDateString(), "" })
            {
                // A fresh viewer on each pass keeps the previous pass's text from satisfying these
                // checks.
                var reporte = Reporte();
                var configuracion = new RemitoDeCaltavo.fConfiguracion(reporte);
                configuracion.Show();
                // A unique value proves that the saved setting came from this run.
                string recibi = "PRUEBA " + Guid.NewGuid().ToString("N").ToUpper();
                ((TextBox)Campo(configuracion, "txt_recibiConforme")).Text = recibi;
                ((ComboBox)Campo(configuracion, "cmb_copias")).SelectedIndex = 2;
                ((ComboBox)Campo(configuracion, "cmb_mostrarFecha")).SelectedIndex = fecha == "" ? 1 : 0;

                Invocar(configuracion, "frmConfiguracion_KeyDown", null, new KeyEventArgs(Keys.Return));

                var texto = reporte.Controls[0].Text;
                Assert.Contains("RecibiConforme: " + recibi + Environment.NewLine, texto);
                Assert.Contains("Original: TRIPLICADO" + Environment.NewLine, texto);
                Assert.Contains("Fecha: " + fecha + Environment.NewLine, texto);
                var guardado = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
                Assert.Equal(recibi, guardado["RecibiConforme"].Value);
                // The copies combo box's index 2 is expected to show as TRIPLICADO in the report
                // but to be stored as its index, "2".
                Assert.Equal("2", guardado["Copia"].Value);
            }
        }
    }
}
