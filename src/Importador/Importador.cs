/*
 * Lookup form that lists importers in a read-only grid and, when one is chosen, sends its fields
 * as report parameters to a ReportViewer supplied by the caller. On load, cargarGrilla binds the
 * table from GrillaImportadorSA.SelectAll to the grid. Keys read through KeyPreview drive
 * everything else: Enter loads the report, Delete removes, Insert adds and F6 edits. Add, edit and
 * delete reload the grid afterwards. Each of these actions reads column 0 of the current row as
 * the importer's ID.
 */
namespace RemitoDeZalretia.Importador
{
    using System;
    using System.Windows.Forms;

    using Microsoft.Reporting.WinForms;

    public class Importador : Form
    {
        /// <summary>
        /// Owned by the caller and not added to components, so disposing this form does not dispose
        /// the viewer.
        /// </summary>
        private ReportViewer Reporte;

        private TextBox txt_importador;

        private DataGridView DGV_Importador;

        ABMImportador ABM = new ABMImportador();

        private Label label1;

        private System.ComponentModel.IContainer components = null;

        public Importador(ReportViewer Reporte)
        {
            this.Reporte = Reporte;
            InitializeComponent();
        }

        private void Importador_Load(object sender, EventArgs e)
        {
            cargarGrilla();
        }

