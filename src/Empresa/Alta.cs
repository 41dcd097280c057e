/*
 * Takes a carrier's name and CUIT, and when the button or Enter runs alta, passes them to the
 * virtual grabar, which adds the carrier through AMBtransportista and returns the success text.
 * The form shows that text and closes; Modificacion keeps this flow and replaces only grabar.
 */
using System;
using System.Windows.Forms;

namespace RemitoDeZalretia.Empresa
{
    /// <summary>
    /// Dialog for entering a new carrier. Enter saves and Escape closes without saving.
    /// </summary>
    public class Alta : Form
    {
        /// <summary>
        /// Protected so that Modificacion's grabar can call the update through the same instance.
        /// </summary>
        protected AMBtransportista ABM = new AMBtransportista();
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_nombre;
        private System.Windows.Forms.TextBox txt_cuit;
        private System.Windows.Forms.Button btn_aceptar;
        private System.ComponentModel.IContainer components = null;

        public Alta()
        {
            InitializeComponent();
        }

        private void Alta_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    alta();
                    // Marks Enter as handled so the focused control does not also receive it.
                    e.Handled = true;
                    break;
                case Keys.Escape:
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Name and CUIT are both required; while either is empty nothing is saved and no message
        /// is shown.
        /// </summary>
        private void alta()
        {
            if ((txt_nombre.Text.Length != 0) && (txt_cuit.Text.Length != 0))
            {
                try
                {
                    MessageBox.Show(grabar(txt_nombre.Text, txt_cuit.Text), "Listo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Reached only when grabar returns; if it throws, the form stays open with the
                    // typed values.
                    Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("No se puede grabar el transportista. " + ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Saves the values and returns the message that tells it was done.
        /// </summary>
        protected virtual string grabar(string nombre, string cuit)
        {
            ABM.altaTransportista(nombre, cuit);
            return "El transportista se ha grabado con exito";
        }

        private void btn_aceptar_Click(object sender, EventArgs e)
        {
            alta();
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
        /// KeyPreview is set below so the form's KeyDown sees Enter and Escape even while a text
        /// box has focus.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_nombre = new System.Windows.Forms.TextBox();
            this.txt_cuit = new System.Windows.Forms.TextBox();
            this.btn_aceptar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Nombre:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "CUIT:";
            // 
            // txt_nombre
            // 
            this.txt_nombre.Location = new System.Drawing.Point(121, 14);
            this.txt_nombre.Name = "txt_nombre";
            this.txt_nombre.Size = new System.Drawing.Size(358, 20);
            this.txt_nombre.TabIndex = 2;
            // 
            // txt_cuit
            // 
            this.txt_cuit.Location = new System.Drawing.Point(121, 40);
            this.txt_cuit.Name = "txt_cuit";
            this.txt_cuit.Size = new System.Drawing.Size(358, 20);
            this.txt_cuit.TabIndex = 3;
            // 
            // btn_aceptar
            // 
            this.btn_aceptar.BackColor = System.Drawing.Color.White;
            this.btn_aceptar.Location = new System.Drawing.Point(172, 70);
            this.btn_aceptar.Name = "btn_aceptar";
            this.btn_aceptar.Size = new System.Drawing.Size(133, 29);
            this.btn_aceptar.TabIndex = 4;
            this.btn_aceptar.TabStop = false;
            this.btn_aceptar.Text = "Aceptar";
            this.btn_aceptar.UseVisualStyleBackColor = false;
            this.btn_aceptar.Click += new System.EventHandler(this.btn_aceptar_Click);
            // 
            // Alta
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(491, 108);
            this.Controls.Add(this.btn_aceptar);
            this.Controls.Add(this.txt_cuit);
            this.Controls.Add(this.txt_nombre);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "Alta";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Alta Transportista";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Alta_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
