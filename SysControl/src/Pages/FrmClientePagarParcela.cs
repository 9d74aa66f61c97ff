/*
 * Shows one instalment's due date, remaining amount, interest and amount due, then on Pagar
 * records a payment against it and recomputes the sale's remaining total from all of its
 * instalments. The Load handler fixes _valorDevido once, and the click handler works from that
 * value and the instalment object loaded with it. The instalment, the payment and the sale are
 * saved in that order by separate service calls, after which the calling form is refreshed and
 * this one closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysControl.CustomControls;
using SysControl.Model;
using SysControl.Service;
using Enums = SysControl.Shared.Enums;
using ParcelaModel = SysControl.Parcela.Model.ParcelaModel;

namespace SysControl.Pages
{
    /// <summary>
    /// Pays one instalment, in full or in part. The amount received comes off the amount due
    /// (TotalPagar + Juros) and is recorded as a payment, up to the amount due (the rest is
    /// change); the sale's TotalPagar becomes the sum of its instalments' TotalPagar.
    /// </summary>
    public class FrmClientePagarParcela : FrmBase
    {
        private readonly ParcelaService _parcelaService = new ParcelaService();
        private readonly VendaService _vendaService = new VendaService();
        private readonly PagamentoService _pagamentoService = new PagamentoService();
        /// <summary>
        /// The form that opened this one; it is refreshed just before this one closes after a
        /// payment.
        /// </summary>
        private readonly FrmClienteVendaDetalhes _frmClienteVendaDetalhes;
        private readonly Guid _parcelaId;
        private readonly Guid _vendaId;
        private ParcelaModel _parcela;
        /// <summary>
        /// Amount due as fixed at load; the new balance and the recorded payment are both measured
        /// against it, not against a value recomputed at click time.
        /// </summary>
        private decimal _valorDevido;

        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox txtVencimento;
        private TextBox txtTotalPagar;
        private TextBox txtJuros;
        private TextBox txtValorDevido;
        private DecimalTextBox txtValorRecebido;
        private Button btnPagar;
        private System.ComponentModel.IContainer components = null;

        public FrmClientePagarParcela(FrmClienteVendaDetalhes frm, Guid parcelaId, Guid vendaId)
        {
            InitializeComponent();
            _frmClienteVendaDetalhes = frm;
            _parcelaId = parcelaId;
            _vendaId = vendaId;
        }

        #region Controls

        private void FrmClientePagarParcela_Load(object sender, EventArgs e)
        {
            _parcela = _parcelaService.Get(_parcelaId);
            // Juros is computed on every read and not in whole cents; it is read once and rounded,
            // so paying the amount due shown leaves exactly 0,00.
            decimal juros = Math.Round(_parcela.Juros, 2);
            _valorDevido = _parcela.TotalPagar + juros;

            txtVencimento.Text = _parcela.DataVencimento.ToShortDateString();
            txtTotalPagar.Text = _parcela.TotalPagar.ToString("N2");
            txtJuros.Text = juros.ToString("N2");
            txtValorDevido.Text = _valorDevido.ToString("N2");
        }

        private void btnPagar_Click(object sender, EventArgs e)
        {
            decimal valorRecebido = txtValorRecebido.Value;
            // Zero and negative amounts are refused before anything is saved.
            if (valorRecebido <= 0.00M)
            {
                MessageBox.Show("Informe o valor recebido!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The interest is folded into what remains, e.g. 100,00 + 2,00 of Juros with 50,00
            // received leaves 52,00; receiving more than is due leaves 0,00.
            _parcela.TotalPagar = Math.Max(_valorDevido - valorRecebido, 0.00M);
            // Status changes only when the instalment is fully paid; a partial payment leaves it
            // as it was.
            if (_parcela.TotalPagar == 0.00M)
                _parcela.Status = Enums.StatusDaVenda.Pago;
            _parcelaService.Alterar(_parcela);

            // ValorPago example: with 102,00 due and 120,00 received the payment is 102,00; with
            // 50,00 received it is 50,00.
            _pagamentoService.Incluir(new PagamentoModel
            {
                OrigemId = _parcela.Id,
                DataPagamento = DateTime.Today,
                ValorPago = Math.Min(valorRecebido, _valorDevido),
                TipoPagamento = Enums.TipoPagamento.Parcela
            });

            var venda = _vendaService.Get(_vendaId);
            // Runs after the instalment was saved so the sum includes its new TotalPagar; Result
            // waits for the query on the UI thread.
            venda.TotalPagar = _parcelaService.GetByVendaIdAsync(_vendaId).Result.Sum(p => p.TotalPagar);
            if (venda.TotalPagar == 0.00M)
                venda.Status = Enums.StatusDaVenda.Pago;
            _vendaService.Editar(venda);

            // The caller refreshes before this form closes, so its list already reflects the
            // payment.
            _frmClienteVendaDetalhes.GetDadosCompraCliente();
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
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            txtVencimento = new TextBox();
            txtTotalPagar = new TextBox();
            txtJuros = new TextBox();
            txtValorDevido = new TextBox();
            txtValorRecebido = new DecimalTextBox();
            btnPagar = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 16);
            label1.Name = "label1";
            label1.TabIndex = 2;
            label1.Text = "Vencimento";
            // 
            // txtVencimento
            // 
            txtVencimento.Location = new Point(130, 12);
            txtVencimento.Name = "txtVencimento";
            txtVencimento.ReadOnly = true;
            txtVencimento.Size = new Size(180, 25);
            txtVencimento.TabIndex = 3;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 49);
            label2.Name = "label2";
            label2.TabIndex = 4;
            label2.Text = "Total a pagar";
            // 
            // txtTotalPagar
            // 
            txtTotalPagar.Location = new Point(130, 45);
            txtTotalPagar.Name = "txtTotalPagar";
            txtTotalPagar.ReadOnly = true;
            txtTotalPagar.Size = new Size(180, 25);
            txtTotalPagar.TabIndex = 5;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 82);
            label3.Name = "label3";
            label3.TabIndex = 6;
            label3.Text = "Juros";
            // 
            // txtJuros
            // 
            txtJuros.Location = new Point(130, 78);
            txtJuros.Name = "txtJuros";
            txtJuros.ReadOnly = true;
            txtJuros.Size = new Size(180, 25);
            txtJuros.TabIndex = 7;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(12, 115);
            label4.Name = "label4";
            label4.TabIndex = 8;
            label4.Text = "Valor devido";
            // 
            // txtValorDevido
            // 
            txtValorDevido.Location = new Point(130, 111);
            txtValorDevido.Name = "txtValorDevido";
            txtValorDevido.ReadOnly = true;
            txtValorDevido.Size = new Size(180, 25);
            txtValorDevido.TabIndex = 9;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(12, 148);
            label5.Name = "label5";
            label5.TabIndex = 10;
            label5.Text = "Valor recebido";
            // 
            // txtValorRecebido
            // 
            txtValorRecebido.Location = new Point(130, 144);
            txtValorRecebido.Name = "txtValorRecebido";
            txtValorRecebido.Size = new Size(180, 25);
            txtValorRecebido.TabIndex = 0;
            txtValorRecebido.Text = "0,00";
            // 
            // btnPagar
            // 
            btnPagar.Location = new Point(210, 184);
            btnPagar.Name = "btnPagar";
            btnPagar.Size = new Size(100, 32);
            btnPagar.TabIndex = 1;
            btnPagar.Text = "Pagar";
            btnPagar.UseVisualStyleBackColor = true;
            btnPagar.Click += new EventHandler(btnPagar_Click);
            // 
            // FrmClientePagarParcela
            // 
            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(324, 228);
            Controls.Add(label1);
            Controls.Add(txtVencimento);
            Controls.Add(label2);
            Controls.Add(txtTotalPagar);
            Controls.Add(label3);
            Controls.Add(txtJuros);
            Controls.Add(label4);
            Controls.Add(txtValorDevido);
            Controls.Add(label5);
            Controls.Add(txtValorRecebido);
            Controls.Add(btnPagar);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FrmClientePagarParcela";
            Text = "Pagar parcela";
            Load += new EventHandler(FrmClientePagarParcela_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