        /// <summary>
        /// Replaces the grid's DataSource with a newly read table on every call, so the current
        /// selection resets after each reload.
        /// </summary>
        private void cargarGrilla()
        {
            try
            {
                // A failure in SelectAll shows the message below.
                var grilla = GrillaImportadorSA.SelectAll();
                this.DGV_Importador.DataSource = grilla.Datos;
            }
            catch (Exception ex)
            {
                MessageBox.Show("No se pueden cargar los datos. Posible falta de conexion al servidor. " + ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // Runs after both success and failure, so focus always returns to the text box.
            this.txt_importador.Select();
        }

        private void CargarReporte()
        {
            try
            {
                // Converts the column 0 value of the current row to an int. An empty grid or an ID
                // with no matching row makes a later step throw, and the catch below reports it.
                var ent = ImportadoresSA.selectById(Convert.ToInt32(DGV_Importador[0, DGV_Importador.CurrentCell.RowIndex].Value.ToString()));
                // Each name must match a parameter defined in the local report. The five values
                // come from the Importadores object and are never null, because its fields default
                // to empty strings.
                AgregarParametroFactura(Reporte, "SEÑORES", ent.Señores);
                AgregarParametroFactura(Reporte, "CUIT", ent.Cuit);
                AgregarParametroFactura(Reporte, "Domicilio", ent.Domicilio);
                AgregarParametroFactura(Reporte, "IVA", ent.Iva);
                AgregarParametroFactura(Reporte, "Telefono", ent.Telefono);

                // The form closes only after the parameters are set and the report refreshed; on
                // error it stays open.
                Reporte.RefreshReport();

                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("No se puede cargar el reporte." + ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void DGV_Importador_DoubleClick(object sender, EventArgs e)
        {
            CargarReporte();
        }

        private void DGV_Importador_KeyDown(object sender, KeyEventArgs e)
        {
        }

        // metodo que agrega parámetros al reporte
        public void AgregarParametroFactura(ReportViewer RV, string NombreParametro, string Valor)
        {
            // Builds a one-element array so each call sets exactly one named parameter with a
            // single value.
            ReportParameter nuevoParametro = new ReportParameter();
            nuevoParametro.Name = NombreParametro;
            nuevoParametro.Values.Add(Valor);
            ReportParameter[] Parametros = { nuevoParametro };
            RV.LocalReport.SetParameters(Parametros);
        }

        private void Importador_KeyDown(object sender, KeyEventArgs e)
        {
            // Runs on any key before the switch, so the first keystroke in the box clears the
            // prompt text. KeyDown comes before the character is inserted, so that character
            // becomes the first one in the empty box.
            if (this.txt_importador.Focused && (this.txt_importador.Text == "BUSQUEDA POR CUIT"))
            {
                this.txt_importador.Clear();
            }

            switch (e.KeyCode)
            {
                // Enter is consumed here and loads the report only when the text box or the grid
                // has focus.
                case Keys.Return:
                    e.Handled = true;
                    if (this.txt_importador.Focused)
                    {
                        CargarReporte();
                    }

                    if (this.DGV_Importador.Focused)
                    {
                        CargarReporte();
                    }

                    break;
                case Keys.Escape:
                    e.Handled = true;
                    this.Close();
                    break;
                // Down moves focus into the grid from any control and is not marked handled.
                case Keys.Down:
                    this.DGV_Importador.Select();
                    break;
                case Keys.Delete:
                    e.Handled = true;
                    baja();
                    break;
                // ShowDialog blocks until AltaImportador closes. The grid is reloaded whether or
                // not a record was saved.
                case Keys.Insert:
                    e.Handled = true;
                    AltaImportador form = new AltaImportador();
                    form.ShowDialog();
                    cargarGrilla();
                    break;
                case Keys.F6:
                    e.Handled = true;
                    // Edits the importer whose ID is in column 0 of the current row, then reloads
                    // the grid. With no current row there is nothing to edit.
                    if (this.DGV_Importador.CurrentCell == null)
                    {
                        break;
                    }

                    ModificarImportador mod = new ModificarImportador(Convert.ToInt32(DGV_Importador[0, DGV_Importador.CurrentCell.RowIndex].Value.ToString()));
                    mod.ShowDialog();
                    cargarGrilla();
                    break;
            }
        }


        /// <summary>
        /// Asks for confirmation first; answering No does nothing. On Yes, it deletes the importer
        /// whose ID is in column 0 of the current row and reloads the grid after success. With an
        /// empty grid, the current-cell access throws inside the try and is reported.
        /// </summary>
        private void baja()
        {
            DialogResult dr = MessageBox.Show("¿Desea eliminar este importador?", "Confirme", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                try
                {
                    ABM.bajaImportador(Convert.ToInt32(DGV_Importador[0, DGV_Importador.CurrentCell.RowIndex].Value.ToString()));
                    MessageBox.Show("El importador ha sido eliminado", "Listo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    cargarGrilla();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("No se ha podido modificar el importador" + ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// This is the handler wired to the grid's DoubleClick in InitializeComponent, so a
        /// double-click loads the report for the current row.
        /// </summary>
        private void DGV_Importador_DoubleClick_1(object sender, EventArgs e)
        {
            CargarReporte();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            txt_importador = new System.Windows.Forms.TextBox();
            DGV_Importador = new System.Windows.Forms.DataGridView();
            label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(DGV_Importador)).BeginInit();
            SuspendLayout();
            // 
            // txt_importador
            // 
            txt_importador.BackColor = System.Drawing.SystemColors.Info;
            txt_importador.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            txt_importador.Location = new System.Drawing.Point(12, 12);
            txt_importador.Name = "txt_importador";
            txt_importador.Size = new System.Drawing.Size(426, 20);
            txt_importador.TabIndex = 2;
            txt_importador.Text = "BUSQUEDA POR CUIT";
            // 
            // DGV_Importador
            // 
            DGV_Importador.AllowUserToAddRows = false;
            DGV_Importador.AllowUserToDeleteRows = false;
            DGV_Importador.AllowUserToResizeColumns = false;
            DGV_Importador.AllowUserToResizeRows = false;
            DGV_Importador.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            DGV_Importador.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
            DGV_Importador.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            DGV_Importador.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            DGV_Importador.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGV_Importador.Location = new System.Drawing.Point(12, 38);
            DGV_Importador.Name = "DGV_Importador";
            DGV_Importador.ReadOnly = true;
            DGV_Importador.RowHeadersVisible = false;
            DGV_Importador.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DGV_Importador.Size = new System.Drawing.Size(426, 366);
            DGV_Importador.StandardTab = true;
            DGV_Importador.TabIndex = 6;
            DGV_Importador.DoubleClick += new System.EventHandler(DGV_Importador_DoubleClick_1);
            // 
            // label1
            // 
            label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(12, 426);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(406, 24);
            label1.TabIndex = 7;
            label1.Text = "     [ENTER] Aceptar  [INSERT] Agregar  [DELETE] Borrar     [F6] Modificar";
            label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Importador
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(451, 456);
            Controls.Add(label1);
            Controls.Add(DGV_Importador);
            Controls.Add(txt_importador);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            KeyPreview = true;
            Name = "Importador";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Importador";
            Load += new System.EventHandler(Importador_Load);
            KeyDown += new System.Windows.Forms.KeyEventHandler(Importador_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(DGV_Importador)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
