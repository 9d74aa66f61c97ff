/*
 * Collects a new product's fields and saves them through ProdutoService. The three price boxes
 * stay in step on each key release. Each handler first reformats its own box with Masks.Dinheiro.
 * Cost and margin edits then rewrite the sale price through CalculaLucro, while a sale-price edit
 * rewrites the margin. Saving parses the cost and sale boxes again, requires both above zero and a
 * non-empty description, and builds a ProdutoModel marked active.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SysControl.Model;
using SysControl.Service;
using SysControl.Utils;

namespace SysControl.Pages
{
    /// <summary>
    /// Product registration. Cost, sale price and margin are linked: typing in cost or margin
    /// recomputes the sale price, and typing in the sale price recomputes the margin.
    /// </summary>
    public class FrmProdutoCadastro : FrmBase
    {
        private TextBox txtCodigo;
        private Label label1;
        private Label label2;
        private TextBox txtDescricao;
        private TextBox txtPrecoDeCusto;
        private Label label3;
        private NumericUpDown txtQuantidade;
        private Label label4;
        private RichTextBox txtDetalhamento;
        private GroupBox groupBox1;
        private TextBox txtPrecoDeVenda;
        private Label label5;
        private TextBox txtPorcentagemDeLucro;
        private Label label6;
        private TextBox txtTamanho;
        private Label label7;
        private Button btnSalvar;
        private Button btnCancelar;

        /// <summary>
        /// One instance per form, used only by btnSalvar_Click to store the product.
        /// </summary>
        private readonly ProdutoService _produtoService = new ProdutoService();

        private IContainer components = null;

        public FrmProdutoCadastro()
        {
            InitializeComponent();
        }

        #region Controls

        private void txtPrecoDeCusto_KeyUp(object sender, KeyEventArgs e)
        {
            // The mask runs before the recalculation so that CalculaLucro parses the reformatted
            // text, not the raw keystrokes.
            Masks.Dinheiro(txtPrecoDeCusto);

            CalculaLucro();
        }

        /// <summary>
        /// Works the margin back from the sale price, e.g. cost 50,00 and sale 65,00 give (65 − 50)
        /// / 50 × 100 = 30,00.
        /// </summary>
        private void txtPrecoDeVenda_KeyUp(object sender, KeyEventArgs e)
        {
            Masks.Dinheiro(txtPrecoDeVenda);

            //Calculo
            // A cost that does not parse counts as zero and gets the message below.
            decimal.TryParse(txtPrecoDeCusto.Text, out decimal _precoCusto);
            decimal _precoVenda = 0.000m;
            try
            {
                // Any text Convert.ToDecimal rejects, including an empty box, writes 0.00 back
                // into the sale price and skips the margin update.
                _precoVenda = Convert.ToDecimal(txtPrecoDeVenda.Text);
            }
            catch
            {
                txtPrecoDeVenda.Text = "0.00";
                return;
            }

            // Guards the division below, since a zero cost would throw DivideByZeroException.
            if (_precoCusto <= 0.000m)
            {
                MessageBox.Show("Preço de custo precisa ser maior que R$0.00", "Preço de custo inválido",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A sale below cost gives a negative result. For example, sale 40,00 on cost 50,00
            // gives (40 − 50) / 50 × 100 = −20,00, which the check below discards.
            decimal _porcentagemLucro = (_precoVenda - _precoCusto) / _precoCusto * 100;

            // A sale price at or below cost leaves the previous margin text unchanged.
            if (_porcentagemLucro > 0.00m)
                txtPorcentagemDeLucro.Text = _porcentagemLucro.ToString("N");
        }

        private void txtPorcentagemDeLucro_KeyUp(object sender, KeyEventArgs e)
        {
            // The margin box uses the same currency mask as the prices, then drives the sale price
            // through CalculaLucro.
            Masks.Dinheiro(txtPorcentagemDeLucro);

            CalculaLucro();
        }

        private void btnSalvar_Click(object sender, EventArgs e)
        {
            // Empty or unparsable values count as zero and get the message below.
            if (decimal.TryParse(txtPrecoDeVenda.Text, out var precoVenda) && precoVenda > 0.000m
                && decimal.TryParse(txtPrecoDeCusto.Text, out var precoCusto) && precoCusto > 0.000m)
            {
                // Only an empty string is rejected here, so a description made only of spaces is
                // accepted.
                if (string.IsNullOrEmpty(txtDescricao.Text))
                {
                    MessageBox.Show("Adicione uma descrição ao produto!", "Produto sem descrição",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // PrecoCusto and PrecoVenda take the values already parsed by the check above,
                    // without reading the text again. Quantidade is the up-down control's Value
                    // converted to int, and IsAtivo is true for every product saved here.
                    var produtoModel = new ProdutoModel
                    {
                        Codigo = txtCodigo.Text,
                        Descricao = txtDescricao.Text,
                        Detalhamento = txtDetalhamento.Text,
                        Quantidade = Convert.ToInt32(txtQuantidade.Value),
                        Tamanho = txtTamanho.Text,
                        PrecoCusto = precoCusto,
                        PrecoVenda = precoVenda,
                        IsAtivo = true
                    };

                    // The form stays open with its values after saving, so pressing Salvar again
                    // submits the same product again.
                    _produtoService.Incluir(produtoModel);
                }
            }
            else
            {
                MessageBox.Show("Os valores de custo e venda devem ser maiores que R$0,00", "Produto sem valor",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Sale price = cost × (1 + margin / 100), so cost 50,00 with margin 30 gives 50 + 15 =
        /// 65,00. Parsing and the "N" format follow the current culture. An unparsable cost or
        /// margin resets that field and leaves the sale price as it was.
        /// </summary>
        private void CalculaLucro()
        {
            decimal _precoCusto = 0.000m;
            try
            {
                // Any text Convert.ToDecimal rejects, such as an empty box, writes 0.00 into the
                // cost and returns before the margin is read.
                _precoCusto = Convert.ToDecimal(txtPrecoDeCusto.Text);
            }
            catch
            {
                txtPrecoDeCusto.Text = "0.00";
                return;
            }

            decimal _porcentagemLucro = 0.000m;
            try
            {
                // Dividing by 100 turns a typed margin of 30 into the factor 0,30 used in the sale
                // price below.
                _porcentagemLucro = Convert.ToDecimal(txtPorcentagemDeLucro.Text) / 100;
            }
            catch
            {
                txtPorcentagemDeLucro.Text = "0.00";
                return;
            }

            // A zero or negative cost or margin sets the sale price to zero.
            if (_precoCusto > 0.00m && _porcentagemLucro > 0.00m)
                txtPrecoDeVenda.Text = (_precoCusto + _precoCusto * _porcentagemLucro).ToString("N");
            else
                txtPrecoDeVenda.Text = "0,00";
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            // Closes without saving, so anything typed is discarded.
            Close();
        }

        /// <summary>
        /// Selecting the suggested code lets the first keystroke replace it.
        /// </summary>
        private void FrmProdutoCadastro_Load(object sender, EventArgs e)
        {
            // The suggested code comes from AppConfig and can be replaced. btnSalvar_Click saves
            // whatever text the box holds when it runs.
            txtCodigo.Text = AppConfig.GetLastAddedProductCode();
            txtCodigo.SelectAll();
        }

        #endregion Controls

        #region Designer

        /// <summary>
        /// Components are disposed only on an explicit Dispose, then the base form releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the fields, starting the cost, sale and margin boxes at 0,00 and the quantity
        /// at 1. It wires the three price KeyUp handlers, both buttons and the Load event.
        /// </summary>
        private void InitializeComponent()
        {
            txtCodigo = new TextBox();
            label1 = new Label();
            label2 = new Label();
            txtDescricao = new TextBox();
            txtPrecoDeCusto = new TextBox();
            label3 = new Label();
            txtQuantidade = new NumericUpDown();
            label4 = new Label();
            txtDetalhamento = new RichTextBox();
            groupBox1 = new GroupBox();
            txtPrecoDeVenda = new TextBox();
            label5 = new Label();
            txtPorcentagemDeLucro = new TextBox();
            label6 = new Label();
            txtTamanho = new TextBox();
            label7 = new Label();
            btnSalvar = new Button();
            btnCancelar = new Button();
            ((ISupportInitialize)txtQuantidade).BeginInit();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // txtCodigo
            // 
            txtCodigo.Location = new Point(15, 29);
            txtCodigo.MaxLength = 50;
            txtCodigo.Name = "txtCodigo";
            txtCodigo.Size = new Size(176, 25);
            txtCodigo.TabIndex = 2;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(53, 17);
            label1.TabIndex = 0;
            label1.Text = "Código";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(194, 9);
            label2.Name = "label2";
            label2.Size = new Size(69, 17);
            label2.TabIndex = 1;
            label2.Text = "Descrição";
            // 
            // txtDescricao
            // 
            txtDescricao.Location = new Point(197, 29);
            txtDescricao.MaxLength = 100;
            txtDescricao.Name = "txtDescricao";
            txtDescricao.Size = new Size(376, 25);
            txtDescricao.TabIndex = 3;
            // 
            // txtPrecoDeCusto
            // 
            txtPrecoDeCusto.Location = new Point(12, 243);
            txtPrecoDeCusto.Name = "txtPrecoDeCusto";
            txtPrecoDeCusto.Size = new Size(119, 25);
            txtPrecoDeCusto.TabIndex = 10;
            txtPrecoDeCusto.Text = "0,00";
            txtPrecoDeCusto.KeyUp += new KeyEventHandler(txtPrecoDeCusto_KeyUp);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 223);
            label3.Name = "label3";
            label3.Size = new Size(100, 17);
            label3.TabIndex = 9;
            label3.Text = "Preço de Custo";
            // 
            // txtQuantidade
            // 
            txtQuantidade.Location = new Point(15, 189);
            txtQuantidade.Name = "txtQuantidade";
            txtQuantidade.Size = new Size(78, 25);
            txtQuantidade.TabIndex = 7;
            txtQuantidade.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(12, 169);
            label4.Name = "label4";
            label4.Size = new Size(81, 17);
            label4.TabIndex = 5;
            label4.Text = "Quantidade";
            // 
            // txtDetalhamento
            // 
            txtDetalhamento.Location = new Point(6, 24);
            txtDetalhamento.MaxLength = 150;
            txtDetalhamento.Name = "txtDetalhamento";
            txtDetalhamento.Size = new Size(546, 70);
            txtDetalhamento.TabIndex = 0;
            txtDetalhamento.Text = "";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(txtDetalhamento);
            groupBox1.Location = new Point(15, 60);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(558, 100);
            groupBox1.TabIndex = 4;
            groupBox1.TabStop = false;
            groupBox1.Text = "Detalhamento";
            // 
            // txtPrecoDeVenda
            // 
            txtPrecoDeVenda.Location = new Point(137, 243);
            txtPrecoDeVenda.Name = "txtPrecoDeVenda";
            txtPrecoDeVenda.Size = new Size(119, 25);
            txtPrecoDeVenda.TabIndex = 12;
            txtPrecoDeVenda.Text = "0,00";
            txtPrecoDeVenda.KeyUp += new KeyEventHandler(txtPrecoDeVenda_KeyUp);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(137, 223);
            label5.Name = "label5";
            label5.Size = new Size(103, 17);
            label5.TabIndex = 11;
            label5.Text = "Preço de Venda";
            // 
            // txtPorcentagemDeLucro
            // 
            txtPorcentagemDeLucro.Location = new Point(262, 243);
            txtPorcentagemDeLucro.Name = "txtPorcentagemDeLucro";
            txtPorcentagemDeLucro.Size = new Size(119, 25);
            txtPorcentagemDeLucro.TabIndex = 14;
            txtPorcentagemDeLucro.Text = "0,00";
            txtPorcentagemDeLucro.KeyUp += new KeyEventHandler(txtPorcentagemDeLucro_KeyUp);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(259, 223);
            label6.Name = "label6";
            label6.Size = new Size(79, 17);
            label6.TabIndex = 13;
            label6.Text = "%. de Lucro";
            // 
            // txtTamanho
            // 
            txtTamanho.Location = new Point(99, 189);
            txtTamanho.Name = "txtTamanho";
            txtTamanho.Size = new Size(119, 25);
            txtTamanho.TabIndex = 8;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(99, 169);
            label7.Name = "label7";
            label7.Size = new Size(66, 17);
            label7.TabIndex = 6;
            label7.Text = "Tamanho";
            // 
            // btnSalvar
            // 
            btnSalvar.Location = new Point(498, 281);
            btnSalvar.Name = "btnSalvar";
            btnSalvar.Size = new Size(75, 23);
            btnSalvar.TabIndex = 15;
            btnSalvar.Text = "Salvar";
            btnSalvar.UseVisualStyleBackColor = true;
            btnSalvar.Click += new EventHandler(btnSalvar_Click);
            // 
            // btnCancelar
            // 
            btnCancelar.Location = new Point(417, 281);
            btnCancelar.Name = "btnCancelar";
            btnCancelar.Size = new Size(75, 23);
            btnCancelar.TabIndex = 16;
            btnCancelar.Text = "Cancelar";
            btnCancelar.UseVisualStyleBackColor = true;
            btnCancelar.Click += new EventHandler(btnCancelar_Click);
            // 
            // FrmProdutoCadastro
            // 
            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(588, 312);
            Controls.Add(btnCancelar);
            Controls.Add(btnSalvar);
            Controls.Add(txtTamanho);
            Controls.Add(label7);
            Controls.Add(txtPorcentagemDeLucro);
            Controls.Add(label6);
            Controls.Add(txtPrecoDeVenda);
            Controls.Add(label5);
            Controls.Add(groupBox1);
            Controls.Add(label4);
            Controls.Add(txtQuantidade);
            Controls.Add(txtPrecoDeCusto);
            Controls.Add(label3);
            Controls.Add(txtDescricao);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(txtCodigo);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FrmProdutoCadastro";
            Text = "Cadastro de Produto";
            Load += new EventHandler(FrmProdutoCadastro_Load);
            ((ISupportInitialize)txtQuantidade).EndInit();
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
