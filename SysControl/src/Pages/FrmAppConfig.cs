/*
 * Load copies the Juros rules and the backup path from AppConfig into the boxes. Salvar parses
 * both rates, stores the rules and then the path through AppConfig, and closes. A rate that fails
 * to parse stops it before anything is stored, and Cancelar closes without writing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SysControl.Shared.Model;
using SysControl.Utils;

namespace SysControl.Pages
{
    /// <summary>
    /// The interest rules read by both ParcelaModels and the backup folder, saved to the program's
    /// config file so the next read, in this run or after a restart, sees them.
    /// </summary>
    public class FrmAppConfig : FrmBase
    {
        private GroupBox groupBox1;
        private CheckBox chkCustom;
        private Label label1;
        private TextBox txtAte15dias;
        private Label label2;
        private TextBox txtMaior30dias;
        private Label label3;
        private TextBox txtBackupPath;
        private Button btnSalvar;
        private Button btnCancelar;

        private IContainer components = null;

        public FrmAppConfig()
        {
            InitializeComponent();
        }

        #region Controls

        private void FrmAppConfig_Load(object sender, EventArgs e)
        {
            // Read once on Load; edits in the boxes reach AppConfig only through Salvar.
            var juros = AppConfig.GetJuros();

            chkCustom.Checked = juros.Custom;
            // ToString uses the current culture, so 2.5 shows as "2,5" where the comma is the
            // decimal separator, the same form TryParse accepts back.
            txtAte15dias.Text = juros.Ate15dias.ToString();
            txtMaior30dias.Text = juros.Maior30dias.ToString();
            txtBackupPath.Text = AppConfig.GetBackupPath();
        }

        /// <summary>
        /// Rates are percentages in the current culture, e.g. "2" or "2,5"; a thousands separator
        /// is not accepted, so "2.5" is refused rather than read as 25.
        /// </summary>
        private void btnSalvar_Click(object sender, EventArgs e)
        {
            // AllowDecimalPoint alone also refuses a sign or surrounding spaces, so "-1" and " 2"
            // fail. Both rates must parse: with "2,5" and "x" the second fails and neither is
            // saved.
            if (!decimal.TryParse(txtAte15dias.Text, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out var ate15dias)
                || !decimal.TryParse(txtMaior30dias.Text, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out var maior30dias))
            {
                MessageBox.Show("As taxas de juros devem ser números, por exemplo 2 ou 2,5.", "Taxa inválida",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The checkbox state is saved with the rates. The path is stored as typed, with no
            // check of the folder.
            AppConfig.SetJuros(new Juros { Custom = chkCustom.Checked, Ate15dias = ate15dias, Maior30dias = maior30dias });
            AppConfig.SetBackupPath(txtBackupPath.Text);

            MessageBox.Show("Configurações salvas!", "Sucesso!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Closes only after both values are stored and the confirmation is dismissed.
            Close();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion Controls

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            chkCustom = new CheckBox();
            label1 = new Label();
            txtAte15dias = new TextBox();
            label2 = new Label();
            txtMaior30dias = new TextBox();
            label3 = new Label();
            txtBackupPath = new TextBox();
            btnSalvar = new Button();
            btnCancelar = new Button();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(chkCustom);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(txtAte15dias);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(txtMaior30dias);
            groupBox1.Location = new Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(400, 110);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Juros";
            // 
            // chkCustom
            // 
            chkCustom.AutoSize = true;
            chkCustom.Location = new Point(12, 24);
            chkCustom.Name = "chkCustom";
            chkCustom.TabIndex = 0;
            chkCustom.Text = "Juros personalizado";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(9, 52);
            label1.Name = "label1";
            label1.TabIndex = 1;
            label1.Text = "Até 29 dias (%)";
            // 
            // txtAte15dias
            // 
            txtAte15dias.Location = new Point(12, 72);
            txtAte15dias.Name = "txtAte15dias";
            txtAte15dias.Size = new Size(120, 25);
            txtAte15dias.TabIndex = 2;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(147, 52);
            label2.Name = "label2";
            label2.TabIndex = 3;
            label2.Text = "30 dias ou mais (%)";
            // 
            // txtMaior30dias
            // 
            txtMaior30dias.Location = new Point(150, 72);
            txtMaior30dias.Name = "txtMaior30dias";
            txtMaior30dias.Size = new Size(120, 25);
            txtMaior30dias.TabIndex = 4;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 132);
            label3.Name = "label3";
            label3.TabIndex = 1;
            label3.Text = "Pasta do backup";
            // 
            // txtBackupPath
            // 
            txtBackupPath.Location = new Point(12, 152);
            txtBackupPath.Name = "txtBackupPath";
            txtBackupPath.Size = new Size(400, 25);
            txtBackupPath.TabIndex = 2;
            // 
            // btnSalvar
            // 
            btnSalvar.Location = new Point(337, 190);
            btnSalvar.Name = "btnSalvar";
            btnSalvar.Size = new Size(75, 25);
            btnSalvar.TabIndex = 3;
            btnSalvar.Text = "Salvar";
            btnSalvar.Click += new EventHandler(btnSalvar_Click);
            // 
            // btnCancelar
            // 
            btnCancelar.Location = new Point(256, 190);
            btnCancelar.Name = "btnCancelar";
            btnCancelar.Size = new Size(75, 25);
            btnCancelar.TabIndex = 4;
            btnCancelar.Text = "Cancelar";
            btnCancelar.Click += new EventHandler(btnCancelar_Click);
            // 
            // FrmAppConfig
            // 
            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(424, 227);
            Controls.Add(btnCancelar);
            Controls.Add(btnSalvar);
            Controls.Add(txtBackupPath);
            Controls.Add(label3);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FrmAppConfig";
            Text = "Configurações";
            Load += new EventHandler(FrmAppConfig_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
