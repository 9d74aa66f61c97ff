/*
 * btnBuscar_Click fills _clientes from one of two services and rebuilds the grid from it, with
 * each Id in a hidden first column. Selecionar reads that Id from the current row. With a sale
 * screen, it hands the matching model from _clientes to FrmInicarVenda and closes. Otherwise it
 * opens FrmClienteDetalhes modally and runs the search again. The list and the grid must stay in
 * step, since selection looks the customer up in the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysControl.Cliente.Model;
using SysControl.Service;

namespace SysControl.Pages
{
    /// <summary>
    /// Customer search by part of the name, or the debtors with instalments due between two dates.
    /// The chosen customer goes to the sale screen when one was given, otherwise to its details.
    /// </summary>
    public class FrmClienteBuscar : FrmBase
    {
        private Label label1;
        private TextBox txtNome;
        private Button btnBuscar;
        private CheckBox chkDevedores;
        private Label label2;
        private DateTimePicker dtInicial;
        private Label label3;
        private DateTimePicker dtFinal;
        private DataGridView clientesDataGrid;
        private Button btnSelecionar;

        private readonly ClienteService _clienteService = new ClienteService();
        private readonly VendaService _vendaService = new VendaService();
        /// <summary>
        /// Null when the screen is opened only to browse; it decides which branch Selecionar takes.
        /// </summary>
        private readonly FrmInicarVenda _frmInicarVenda;
        /// <summary>
        /// Starts empty so that list and grid match before the first search; each search replaces
        /// it whole.
        /// </summary>
        private List<ClienteModel> _clientes = new List<ClienteModel>();

        private IContainer components = null;

        public FrmClienteBuscar(FrmInicarVenda frmInicarVenda)
        {
            InitializeComponent();
            _frmInicarVenda = frmInicarVenda;
            // AddMonths clamps the day, so from 31 March the start is the last day of February;
            // dtFinal keeps the picker's default.
            dtInicial.Value = DateTime.Today.AddMonths(-1);
        }

        #region Controls

        private void btnBuscar_Click(object sender, EventArgs e)
        {
            try
            {
                // The checkbox alone picks the source: with Devedores on the name box is ignored,
                // otherwise the dates are.
                _clientes = chkDevedores.Checked
                    ? _vendaService.GetDevedores(dtInicial.Value, dtFinal.Value)
                    : _clienteService.GetByNome(txtNome.Text);
            }
            catch (Exception ex)
            {
                // Returning before the grid is cleared keeps both the grid and _clientes on the
                // previous results.
                MessageBox.Show(ex.Message, "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            clientesDataGrid.Rows.Clear();
            foreach (var cliente in _clientes)
            {
                // Cell order follows the columns added in InitializeComponent; cell 0 is the
                // hidden Id.
                clientesDataGrid.Rows.Add(cliente.Id, cliente.Nome, cliente.Apelido, cliente.Cpf, cliente.Celular, cliente.Telefone);
            }
        }

        private void clientesDataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the header row, which holds no customer.
            if (e.RowIndex > -1)
                Selecionar();
        }

        private void btnSelecionar_Click(object sender, EventArgs e)
        {
            if (clientesDataGrid.CurrentRow != null)
                Selecionar();
        }

        private void Selecionar()
        {
            // Unboxed as Guid, the type it was stored with in btnBuscar_Click.
            var clienteId = (Guid)clientesDataGrid.CurrentRow.Cells[0].Value;

            if (_frmInicarVenda != null)
            {
                // First throws if _clientes no longer holds this Id, which the shared search in
                // btnBuscar_Click prevents.
                _frmInicarVenda.SelecionarCliente(_clientes.First(c => c.Id == clienteId));
                Close();
                return;
            }

            // ShowDialog blocks until the details screen closes, so the search below sees what it
            // changed.
            new FrmClienteDetalhes(clienteId).ShowDialog();
            // The details screen may have changed or deleted the customer.
            btnBuscar_Click(this, EventArgs.Empty);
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
        /// Columns are built in code here. AcceptButton makes Enter run the search, and ReadOnly
        /// with FullRowSelect makes a click select a whole customer.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            txtNome = new TextBox();
            btnBuscar = new Button();
            chkDevedores = new CheckBox();
            label2 = new Label();
            dtInicial = new DateTimePicker();
            label3 = new Label();
            dtFinal = new DateTimePicker();
            clientesDataGrid = new DataGridView();
            btnSelecionar = new Button();
            ((ISupportInitialize)clientesDataGrid).BeginInit();
            SuspendLayout();
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Text = "Nome";

            txtNome.Location = new Point(15, 29);
            txtNome.Name = "txtNome";
            txtNome.Size = new Size(300, 25);
            txtNome.TabIndex = 0;

            btnBuscar.Location = new Point(321, 28);
            btnBuscar.Name = "btnBuscar";
            btnBuscar.Size = new Size(80, 27);
            btnBuscar.TabIndex = 1;
            btnBuscar.Text = "Buscar";
            btnBuscar.Click += new EventHandler(btnBuscar_Click);

            chkDevedores.Location = new Point(415, 29);
            chkDevedores.Name = "chkDevedores";
            chkDevedores.Size = new Size(100, 25);
            chkDevedores.TabIndex = 2;
            chkDevedores.Text = "Devedores";

            label2.AutoSize = true;
            label2.Location = new Point(518, 9);
            label2.Name = "label2";
            label2.Text = "Vencimento de";

            dtInicial.Format = DateTimePickerFormat.Short;
            dtInicial.Location = new Point(521, 29);
            dtInicial.Name = "dtInicial";
            dtInicial.Size = new Size(112, 25);
            dtInicial.TabIndex = 3;

            label3.AutoSize = true;
            label3.Location = new Point(636, 9);
            label3.Name = "label3";
            label3.Text = "até";

            dtFinal.Format = DateTimePickerFormat.Short;
            dtFinal.Location = new Point(639, 29);
            dtFinal.Name = "dtFinal";
            dtFinal.Size = new Size(112, 25);
            dtFinal.TabIndex = 4;

            clientesDataGrid.AllowUserToAddRows = false;
            clientesDataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            clientesDataGrid.Columns.Add("Id", "Id");
            clientesDataGrid.Columns.Add("Nome", "Nome");
            clientesDataGrid.Columns.Add("Apelido", "Apelido");
            clientesDataGrid.Columns.Add("Cpf", "CPF");
            clientesDataGrid.Columns.Add("Celular", "Celular");
            clientesDataGrid.Columns.Add("Telefone", "Telefone");
            clientesDataGrid.Columns["Id"].Visible = false;
            clientesDataGrid.Location = new Point(15, 64);
            clientesDataGrid.MultiSelect = false;
            clientesDataGrid.Name = "clientesDataGrid";
            clientesDataGrid.ReadOnly = true;
            clientesDataGrid.RowHeadersVisible = false;
            clientesDataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            clientesDataGrid.Size = new Size(736, 300);
            clientesDataGrid.TabIndex = 5;
            clientesDataGrid.CellDoubleClick += new DataGridViewCellEventHandler(clientesDataGrid_CellDoubleClick);

            btnSelecionar.Location = new Point(651, 372);
            btnSelecionar.Name = "btnSelecionar";
            btnSelecionar.Size = new Size(100, 27);
            btnSelecionar.TabIndex = 6;
            btnSelecionar.Text = "Selecionar";
            btnSelecionar.Click += new EventHandler(btnSelecionar_Click);

            AcceptButton = btnBuscar;
            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(766, 410);
            Controls.Add(label1);
            Controls.Add(txtNome);
            Controls.Add(btnBuscar);
            Controls.Add(chkDevedores);
            Controls.Add(label2);
            Controls.Add(dtInicial);
            Controls.Add(label3);
            Controls.Add(dtFinal);
            Controls.Add(clientesDataGrid);
            Controls.Add(btnSelecionar);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FrmClienteBuscar";
            Text = "Buscar Cliente";
            ((ISupportInitialize)clientesDataGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
