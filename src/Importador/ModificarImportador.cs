/*
 * Dialog that sends edited importer fields for one fixed ID to ABMImportador.modificarImportador.
 * Enter or Aceptar saves, and Escape closes. KeyPreview lets the form see those keys first.
 * Importador opens it with ShowDialog after an F6 press and reloads its grid when it closes.
 */
namespace RemitoDeZalretia.Importador
{
    using System;
    using System.Windows.Forms;

    public class ModificarImportador : Form
    {
        private Label label1;

        private Label label2;

        private Label label3;

        private Label label4;

        private TextBox txt_señor;

        private TextBox txt_iva;

        private TextBox txt_domicilio;

        private TextBox txt_cuit;

        private Button btn_aceptar;

        /// <summary>
        /// Set once by the constructor from column 0 of Importador's current row; every save
        /// targets this importer.
        /// </summary>
        private int ID;

        ABMImportador ABM = new ABMImportador();

        private TextBox txt_telefono;

        private Label label5;

        private System.ComponentModel.IContainer components = null;

        public ModificarImportador(int ID)
        {
            this.ID = ID;
            InitializeComponent();
        }

        /// <summary>
        /// Wired to this form's KeyDown in InitializeComponent. Enter saves and is marked handled,
        /// while Escape closes without saving.
        /// </summary>
        private void AltaImportador_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    alta();
                    e.Handled = true;
                    break;
                case Keys.Escape:
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Saves only when CUIT, name and IVA are non-empty. Unlike AltaImportador, the address may
        /// also be blank, like the phone. If a required box is empty, nothing happens and no
        /// message is shown.
        /// </summary>
        private void alta()
        {
            if ((txt_cuit.Text.Length != 0) && (txt_señor.Text.Length != 0) && (txt_iva.Text.Length != 0))
            {
                try
                {
                    ABM.modificarImportador(ID, txt_señor.Text, txt_domicilio.Text, txt_cuit.Text, txt_telefono.Text, txt_iva.Text);
                    MessageBox.Show("El importador ha sido modificado", "Listo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Closes only after a successful update, so a failure keeps the form open with
                    // the typed values.
                    Close();
                }
                catch (Exception)
                {
                    // The exception is not shown; only the fixed message appears.
                    MessageBox.Show("No se puede grabar el importador.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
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

        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            txt_señor = new System.Windows.Forms.TextBox();
            txt_iva = new System.Windows.Forms.TextBox();
            txt_domicilio = new System.Windows.Forms.TextBox();
            txt_cuit = new System.Windows.Forms.TextBox();
            btn_aceptar = new System.Windows.Forms.Button();
            txt_telefono = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 17);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(49, 13);
            label1.TabIndex = 0;
            label1.Text = "Señores:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 43);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(27, 13);
            label2.TabIndex = 1;
            label2.Text = "IVA:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 69);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(52, 13);
            label3.TabIndex = 2;
            label3.Text = "Domicilio:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(12, 95);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(35, 13);
            label4.TabIndex = 3;
            label4.Text = "CUIT:";
            // 
            // txt_señor
            // 
            txt_señor.Location = new System.Drawing.Point(121, 14);
            txt_señor.Name = "txt_señor";
            txt_señor.Size = new System.Drawing.Size(358, 20);
            txt_señor.TabIndex = 4;
            // 
            // txt_iva
            // 
            txt_iva.Location = new System.Drawing.Point(121, 40);
            txt_iva.Name = "txt_iva";
            txt_iva.Size = new System.Drawing.Size(358, 20);
            txt_iva.TabIndex = 5;
            // 
            // txt_domicilio
            // 
            txt_domicilio.Location = new System.Drawing.Point(121, 66);
            txt_domicilio.Name = "txt_domicilio";
            txt_domicilio.Size = new System.Drawing.Size(358, 20);
            txt_domicilio.TabIndex = 6;
            // 
            // txt_cuit
            // 
            txt_cuit.Location = new System.Drawing.Point(121, 92);
            txt_cuit.Name = "txt_cuit";
            txt_cuit.Size = new System.Drawing.Size(358, 20);
            txt_cuit.TabIndex = 7;
            // 
            // btn_aceptar
            // 
            btn_aceptar.BackColor = System.Drawing.Color.White;
            btn_aceptar.Location = new System.Drawing.Point(172, 144);
            btn_aceptar.Name = "btn_aceptar";
            btn_aceptar.Size = new System.Drawing.Size(133, 29);
            btn_aceptar.TabIndex = 8;
            btn_aceptar.TabStop = false;
            btn_aceptar.Text = "Aceptar";
            btn_aceptar.UseVisualStyleBackColor = false;
            btn_aceptar.Click += new System.EventHandler(btn_aceptar_Click);
            // 
            // txt_telefono
            // 
            txt_telefono.Location = new System.Drawing.Point(121, 118);
            txt_telefono.Name = "txt_telefono";
            txt_telefono.Size = new System.Drawing.Size(358, 20);
            txt_telefono.TabIndex = 10;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(12, 121);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(52, 13);
            label5.TabIndex = 9;
            label5.Text = "Telefono:";
            // 
            // ModificarImportador
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(491, 183);
            Controls.Add(txt_telefono);
            Controls.Add(label5);
            Controls.Add(btn_aceptar);
            Controls.Add(txt_cuit);
            Controls.Add(txt_domicilio);
            Controls.Add(txt_iva);
            Controls.Add(txt_señor);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            KeyPreview = true;
            Name = "ModificarImportador";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Modificar Importador";
            KeyDown += new System.Windows.Forms.KeyEventHandler(AltaImportador_KeyDown);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
