/*
 * Shows the given instalments as plain text cells, sorted by due date, and keeps each row's
 * ParcelaModel in its Tag. On Salvar every row is parsed into a new ParcelaModel that takes Id,
 * VendaId and Status from that Tag. Each one then goes to ParcelaService.Editar, and the owning
 * details screen reloads through GetDadosCompraCliente before this screen closes. Load must run
 * before Salvar so that every row has a Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysControl.Model;
using SysControl.Service;

namespace SysControl.Pages
{
    /// <summary>
    /// Edits the value, amount due and due date of a sale's instalments in a grid. Every row is
    /// read before anything is saved, so one bad cell saves nothing.
    /// </summary>
    public class FrmAlterarValorParcela : FrmBase
    {
        private readonly ParcelaService _parcelaService = new ParcelaService();
        /// <summary>
        /// Reloaded after saving so that its view shows the edited instalments.
        /// </summary>
        private readonly FrmClienteVendaDetalhes _frmClienteVendaDetalhes;
        /// <summary>
        /// Kept in the order given; Load sorts a separate sequence for display and leaves this list
        /// as it is.
        /// </summary>
        private readonly List<ParcelaModel> _parcelas;

        private DataGridView parcelasDataGrid;
        private DataGridViewTextBoxColumn ValorParcela;
        private DataGridViewTextBoxColumn TotalPagar;
        private DataGridViewTextBoxColumn DataVencimento;
        private Button btnSalvar;
        private System.ComponentModel.IContainer components = null;

        public FrmAlterarValorParcela(FrmClienteVendaDetalhes frm, List<ParcelaModel> parcelas)
        {
            InitializeComponent();
            _frmClienteVendaDetalhes = frm;
            _parcelas = parcelas;
        }

        #region Controls

        private void FrmAlterarValorParcela_Load(object sender, EventArgs e)
        {
            // Cells hold text, so what is typed is kept as typed and only read on Salvar. Each row
            // keeps its instalment in Tag, for the Id and Status written back.
            foreach (var item in _parcelas.OrderBy(p => p.DataVencimento))
            {
                // Rows.Add returns the new row's index. N2 keeps two decimals with the culture's
                // separators, so 1234.5 shows as 1.234,50 under pt-BR, and ToShortDateString drops
                // the time.
                int i = parcelasDataGrid.Rows.Add(item.ValorParcela.ToString("N2"), item.TotalPagar.ToString("N2"),
                                                  item.DataVencimento.ToShortDateString());
                parcelasDataGrid.Rows[i].Tag = item;
            }
        }

        private void btnSalvar_Click(object sender, EventArgs e)
        {
            // A cell still being typed in is committed first, or its text would be left out.
            parcelasDataGrid.EndEdit();
            var alteradas = new List<ParcelaModel>();
            try
            {
                // Read with the current culture ("1.234,56", "31/12/2025").
                foreach (DataGridViewRow row in parcelasDataGrid.Rows)
                {
                    // AllowUserToAddRows is false, so every row was added in Load and has a
                    // ParcelaModel here.
                    var parcela = (ParcelaModel)row.Tag;
                    // New objects are built and the Tag instances are not changed, so a parse
                    // failure leaves every original as it was.
                    alteradas.Add(new ParcelaModel
                    {
                        Id = parcela.Id,
                        VendaId = parcela.VendaId,
                        ValorParcela = Convert.ToDecimal(row.Cells[0].Value),
                        TotalPagar = Convert.ToDecimal(row.Cells[1].Value),
                        DataVencimento = Convert.ToDateTime(row.Cells[2].Value),
                        Status = parcela.Status
                    });
                }
            }
            catch (Exception)
            {
                // Reached on the first cell that fails to convert, such as "abc" or "31/02/2025",
                // before any Editar call.
                MessageBox.Show("Informe valores e datas válidos!", "Valor inválido", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // One Editar call per row, in the grid's due-date order.
            alteradas.ForEach(_parcelaService.Editar);

            // Reloads before Close, while the owning screen is still referenced here.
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

        /// <summary>
        /// The column order here fixes cell indices 0, 1 and 2, as filled in Load and read in
        /// btnSalvar_Click.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle valorParcelaStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle totalPagarStyle = new DataGridViewCellStyle();
            parcelasDataGrid = new DataGridView();
            ValorParcela = new DataGridViewTextBoxColumn();
            TotalPagar = new DataGridViewTextBoxColumn();
            DataVencimento = new DataGridViewTextBoxColumn();
            btnSalvar = new Button();
            ((System.ComponentModel.ISupportInitialize)parcelasDataGrid).BeginInit();
            SuspendLayout();
            // 
            // parcelasDataGrid
            // 
            parcelasDataGrid.AllowUserToAddRows = false;
            parcelasDataGrid.AllowUserToDeleteRows = false;
            parcelasDataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            parcelasDataGrid.Columns.AddRange(new DataGridViewColumn[] { ValorParcela, TotalPagar, DataVencimento });
            parcelasDataGrid.Location = new Point(12, 12);
            parcelasDataGrid.Name = "parcelasDataGrid";
            parcelasDataGrid.RowHeadersVisible = false;
            parcelasDataGrid.Size = new Size(456, 220);
            parcelasDataGrid.TabIndex = 0;
            // 
            // ValorParcela
            // 
            valorParcelaStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            ValorParcela.DefaultCellStyle = valorParcelaStyle;
            ValorParcela.HeaderText = "Valor da parcela";
            ValorParcela.Name = "ValorParcela";
            // 
            // TotalPagar
            // 
            totalPagarStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            TotalPagar.DefaultCellStyle = totalPagarStyle;
            TotalPagar.HeaderText = "Total a pagar";
            TotalPagar.Name = "TotalPagar";
            // 
            // DataVencimento
            // 
            DataVencimento.HeaderText = "Vencimento";
            DataVencimento.Name = "DataVencimento";
            // 
            // btnSalvar
            // 
            btnSalvar.Location = new Point(368, 244);
            btnSalvar.Name = "btnSalvar";
            btnSalvar.Size = new Size(100, 32);
            btnSalvar.TabIndex = 1;
            btnSalvar.Text = "Salvar";
            btnSalvar.UseVisualStyleBackColor = true;
            btnSalvar.Click += new EventHandler(btnSalvar_Click);
            // 
            // FrmAlterarValorParcela
            // 
            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(480, 288);
            Controls.Add(parcelasDataGrid);
            Controls.Add(btnSalvar);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FrmAlterarValorParcela";
            Text = "Alterar valores";
            Load += new EventHandler(FrmAlterarValorParcela_Load);
            ((System.ComponentModel.ISupportInitialize)parcelasDataGrid).EndInit();
            ResumeLayout(false);
        }

        #endregion Designer
    }
}
