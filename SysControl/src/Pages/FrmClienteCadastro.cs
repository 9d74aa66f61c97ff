/*
 * Buscar CEP fills the street, district, city and state boxes from Cep.Buscar. Salvar first
 * requires a name. It then builds an EnderecoModel from the address boxes for
 * EnderecoService.Incluir and puts the returned model into the ClienteModel given to
 * ClienteService.Incluir. An exception from either call is shown in a message box and the screen
 * stays open. Every field other than the name is saved as typed, with no format check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SysControl.Cliente.Model;
using SysControl.Service;
using SysControl.Shared.Model;
using SysControl.Shared.Utils;

namespace SysControl.Pages
{
    /// <summary>
    /// Customer registration: the address is stored first, then the customer pointing at it.
    /// </summary>
    public class FrmClienteCadastro : FrmBase
    {
        private Label label1;
        private TextBox txtNome;
        private Label label2;
        private TextBox txtApelido;
        private Label label3;
        private TextBox txtCpf;
        private Label label4;
        private TextBox txtCelular;
        private Label label5;
        private TextBox txtTelefone;
        private CheckBox chkAtivo;
        private GroupBox groupBox1;
        private Label label6;
        private TextBox txtCep;
        private Button btnBuscarCep;
        private Label label7;
        private TextBox txtLogradouro;
        private Label label8;
        private TextBox txtNumero;
        private Label label9;
        private TextBox txtBairro;
        private Label label10;
        private TextBox txtCidade;
        private Label label11;
        private TextBox txtUf;
        private GroupBox groupBox2;
        private TextBox txtObservacao;
        private Button btnSalvar;
        private Button btnCancelar;

        private readonly ClienteService _clienteService = new ClienteService();
        private readonly EnderecoService _enderecoService = new EnderecoService();

        private IContainer components = null;

        public FrmClienteCadastro()
        {
            InitializeComponent();
        }

        #region Controls

        /// <summary>
        /// Cep.Buscar leaves every field null for a CEP the service does not hold, which empties
        /// the four boxes.
        /// </summary>
        private void btnBuscarCep_Click(object sender, EventArgs e)
        {
            try
            {
                // The CEP text is passed exactly as typed in the box.
                var endereco = Cep.Buscar(txtCep.Text);
                // txtNumero is never touched here, so a number typed before a new lookup stays.
                txtLogradouro.Text = endereco.Logradouro;
                txtBairro.Text = endereco.Bairro;
                txtCidade.Text = endereco.Cidade;
                txtUf.Text = endereco.Uf;

                // Only Cidade is tested, so a result with a city but no street shows no warning.
                if (endereco.Cidade == null)
                    MessageBox.Show("CEP não encontrado!", "CEP inválido", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                // When Buscar throws, no box has been assigned yet, so all four keep their earlier
                // text.
                MessageBox.Show(ex.Message, "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void btnSalvar_Click(object sender, EventArgs e)
        {
            // Only an empty name is refused; every other box may be empty.
            if (string.IsNullOrEmpty(txtNome.Text))
            {
                MessageBox.Show("Adicione um nome ao cliente!", "Cliente sem nome",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // Runs whenever the name check passes, even with every address box empty; its
                // return value is what the customer keeps.
                var endereco = _enderecoService.Incluir(new EnderecoModel
                {
                    Cep = txtCep.Text,
                    Logradouro = txtLogradouro.Text,
                    Numero = txtNumero.Text,
                    Bairro = txtBairro.Text,
                    Cidade = txtCidade.Text,
                    Uf = txtUf.Text
                });

                // Endereco is the model returned by EnderecoService.Incluir, not the one built
                // just above.
                _clienteService.Incluir(new ClienteModel
                {
                    Nome = txtNome.Text,
                    Apelido = txtApelido.Text,
                    Cpf = txtCpf.Text,
                    Celular = txtCelular.Text,
                    Telefone = txtTelefone.Text,
                    Endereco = endereco,
                    Observacao = txtObservacao.Text,
                    IsAtivo = chkAtivo.Checked
                });

                // Closing keeps a second Salvar from registering the same customer again.
                MessageBox.Show("Cliente cadastrado!", "Sucesso!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Reached only after both Incluir calls return.
                Close();
            }
            catch (Exception ex)
            {
                // The boxes keep their text, so the user can correct them and press Salvar again.
                MessageBox.Show(ex.Message, "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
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

        /// <summary>
        /// chkAtivo starts checked, so a new customer is saved as active unless it is unticked.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            txtNome = new TextBox();
            label2 = new Label();
            txtApelido = new TextBox();
            label3 = new Label();
            txtCpf = new TextBox();
            label4 = new Label();
            txtCelular = new TextBox();
            label5 = new Label();
            txtTelefone = new TextBox();
            chkAtivo = new CheckBox();
            groupBox1 = new GroupBox();
            label6 = new Label();
            txtCep = new TextBox();
            btnBuscarCep = new Button();
            label7 = new Label();
            txtLogradouro = new TextBox();
            label8 = new Label();
            txtNumero = new TextBox();
            label9 = new Label();
            txtBairro = new TextBox();
            label10 = new Label();
            txtCidade = new TextBox();
            label11 = new Label();
            txtUf = new TextBox();
            groupBox2 = new GroupBox();
            txtObservacao = new TextBox();
            btnSalvar = new Button();
            btnCancelar = new Button();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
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
            txtApelido.Size = new Size(185, 25);
            txtApelido.TabIndex = 1;

            label3.AutoSize = true;
            label3.Location = new Point(12, 60);
            label3.Name = "label3";
            label3.Text = "CPF";

            txtCpf.Location = new Point(15, 80);
            txtCpf.Name = "txtCpf";
            txtCpf.Size = new Size(140, 25);
            txtCpf.TabIndex = 2;

            label4.AutoSize = true;
            label4.Location = new Point(158, 60);
            label4.Name = "label4";
            label4.Text = "Celular";

            txtCelular.Location = new Point(161, 80);
            txtCelular.Name = "txtCelular";
            txtCelular.Size = new Size(140, 25);
            txtCelular.TabIndex = 3;

            label5.AutoSize = true;
            label5.Location = new Point(304, 60);
            label5.Name = "label5";
            label5.Text = "Telefone";

            txtTelefone.Location = new Point(307, 80);
            txtTelefone.Name = "txtTelefone";
            txtTelefone.Size = new Size(140, 25);
            txtTelefone.TabIndex = 4;

            chkAtivo.Checked = true;
            chkAtivo.Location = new Point(460, 80);
            chkAtivo.Name = "chkAtivo";
            chkAtivo.Size = new Size(80, 25);
            chkAtivo.TabIndex = 5;
            chkAtivo.Text = "Ativo";

            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(txtCep);
            groupBox1.Controls.Add(btnBuscarCep);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(txtLogradouro);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(txtNumero);
            groupBox1.Controls.Add(label9);
            groupBox1.Controls.Add(txtBairro);
            groupBox1.Controls.Add(label10);
            groupBox1.Controls.Add(txtCidade);
            groupBox1.Controls.Add(label11);
            groupBox1.Controls.Add(txtUf);
            groupBox1.Location = new Point(15, 114);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(558, 126);
            groupBox1.TabIndex = 6;
            groupBox1.Text = "Endereço";

            label6.AutoSize = true;
            label6.Location = new Point(6, 21);
            label6.Name = "label6";
            label6.Text = "CEP";

            txtCep.Location = new Point(9, 41);
            txtCep.Name = "txtCep";
            txtCep.Size = new Size(100, 25);
            txtCep.TabIndex = 0;

            btnBuscarCep.Location = new Point(115, 40);
            btnBuscarCep.Name = "btnBuscarCep";
            btnBuscarCep.Size = new Size(90, 27);
            btnBuscarCep.TabIndex = 1;
            btnBuscarCep.Text = "Buscar CEP";
            btnBuscarCep.Click += new EventHandler(btnBuscarCep_Click);

            label7.AutoSize = true;
            label7.Location = new Point(208, 21);
            label7.Name = "label7";
            label7.Text = "Logradouro";

            txtLogradouro.Location = new Point(211, 41);
            txtLogradouro.Name = "txtLogradouro";
            txtLogradouro.Size = new Size(265, 25);
            txtLogradouro.TabIndex = 2;

            label8.AutoSize = true;
            label8.Location = new Point(479, 21);
            label8.Name = "label8";
            label8.Text = "Número";

            txtNumero.Location = new Point(482, 41);
            txtNumero.Name = "txtNumero";
            txtNumero.Size = new Size(70, 25);
            txtNumero.TabIndex = 3;

            label9.AutoSize = true;
            label9.Location = new Point(6, 72);
            label9.Name = "label9";
            label9.Text = "Bairro";

            txtBairro.Location = new Point(9, 92);
            txtBairro.Name = "txtBairro";
            txtBairro.Size = new Size(196, 25);
            txtBairro.TabIndex = 4;

            label10.AutoSize = true;
            label10.Location = new Point(208, 72);
            label10.Name = "label10";
            label10.Text = "Cidade";

            txtCidade.Location = new Point(211, 92);
            txtCidade.Name = "txtCidade";
            txtCidade.Size = new Size(265, 25);
            txtCidade.TabIndex = 5;

            label11.AutoSize = true;
            label11.Location = new Point(479, 72);
            label11.Name = "label11";
            label11.Text = "UF";

            txtUf.Location = new Point(482, 92);
            txtUf.Name = "txtUf";
            txtUf.Size = new Size(70, 25);
            txtUf.TabIndex = 6;

            groupBox2.Controls.Add(txtObservacao);
            groupBox2.Location = new Point(15, 246);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(558, 80);
            groupBox2.TabIndex = 7;
            groupBox2.Text = "Observação";

            txtObservacao.Location = new Point(6, 24);
            txtObservacao.Multiline = true;
            txtObservacao.Name = "txtObservacao";
            txtObservacao.Size = new Size(546, 50);
            txtObservacao.TabIndex = 0;

            btnSalvar.Location = new Point(498, 334);
            btnSalvar.Name = "btnSalvar";
            btnSalvar.Size = new Size(75, 27);
            btnSalvar.TabIndex = 8;
            btnSalvar.Text = "Salvar";
            btnSalvar.Click += new EventHandler(btnSalvar_Click);

            btnCancelar.Location = new Point(417, 334);
            btnCancelar.Name = "btnCancelar";
            btnCancelar.Size = new Size(75, 27);
            btnCancelar.TabIndex = 9;
            btnCancelar.Text = "Cancelar";
            btnCancelar.Click += new EventHandler(btnCancelar_Click);

            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(588, 372);
            Controls.Add(label1);
            Controls.Add(txtNome);
            Controls.Add(label2);
            Controls.Add(txtApelido);
            Controls.Add(label3);
            Controls.Add(txtCpf);
            Controls.Add(label4);
            Controls.Add(txtCelular);
            Controls.Add(label5);
            Controls.Add(txtTelefone);
            Controls.Add(chkAtivo);
            Controls.Add(groupBox1);
            Controls.Add(groupBox2);
            Controls.Add(btnSalvar);
            Controls.Add(btnCancelar);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FrmClienteCadastro";
            Text = "Cadastro de Cliente";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
