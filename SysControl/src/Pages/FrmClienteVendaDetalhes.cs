/*
 * Shows one sale: the products it contains, plus either its instalments or, when it has none, a
 * panel for paying the whole sale. The Load event starts GetDadosCompraCliente, which fetches the
 * sale and its instalments on a background task and then fills the grids on the UI thread. It
 * stores the sale and instalments in fields, and the click, key and button handlers rely on that.
 * In the payment panel, the discount and received-amount fields recompute the change and the
 * remaining balance. Paying saves the sale, records a payment and refreshes the parent customer
 * form; instalments are paid, viewed or edited through dialogs that receive this form or an
 * instalment Id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SysControl.Model;
using SysControl.Service;
using SysControl.Shared.Extensions;
using SysControl.Utils;
using Enums = SysControl.Shared.Enums;
using VendaModel = SysControl.Venda.Model.VendaModel;

namespace SysControl.Pages
{
    public class FrmClienteVendaDetalhes : FrmBase
    {
        /// <summary>
        /// Created in the constructor; used to load and save the sale.
        /// </summary>
        private readonly VendaService _vendaService;
        private readonly ParcelaService _parcelaService;
        /// <summary>
        /// Used only to record the payment for a sale without instalments.
        /// </summary>
        private readonly PagamentoService _pagamentoService;
        /// <summary>
        /// Parent customer form, reloaded after a sale payment and before this form closes.
        /// </summary>
        private readonly FrmClienteDetalhes _frmClienteDetalhes;
        /// <summary>
        /// Set once in the constructor; both fetches and the instalment payment dialog use it.
        /// </summary>
        private Guid _vendaId;
        /// <summary>
        /// Null until the background load finishes; the payment handler writes TotalPagar and
        /// Status back onto this object before saving it.
        /// </summary>
        private VendaModel _venda;
        /// <summary>
        /// Instalments of the sale; searched by the mouse-up handler and handed whole to the
        /// value-editing dialog.
        /// </summary>
        private IEnumerable<ParcelaModel> _parcelas;
        /// <summary>
        /// Null until a row is released with the mouse; it keeps the last clicked instalment, even
        /// after a reload.
        /// </summary>
        private ParcelaModel _parcelaSelecionada;

        private DataGridView produtosDataGrid;
        private GroupBox groupBox1;
        private GroupBox gbParcelas;
        private DataGridView parcelasDataGrid;
        /// <summary>
        /// Hidden Id column of the products grid.
        /// </summary>
        private DataGridViewTextBoxColumn Id;
        private DataGridViewTextBoxColumn Codigo;
        private DataGridViewTextBoxColumn Descricao;
        private DataGridViewTextBoxColumn Quantidade;
        private DataGridViewTextBoxColumn Tamanho;
        private DataGridViewTextBoxColumn Preco;
        private DataGridViewTextBoxColumn Total;
        private Button btnEfetuarPagamentoParcela;
        private GroupBox gbPagamento;
        private GroupBox groupBox2;
        private ComboBox cbFormaDePagamento;
        private TextBox txtTroco;
        private Label label3;
        private Label label4;
        private TextBox txtValorRecebido;
        private Label label5;
        private GroupBox groupBox3;
        private NumericUpDown txtDesconto;
        private Label label2;
        private TextBox txtValorFinal;
        private Label label1;
        private Label label8;
        private TextBox txtTotal;
        private Button btnEfetuarPagamentoVenda;
        /// <summary>
        /// Hidden first column of the instalments grid, holding each instalment's Guid; both mouse
        /// handlers read it as Cells[0].
        /// </summary>
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn ValorParcela;
        private DataGridViewTextBoxColumn TotalPagar;
        private DataGridViewTextBoxColumn Juros;
        private DataGridViewTextBoxColumn DataVencimento;
        private DataGridViewTextBoxColumn Status;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nothing is fetched here; loading waits for the form's Load event.
        /// </summary>
        public FrmClienteVendaDetalhes(Guid vendaId, FrmClienteDetalhes frmClienteDetalhes)
        {
            InitializeComponent();
            _vendaService = new VendaService();
            _parcelaService = new ParcelaService();
            _pagamentoService = new PagamentoService();
            _frmClienteDetalhes = frmClienteDetalhes;
            _vendaId = vendaId;
        }

        private void FrmClienteVendaDetalhes_Load(object sender, EventArgs e)
        {
            GetDadosCompraCliente();
        }
        public void GetDadosCompraCliente()
        {
            // Both fetches run off the UI thread; every control update goes through Invoke because
            // the grids may only be touched from the thread that created them.
            Task.Run(async () =>
            {
                // The sale is fetched first and the instalments after it, one after the other.
                _venda = await _vendaService.GetAsync(_vendaId);
                _parcelas = await _parcelaService.GetByVendaIdAsync(_vendaId);

                Invoke(new MethodInvoker(() =>
                {
                    // The grid is cleared first, so a repeated call does not duplicate rows.
                    parcelasDataGrid.Rows.Clear();
                    // With instalments, the payment panel stays unfilled; totals and payment
                    // methods are only loaded for sales without instalments.
                    if (_parcelas.Count() > 0)
                    {
                        // Earliest due date first.
                        foreach (var item in _parcelas.OrderBy(p => p.DataVencimento).ToList())
                        {
                            // Values must follow the column order set in InitializeComponent:
                            // hidden Id, instalment value, total to pay, interest, due date, then
                            // the status description.
                            parcelasDataGrid.Rows.Add(
                                item.Id
                                , item.ValorParcela
                                , item.TotalPagar
                                , item.Juros
                                , item.DataVencimento
                                , item.Status.GetDescription()
                            );
                        }
                    }
                    else
                    {
                        // Both boxes start at the amount still owed, formatted with two decimals
                        // in the current culture.
                        txtTotal.Text = txtValorFinal.Text = _venda.TotalPagar.ToString("N2");
                        PreencheCbFormaDePagamento();
                    }

                    // Cleared for the same reason as the instalments grid.
                    produtosDataGrid.Rows.Clear();
                    foreach (var item in _venda.Produtos)
                    {
                        // Values follow the product columns in order; Id and Codigo are hidden
                        // columns.
                        produtosDataGrid.Rows.Add(item.Id
                        ,item.Codigo
                        ,item.Descricao
                        ,item.Quantidade
                        ,item.Tamanho
                        ,item.PrecoVenda
                        ,item.Total);
                    }

                    // Exactly one of the two group boxes is shown, chosen by whether any
                    // instalment rows were added.
                    gbParcelas.Visible = parcelasDataGrid.RowCount > 0;
                    gbPagamento.Visible = parcelasDataGrid.RowCount < 1;

                    // Clears the grid's default selection, so no row looks chosen until the user
                    // clicks one.
                    parcelasDataGrid.ClearSelection();
                    produtosDataGrid.ClearSelection();
                }));

            });


        }
        /// <summary>
        /// Fills the combo with enum descriptions in enum order; the combo and its label are hidden
        /// in the designer.
        /// </summary>
        private void PreencheCbFormaDePagamento()
        {
            // Cleared first, so reloading does not duplicate entries.
            cbFormaDePagamento.Items.Clear();

            foreach (Enums.FormaDePagamento item in Enum.GetValues(typeof(Enums.FormaDePagamento)))
            {
                // Indefinido is left out of the payment method list.
                if (item != Enums.FormaDePagamento.Indefinido)
                {
                    cbFormaDePagamento.Items.Add(item.GetDescription());
                }
            }
        }
        /// <summary>
        /// Each run recomputes from _venda.TotalPagar, not from the current txtTotal, so running it
        /// twice for one change gives the same result.
        /// </summary>
        private void CalculaDesconto()
        {
            // Received amount is reset to zero whenever the discount changes, so change computed
            // against the old total cannot survive. Text that is not a number, such as a box
            // emptied with the mouse, is reset too.
            if (!decimal.TryParse(txtValorRecebido.Text, out var recebido) || recebido > 0) txtValorRecebido.Text = "0,00";
            // The NumericUpDown holds a percentage (default range 0 to 100); a value of 15 becomes
            // 0.15.
            decimal desconto = txtDesconto.Value / 100;
            decimal valor = _venda.TotalPagar;
            // Runs before the new total is written, so change is computed against the previous
            // txtTotal; with received just reset to zero it shows 0,00 either way.
            CalculaTroco();
            // Discount applies to what is still owed (TotalPagar), so earlier payments stay
            // counted; e.g. 200,00 owed with 10% gives 200 - 20 = 180,00, and 150,00 owed after
            // a payment of 50,00 gives 135,00, written to both Total and Valor Final.
            txtTotal.Text = txtValorFinal.Text = (valor - (valor * desconto)).ToString("N2");
        }

        /// <summary>
        /// Change is received minus total when received is greater, otherwise 0,00; 200,00 received
        /// on 180,00 gives 20,00. Both boxes are parsed with Convert.ToDecimal in the current
        /// culture.
        /// </summary>
        private void CalculaTroco()
        {
            // Does nothing while either box is empty.
            if (!string.IsNullOrEmpty(txtValorRecebido.Text) && !string.IsNullOrEmpty(txtTotal.Text))
            {
                if (Convert.ToDecimal(txtValorRecebido.Text) > Convert.ToDecimal(txtTotal.Text))
                {
                    txtTroco.Text = (Convert.ToDecimal(txtValorRecebido.Text) - Convert.ToDecimal(txtTotal.Text)).ToString("N2");
                }
                else
                {
                    txtTroco.Text = "0,00";
                }
            }

        }

        private void parcelasDataGrid_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Index -1 is the header row, which holds no instalment.
            if (e.RowIndex > -1)
            {
                // Column 0 is the hidden Id column holding the instalment Guid; the lookup
                // searches the loaded list, so the result is null if the row is not there.
                Guid parcelaId = new Guid(parcelasDataGrid.Rows[e.RowIndex].Cells[0].Value.ToString());
                // Selection is tracked on mouse up so the payment button acts on the last clicked
                // row.
                _parcelaSelecionada = _parcelas.Where(p => p.Id == parcelaId).FirstOrDefault();
            }
        }

        /// <summary>
        /// Click handler of the instalments panel button.
        /// </summary>
        private void btnEfetuarPagamento_Click(object sender, EventArgs e)
        {
            // Paying requires an instalment chosen by clicking a grid row first.
            if (_parcelaSelecionada == null)
            {
                MessageBox.Show("Selecione uma parcela!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
                
            // This form is passed in so the payment dialog can reach back to it after paying.
            FrmClientePagarParcela frmPagarParcela = new FrmClientePagarParcela(this,_parcelaSelecionada.Id, _vendaId);
            // Modal, so this form waits until the payment dialog closes.
            frmPagarParcela.ShowDialog();
        }

        /// <summary>
        /// Spinner arrows and value commits recompute the discount.
        /// </summary>
        private void txtDesconto_ValueChanged(object sender, EventArgs e)
        {
            CalculaDesconto();
        }

        /// <summary>
        /// Key presses in the spinner also trigger the recalculation.
        /// </summary>
        private void txtDesconto_KeyUp(object sender, KeyEventArgs e)
        {
            CalculaDesconto();
        }

        private void txtValorRecebido_KeyUp(object sender, KeyEventArgs e)
        {
            // The mask is applied before parsing so the conversions below read formatted currency
            // text.
            Masks.Dinheiro(txtValorRecebido);


            CalculaTroco();

            // Valor Final here means the amount still owed: total 180,00 with 50,00 received
            // leaves 130,00; receiving the total or more leaves 0,00.
            if (Convert.ToDecimal(txtValorRecebido.Text) < Convert.ToDecimal(txtTotal.Text))
            {
                txtValorFinal.Text = (Convert.ToDecimal(txtTotal.Text) - Convert.ToDecimal(txtValorRecebido.Text)).ToString("N2");
            }
            else
            {
                txtValorFinal.Text = "0,00";
            }
        }

        /// <summary>
        /// Pays a sale without instalments using the panel's current figures.
        /// </summary>
        private void btnEfetuarPagamentoVenda_Click(object sender, EventArgs e)
        {
            // The remaining balance, not the amount received, becomes the sale's TotalPagar; the
            // sale is only marked paid when nothing remains.
            _venda.TotalPagar = Convert.ToDecimal(txtValorFinal.Text);
            // When something is still owed, Status is left as it was.
            if (_venda.TotalPagar <= 0.00m)
                _venda.Status = Enums.StatusDaVenda.Pago;

            // The amount kept, received less the change (200,00 received on 180,00 records
            // 180,00), read before the box is reset below.
            decimal valorPago = Convert.ToDecimal(txtValorRecebido.Text) - Convert.ToDecimal(txtTroco.Text);

            // Shows the new remaining balance.
            txtTotal.Text = _venda.TotalPagar.ToString();
            txtValorRecebido.Text = "0.00";

            // The sale is saved before the payment record, and the parent form is refreshed only
            // after both calls return.
            _vendaService.Editar(_venda);
            // Payment is dated today and linked to the sale by its Id, with type Venda.
            _pagamentoService.Incluir(new PagamentoModel
            {
                OrigemId = _venda.Id,
                DataPagamento = DateTime.Today,
                ValorPago = valorPago,
                TipoPagamento = Enums.TipoPagamento.Venda
            });

            // Refreshes the customer screen so it reflects the new sale status before this form
            // closes.
            _frmClienteDetalhes.GetDadosCompraCliente();
            // Closes only after the save, the payment record and the parent refresh have all run.
            Close();
        }

        /// <summary>
        /// A right click on a data row opens a context menu for that instalment.
        /// </summary>
        private void parcelasDataGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (e.RowIndex > -1)
                {
                    parcelasDataGrid.ClearSelection();
                    // The right-clicked row is selected explicitly, since a right click alone does
                    // not move the grid selection.
                    parcelasDataGrid.Rows[e.RowIndex].Selected = true;

                    // The instalment Id from the hidden first column, passed to the payments view.
                    Guid parcelaId = (Guid)parcelasDataGrid.Rows[e.RowIndex].Cells[0].Value;

                    // A new menu is built on each right click; each lambda keeps this row's
                    // parcelaId.
                    ContextMenu m = new ContextMenu();
                    m.MenuItems.Add("Visualizar pagamentos", new EventHandler((object s, EventArgs ev) => VisualizarPagamentos(s, ev, parcelaId)));
                    m.MenuItems.Add("Alterar valores", new EventHandler((object s, EventArgs ev) => AlterarValores(s, ev)));

                    // Cursor position is converted to grid coordinates so the menu opens under the
                    // pointer.
                    Point point = parcelasDataGrid.PointToClient(Cursor.Position);
                    m.Show(parcelasDataGrid, point);
                }
            }
        }
        /// <summary>
        /// Opens, as a modal dialog, the payments recorded for one instalment.
        /// </summary>
        private void VisualizarPagamentos(object sender, EventArgs e, Guid parcelaId)
        {
            FrmPagamentoView frm = new FrmPagamentoView(parcelaId);
            frm.ShowDialog();
        }
        /// <summary>
        /// Also passes this form to the edit dialog.
        /// </summary>
        private void AlterarValores(object sender, EventArgs e)
        {
            // The edit dialog receives every loaded instalment, not only the clicked one.
            FrmAlterarValorParcela frm = new FrmAlterarValorParcela(this, _parcelas.ToList());
            frm.ShowDialog();
        }

        /// <summary>
        /// The components container is disposed only when disposing is true; the base class is
        /// always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires every control. gbParcelas and gbPagamento share the same location and
        /// size and both start hidden; after loading, exactly one of them is made visible. Column
        /// order here sets the cell indices used by Rows.Add and Cells[0]. The Load, grid mouse,
        /// KeyUp, ValueChanged and button Click events are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle produtosAlternatingStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle quantidadeStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle precoStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle totalStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle parcelasAlternatingStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle valorParcelaStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle totalPagarStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle jurosStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle dataVencimentoStyle = new DataGridViewCellStyle();
            this.produtosDataGrid = new DataGridView();
            this.Id = new DataGridViewTextBoxColumn();
            this.Codigo = new DataGridViewTextBoxColumn();
            this.Descricao = new DataGridViewTextBoxColumn();
            this.Quantidade = new DataGridViewTextBoxColumn();
            this.Tamanho = new DataGridViewTextBoxColumn();
            this.Preco = new DataGridViewTextBoxColumn();
            this.Total = new DataGridViewTextBoxColumn();
            this.groupBox1 = new GroupBox();
            this.gbParcelas = new GroupBox();
            this.btnEfetuarPagamentoParcela = new Button();
            this.parcelasDataGrid = new DataGridView();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.ValorParcela = new DataGridViewTextBoxColumn();
            this.TotalPagar = new DataGridViewTextBoxColumn();
            this.Juros = new DataGridViewTextBoxColumn();
            this.DataVencimento = new DataGridViewTextBoxColumn();
            this.Status = new DataGridViewTextBoxColumn();
            this.gbPagamento = new GroupBox();
            this.btnEfetuarPagamentoVenda = new Button();
            this.groupBox2 = new GroupBox();
            this.cbFormaDePagamento = new ComboBox();
            this.txtTroco = new TextBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.txtValorRecebido = new TextBox();
            this.label5 = new Label();
            this.groupBox3 = new GroupBox();
            this.txtDesconto = new NumericUpDown();
            this.label2 = new Label();
            this.txtValorFinal = new TextBox();
            this.label1 = new Label();
            this.label8 = new Label();
            this.txtTotal = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.produtosDataGrid)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.gbParcelas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.parcelasDataGrid)).BeginInit();
            this.gbPagamento.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDesconto)).BeginInit();
            this.SuspendLayout();
            // 
            // produtosDataGrid
            // 
            this.produtosDataGrid.AllowUserToAddRows = false;
            this.produtosDataGrid.AllowUserToDeleteRows = false;
            this.produtosDataGrid.AllowUserToOrderColumns = true;
            this.produtosDataGrid.AllowUserToResizeRows = false;
            produtosAlternatingStyle.BackColor = Color.FromArgb(224, 224, 224);
            this.produtosDataGrid.AlternatingRowsDefaultCellStyle = produtosAlternatingStyle;
            this.produtosDataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.produtosDataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.produtosDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.produtosDataGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.Id,
            this.Codigo,
            this.Descricao,
            this.Quantidade,
            this.Tamanho,
            this.Preco,
            this.Total});
            this.produtosDataGrid.Location = new Point(6, 24);
            this.produtosDataGrid.MultiSelect = false;
            this.produtosDataGrid.Name = "produtosDataGrid";
            this.produtosDataGrid.ReadOnly = true;
            this.produtosDataGrid.RowHeadersVisible = false;
            this.produtosDataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.produtosDataGrid.Size = new Size(764, 188);
            this.produtosDataGrid.TabIndex = 47;
            // 
            // Id
            // 
            this.Id.HeaderText = "Id";
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            this.Id.Visible = false;
            // 
            // Codigo
            // 
            this.Codigo.HeaderText = "Codigo";
            this.Codigo.Name = "Codigo";
            this.Codigo.ReadOnly = true;
            this.Codigo.Visible = false;
            // 
            // Descricao
            // 
            this.Descricao.HeaderText = "Descrição";
            this.Descricao.Name = "Descricao";
            this.Descricao.ReadOnly = true;
            // 
            // Quantidade
            // 
            quantidadeStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.Quantidade.DefaultCellStyle = quantidadeStyle;
            this.Quantidade.HeaderText = "Quantidade";
            this.Quantidade.Name = "Quantidade";
            this.Quantidade.ReadOnly = true;
            // 
            // Tamanho
            // 
            this.Tamanho.HeaderText = "Tamanho";
            this.Tamanho.Name = "Tamanho";
            this.Tamanho.ReadOnly = true;
            // 
            // Preco
            // 
            precoStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            precoStyle.Format = "C2";
            this.Preco.DefaultCellStyle = precoStyle;
            this.Preco.HeaderText = "Preço";
            this.Preco.Name = "Preco";
            this.Preco.ReadOnly = true;
            // 
            // Total
            // 
            totalStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            totalStyle.Format = "C2";
            this.Total.DefaultCellStyle = totalStyle;
            this.Total.HeaderText = "Total";
            this.Total.Name = "Total";
            this.Total.ReadOnly = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.produtosDataGrid);
            this.groupBox1.Location = new Point(12, 310);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(776, 218);
            this.groupBox1.TabIndex = 48;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Produtos";
            // 
            // gbParcelas
            // 
            this.gbParcelas.Controls.Add(this.btnEfetuarPagamentoParcela);
            this.gbParcelas.Controls.Add(this.parcelasDataGrid);
            this.gbParcelas.Location = new Point(12, 12);
            this.gbParcelas.Name = "gbParcelas";
            this.gbParcelas.Size = new Size(776, 292);
            this.gbParcelas.TabIndex = 49;
            this.gbParcelas.TabStop = false;
            this.gbParcelas.Text = "Parcelas";
            this.gbParcelas.Visible = false;
            // 
            // btnEfetuarPagamentoParcela
            // 
            this.btnEfetuarPagamentoParcela.Cursor = Cursors.Hand;
            this.btnEfetuarPagamentoParcela.Location = new Point(630, 254);
            this.btnEfetuarPagamentoParcela.Name = "btnEfetuarPagamentoParcela";
            this.btnEfetuarPagamentoParcela.Size = new Size(140, 32);
            this.btnEfetuarPagamentoParcela.TabIndex = 50;
            this.btnEfetuarPagamentoParcela.Text = "Efetuar Pagamento";
            this.btnEfetuarPagamentoParcela.UseVisualStyleBackColor = true;
            this.btnEfetuarPagamentoParcela.Click += new EventHandler(this.btnEfetuarPagamento_Click);
            // 
            // parcelasDataGrid
            // 
            this.parcelasDataGrid.AllowUserToAddRows = false;
            this.parcelasDataGrid.AllowUserToDeleteRows = false;
            this.parcelasDataGrid.AllowUserToOrderColumns = true;
            this.parcelasDataGrid.AllowUserToResizeRows = false;
            parcelasAlternatingStyle.BackColor = Color.FromArgb(224, 224, 224);
            this.parcelasDataGrid.AlternatingRowsDefaultCellStyle = parcelasAlternatingStyle;
            this.parcelasDataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.parcelasDataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.parcelasDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.parcelasDataGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.ValorParcela,
            this.TotalPagar,
            this.Juros,
            this.DataVencimento,
            this.Status});
            this.parcelasDataGrid.Location = new Point(6, 24);
            this.parcelasDataGrid.MultiSelect = false;
            this.parcelasDataGrid.Name = "parcelasDataGrid";
            this.parcelasDataGrid.ReadOnly = true;
            this.parcelasDataGrid.RowHeadersVisible = false;
            this.parcelasDataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.parcelasDataGrid.Size = new Size(764, 224);
            this.parcelasDataGrid.TabIndex = 48;
            this.parcelasDataGrid.CellMouseClick += new DataGridViewCellMouseEventHandler(this.parcelasDataGrid_CellMouseClick);
            this.parcelasDataGrid.CellMouseUp += new DataGridViewCellMouseEventHandler(this.parcelasDataGrid_CellMouseUp);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Id";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Visible = false;
            // 
            // ValorParcela
            // 
            this.ValorParcela.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            valorParcelaStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            valorParcelaStyle.Format = "C2";
            this.ValorParcela.DefaultCellStyle = valorParcelaStyle;
            this.ValorParcela.FillWeight = 200F;
            this.ValorParcela.HeaderText = "Valor da parcela";
            this.ValorParcela.Name = "ValorParcela";
            this.ValorParcela.ReadOnly = true;
            this.ValorParcela.Width = 200;
            // 
            // TotalPagar
            // 
            totalPagarStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            totalPagarStyle.Format = "C2";
            this.TotalPagar.DefaultCellStyle = totalPagarStyle;
            this.TotalPagar.HeaderText = "Total a pagar";
            this.TotalPagar.Name = "TotalPagar";
            this.TotalPagar.ReadOnly = true;
            // 
            // Juros
            // 
            jurosStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            jurosStyle.Format = "C";
            this.Juros.DefaultCellStyle = jurosStyle;
            this.Juros.HeaderText = "Juros";
            this.Juros.Name = "Juros";
            this.Juros.ReadOnly = true;
            // 
            // DataVencimento
            // 
            dataVencimentoStyle.Format = "d";
            dataVencimentoStyle.NullValue = null;
            this.DataVencimento.DefaultCellStyle = dataVencimentoStyle;
            this.DataVencimento.HeaderText = "Vencimento";
            this.DataVencimento.Name = "DataVencimento";
            this.DataVencimento.ReadOnly = true;
            // 
            // Status
            // 
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            // 
            // gbPagamento
            // 
            this.gbPagamento.Controls.Add(this.btnEfetuarPagamentoVenda);
            this.gbPagamento.Controls.Add(this.groupBox2);
            this.gbPagamento.Controls.Add(this.groupBox3);
            this.gbPagamento.Location = new Point(12, 12);
            this.gbPagamento.Name = "gbPagamento";
            this.gbPagamento.Size = new Size(776, 292);
            this.gbPagamento.TabIndex = 51;
            this.gbPagamento.TabStop = false;
            this.gbPagamento.Text = "Pagamento";
            this.gbPagamento.Visible = false;
            // 
            // btnEfetuarPagamentoVenda
            // 
            this.btnEfetuarPagamentoVenda.Cursor = Cursors.Hand;
            this.btnEfetuarPagamentoVenda.Location = new Point(630, 254);
            this.btnEfetuarPagamentoVenda.Name = "btnEfetuarPagamentoVenda";
            this.btnEfetuarPagamentoVenda.Size = new Size(140, 32);
            this.btnEfetuarPagamentoVenda.TabIndex = 51;
            this.btnEfetuarPagamentoVenda.Text = "Efetuar Pagamento";
            this.btnEfetuarPagamentoVenda.UseVisualStyleBackColor = true;
            this.btnEfetuarPagamentoVenda.Click += new EventHandler(this.btnEfetuarPagamentoVenda_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbFormaDePagamento);
            this.groupBox2.Controls.Add(this.txtTroco);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txtValorRecebido);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new Point(323, 24);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(311, 210);
            this.groupBox2.TabIndex = 15;
            this.groupBox2.TabStop = false;
            // 
            // cbFormaDePagamento
            // 
            this.cbFormaDePagamento.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFormaDePagamento.FormattingEnabled = true;
            this.cbFormaDePagamento.Location = new Point(9, 149);
            this.cbFormaDePagamento.Name = "cbFormaDePagamento";
            this.cbFormaDePagamento.Size = new Size(293, 25);
            this.cbFormaDePagamento.TabIndex = 14;
            this.cbFormaDePagamento.Visible = false;
            // 
            // txtTroco
            // 
            this.txtTroco.Location = new Point(6, 95);
            this.txtTroco.Name = "txtTroco";
            this.txtTroco.ReadOnly = true;
            this.txtTroco.Size = new Size(296, 25);
            this.txtTroco.TabIndex = 13;
            this.txtTroco.Text = "0,00";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(6, 129);
            this.label3.Name = "label3";
            this.label3.Size = new Size(138, 17);
            this.label3.TabIndex = 12;
            this.label3.Text = "Forma de Pagamento";
            this.label3.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(6, 75);
            this.label4.Name = "label4";
            this.label4.Size = new Size(44, 17);
            this.label4.TabIndex = 10;
            this.label4.Text = "Troco";
            // 
            // txtValorRecebido
            // 
            this.txtValorRecebido.Location = new Point(6, 41);
            this.txtValorRecebido.Name = "txtValorRecebido";
            this.txtValorRecebido.Size = new Size(296, 25);
            this.txtValorRecebido.TabIndex = 9;
            this.txtValorRecebido.Text = "0,00";
            this.txtValorRecebido.KeyUp += new KeyEventHandler(this.txtValorRecebido_KeyUp);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(6, 21);
            this.label5.Name = "label5";
            this.label5.Size = new Size(102, 17);
            this.label5.TabIndex = 8;
            this.label5.Text = "Valor Recebido";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtDesconto);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.txtValorFinal);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.txtTotal);
            this.groupBox3.Location = new Point(6, 24);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(311, 210);
            this.groupBox3.TabIndex = 14;
            this.groupBox3.TabStop = false;
            // 
            // txtDesconto
            // 
            this.txtDesconto.Location = new Point(9, 96);
            this.txtDesconto.Name = "txtDesconto";
            this.txtDesconto.Size = new Size(296, 25);
            this.txtDesconto.TabIndex = 13;
            this.txtDesconto.ValueChanged += new EventHandler(this.txtDesconto_ValueChanged);
            this.txtDesconto.KeyUp += new KeyEventHandler(this.txtDesconto_KeyUp);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 153);
            this.label2.Name = "label2";
            this.label2.Size = new Size(74, 17);
            this.label2.TabIndex = 12;
            this.label2.Text = "Valor Final";
            // 
            // txtValorFinal
            // 
            this.txtValorFinal.Location = new Point(9, 173);
            this.txtValorFinal.Name = "txtValorFinal";
            this.txtValorFinal.ReadOnly = true;
            this.txtValorFinal.Size = new Size(296, 25);
            this.txtValorFinal.TabIndex = 11;
            this.txtValorFinal.Text = "0,00";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 75);
            this.label1.Name = "label1";
            this.label1.Size = new Size(82, 17);
            this.label1.TabIndex = 10;
            this.label1.Text = "Desconto %";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(6, 21);
            this.label8.Name = "label8";
            this.label8.Size = new Size(40, 17);
            this.label8.TabIndex = 8;
            this.label8.Text = "Total";
            // 
            // txtTotal
            // 
            this.txtTotal.Location = new Point(9, 41);
            this.txtTotal.Name = "txtTotal";
            this.txtTotal.ReadOnly = true;
            this.txtTotal.Size = new Size(296, 25);
            this.txtTotal.TabIndex = 7;
            this.txtTotal.Text = "0,00";
            // 
            // FrmClienteVendaDetalhes
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 540);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbParcelas);
            this.Controls.Add(this.gbPagamento);
            this.Location = new Point(0, 0);
            this.Name = "FrmClienteVendaDetalhes";
            this.Text = "Detalhes da venda";
            this.WindowState = FormWindowState.Normal;
            this.Load += new EventHandler(this.FrmClienteVendaDetalhes_Load);
            ((System.ComponentModel.ISupportInitialize)(this.produtosDataGrid)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.gbParcelas.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.parcelasDataGrid)).EndInit();
            this.gbPagamento.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDesconto)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
