/*
 * Hosts the single report viewer and passes that same instance to each dialog it opens, so
 * parameters a dialog sets show in this window's report.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RemitoDeZalretia
{
    /// <summary>
    /// Shows the report viewer and renders it when the form loads. F2, F3 and F4 open the
    /// importer, carrier and settings windows, which fill the report's parameters.
    /// </summary>
    public class Form1 : Form
    {
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            this.reportViewer1.RefreshReport();
        }

        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // Each dialog is shown modally, so this handler waits until the dialog closes.
            // KeyPreview, set in InitializeComponent, lets these keys arrive here even while the
            // viewer has focus.
            switch (e.KeyCode)
            {
                case Keys.F2:
                    e.Handled = true;
                    new Importador.Importador(this.reportViewer1).ShowDialog();
                    break;
                case Keys.F3:
                    e.Handled = true;
                    new Empresa.Transportistas(this.reportViewer1).ShowDialog();
                    break;
                case Keys.F4:
                    e.Handled = true;
                    new RemitoDeCaltavo.fConfiguracion(this.reportViewer1).ShowDialog();
                    break;
            }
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
        /// The viewer's report comes from the embedded resource named by ReportEmbeddedResource,
        /// not from a file on disk.
        /// </summary>
        private void InitializeComponent()
        {
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // reportViewer1
            // 
            this.reportViewer1.LocalReport.ReportEmbeddedResource = "RemitoDeZalretia.Remito.rdlc";
            this.reportViewer1.Location = new System.Drawing.Point(53, 36);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Size = new System.Drawing.Size(396, 246);
            this.reportViewer1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(53, 300);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(396, 24);
            this.label1.TabIndex = 1;
            this.label1.Text = "[F2] Importador  [F3] Transportistas  [F4] Configuracion";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(555, 342);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.reportViewer1);
            this.KeyPreview = true;
            this.Name = "Form1";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
