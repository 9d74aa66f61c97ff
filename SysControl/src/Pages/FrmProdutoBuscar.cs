/*
 * Keeps the product list in memory and shows in the grid only the products whose code or
 * description contains the search text, ignoring case. Selecting a row copies that product into
 * the edit fields. Save and Delete act on that product through ProdutoService and then reload the
 * list. Reloading rebuilds the grid, and CarregaProdutos then selects the same product again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysControl.CustomControls;
using SysControl.Model;
using SysControl.Service;

namespace SysControl.Pages
{
    /// <summary>
    /// Product lookup: the list is filtered by code or description as the user types, and the
    /// selected product's fields can be changed and saved, or the product deleted.
    /// </summary>
    public class FrmProdutoBuscar : FrmBase
    {
        private Label label1;
        private TextBox txtBuscar;
        private DataGridView produtosDataGrid;
        private Label label2;
        private TextBox txtCodigo;
        private Label label3;
        private TextBox txtDescricao;
        private Label label4;
        private TextBox txtDetalhamento;
        private Label label5;
        private NumericUpDown txtQuantidade;
        private Label label6;
        private TextBox txtTamanho;
        private Label label7;
        private DecimalTextBox txtPrecoDeCusto;
        private Label label8;
        private DecimalTextBox txtPrecoDeVenda;
        private CheckBox chkAtivo;
        private Button btnExcluir;
        private Button btnSalvar;

        private readonly ProdutoService _produtoService = new ProdutoService();
        /// <summary>
        /// Every product from the service; filtering reads this list, not the service.
        /// </summary>
        private List<ProdutoModel> _produtos = new List<ProdutoModel>();
        /// <summary>
        /// Null whenever no row is selected; Save and Delete refuse to act then.
        /// </summary>
        private ProdutoModel _produtoSelecionado;

        private IContainer components = null;

        public FrmProdutoBuscar()
        {
            InitializeComponent();
        }

        #region Controls

        private void FrmProdutoBuscar_Load(object sender, EventArgs e)
        {
            CarregaProdutos();
        }

        /// <summary>
        /// Reloads the list and selects again the product that was selected, if it is still listed.
        /// </summary>
        private void CarregaProdutos()
        {
            // Read before Filtra, because Filtra resets the selection to null.
            var id = _produtoSelecionado?.Id;
            _produtos = _produtoService.AutoCompleteDescricao();
            Filtra();

            // Selecting the row raises SelectionChanged, which fills _produtoSelecionado and the
            // edit fields again. If the product is no longer listed, no row matches and nothing
            // stays selected.
            foreach (DataGridViewRow row in produtosDataGrid.Rows)
                if ((Guid)row.Cells[0].Value == id)
                    row.Selected = true;
        }

        private void Filtra()
        {
            // With empty or blank text, IndexOf of an empty string returns 0, so every product is
            // listed.
            var texto = txtBuscar.Text.Trim();

            // The rows are about to be replaced, so the old selection no longer points to a
            // visible row.
            _produtoSelecionado = null;
            produtosDataGrid.Rows.Clear();
            foreach (var p in _produtos.Where(p => p.Codigo.IndexOf(texto, StringComparison.OrdinalIgnoreCase) >= 0
                                                || p.Descricao.IndexOf(texto, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                produtosDataGrid.Rows.Add(p.Id, p.Codigo, p.Descricao, p.Quantidade, p.Tamanho,
                    p.PrecoVenda.ToString("N2"), p.IsAtivo ? "Sim" : "Não");
            }
            // After each rebuild no row is selected until the user clicks one or CarregaProdutos
            // reselects.
            produtosDataGrid.ClearSelection();
        }

        private void txtBuscar_TextChanged(object sender, EventArgs e)
        {
            Filtra();
        }

        private void produtosDataGrid_SelectionChanged(object sender, EventArgs e)
        {
            // Rows.Add selects the new row before its cells hold their values.
            if (produtosDataGrid.SelectedRows.Count == 0 || !(produtosDataGrid.SelectedRows[0].Cells[0].Value is Guid id))
                return;

            // The id came from a row built from _produtos, so First finds it.
            _produtoSelecionado = _produtos.First(p => p.Id == id);

            txtCodigo.Text = _produtoSelecionado.Codigo;
            txtDescricao.Text = _produtoSelecionado.Descricao;
            txtDetalhamento.Text = _produtoSelecionado.Detalhamento;
            // The stock must fit the box's range of 0 to 1,000,000, or setting Value throws.
            txtQuantidade.Value = _produtoSelecionado.Quantidade;
            txtTamanho.Text = _produtoSelecionado.Tamanho;
            txtPrecoDeCusto.Text = _produtoSelecionado.PrecoCusto.ToString("N2");
            txtPrecoDeVenda.Text = _produtoSelecionado.PrecoVenda.ToString("N2");
            chkAtivo.Checked = _produtoSelecionado.IsAtivo;
        }

        private void btnSalvar_Click(object sender, EventArgs e)
        {
            if (_produtoSelecionado == null)
            {
                MessageBox.Show("Selecione um produto!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // With zero stock the controller stores the product as inactive, whatever the box says.
            _produtoService.Editar(new ProdutoModel
            {
                Id = _produtoSelecionado.Id,
                Codigo = txtCodigo.Text,
                Descricao = txtDescricao.Text,
                Detalhamento = txtDetalhamento.Text,
                Quantidade = Convert.ToInt32(txtQuantidade.Value),
                Tamanho = txtTamanho.Text,
                PrecoCusto = txtPrecoDeCusto.Value,
                PrecoVenda = txtPrecoDeVenda.Value,
                IsAtivo = chkAtivo.Checked
            });

            // Reloads so the grid shows the stored values, and keeps the same product selected.
            CarregaProdutos();
        }

        private void btnExcluir_Click(object sender, EventArgs e)
        {
            if (_produtoSelecionado == null)
            {
                MessageBox.Show("Selecione um produto!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Anything but Yes cancels the deletion.
            if (MessageBox.Show($"Excluir o produto '{_produtoSelecionado.Descricao}'?", "Excluir produto",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            _produtoService.Excluir(_produtoSelecionado.Id);

            CarregaProdutos();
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
        /// The Id column is added first and hidden, so column 0 always holds the product's Guid.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            txtBuscar = new TextBox();
            produtosDataGrid = new DataGridView();
            label2 = new Label();
            txtCodigo = new TextBox();
            label3 = new Label();
            txtDescricao = new TextBox();
            label4 = new Label();
            txtDetalhamento = new TextBox();
            label5 = new Label();
            txtQuantidade = new NumericUpDown();
            label6 = new Label();
            txtTamanho = new TextBox();
            label7 = new Label();
            txtPrecoDeCusto = new DecimalTextBox();
            label8 = new Label();
            txtPrecoDeVenda = new DecimalTextBox();
            chkAtivo = new CheckBox();
            btnExcluir = new Button();
            btnSalvar = new Button();
            ((ISupportInitialize)produtosDataGrid).BeginInit();
            ((ISupportInitialize)txtQuantidade).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.TabIndex = 0;
            label1.Text = "Buscar por código ou descrição";
            // 
            // txtBuscar
            // 
            txtBuscar.Location = new Point(12, 29);
            txtBuscar.Name = "txtBuscar";
            txtBuscar.Size = new Size(676, 25);
            txtBuscar.TabIndex = 1;
            txtBuscar.TextChanged += new EventHandler(txtBuscar_TextChanged);
            // 
            // produtosDataGrid
            // 
            produtosDataGrid.AllowUserToAddRows = false;
            produtosDataGrid.AllowUserToDeleteRows = false;
            produtosDataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            produtosDataGrid.Columns.Add("Id", "Id");
            produtosDataGrid.Columns.Add("Codigo", "Código");
            produtosDataGrid.Columns.Add("Descricao", "Descrição");
            produtosDataGrid.Columns.Add("Quantidade", "Qtd.");
            produtosDataGrid.Columns.Add("Tamanho", "Tamanho");
            produtosDataGrid.Columns.Add("PrecoVenda", "Preço de Venda");
            produtosDataGrid.Columns.Add("Ativo", "Ativo");
            produtosDataGrid.Columns["Id"].Visible = false;
            produtosDataGrid.Columns["Descricao"].FillWeight = 250;
            produtosDataGrid.Location = new Point(12, 60);
            produtosDataGrid.MultiSelect = false;
            produtosDataGrid.Name = "produtosDataGrid";
            produtosDataGrid.ReadOnly = true;
            produtosDataGrid.RowHeadersVisible = false;
            produtosDataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            produtosDataGrid.Size = new Size(676, 220);
            produtosDataGrid.TabIndex = 2;
            produtosDataGrid.SelectionChanged += new EventHandler(produtosDataGrid_SelectionChanged);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 290);
            label2.Name = "label2";
            label2.TabIndex = 3;
            label2.Text = "Código";
            // 
            // txtCodigo
            // 
            txtCodigo.Location = new Point(12, 310);
            txtCodigo.Name = "txtCodigo";
            txtCodigo.Size = new Size(176, 25);
            txtCodigo.TabIndex = 4;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(194, 290);
            label3.Name = "label3";
            label3.TabIndex = 5;
            label3.Text = "Descrição";
            // 
            // txtDescricao
            // 
            txtDescricao.Location = new Point(194, 310);
            txtDescricao.Name = "txtDescricao";
            txtDescricao.Size = new Size(494, 25);
            txtDescricao.TabIndex = 6;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(12, 340);
            label4.Name = "label4";
            label4.TabIndex = 7;
            label4.Text = "Detalhamento";
            // 
            // txtDetalhamento
            // 
            txtDetalhamento.Location = new Point(12, 360);
            txtDetalhamento.Name = "txtDetalhamento";
            txtDetalhamento.Size = new Size(676, 25);
            txtDetalhamento.TabIndex = 8;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(12, 390);
            label5.Name = "label5";
            label5.TabIndex = 9;
            label5.Text = "Quantidade";
            // 
            // txtQuantidade
            // 
            txtQuantidade.Location = new Point(12, 410);
            txtQuantidade.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            txtQuantidade.Name = "txtQuantidade";
            txtQuantidade.Size = new Size(90, 25);
            txtQuantidade.TabIndex = 10;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(108, 390);
            label6.Name = "label6";
            label6.TabIndex = 11;
            label6.Text = "Tamanho";
            // 
            // txtTamanho
            // 
            txtTamanho.Location = new Point(108, 410);
            txtTamanho.Name = "txtTamanho";
            txtTamanho.Size = new Size(100, 25);
            txtTamanho.TabIndex = 12;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(214, 390);
            label7.Name = "label7";
            label7.TabIndex = 13;
            label7.Text = "Preço de Custo";
            // 
            // txtPrecoDeCusto
            // 
            txtPrecoDeCusto.Location = new Point(214, 410);
            txtPrecoDeCusto.Name = "txtPrecoDeCusto";
            txtPrecoDeCusto.Size = new Size(119, 25);
            txtPrecoDeCusto.TabIndex = 14;
            txtPrecoDeCusto.Text = "0,00";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(339, 390);
            label8.Name = "label8";
            label8.TabIndex = 15;
            label8.Text = "Preço de Venda";
            // 
            // txtPrecoDeVenda
            // 
            txtPrecoDeVenda.Location = new Point(339, 410);
            txtPrecoDeVenda.Name = "txtPrecoDeVenda";
            txtPrecoDeVenda.Size = new Size(119, 25);
            txtPrecoDeVenda.TabIndex = 16;
            txtPrecoDeVenda.Text = "0,00";
            // 
            // chkAtivo
            // 
            chkAtivo.AutoSize = true;
            chkAtivo.Location = new Point(468, 412);
            chkAtivo.Name = "chkAtivo";
            chkAtivo.TabIndex = 17;
            chkAtivo.Text = "Ativo";
            // 
            // btnExcluir
            // 
            btnExcluir.Location = new Point(532, 450);
            btnExcluir.Name = "btnExcluir";
            btnExcluir.Size = new Size(75, 25);
            btnExcluir.TabIndex = 19;
            btnExcluir.Text = "Excluir";
            btnExcluir.Click += new EventHandler(btnExcluir_Click);
            // 
            // btnSalvar
            // 
            btnSalvar.Location = new Point(613, 450);
            btnSalvar.Name = "btnSalvar";
            btnSalvar.Size = new Size(75, 25);
            btnSalvar.TabIndex = 18;
            btnSalvar.Text = "Salvar";
            btnSalvar.Click += new EventHandler(btnSalvar_Click);
            // 
            // FrmProdutoBuscar
            // 
            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(700, 487);
            Controls.Add(btnSalvar);
            Controls.Add(btnExcluir);
            Controls.Add(chkAtivo);
            Controls.Add(txtPrecoDeVenda);
            Controls.Add(label8);
            Controls.Add(txtPrecoDeCusto);
            Controls.Add(label7);
            Controls.Add(txtTamanho);
            Controls.Add(label6);
            Controls.Add(txtQuantidade);
            Controls.Add(label5);
            Controls.Add(txtDetalhamento);
            Controls.Add(label4);
            Controls.Add(txtDescricao);
            Controls.Add(label3);
            Controls.Add(txtCodigo);
            Controls.Add(label2);
            Controls.Add(produtosDataGrid);
            Controls.Add(txtBuscar);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FrmProdutoBuscar";
            Text = "Consultar Produto";
            Load += new EventHandler(FrmProdutoBuscar_Load);
            ((ISupportInitialize)produtosDataGrid).EndInit();
            ((ISupportInitialize)txtQuantidade).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
