/*
 * Lets the user pick a carrier from a grid, then writes its name into the report viewer the caller
 * handed in; it also starts add, edit and delete actions for carriers. The grid starts with the
 * full list and is refilled by a prefix search each time the search box changes. Every command
 * arrives through the form-level key handler, which sees keys before the focused control because
 * KeyPreview is on. The chosen row's ID is read from grid column 0 and kept in the public static
 * transportista, where code outside this form can still read it after the form closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using System.Data.SqlClient;
using RemitoDeZalretia.Datos;
using RemitoDeZalretia.Datos.DatosSA;
using Conexiones = RemitoDeZalretia.Datos.Conexiones;

namespace RemitoDeZalretia.Empresa
{
    public class Transportistas : Form
    {
        /// <summary>
        /// One instance per form, used only by baja to remove the selected row.
        /// </summary>
        AMBtransportista ABM = new AMBtransportista();
        private Microsoft.Reporting.WinForms.ReportViewer Report;
        /// <summary>
        /// Public and static, so one value is shared by every instance and outlives the form. It is
        /// set on Return when a row is current, and before the F6 dialog opens.
        /// </summary>
        public static int transportista;
        private System.Windows.Forms.DataGridView DGV_Transportistas;
        private System.Windows.Forms.TextBox txt_buscarTransportista;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The viewer reference is stored as is, so parameters set here appear in the report the
        /// caller's window displays.
        /// </summary>
        public Transportistas(Microsoft.Reporting.WinForms.ReportViewer Report)
        {
            this.Report = Report;

            InitializeComponent();
        }

        /// <summary>
        /// Focusing the search box first means the first key press meets the placeholder text and
        /// clears it (see the key handler). cargarGrilla then fills the grid with every carrier.
        /// </summary>
        private void Transportistas_Load(object sender, EventArgs e)
        {
            txt_buscarTransportista.Select();
            cargarGrilla();

        }
        private void Transportistas_KeyDown(object sender, KeyEventArgs e)
        {

            // Any key pressed while the placeholder shows clears it before the key reaches the
            // box, so typing "A" leaves "A" and not the placeholder plus "A". The Clear itself
            // fires TextChanged with an empty string, which matches every non-null name.
            if (txt_buscarTransportista.Focused && txt_buscarTransportista.Text == "BUSQUEDA POR NOMBRE")
            {
                txt_buscarTransportista.Clear();
            }

            switch (e.KeyCode)
            {
                case Keys.Return:
                    e.Handled = true;
                    // CargarReporte closes the form on success, yet the ID is still read below
                    // because the grid keeps its data after Close. With no current row the ID
                    // keeps its old value.
                    CargarReporte();
                    if (DGV_Transportistas.CurrentCell != null)
                    {
                        transportista = Convert.ToInt32(DGV_Transportistas[0, DGV_Transportistas.CurrentCell.RowIndex].Value.ToString());
                    }
                    break;
                case Keys.Escape:
                    e.Handled = true;
                    Close();
                    break;
                case Keys.Down:
                    if (txt_buscarTransportista.Focused)
                    {
                        // Down moves focus from the search box to the grid, so further arrow keys
                        // move through the rows.
                        DGV_Transportistas.Select();
                    }
                    break;
                case Keys.Insert:
                    e.Handled = true;
                    Alta alta = new Alta();
                    alta.ShowDialog();
                    // After the modal dialog returns, the grid is reloaded with the full list,
                    // which drops any search filter that was in effect.
                    cargarGrilla();
                    break;
                case Keys.Delete:
                    e.Handled = true;
                    baja();
                    break;
                case Keys.F6:
                    // The edit dialog takes its row through the static field set just below.
                    try
                    {
                        // With no current cell, CurrentCell is null and the exception lands in the
                        // catch, which shows the error and skips the dialog.
                        transportista = Convert.ToInt32(DGV_Transportistas[0, DGV_Transportistas.CurrentCell.RowIndex].Value.ToString());
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Transportista invalido. " + ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;
                    }
                    Modificacion Modificacion = new Modificacion();
                    Modificacion.ShowDialog();
                    cargarGrilla();
                    break;
            }

        }
        /// <summary>
        /// Asks for confirmation, deletes the current row's column-0 ID through ABM and reloads the
        /// grid. A missing current row or a failing delete ends in the error message, and answering
        /// No does nothing.
        /// </summary>
        private void baja()
        {
            DialogResult pregunta = MessageBox.Show("¿Esta seguro que desea eliminar este transportista?", "Confirmar", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (DialogResult.Yes == pregunta)
            {
                try
                {
                    ABM.bajaTransportista(Convert.ToInt32(DGV_Transportistas[0, DGV_Transportistas.CurrentCell.RowIndex].Value.ToString()));

                    cargarGrilla();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("No se ha podido eliminar el transportista. " + ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                // En caso que el usuario elija NO no hacer nada 
            }
        }
        /// <summary>
        /// Looks up the carrier by the current row's column-0 ID, sets the report's
        /// LugarCargaDescarga parameter to its Nombre, then refreshes the viewer and closes. On any
        /// failure, such as no current row or a lookup error, it shows the error and clears the
        /// search box; through TextChanged that refills the grid with every carrier before focus
        /// returns to the box.
        /// </summary>
        private void CargarReporte()
        {
            try
            {
                // selecciono el transportista por el ID elegido de la grilla
                TransporteSeguimiento transporte = TransporteSeguimientoSA.selectById(Convert.ToInt32(DGV_Transportistas[0, DGV_Transportistas.CurrentCell.RowIndex].Value.ToString()));

                // completo los parametros del reporte
                AgregarParametroFactura("LugarCargaDescarga", transporte.Nombre);

                // Refresco el reporte y cierro el form
                Report.RefreshReport();
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("No se puede cargar el reporte. " + ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txt_buscarTransportista.Clear();
                txt_buscarTransportista.Select();
            }
        }
        private void cargarGrilla()
        {
            try
            {
                // Replaces the grid's source as a whole; if loading fails, the rows already shown
                // stay in place.
                GrillaTransportista eGrillaTrasportista = GrillaTransportistaSA.SelectAll();
                DGV_Transportistas.DataSource = eGrillaTrasportista.Datos;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("No se puede cargar la grilla. Posible falta de conexion al servidor" + ex.ToString(), "ERROR", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Runs on every text change, including the Clear calls elsewhere in this form. The text is
        /// bound as a parameter and SQL appends '%', so "TRANS" finds names starting with TRANS;
        /// the box forces upper case. Each change opens a new connection and binds the result
        /// straight to the grid, replacing whatever cargarGrilla loaded.
        /// </summary>
        private void txt_buscarTransportista_TextChanged(object sender, EventArgs e)
        {
            try
            {
                using (SqlConnection conexion = new SqlConnection(Conexiones.Config.ConnectionStringSintia))
                {
                    String cadena = "SELECT ID, Nombre, CUIT FROM Transportistas_Remito WHERE Nombre LIKE @param + '%'";

                    using (SqlCommand comando = new SqlCommand(cadena, conexion))
                    {
                        comando.Parameters.AddWithValue("@param", txt_buscarTransportista.Text);
                        SqlDataAdapter da = new SqlDataAdapter(comando);
                        DataTable dt = new DataTable();
                        da.Fill(dt);
                        DGV_Transportistas.DataSource = dt;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("No se puede realizar la busqueda. Posible falta de conexion con el servidor. " + ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txt_buscarTransportista.Clear();
                txt_buscarTransportista.Select();
            }
        }
        /// <summary>
        /// Same report load as Return, but it leaves the static transportista unchanged.
        /// </summary>
        private void DGV_Transportistas_DoubleClick(object sender, EventArgs e)
        {
            CargarReporte();
        }
        /// <summary>
        /// Sets one named parameter per call by passing a one-element array to SetParameters on the
        /// caller's local report.
        /// </summary>
        private void AgregarParametroFactura(string NombreParametro, string Valor)
        {
            ReportParameter parametro = new ReportParameter();
            parametro.Name = NombreParametro;
            parametro.Values.Add(Valor);
            ReportParameter[] parametros = new ReportParameter[] { parametro };
            Report.LocalReport.SetParameters(parametros);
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
        /// KeyPreview set here is what routes every key to Transportistas_KeyDown first. The
        /// placeholder Text is assigned before the TextChanged handler is attached, so it starts no
        /// search at startup.
        /// </summary>
        private void InitializeComponent()
        {
            this.DGV_Transportistas = new System.Windows.Forms.DataGridView();
            this.txt_buscarTransportista = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_Transportistas)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // DGV_Transportistas
            // 
            this.DGV_Transportistas.AllowUserToAddRows = false;
            this.DGV_Transportistas.AllowUserToDeleteRows = false;
            this.DGV_Transportistas.AllowUserToResizeColumns = false;
            this.DGV_Transportistas.AllowUserToResizeRows = false;
            this.DGV_Transportistas.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DGV_Transportistas.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DGV_Transportistas.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.DGV_Transportistas.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.DGV_Transportistas.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGV_Transportistas.Location = new System.Drawing.Point(12, 39);
            this.DGV_Transportistas.Name = "DGV_Transportistas";
            this.DGV_Transportistas.ReadOnly = true;
            this.DGV_Transportistas.RowHeadersVisible = false;
            this.DGV_Transportistas.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGV_Transportistas.Size = new System.Drawing.Size(312, 400);
            this.DGV_Transportistas.StandardTab = true;
            this.DGV_Transportistas.TabIndex = 5;
            this.DGV_Transportistas.DoubleClick += new System.EventHandler(this.DGV_Transportistas_DoubleClick);
            // 
            // txt_buscarTransportista
            // 
            this.txt_buscarTransportista.BackColor = System.Drawing.SystemColors.Info;
            this.txt_buscarTransportista.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txt_buscarTransportista.Location = new System.Drawing.Point(12, 12);
            this.txt_buscarTransportista.Name = "txt_buscarTransportista";
            this.txt_buscarTransportista.Size = new System.Drawing.Size(312, 20);
            this.txt_buscarTransportista.TabIndex = 4;
            this.txt_buscarTransportista.Text = "BUSQUEDA POR NOMBRE";
            this.txt_buscarTransportista.TextChanged += new System.EventHandler(this.txt_buscarTransportista_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(11, 445);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(313, 58);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(301, 38);
            this.label1.TabIndex = 0;
            this.label1.Text = "     [ENTER] Aceptar  [INSERT] Agregar  [DELETE] Borrar     [F6] Modificar";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Transportistas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(339, 511);
            this.Controls.Add(this.DGV_Transportistas);
            this.Controls.Add(this.txt_buscarTransportista);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "Transportistas";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Transportistas";
            this.Load += new System.EventHandler(this.Transportistas_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Transportistas_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.DGV_Transportistas)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
