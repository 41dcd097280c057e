/*
 * Edits three report settings (show date, copy label and received-by text) and keeps them in the
 * executable's appSettings. It pushes them, along with other appSettings values, as parameters
 * into the report viewer the caller handed in. On load it reads the stored values into the
 * controls, writes them straight back and refreshes the report. Return saves the controls, reads
 * them back and refreshes again before closing, while Escape closes without saving. The report
 * step reads the date choice from configuration and not from the combo, so a new choice takes
 * effect only after a save.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace RemitoDeCaltavo
{
    public class fConfiguracion : System.Windows.Forms.Form
    {
        public fConfiguracion(Microsoft.Reporting.WinForms.ReportViewer Report)
        {
            this.Report = Report;
            InitializeComponent();
        }
        /// <summary>
        /// The caller's viewer, held by reference, so every parameter set here lands in the report
        /// that window displays.
        /// </summary>
        private Microsoft.Reporting.WinForms.ReportViewer Report;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txt_recibiConforme;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmb_mostrarFecha;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cmb_copias;
        private System.ComponentModel.IContainer components = null;

        private static string rutaLogo;
        private static string RutaLogo
        {
            get { return fConfiguracion.rutaLogo; }
            set { fConfiguracion.rutaLogo = value; }
        }
        /// <summary>
        /// When the read succeeds, saving right after it writes the controls back unchanged. If the
        /// read failed partway, a combo with nothing selected is stored as its SelectedIndex of -1.
        /// </summary>
        private void frmConfiguracion_Load(object sender, EventArgs e)
        {
            LeerPersonalizacion();
            GuardarPersonalizacion();
            CargarReporte();
        }
        /// <summary>
        /// Changes only a key that already exists. For a key absent from the file, the indexer
        /// yields null and setting Value throws, which the caller catches. Saving with Modified
        /// writes only the changed entries, and RefreshSection makes the next AppSettings read see
        /// the saved value.
        /// </summary>
        private void guardarAppConfig(string Clave, string Valor)
        {
            System.Configuration.Configuration configuracion = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            System.Configuration.KeyValueConfigurationCollection settings = configuracion.AppSettings.Settings;
            settings[Clave].Value = Valor;
            configuracion.Save(System.Configuration.ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection(configuracion.AppSettings.SectionInformation.Name);
            // Mono's RefreshSection does nothing, and its config system keeps the file as it was
            // first read; dropping that copy makes the next read load the saved file.
            object sistema = typeof(ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)?.GetValue(null);
            sistema?.GetType().GetField("cfg", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.SetValue(sistema, null);
        }
        private void GuardarPersonalizacion()
        {
            try
            {
                // Keys are written in this order and the first failure stops the rest, so a
                // missing Fecha key leaves RecibiConforme and Copia unwritten.
                guardarAppConfig("Fecha", cmb_mostrarFecha.SelectedIndex.ToString());
                guardarAppConfig("RecibiConforme", txt_recibiConforme.Text);
                guardarAppConfig("Copia", cmb_copias.SelectedIndex.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show("No se pueden guardar las personalizaciones. " + ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// The text box is filled first, so it is set even if a combo fails. Convert.ToInt32 turns
        /// a missing key (null) into 0, which selects the first item. A non-numeric value or an
        /// index past the list throws and shows the message, leaving the later controls as they
        /// were.
        /// </summary>
        private void LeerPersonalizacion()
        {
            try
            {
                txt_recibiConforme.Text = System.Configuration.ConfigurationManager.AppSettings["RecibiConforme"];
                cmb_mostrarFecha.SelectedIndex = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["Fecha"]);
                cmb_copias.SelectedIndex = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["Copia"]);
            }
            catch (Exception ex)
            {
                MessageBox.Show("No se pueden leer las personalizaciones. " + ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// A failure on any parameter skips the remaining ones and the refresh, then shows the
        /// error.
        /// </summary>
        private void CargarReporte()
        {
            try
            {
                // A stored "0" is the first combo item, SI, so the date is today's short date in
                // the current culture. "1", a missing key or any other value gives an empty date.
                if (System.Configuration.ConfigurationManager.AppSettings["Fecha"] == "0")
                {
                    AgregarParametroFactura("Fecha", System.DateTime.Today.ToShortDateString());
                }
                else
                {
                    AgregarParametroFactura("Fecha", "");
                }

                AgregarParametroFactura("RecibiConforme", txt_recibiConforme.Text);
                // With nothing selected the copy is left blank.
                AgregarParametroFactura("Original", Convert.ToString(cmb_copias.SelectedItem));
                // The configured logo path is passed with a "File:" prefix, while the settings
                // below go to the report exactly as stored.
                AgregarParametroFactura("RutaLogo", "File:" + System.Configuration.ConfigurationManager.AppSettings["RutaLogo"]);
                AgregarParametroFactura("Despachante", System.Configuration.ConfigurationManager.AppSettings["Despachante"]);
                AgregarParametroFactura("DespachanteDescripcion", System.Configuration.ConfigurationManager.AppSettings["DespachanteDescripcion"]);
                AgregarParametroFactura("DomicilioDespachante", System.Configuration.ConfigurationManager.AppSettings["DomicilioDespachante"]);
                AgregarParametroFactura("Telefono", System.Configuration.ConfigurationManager.AppSettings["Telefono"]);
                AgregarParametroFactura("Email", System.Configuration.ConfigurationManager.AppSettings["Email"]);
                AgregarParametroFactura("CUITdespachante", System.Configuration.ConfigurationManager.AppSettings["CUITdespachante"]);
                AgregarParametroFactura("IngresosBrutos",  System.Configuration.ConfigurationManager.AppSettings["IngresosBrutos"]);
                AgregarParametroFactura("CajaJubComercio", System.Configuration.ConfigurationManager.AppSettings["CajaJubComercio"]);
                AgregarParametroFactura("FechaInicioActividades", System.Configuration.ConfigurationManager.AppSettings["FechaInicioActividades"]);
                Report.RefreshReport();
            }
            catch (Exception ex)
            {
                MessageBox.Show("No se puede cargar el reporte. " + ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Wraps one name and value in a one-element array for SetParameters on the caller's local
        /// report.
        /// </summary>
        private void AgregarParametroFactura(string NombreParametro, string Valor)
        {
            ReportParameter parametro = new ReportParameter();
            parametro.Name = NombreParametro;
            parametro.Values.Add(Valor);
            ReportParameter[] parametros = new ReportParameter[] { parametro };
            Report.LocalReport.SetParameters(parametros);
        }
        private void frmConfiguracion_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    e.Handled = true; // Aviso que la tecla ya ha sido tomada
                    // Saving first means CargarReporte reads Fecha from the newly written
                    // configuration. Reading back makes the controls show exactly what was stored.
                    GuardarPersonalizacion();
                    LeerPersonalizacion();
                    CargarReporte();
                    Close();
                    break;
                case Keys.Escape:
                    // Escape skips the save, but the Load handler has already written and applied
                    // the values shown when the form opened.
                    Close();
                    break;
            }
        }

        private void frmConfiguracion_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The combo item order is the stored encoding: Fecha 0 = SI and 1 = NO, Copia 0 to 3 =
        /// ORIGINAL, DUPLICADO, TRIPLICADO, CUADRIPLICADO. Reordering the items changes the meaning
        /// of indices already saved.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmb_copias = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_recibiConforme = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmb_mostrarFecha = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.White;
            this.groupBox2.Controls.Add(this.cmb_copias);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.txt_recibiConforme);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.cmb_mostrarFecha);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(327, 136);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Personalizar Reporte:";
            // 
            // cmb_copias
            // 
            this.cmb_copias.BackColor = System.Drawing.SystemColors.Info;
            this.cmb_copias.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmb_copias.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_copias.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmb_copias.Font = new System.Drawing.Font("Lucida Sans Unicode", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmb_copias.FormattingEnabled = true;
            this.cmb_copias.Items.AddRange(new object[] {
            "ORIGINAL",
            "DUPLICADO",
            "TRIPLICADO",
            "CUADRIPLICADO"});
            this.cmb_copias.Location = new System.Drawing.Point(116, 49);
            this.cmb_copias.Name = "cmb_copias";
            this.cmb_copias.Size = new System.Drawing.Size(100, 23);
            this.cmb_copias.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Copias:";
            // 
            // txt_recibiConforme
            // 
            this.txt_recibiConforme.BackColor = System.Drawing.SystemColors.Info;
            this.txt_recibiConforme.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txt_recibiConforme.Font = new System.Drawing.Font("Lucida Sans Unicode", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_recibiConforme.Location = new System.Drawing.Point(24, 93);
            this.txt_recibiConforme.Name = "txt_recibiConforme";
            this.txt_recibiConforme.Size = new System.Drawing.Size(278, 24);
            this.txt_recibiConforme.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(24, 77);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Recibi Conforme";
            // 
            // cmb_mostrarFecha
            // 
            this.cmb_mostrarFecha.BackColor = System.Drawing.SystemColors.Info;
            this.cmb_mostrarFecha.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmb_mostrarFecha.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_mostrarFecha.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmb_mostrarFecha.FormattingEnabled = true;
            this.cmb_mostrarFecha.Items.AddRange(new object[] {
            "SI",
            "NO"});
            this.cmb_mostrarFecha.Location = new System.Drawing.Point(116, 17);
            this.cmb_mostrarFecha.Name = "cmb_mostrarFecha";
            this.cmb_mostrarFecha.Size = new System.Drawing.Size(100, 21);
            this.cmb_mostrarFecha.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Mostrar Fecha:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.NavajoWhite;
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label8.Location = new System.Drawing.Point(112, 16);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(99, 15);
            this.label8.TabIndex = 6;
            this.label8.Text = "[ENTER] - Guardar";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Location = new System.Drawing.Point(12, 154);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(327, 42);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            // 
            // fConfiguracion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(353, 206);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "fConfiguracion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuracion";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmConfiguracion_FormClosing);
            this.Load += new System.EventHandler(this.frmConfiguracion_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmConfiguracion_KeyDown);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
