/*
 * Drive the sale-details, instalment-payment and value-change screens end to end: each test stores
 * a sale through the controllers, opens the forms, fills their boxes and clicks their buttons,
 * then reads the result back through the services. Message boxes raised by a click are closed and
 * their captions collected by Dialogs.Fechando, so an empty list means the screen accepted the
 * input. The details screen refreshes itself after each change, so the tests poll its grid with
 * Esperar before asserting and before disposing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SysControl.Model;
using SysControl.Pages;
using SysControl.Service;
using SysControl.Shared.Enums;
using SysControl.Venda.Controllers;
using Xunit;
using static SysControl.Tests.Dialogs;
using ParcelaVenda = SysControl.Parcela.Model.ParcelaModel;
using VendaModel = SysControl.Venda.Model.VendaModel;

namespace SysControl.Tests
{
    /// <summary>
    /// The details screen reloads in the background after each change; the tests show it and wait
    /// for each reload, so no reload is left running when the tests end.
    /// </summary>
    public class PagamentoTests
    {
        /// <summary>
        /// Stores a sale of valor split evenly over one instalment per entry of vencimentos, each
        /// due that many days from today; NovaVenda(200M, -10, 30) gives two of 100,00, one 10 days
        /// overdue and one due in 30. With no days the list is empty and the division is never
        /// evaluated.
        /// </summary>
        private static VendaModel NovaVenda(decimal valor, params int[] vencimentos)
        {
            return new VendaController().Incluir(new VendaModel
            {
                ClienteId = Guid.NewGuid(), DataVenda = DateTime.Today, ValorVenda = valor, TotalPagar = valor,
                Status = StatusDaVenda.EmDia,
                Parcelas = vencimentos.Select(d => new ParcelaVenda
                {
                    ValorParcela = valor / vencimentos.Length, TotalPagar = valor / vencimentos.Length,
                    DataVencimento = DateTime.Today.AddDays(d), Status = StatusDaVenda.EmDia
                }).ToList()
            });
        }

        /// <summary>
        /// Pumps the message loop so queued UI work on this thread can run, for up to 10 seconds;
        /// the last Assert checks the condition once more, so a timeout fails the test.
        /// </summary>
        private static void Esperar(Func<bool> pronto)
        {
            var limite = DateTime.Now.AddSeconds(10);
            while (!pronto() && DateTime.Now < limite)
                Application.DoEvents();
            Assert.True(pronto());
        }

        private static FrmClienteVendaDetalhes Detalhes(VendaModel venda, out DataGridView parcelas)
        {
            var frm = new FrmClienteVendaDetalhes(venda.Id, new FrmClienteDetalhes(venda.ClienteId));
            frm.Show();
            // A lambda cannot capture an out parameter, so the grid is also held in a local for
            // the wait.
            var grid = parcelas = Achar<DataGridView>(frm, "parcelasDataGrid");
            Esperar(() => grid.RowCount > 0);
            return frm;
        }

        /// <summary>
        /// The first instalment is 10 days late: 100,00 + 0,33 of Juros. The sale keeps the sum of
        /// its instalments, and a payment records no more than the amount due.
        /// </summary>
        [Fact]
        public void PagarParcela_EmDuasPartesComTroco_VendaSegueASomaDasParcelas()
        {
            var venda = NovaVenda(200M, -10, 30);
            var parcelaId = venda.Parcelas[0].Id;
            var pagamentoService = new PagamentoService();

            using (var detalhes = Detalhes(venda, out var grid))
            {
                // Opens the payment screen for one instalment, types the received amount and
                // clicks Pagar, returning the captions of any message boxes it raised.
                List<string> Pagar(Guid id, string valor)
                {
                    using (var frm = new FrmClientePagarParcela(detalhes, id, venda.Id))
                    {
                        frm.Show();
                        Achar<TextBox>(frm, "txtValorRecebido").Text = valor;
                        return Dialogs.Fechando(() => Achar<Button>(frm, "btnPagar").PerformClick());
                    }
                }

                // A zero amount is refused with a warning and records nothing.
                Assert.Equal(new[] { "Atenção" }, Pagar(parcelaId, "0,00"));
                Assert.Empty(pagamentoService.GetPagamentos(parcelaId));

                Assert.Empty(Pagar(parcelaId, "50,00"));
                // 100,00 + 0,33 of Juros − 50,00 leaves 50,33 owed, and the sale owes that plus
                // the untouched 100,00 of the second instalment.
                Esperar(() => (decimal)grid.Rows[0].Cells[2].Value == 50.33M);
                Assert.Equal(StatusDaVenda.EmDia, new ParcelaService().Get(parcelaId).Status);
                Assert.Equal(150.33M, new VendaService().Get(venda.Id).TotalPagar);

                // 100,00 is more than the 50,33 owed, so the instalment is settled; what it
                // records is 50,50, the 50,33 plus 0,17 of Juros on that balance, and the sale is
                // left owing only the second instalment.
                Assert.Empty(Pagar(parcelaId, "100,00"));
                Esperar(() => (string)grid.Rows[0].Cells[5].Value == "Pago");
                var metade = new VendaService().Get(venda.Id);
                Assert.Equal((100M, StatusDaVenda.EmDia), (metade.TotalPagar, metade.Status));

                // 120,00 against 100,00 owed records 100,00, the rest being change, which settles
                // the sale.
                Assert.Empty(Pagar(venda.Parcelas[1].Id, "120,00"));
                Esperar(() => (string)grid.Rows[1].Cells[5].Value == "Pago");
            }

            Assert.Equal(0M, new ParcelaService().Get(parcelaId).TotalPagar);
            var vendaPaga = new VendaService().Get(venda.Id);
            Assert.Equal((0M, StatusDaVenda.Pago), (vendaPaga.TotalPagar, vendaPaga.Status));

            // Only the first instalment's two payments come back here, both recorded as instalment
            // payments dated today.
            var pagamentos = pagamentoService.GetPagamentos(parcelaId).OrderBy(p => p.ValorPago).ToList();
            Assert.Equal(new[] { 50M, 50.50M }, pagamentos.Select(p => p.ValorPago));
            Assert.All(pagamentos, p => Assert.Equal((TipoPagamento.Parcela, DateTime.Today), (p.TipoPagamento, p.DataPagamento)));
            // Looked up by the sale Id, the payments of all its instalments are returned together.
            Assert.Equal(new[] { 50M, 50.50M, 100M }, pagamentoService.GetPagamentos(venda.Id).Select(p => p.ValorPago).OrderBy(v => v));
        }

        /// <summary>
        /// One bad date must stop the whole save, including the valid value on the other row; once
        /// the date is valid, both rows are saved.
        /// </summary>
        [Fact]
        public void AlterarValores_RecusaDataInvalidaSemSalvarNadaDepoisSalvaTodas()
        {
            var venda = NovaVenda(200M, 30, 60);
            var parcelaService = new ParcelaService();
            // The screen takes SysControl.Model.ParcelaModel, not the sale's instalment type, so
            // the stored instalments are copied field by field.
            var lidas = venda.Parcelas.Select(p => new ParcelaModel
            {
                Id = p.Id, VendaId = venda.Id, ValorParcela = p.ValorParcela, TotalPagar = p.TotalPagar,
                DataVencimento = p.DataVencimento, Status = p.Status
            }).ToList();

            using (var detalhes = Detalhes(venda, out var parcelas))
            using (var frm = new FrmAlterarValorParcela(detalhes, lidas))
            {
                frm.Show();
                var grid = Achar<DataGridView>(frm, "parcelasDataGrid");
                var salvar = Achar<Button>(frm, "btnSalvar");
                grid.Rows[0].Cells[0].Value = "120,00";
                // 31 February does not exist, so this row cannot be read as a date.
                grid.Rows[1].Cells[2].Value = "31/02/2031";

                Assert.Equal(new[] { "Valor inválido" }, Dialogs.Fechando(() => salvar.PerformClick()));
                // The valid 120,00 on the first row was not saved either.
                Assert.All(venda.Parcelas, p => Assert.Equal(100M, parcelaService.Get(p.Id).ValorParcela));

                grid.Rows[1].Cells[2].Value = "28/02/2031";
                Assert.Empty(Dialogs.Fechando(() => salvar.PerformClick()));
                // Column 1 of the details grid shows ValorParcela; waiting on it also keeps the
                // details reload from outliving the form.
                Esperar(() => (decimal)parcelas.Rows[0].Cells[1].Value == 120M);
            }

            var primeira = parcelaService.Get(venda.Parcelas[0].Id);
            // Only ValorParcela changes on the first instalment; TotalPagar stays 100,00 and its
            // due date is kept.
            Assert.Equal((120M, 100M, DateTime.Today.AddDays(30)), (primeira.ValorParcela, primeira.TotalPagar, primeira.DataVencimento));
            Assert.Equal(new DateTime(2031, 2, 28), parcelaService.Get(venda.Parcelas[1].Id).DataVencimento);
        }

        /// <summary>
        /// A sale without instalments, 200,00 with 50,00 already paid: the discount applies to the
        /// 150,00 still owed, even with the received box emptied with the mouse, and the payment
        /// records the total, the rest being change.
        /// </summary>
        [Fact]
        public void PagarVendaSemParcelas_DescontoSobreOQueFaltaETrocoForaDoPagamento()
        {
            var vendaService = new VendaService();
            // NovaVenda with no days gives a sale with no instalments; TotalPagar is then lowered
            // to 150,00 as if 50,00 had been paid.
            var venda = vendaService.Get(NovaVenda(200M).Id);
            venda.TotalPagar = 150M;
            vendaService.Editar(venda);

            using (var frm = new FrmClienteVendaDetalhes(venda.Id, new FrmClienteDetalhes(venda.ClienteId)))
            {
                frm.Show();
                var total = Achar<TextBox>(frm, "txtTotal");
                // Waits for the screen's load to fill the total before anything is edited.
                Esperar(() => total.Text == "150,00");
                var recebido = Achar<TextBox>(frm, "txtValorRecebido");
                recebido.Text = "";
                // The discount is a percentage: 10 on 150,00 gives 135,00, and the emptied
                // received box comes back as 0,00 rather than blank.
                Achar<NumericUpDown>(frm, "txtDesconto").Value = 10;
                Assert.Equal(("135,00", "0,00"), (total.Text, recebido.Text));

                recebido.Text = "200,00";
                // Setting Text raises no KeyUp, so it is raised here to run the screen's
                // calculation: 200,00 − 135,00 = 65,00 of change and nothing left to pay.
                SoltarTecla(recebido);
                Assert.Equal(("65,00", "0,00"), (Achar<TextBox>(frm, "txtTroco").Text, Achar<TextBox>(frm, "txtValorFinal").Text));
                Achar<Button>(frm, "btnEfetuarPagamentoVenda").PerformClick();
            }

            var paga = vendaService.Get(venda.Id);
            Assert.Equal((0M, StatusDaVenda.Pago), (paga.TotalPagar, paga.Status));
            var pagamento = Assert.Single(new PagamentoService().GetPagamentos(venda.Id));
            // The payment records the discounted 135,00, not the 200,00 received.
            Assert.Equal((135M, TipoPagamento.Venda), (pagamento.ValorPago, pagamento.TipoPagamento));
        }
    }
}
