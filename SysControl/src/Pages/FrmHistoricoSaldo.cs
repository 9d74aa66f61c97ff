/*
 * Asks PagamentoService for the payments between two picked months, grouped under a date key, and
 * lists each group's month name, year and summed ValorPago, with the sum of all groups in the
 * total box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysControl.Service;
using SysControl.Shared.Enums;
using SysControl.Shared.Extensions;

namespace SysControl.Pages
{
    /// <summary>
    /// The sums received month by month, from the first to the last month chosen, and their total.
    /// </summary>
    public class FrmHistoricoSaldo : FrmBase
    {
        private Label label1;
        private DateTimePicker dtpMesInicial;
        private Label label2;
        private DateTimePicker dtpMesFinal;
        private Button btnBuscar;
        private DataGridView saldoDataGrid;
        private Label label3;
        private TextBox txtTotal;

        private readonly PagamentoService _pagamentoService = new PagamentoService();

        private IContainer components = null;

        public FrmHistoricoSaldo()
        {
            InitializeComponent();
        }

        #region Controls

        /// <summary>
        /// Only the month and year of each picker count: the service widens them to whole months.
        /// </summary>
        private void btnBuscar_Click(object sender, EventArgs e)
        {
            // Rows appear in whatever order the service returns the groups.
            var meses = _pagamentoService.HistoricoSaldo(dtpMesInicial.Value, dtpMesFinal.Value);

            saldoDataGrid.Rows.Clear();
            foreach (var mes in meses)
                saldoDataGrid.Rows.Add(((Mes)mes.Key.Month).GetDescription(), mes.Key.Year, mes.Sum(p => p.ValorPago).ToString("N2"));

            // Each group is summed again for the total; when the range has no payments no rows are
            // shown and the total reads 0,00.
            txtTotal.Text = meses.Sum(m => m.Sum(p => p.ValorPago)).ToString("N2");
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
            label1 = new Label();
            dtpMesInicial = new DateTimePicker();
            label2 = new Label();
            dtpMesFinal = new DateTimePicker();
            btnBuscar = new Button();
            saldoDataGrid = new DataGridView();
            label3 = new Label();
            txtTotal = new TextBox();
            ((ISupportInitialize)saldoDataGrid).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.TabIndex = 0;
            label1.Text = "Mês inicial";
            // 
            // dtpMesInicial
            // 
            dtpMesInicial.CustomFormat = "MM/yyyy";
            dtpMesInicial.Format = DateTimePickerFormat.Custom;
            dtpMesInicial.Location = new Point(12, 29);
            dtpMesInicial.Name = "dtpMesInicial";
            dtpMesInicial.ShowUpDown = true;
            dtpMesInicial.Size = new Size(120, 25);
            dtpMesInicial.TabIndex = 1;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(142, 9);
            label2.Name = "label2";
            label2.TabIndex = 2;
            label2.Text = "Mês final";
            // 
            // dtpMesFinal
            // 
            dtpMesFinal.CustomFormat = "MM/yyyy";
            dtpMesFinal.Format = DateTimePickerFormat.Custom;
            dtpMesFinal.Location = new Point(142, 29);
            dtpMesFinal.Name = "dtpMesFinal";
            dtpMesFinal.ShowUpDown = true;
            dtpMesFinal.Size = new Size(120, 25);
            dtpMesFinal.TabIndex = 3;
            // 
            // btnBuscar
            // 
            btnBuscar.Location = new Point(272, 29);
            btnBuscar.Name = "btnBuscar";
            btnBuscar.Size = new Size(75, 25);
            btnBuscar.TabIndex = 4;
            btnBuscar.Text = "Buscar";
            btnBuscar.Click += new EventHandler(btnBuscar_Click);
            // 
            // saldoDataGrid
            // 
            saldoDataGrid.AllowUserToAddRows = false;
            saldoDataGrid.AllowUserToDeleteRows = false;
            saldoDataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            saldoDataGrid.Columns.Add("Mes", "Mês");
            saldoDataGrid.Columns.Add("Ano", "Ano");
            saldoDataGrid.Columns.Add("Valor", "Recebido");
            saldoDataGrid.Location = new Point(12, 64);
            saldoDataGrid.Name = "saldoDataGrid";
            saldoDataGrid.ReadOnly = true;
            saldoDataGrid.RowHeadersVisible = false;
            saldoDataGrid.Size = new Size(420, 250);
            saldoDataGrid.TabIndex = 5;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(262, 327);
            label3.Name = "label3";
            label3.TabIndex = 6;
            label3.Text = "Total";
            // 
            // txtTotal
            // 
            txtTotal.Location = new Point(312, 324);
            txtTotal.Name = "txtTotal";
            txtTotal.ReadOnly = true;
            txtTotal.Size = new Size(120, 25);
            txtTotal.TabIndex = 7;
            txtTotal.Text = "0,00";
            // 
            // FrmHistoricoSaldo
            // 
            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(444, 361);
            Controls.Add(txtTotal);
            Controls.Add(label3);
            Controls.Add(saldoDataGrid);
            Controls.Add(btnBuscar);
            Controls.Add(dtpMesFinal);
            Controls.Add(label2);
            Controls.Add(dtpMesInicial);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FrmHistoricoSaldo";
            Text = "Histórico de Saldo";
            ((ISupportInitialize)saldoDataGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
