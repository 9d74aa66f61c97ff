/*
 * Loads one customer and its address by id when the form loads, shows them in text boxes, and on
 * Salvar writes the edited fields back through ClienteService and EnderecoService, or on Excluir
 * deletes both. The purchases grid is filled from VendaService, newest sale first, and each sale's
 * Guid is kept in a hidden first column that the double-click and Devolução handlers read to act
 * on that sale. _cliente and _endereco are assigned only in the Load handler, so Salvar and
 * Excluir depend on Load having run first. The grid is refilled after every return attempt and
 * whenever GetDadosCompraCliente is called from outside.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysControl.Cliente.Model;
using SysControl.Service;
using SysControl.Shared.Extensions;
using SysControl.Shared.Model;

namespace SysControl.Pages
{
    /// <summary>
    /// One customer: its data and address to edit or delete, and its purchases, which open in
    /// FrmClienteVendaDetalhes or can be returned (Devolução).
    /// </summary>
    public class FrmClienteDetalhes : FrmBase
    {
        private Label label1;
        private TextBox txtNome;
        private Label label2;
        private TextBox txtApelido;
        private CheckBox chkAtivo;
        private Label label3;
        private TextBox txtCpf;
        private Label label4;
        private TextBox txtCelular;
        private Label label5;
        private TextBox txtTelefone;
        private Label label6;
        private TextBox txtObservacao;
        private GroupBox groupBox1;
        private Label label7;
        private TextBox txtCep;
        private Label label8;
        private TextBox txtLogradouro;
        private Label label9;
        private TextBox txtNumero;
        private Label label10;
        private TextBox txtBairro;
        private Label label11;
        private TextBox txtCidade;
        private Label label12;
        private TextBox txtUf;
        private Button btnSalvar;
        private Button btnExcluir;
        private GroupBox groupBox2;
        private DataGridView comprasDataGrid;
        private Button btnDevolucao;

        private readonly ClienteService _clienteService = new ClienteService();
        private readonly EnderecoService _enderecoService = new EnderecoService();
        private readonly VendaService _vendaService = new VendaService();
        /// <summary>
        /// Id passed in by the caller; Load fetches the customer by it, and the purchases query and
        /// Excluir use it directly.
        /// </summary>
        private readonly Guid _clienteId;
        /// <summary>
        /// Null until Load runs; Salvar edits this same object in place and sends it back whole, so
        /// properties not shown on the form keep the values read at load.
        /// </summary>
        private ClienteModel _cliente;
        /// <summary>
        /// Fetched through the customer's EnderecoId; Excluir deletes the address by that id rather
        /// than through this object.
        /// </summary>
        private EnderecoModel _endereco;

        private IContainer components = null;

        public FrmClienteDetalhes(Guid clienteId)
        {
            InitializeComponent();
            _clienteId = clienteId;
        }

        /// <summary>
        /// Refills the purchases grid. FrmClienteVendaDetalhes calls it after a payment, possibly
        /// from another thread, so the work is handed to the UI thread first.
        /// </summary>
        public void GetDadosCompraCliente()
        {
            if (InvokeRequired)
            {
                // Invoke waits until the UI thread has run the method, and the return stops the
                // grid from being touched on the calling thread as well.
                Invoke(new MethodInvoker(GetDadosCompraCliente));
                return;
            }

            // Clearing first makes each call rebuild the list from scratch instead of appending
            // duplicate rows.
            comprasDataGrid.Rows.Clear();
            // The values given to Rows.Add must follow the column order set in
            // InitializeComponent: hidden Id, date, value, amount to pay, status, payment method.
            foreach (var venda in _vendaService.GetComprasCliente(_clienteId).OrderByDescending(v => v.DataVenda))
            {
                // The Guid is stored boxed in the hidden first column so the handlers can cast it
                // back; amounts show with two decimals in the current culture.
                comprasDataGrid.Rows.Add(venda.Id, venda.DataVenda.ToShortDateString(), venda.ValorVenda.ToString("N2"),
                    venda.TotalPagar.ToString("N2"), venda.Status.GetDescription(), venda.FormaPagamento.GetDescription());
            }
            // Nothing is selected until the user clicks, so Devolução never acts on a row by default.
            comprasDataGrid.ClearSelection();
        }

        #region Controls

        private void FrmClienteDetalhes_Load(object sender, EventArgs e)
        {
            _cliente = _clienteService.Get(_clienteId);
            // The address can only be read after the customer, because its id comes from the
            // customer record.
            _endereco = _enderecoService.Get(_cliente.EnderecoId);

            txtNome.Text = _cliente.Nome;
            txtApelido.Text = _cliente.Apelido;
            txtCpf.Text = _cliente.Cpf;
            txtCelular.Text = _cliente.Celular;
            txtTelefone.Text = _cliente.Telefone;
            txtObservacao.Text = _cliente.Observacao;
            chkAtivo.Checked = _cliente.IsAtivo;
            txtCep.Text = _endereco.Cep;
            txtLogradouro.Text = _endereco.Logradouro;
            txtNumero.Text = _endereco.Numero;
            txtBairro.Text = _endereco.Bairro;
            txtCidade.Text = _endereco.Cidade;
            txtUf.Text = _endereco.Uf;

            GetDadosCompraCliente();
        }

        private void btnSalvar_Click(object sender, EventArgs e)
        {
            _cliente.Nome = txtNome.Text;
            _cliente.Apelido = txtApelido.Text;
            _cliente.Cpf = txtCpf.Text;
            _cliente.Celular = txtCelular.Text;
            _cliente.Telefone = txtTelefone.Text;
            _cliente.Observacao = txtObservacao.Text;
            _cliente.IsAtivo = chkAtivo.Checked;
            _endereco.Cep = txtCep.Text;
            _endereco.Logradouro = txtLogradouro.Text;
            _endereco.Numero = txtNumero.Text;
            _endereco.Bairro = txtBairro.Text;
            _endereco.Cidade = txtCidade.Text;
            _endereco.Uf = txtUf.Text;

            try
            {
                // The customer is written before the address; an exception from either shows its
                // message and leaves the edited values in the form, so pressing Salvar again
                // resends both.
                _clienteService.Alterar(_cliente);
                _enderecoService.Alterar(_endereco);
                MessageBox.Show("Dados do cliente salvos!", "Sucesso!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void btnExcluir_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show($"Excluir o cliente {_cliente.Nome} e seu endereço?", "Excluir cliente",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            try
            {
                // The customer is deleted first, then the address by the id kept in _cliente; the
                // form closes only when both calls return without throwing.
                _clienteService.Excluir(_clienteId);
                _enderecoService.Excluir(_cliente.EnderecoId);
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void comprasDataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the header row, which is ignored; passing this gives the opened
            // form a reference back, and ShowDialog blocks until it closes.
            if (e.RowIndex > -1)
                new FrmClienteVendaDetalhes((Guid)comprasDataGrid.Rows[e.RowIndex].Cells[0].Value, this).ShowDialog();
        }

        /// <summary>
        /// The return deletes the sale with its items, instalments and payments and gives the
        /// items back to stock; Guid.Empty means it was rolled back and nothing changed.
        /// </summary>
        private void btnDevolucao_Click(object sender, EventArgs e)
        {
            // MultiSelect is off and whole rows are selected, so at most one row can be selected
            // and SelectedRows[0] is that purchase.
            if (comprasDataGrid.SelectedRows.Count == 0)
            {
                MessageBox.Show("Selecione uma compra!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (MessageBox.Show("Devolver esta compra? A venda, suas parcelas e pagamentos serão excluídos e os produtos voltam ao estoque.",
                    "Devolução", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            if (_vendaService.ExluirParaDevolucao((Guid)comprasDataGrid.SelectedRows[0].Cells[0].Value) == Guid.Empty)
                MessageBox.Show("Não foi possível fazer a devolução; nada foi alterado.", "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);

            // The grid is refilled whether the return succeeded or not.
            GetDadosCompraCliente();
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
        /// The Id column is hidden but still holds each row's Guid for the click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            txtNome = new TextBox();
            label2 = new Label();
            txtApelido = new TextBox();
            chkAtivo = new CheckBox();
            label3 = new Label();
            txtCpf = new TextBox();
            label4 = new Label();
            txtCelular = new TextBox();
            label5 = new Label();
            txtTelefone = new TextBox();
            label6 = new Label();
            txtObservacao = new TextBox();
            groupBox1 = new GroupBox();
            label7 = new Label();
            txtCep = new TextBox();
            label8 = new Label();
            txtLogradouro = new TextBox();
            label9 = new Label();
            txtNumero = new TextBox();
            label10 = new Label();
            txtBairro = new TextBox();
            label11 = new Label();
            txtCidade = new TextBox();
            label12 = new Label();
            txtUf = new TextBox();
            btnSalvar = new Button();
            btnExcluir = new Button();
            groupBox2 = new GroupBox();
            comprasDataGrid = new DataGridView();
            btnDevolucao = new Button();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            ((ISupportInitialize)comprasDataGrid).BeginInit();
            SuspendLayout();
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Text = "Nome";

            txtNome.Location = new Point(15, 29);
            txtNome.Name = "txtNome";
            txtNome.Size = new Size(367, 25);
            txtNome.TabIndex = 0;

            label2.AutoSize = true;
            label2.Location = new Point(385, 9);
            label2.Name = "label2";
            label2.Text = "Apelido";

            txtApelido.Location = new Point(388, 29);
            txtApelido.Name = "txtApelido";
            txtApelido.Size = new Size(240, 25);
            txtApelido.TabIndex = 1;

            chkAtivo.Location = new Point(645, 29);
            chkAtivo.Name = "chkAtivo";
            chkAtivo.Size = new Size(80, 25);
            chkAtivo.TabIndex = 2;
            chkAtivo.Text = "Ativo";

            label3.AutoSize = true;
            label3.Location = new Point(12, 60);
            label3.Name = "label3";
            label3.Text = "CPF";

            txtCpf.Location = new Point(15, 80);
            txtCpf.Name = "txtCpf";
            txtCpf.Size = new Size(140, 25);
            txtCpf.TabIndex = 3;

            label4.AutoSize = true;
            label4.Location = new Point(158, 60);
            label4.Name = "label4";
            label4.Text = "Celular";

            txtCelular.Location = new Point(161, 80);
            txtCelular.Name = "txtCelular";
            txtCelular.Size = new Size(140, 25);
            txtCelular.TabIndex = 4;

            label5.AutoSize = true;
            label5.Location = new Point(304, 60);
            label5.Name = "label5";
            label5.Text = "Telefone";

            txtTelefone.Location = new Point(307, 80);
            txtTelefone.Name = "txtTelefone";
            txtTelefone.Size = new Size(140, 25);
            txtTelefone.TabIndex = 5;

            label6.AutoSize = true;
            label6.Location = new Point(450, 60);
            label6.Name = "label6";
            label6.Text = "Observação";

            txtObservacao.Location = new Point(453, 80);
            txtObservacao.Name = "txtObservacao";
            txtObservacao.Size = new Size(320, 25);
            txtObservacao.TabIndex = 6;

            groupBox1.Controls.AddRange(new Control[] { label7, txtCep, label8, txtLogradouro, label9, txtNumero, label10, txtBairro, label11, txtCidade, label12, txtUf });
            groupBox1.Location = new Point(15, 114);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(758, 76);
            groupBox1.TabIndex = 7;
            groupBox1.Text = "Endereço";

            label7.AutoSize = true;
            label7.Location = new Point(6, 21);
            label7.Name = "label7";
            label7.Text = "CEP";

            txtCep.Location = new Point(9, 41);
            txtCep.Name = "txtCep";
            txtCep.Size = new Size(90, 25);
            txtCep.TabIndex = 0;

            label8.AutoSize = true;
            label8.Location = new Point(102, 21);
            label8.Name = "label8";
            label8.Text = "Logradouro";

            txtLogradouro.Location = new Point(105, 41);
            txtLogradouro.Name = "txtLogradouro";
            txtLogradouro.Size = new Size(250, 25);
            txtLogradouro.TabIndex = 1;

            label9.AutoSize = true;
            label9.Location = new Point(358, 21);
            label9.Name = "label9";
            label9.Text = "Número";

            txtNumero.Location = new Point(361, 41);
            txtNumero.Name = "txtNumero";
            txtNumero.Size = new Size(60, 25);
            txtNumero.TabIndex = 2;

            label10.AutoSize = true;
            label10.Location = new Point(424, 21);
            label10.Name = "label10";
            label10.Text = "Bairro";

            txtBairro.Location = new Point(427, 41);
            txtBairro.Name = "txtBairro";
            txtBairro.Size = new Size(130, 25);
            txtBairro.TabIndex = 3;

            label11.AutoSize = true;
            label11.Location = new Point(560, 21);
            label11.Name = "label11";
            label11.Text = "Cidade";

            txtCidade.Location = new Point(563, 41);
            txtCidade.Name = "txtCidade";
            txtCidade.Size = new Size(130, 25);
            txtCidade.TabIndex = 4;

            label12.AutoSize = true;
            label12.Location = new Point(696, 21);
            label12.Name = "label12";
            label12.Text = "UF";

            txtUf.Location = new Point(699, 41);
            txtUf.Name = "txtUf";
            txtUf.Size = new Size(50, 25);
            txtUf.TabIndex = 5;

            btnSalvar.Location = new Point(698, 198);
            btnSalvar.Name = "btnSalvar";
            btnSalvar.Size = new Size(75, 27);
            btnSalvar.TabIndex = 8;
            btnSalvar.Text = "Salvar";
            btnSalvar.Click += new EventHandler(btnSalvar_Click);

            btnExcluir.Location = new Point(617, 198);
            btnExcluir.Name = "btnExcluir";
            btnExcluir.Size = new Size(75, 27);
            btnExcluir.TabIndex = 9;
            btnExcluir.Text = "Excluir";
            btnExcluir.Click += new EventHandler(btnExcluir_Click);

            groupBox2.Controls.Add(comprasDataGrid);
            groupBox2.Controls.Add(btnDevolucao);
            groupBox2.Location = new Point(15, 232);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(758, 260);
            groupBox2.TabIndex = 10;
            groupBox2.Text = "Compras";

            comprasDataGrid.AllowUserToAddRows = false;
            comprasDataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            comprasDataGrid.Columns.Add("Id", "Id");
            comprasDataGrid.Columns.Add("DataVenda", "Data");
            comprasDataGrid.Columns.Add("ValorVenda", "Valor");
            comprasDataGrid.Columns.Add("TotalPagar", "A pagar");
            comprasDataGrid.Columns.Add("Status", "Status");
            comprasDataGrid.Columns.Add("FormaPagamento", "Forma de pagamento");
            comprasDataGrid.Columns["Id"].Visible = false;
            comprasDataGrid.Location = new Point(6, 24);
            comprasDataGrid.MultiSelect = false;
            comprasDataGrid.Name = "comprasDataGrid";
            comprasDataGrid.ReadOnly = true;
            comprasDataGrid.RowHeadersVisible = false;
            comprasDataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            comprasDataGrid.Size = new Size(746, 195);
            comprasDataGrid.TabIndex = 0;
            comprasDataGrid.CellDoubleClick += new DataGridViewCellEventHandler(comprasDataGrid_CellDoubleClick);

            btnDevolucao.Location = new Point(652, 225);
            btnDevolucao.Name = "btnDevolucao";
            btnDevolucao.Size = new Size(100, 27);
            btnDevolucao.TabIndex = 1;
            btnDevolucao.Text = "Devolução";
            btnDevolucao.Click += new EventHandler(btnDevolucao_Click);

            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(788, 505);
            Controls.AddRange(new Control[] { label1, txtNome, label2, txtApelido, chkAtivo, label3, txtCpf, label4, txtCelular, label5, txtTelefone, label6, txtObservacao, groupBox1, btnSalvar, btnExcluir, groupBox2 });
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FrmClienteDetalhes";
            Text = "Detalhes do Cliente";
            Load += new EventHandler(FrmClienteDetalhes_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            ((ISupportInitialize)comprasDataGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
