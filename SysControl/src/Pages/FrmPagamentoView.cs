/*
 * Lists, on load, the payments returned for one id, sorted by date, and shows their sum with two
 * decimals.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysControl.Service;
using SysControl.Shared.Extensions;

namespace SysControl.Pages
{
    /// <summary>
    /// The payments of one instalment or one sale (a sale's Id also brings its instalments'
    /// payments) and their sum.
    /// </summary>
    public class FrmPagamentoView : FrmBase
    {
        private readonly PagamentoService _pagamentoService = new PagamentoService();
        /// <summary>
        /// Id of the instalment or sale whose payments are listed. It is set once, by the
        /// constructor.
        /// </summary>
        private readonly Guid _origemId;

        private DataGridView pagamentosDataGrid;
        private DataGridViewTextBoxColumn DataPagamento;
        private DataGridViewTextBoxColumn ValorPago;
        private DataGridViewTextBoxColumn TipoPagamento;
        private Label label1;
        private TextBox txtTotal;
        private System.ComponentModel.IContainer components = null;

        public FrmPagamentoView(Guid origemId)
        {
            InitializeComponent();
            _origemId = origemId;
        }

        #region Controls

        private void FrmPagamentoView_Load(object sender, EventArgs e)
        {
            var pagamentos = _pagamentoService.GetPagamentos(_origemId);

            // Sorting only affects the order of the rows; the total below adds every returned
            // payment.
            foreach (var item in pagamentos.OrderBy(p => p.DataPagamento))
            {
                pagamentosDataGrid.Rows.Add(item.DataPagamento, item.ValorPago, item.TipoPagamento.GetDescription());
            }

            txtTotal.Text = pagamentos.Sum(p => p.ValorPago).ToString("N2");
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

        /// <summary>
        /// The date column uses the short date format, and values are right-aligned with two
        /// decimals.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle valorStyle = new DataGridViewCellStyle();
            pagamentosDataGrid = new DataGridView();
            DataPagamento = new DataGridViewTextBoxColumn();
            ValorPago = new DataGridViewTextBoxColumn();
            TipoPagamento = new DataGridViewTextBoxColumn();
            label1 = new Label();
            txtTotal = new TextBox();
            ((System.ComponentModel.ISupportInitialize)pagamentosDataGrid).BeginInit();
            SuspendLayout();
            // 
            // pagamentosDataGrid
            // 
            pagamentosDataGrid.AllowUserToAddRows = false;
            pagamentosDataGrid.AllowUserToDeleteRows = false;
            pagamentosDataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            pagamentosDataGrid.Columns.AddRange(new DataGridViewColumn[] { DataPagamento, ValorPago, TipoPagamento });
            pagamentosDataGrid.Location = new Point(12, 12);
            pagamentosDataGrid.Name = "pagamentosDataGrid";
            pagamentosDataGrid.ReadOnly = true;
            pagamentosDataGrid.RowHeadersVisible = false;
            pagamentosDataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            pagamentosDataGrid.Size = new Size(456, 240);
            pagamentosDataGrid.TabIndex = 0;
            // 
            // DataPagamento
            // 
            dataStyle.Format = "d";
            DataPagamento.DefaultCellStyle = dataStyle;
            DataPagamento.HeaderText = "Data";
            DataPagamento.Name = "DataPagamento";
            // 
            // ValorPago
            // 
            valorStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            valorStyle.Format = "N2";
            ValorPago.DefaultCellStyle = valorStyle;
            ValorPago.HeaderText = "Valor";
            ValorPago.Name = "ValorPago";
            // 
            // TipoPagamento
            // 
            TipoPagamento.HeaderText = "Tipo";
            TipoPagamento.Name = "TipoPagamento";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(268, 268);
            label1.Name = "label1";
            label1.TabIndex = 1;
            label1.Text = "Total";
            // 
            // txtTotal
            // 
            txtTotal.Location = new Point(318, 264);
            txtTotal.Name = "txtTotal";
            txtTotal.ReadOnly = true;
            txtTotal.Size = new Size(150, 25);
            txtTotal.TabIndex = 2;
            txtTotal.TextAlign = HorizontalAlignment.Right;
            // 
            // FrmPagamentoView
            // 
            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(480, 301);
            Controls.Add(pagamentosDataGrid);
            Controls.Add(label1);
            Controls.Add(txtTotal);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FrmPagamentoView";
            Text = "Pagamentos";
            Load += new EventHandler(FrmPagamentoView_Load);
            ((System.ComponentModel.ISupportInitialize)pagamentosDataGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
