/*
 * Builds a sale on screen and saves it through VendaService. The description box is autocompleted
 * from the product list loaded on Load, and a match fills the code box. Adicionar looks products
 * up by that code, adds them to the cart list, mirrors the cart row for row in the grid and
 * updates the total. FrmClienteBuscar hands the customer back through SelecionarCliente. Finalizar
 * checks customer, cart and payment method, builds the sale, adds instalments from GerarParcelas
 * for Carnê, and closes the form only when the service returns a non-null result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysControl.CustomControls;
using SysControl.Model;
using SysControl.Service;
using SysControl.Shared.Enums;
using SysControl.Shared.Extensions;
using ClienteModel = SysControl.Cliente.Model.ClienteModel;
using ParcelaModel = SysControl.Parcela.Model.ParcelaModel;
using VendaModel = SysControl.Venda.Model.VendaModel;

namespace SysControl.Pages
{
    /// <summary>
    /// A sale: customer, cart of products, payment method and, for Carnê, its instalments.
    /// </summary>
    public class FrmInicarVenda : FrmBase
    {
        private Label lblCliente;
        private Button btnCliente;
        private GroupBox gbProduto;
        private Label label1;
        private TextBox txtCodigo;
        private Label label2;
        private TextBox txtDescricao;
        private Label label3;
        private NumericUpDown numQuantidade;
        private Label label4;
        private DecimalTextBox txtDesconto;
        private Button btnAdicionar;
        private DataGridView dgvCarrinho;
        private GroupBox gbPagamento;
        private ComboBox cbFormaPagamento;
        private GroupBox gbCarne;
        private Label label5;
        private NumericUpDown numParcelas;
        private Label label6;
        private DateTimePicker dtpVencimento;
        private Label lblTotal;
        private Button btnFinalizar;

        private readonly ProdutoService _produtoService = new ProdutoService();
        private readonly VendaService _vendaService = new VendaService();
        /// <summary>
        /// Cart lines in the order they were added; grid row n always shows item n, which Adicionar
        /// relies on to find the row to refresh.
        /// </summary>
        private readonly List<ProdutoVendaModel> _carrinho = new List<ProdutoVendaModel>();
        /// <summary>
        /// Payment methods without Indefinido, in enum order; the combo gets their descriptions in
        /// this same order, so a combo index is also an index into this list.
        /// </summary>
        private readonly List<FormaDePagamento> _formas = Enum.GetValues(typeof(FormaDePagamento))
            .Cast<FormaDePagamento>().Where(f => f != FormaDePagamento.Indefinido).ToList();
        private List<ProdutoModel> _produtos = new List<ProdutoModel>();
        private ClienteModel _cliente;

        private System.ComponentModel.IContainer components = null;

        public FrmInicarVenda()
        {
            InitializeComponent();
            cbFormaPagamento.Items.AddRange(_formas.Select(f => f.GetDescription()).ToArray());
            // Default first due date: one month from today.
            dtpVencimento.Value = DateTime.Today.AddMonths(1);
        }

        /// <summary>
        /// Called by FrmClienteBuscar with the customer picked there.
        /// </summary>
        public void SelecionarCliente(ClienteModel cliente)
        {
            // Finalizar refuses to save while this is still null.
            _cliente = cliente;
            lblCliente.Text = "Cliente: " + cliente.Nome;
        }

        /// <summary>
        /// Splits the total into monthly instalments from the first due date on (its day kept where
        /// the month has it: 31/01 gives 28/02 and 31/03). The cents that don't divide go to the
        /// first one, e.g. 100,00 in 3 gives 33,34 + 33,33 + 33,33.
        /// </summary>
        public static List<ParcelaModel> GerarParcelas(decimal total, int quantidade, DateTime primeiroVencimento)
        {
            // Instalment value cut down, never rounded up, to whole cents. With quantidade 1 the
            // line below gives the single instalment the whole total, fractions of a cent
            // included; quantidade must be at least 1, since dividing the decimal by zero throws.
            var valor = Math.Floor(total / quantidade * 100) / 100;

            var parcelas = new List<ParcelaModel>();
            for (var i = 0; i < quantidade; i++)
            {
                var parcela = i == 0 ? total - valor * (quantidade - 1) : valor;
                parcelas.Add(new ParcelaModel { ValorParcela = parcela, TotalPagar = parcela,
                    DataVencimento = primeiroVencimento.AddMonths(i), Status = StatusDaVenda.EmDia });
            }
            return parcelas;
        }

        #region Controls

        private void FrmInicarVenda_Load(object sender, EventArgs e)
        {
            // Loaded once per opening; products added elsewhere while the form is open are not
            // suggested.
            _produtos = _produtoService.AutoCompleteDescricao();
            txtDescricao.AutoCompleteCustomSource.AddRange(_produtos.Select(p => p.Descricao).ToArray());
        }

        private void btnCliente_Click(object sender, EventArgs e)
        {
            var frm = new FrmClienteBuscar(this);

            frm.ShowDialog();
        }

        /// <summary>
        /// A description picked from the list puts its product's code in the code box, which
        /// Adicionar then looks up.
        /// </summary>
        private void txtDescricao_TextChanged(object sender, EventArgs e)
        {
            // Exact, case-sensitive match, so partial typing finds nothing; with two products of
            // the same description the first listed wins.
            var produto = _produtos.FirstOrDefault(p => p.Descricao == txtDescricao.Text);

            if (produto != null)
                txtCodigo.Text = produto.Codigo;
        }

        private void btnAdicionar_Click(object sender, EventArgs e)
        {
            // Looks up the code through the service rather than the cached list.
            var produto = _produtoService.Get(txtCodigo.Text);

            if (produto == null)
            {
                MessageBox.Show($"Nenhum produto com o código '{txtCodigo.Text}'!", "Produto não encontrado",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The item's Id is the product's, which VendaController.Incluir lowers the stock by and
            // ExluirParaDevolucao reads one row of; a product already in the cart adds to its line.
            var item = _carrinho.FirstOrDefault(p => p.Id == produto.Id);
            if (item == null)
            {
                item = new ProdutoVendaModel
                {
                    Id = produto.Id, Codigo = produto.Codigo, Descricao = produto.Descricao, Tamanho = produto.Tamanho,
                    PrecoVenda = produto.PrecoVenda, PrecoDesconto = txtDesconto.Value
                };
                _carrinho.Add(item);
                // Adds the empty row in step with the cart so that the index lookup below finds
                // it.
                dgvCarrinho.Rows.Add();
            }
            // For example, adding 2 and then 3 of one product leaves a single line with quantity
            // 5.
            item.Quantidade += Convert.ToInt32(numQuantidade.Value);
            dgvCarrinho.Rows[_carrinho.IndexOf(item)].SetValues(item.Codigo, item.Descricao, item.Quantidade,
                item.PrecoVenda.ToString("N2"), item.PrecoDesconto.ToString("N2"), item.Total.ToString("N2"));
            lblTotal.Text = "Total: " + _carrinho.Sum(p => p.Total).ToString("N2");

            // Resets the inputs for the next product; the quantity goes back to its minimum of 1.
            txtCodigo.Clear();
            txtDescricao.Clear();
            numQuantidade.Value = 1;
            txtDesconto.Text = "0,00";
            txtCodigo.Focus();
        }

        private void cbFormaPagamento_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the instalment fields only when Carnê is chosen.
            gbCarne.Visible = _formas[cbFormaPagamento.SelectedIndex] == FormaDePagamento.Carne;
        }

        private void btnFinalizar_Click(object sender, EventArgs e)
        {
            // Checks run in this order, and only the first problem found is reported.
            string aviso = _cliente == null ? "Selecione o cliente!"
                : _carrinho.Count == 0 ? "Adicione ao menos um produto!"
                : cbFormaPagamento.SelectedIndex < 0 ? "Escolha a forma de pagamento!"
                : null;
            if (aviso != null)
            {
                MessageBox.Show(aviso, "Venda incompleta", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var total = _carrinho.Sum(p => p.Total);
            var venda = new VendaModel
            {
                ClienteId = _cliente.Id, DataVenda = DateTime.Now, ValorVenda = total, TotalPagar = total,
                Status = StatusDaVenda.EmDia, FormaPagamento = _formas[cbFormaPagamento.SelectedIndex], Produtos = _carrinho
            };
            if (venda.FormaPagamento == FormaDePagamento.Carne)
                venda.Parcelas = GerarParcelas(total, Convert.ToInt32(numParcelas.Value), dtpVencimento.Value.Date);

            // On a null result the form stays open with the cart and choices intact, so the sale
            // can be tried again.
            if (_vendaService.Incluir(venda) == null)
            {
                MessageBox.Show("Não foi possível salvar a venda; nada foi gravado.", "Venda desfeita",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MessageBox.Show("Venda finalizada!", "Sucesso!", MessageBoxButtons.OK, MessageBoxIcon.Information);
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

        /// <summary>
        /// Limits set here: 1 to 1000 per add and 1 to 24 instalments, so GerarParcelas never
        /// receives zero. The cart grid is read-only with six columns, filled in the order
        /// SetValues uses. The Carnê group starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            lblCliente = new Label();
            btnCliente = new Button();
            gbProduto = new GroupBox();
            label1 = new Label();
            txtCodigo = new TextBox();
            label2 = new Label();
            txtDescricao = new TextBox();
            label3 = new Label();
            numQuantidade = new NumericUpDown();
            label4 = new Label();
            txtDesconto = new DecimalTextBox();
            btnAdicionar = new Button();
            dgvCarrinho = new DataGridView();
            gbPagamento = new GroupBox();
            cbFormaPagamento = new ComboBox();
            gbCarne = new GroupBox();
            label5 = new Label();
            numParcelas = new NumericUpDown();
            label6 = new Label();
            dtpVencimento = new DateTimePicker();
            lblTotal = new Label();
            btnFinalizar = new Button();
            SuspendLayout();

            lblCliente.AutoSize = true;
            lblCliente.Location = new Point(12, 18);
            lblCliente.Name = "lblCliente";
            lblCliente.Text = "Cliente: (nenhum)";

            btnCliente.Location = new Point(615, 12);
            btnCliente.Name = "btnCliente";
            btnCliente.Size = new Size(130, 27);
            btnCliente.Text = "Buscar Cliente";
            btnCliente.Click += new EventHandler(btnCliente_Click);

            gbProduto.Controls.Add(label1);
            gbProduto.Controls.Add(txtCodigo);
            gbProduto.Controls.Add(label2);
            gbProduto.Controls.Add(txtDescricao);
            gbProduto.Controls.Add(label3);
            gbProduto.Controls.Add(numQuantidade);
            gbProduto.Controls.Add(label4);
            gbProduto.Controls.Add(txtDesconto);
            gbProduto.Controls.Add(btnAdicionar);
            gbProduto.Location = new Point(15, 48);
            gbProduto.Name = "gbProduto";
            gbProduto.Size = new Size(730, 80);
            gbProduto.Text = "Produto";

            label1.AutoSize = true;
            label1.Location = new Point(6, 21);
            label1.Name = "label1";
            label1.Text = "Código";

            txtCodigo.Location = new Point(9, 41);
            txtCodigo.Name = "txtCodigo";
            txtCodigo.Size = new Size(120, 25);

            label2.AutoSize = true;
            label2.Location = new Point(135, 21);
            label2.Name = "label2";
            label2.Text = "Descrição";

            txtDescricao.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtDescricao.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtDescricao.Location = new Point(138, 41);
            txtDescricao.Name = "txtDescricao";
            txtDescricao.Size = new Size(300, 25);
            txtDescricao.TextChanged += new EventHandler(txtDescricao_TextChanged);

            label3.AutoSize = true;
            label3.Location = new Point(444, 21);
            label3.Name = "label3";
            label3.Text = "Qtd.";

            numQuantidade.Location = new Point(447, 41);
            numQuantidade.Maximum = 1000;
            numQuantidade.Minimum = 1;
            numQuantidade.Name = "numQuantidade";
            numQuantidade.Size = new Size(70, 25);

            label4.AutoSize = true;
            label4.Location = new Point(523, 21);
            label4.Name = "label4";
            label4.Text = "Preço c/ desc.";

            txtDesconto.Location = new Point(526, 41);
            txtDesconto.Name = "txtDesconto";
            txtDesconto.Size = new Size(100, 25);
            txtDesconto.Text = "0,00";

            btnAdicionar.Location = new Point(632, 40);
            btnAdicionar.Name = "btnAdicionar";
            btnAdicionar.Size = new Size(90, 27);
            btnAdicionar.Text = "Adicionar";
            btnAdicionar.Click += new EventHandler(btnAdicionar_Click);

            dgvCarrinho.AllowUserToAddRows = false;
            dgvCarrinho.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvCarrinho.ColumnCount = 6;
            dgvCarrinho.Columns[0].HeaderText = "Código";
            dgvCarrinho.Columns[1].HeaderText = "Descrição";
            dgvCarrinho.Columns[1].FillWeight = 250F;
            dgvCarrinho.Columns[2].HeaderText = "Qtd.";
            dgvCarrinho.Columns[3].HeaderText = "Preço";
            dgvCarrinho.Columns[4].HeaderText = "Preço c/ desc.";
            dgvCarrinho.Columns[5].HeaderText = "Total";
            dgvCarrinho.Location = new Point(15, 136);
            dgvCarrinho.Name = "dgvCarrinho";
            dgvCarrinho.ReadOnly = true;
            dgvCarrinho.RowHeadersVisible = false;
            dgvCarrinho.Size = new Size(730, 200);

            gbPagamento.Controls.Add(cbFormaPagamento);
            gbPagamento.Location = new Point(15, 344);
            gbPagamento.Name = "gbPagamento";
            gbPagamento.Size = new Size(220, 80);
            gbPagamento.Text = "Forma de Pagamento";

            cbFormaPagamento.DropDownStyle = ComboBoxStyle.DropDownList;
            cbFormaPagamento.Location = new Point(9, 41);
            cbFormaPagamento.Name = "cbFormaPagamento";
            cbFormaPagamento.Size = new Size(200, 25);
            cbFormaPagamento.SelectedIndexChanged += new EventHandler(cbFormaPagamento_SelectedIndexChanged);

            gbCarne.Controls.Add(label5);
            gbCarne.Controls.Add(numParcelas);
            gbCarne.Controls.Add(label6);
            gbCarne.Controls.Add(dtpVencimento);
            gbCarne.Location = new Point(241, 344);
            gbCarne.Name = "gbCarne";
            gbCarne.Size = new Size(250, 80);
            gbCarne.Text = "Carnê";
            gbCarne.Visible = false;

            label5.AutoSize = true;
            label5.Location = new Point(6, 21);
            label5.Name = "label5";
            label5.Text = "Parcelas";

            numParcelas.Location = new Point(9, 41);
            numParcelas.Maximum = 24;
            numParcelas.Minimum = 1;
            numParcelas.Name = "numParcelas";
            numParcelas.Size = new Size(70, 25);

            label6.AutoSize = true;
            label6.Location = new Point(85, 21);
            label6.Name = "label6";
            label6.Text = "1º Vencimento";

            dtpVencimento.Format = DateTimePickerFormat.Short;
            dtpVencimento.Location = new Point(88, 41);
            dtpVencimento.Name = "dtpVencimento";
            dtpVencimento.Size = new Size(150, 25);

            lblTotal.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            lblTotal.Location = new Point(497, 370);
            lblTotal.Name = "lblTotal";
            lblTotal.Size = new Size(248, 25);
            lblTotal.Text = "Total: 0,00";
            lblTotal.TextAlign = ContentAlignment.MiddleRight;

            btnFinalizar.Location = new Point(645, 434);
            btnFinalizar.Name = "btnFinalizar";
            btnFinalizar.Size = new Size(100, 27);
            btnFinalizar.Text = "Finalizar";
            btnFinalizar.Click += new EventHandler(btnFinalizar_Click);

            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(760, 472);
            Controls.Add(btnCliente);
            Controls.Add(gbProduto);
            Controls.Add(dgvCarrinho);
            Controls.Add(gbPagamento);
            Controls.Add(gbCarne);
            Controls.Add(btnFinalizar);
            Controls.Add(lblCliente);
            Controls.Add(lblTotal);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FrmInicarVenda";
            Text = "Iniciar Venda";
            Load += new EventHandler(FrmInicarVenda_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
