using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SysControl.Model;
using SysControl.Pages;
using SysControl.Service;
using SysControl.Shared.Model;
using SysControl.Utils;
using Xunit;

namespace SysControl.Tests
{
    public class ConsultaTests
    {
        [Fact]
        public void ProdutoService_EditaEExclui()
        {
            var service = new ProdutoService();
            var produto = new ProdutoModel
            {
                Codigo = "T" + Guid.NewGuid().ToString("N").Substring(0, 12), Descricao = "Calça", Detalhamento = "",
                Quantidade = 2, Tamanho = "40", PrecoCusto = 50M, PrecoVenda = 65M, IsAtivo = true
            };
            // Fechando closes the dialogs Incluir shows.
            Dialogs.Fechando(() => service.Incluir(produto));

            produto.PrecoVenda = 79.9M;
            produto.Quantidade = 0;
            // Editing shows no dialog at all.
            Assert.Empty(Dialogs.Fechando(() => service.Editar(produto)));

            var salvo = service.AutoCompleteDescricao().Single(p => p.Id == produto.Id);
            Assert.Equal(79.9M, salvo.PrecoVenda);
            // Quantidade 0 makes the saved product inactive.
            Assert.False(salvo.IsAtivo);

            Assert.Equal(new[] { "Sucesso!" }, Dialogs.Fechando(() => service.Excluir(produto.Id)));
            Assert.DoesNotContain(service.AutoCompleteDescricao(), p => p.Id == produto.Id);
        }

        /// <summary>
        /// 1983 is used by this test only (earlier runs leave their rows there, so only this run's
        /// are summed). The period is widened to whole months, up to the end of the last day.
        /// </summary>
        [Fact]
        public void HistoricoSaldo_UmaLinhaPorMesInteiroETotal()
        {
            var service = new PagamentoService();
            var pagamentos = new[]
            {
                (new DateTime(1983, 2, 28, 23, 0, 0), 1M), (new DateTime(1983, 3, 1), 50M),
                (new DateTime(1983, 4, 2), 10M), (new DateTime(1983, 4, 30, 15, 30, 0), 25.5M),
                (new DateTime(1983, 5, 1), 2M)
            };
            var ids = new List<Guid>();
            foreach (var (data, valor) in pagamentos)
            {
                var pagamento = new PagamentoModel { OrigemId = Guid.NewGuid(), DataPagamento = data, ValorPago = valor };
                service.Incluir(pagamento);
                ids.Add(pagamento.Id);
            }

            var meses = service.HistoricoSaldo(new DateTime(1983, 3, 20), new DateTime(1983, 4, 10));

            Assert.Equal(new[] { new DateTime(1983, 3, 1), new DateTime(1983, 4, 1) }, meses.Select(m => m.Key));
            // March: 50. April: 10 + 25.5 = 35.5. Rows from earlier runs are left out by id.
            Assert.Equal(new[] { 50M, 35.5M }, meses.Select(m => m.Where(p => ids.Contains(p.Id)).Sum(p => p.ValorPago)));
        }
    }

    /// <summary>
    /// Changes the Juros setting that every ParcelaModel reads, and puts the previous value back.
    /// </summary>
    public class ConfiguracaoTests
    {
        [Fact]
        public void SalvarJuros_AsDuasParcelaModelsSeguem()
        {
            // Restored in finally, so a failed assertion does not leave the changed rate for other
            // tests.
            var anterior = AppConfig.GetJuros();
            try
            {
                AppConfig.SetJuros(new Juros { Custom = true, Ate15dias = 2M, Maior30dias = 5M });

                // Ten days overdue falls in the up-to-15-days band: a rate of 2 on 100 gives 2.
                var vencimento = DateTime.Today.AddDays(-10);
                Assert.Equal(2M, new ParcelaModel { TotalPagar = 100M, DataVencimento = vencimento }.Juros);
                Assert.Equal(2M, new Parcela.Model.ParcelaModel { TotalPagar = 100M, DataVencimento = vencimento }.Juros);
            }
            finally
            {
                AppConfig.SetJuros(anterior);
            }
        }

        [Fact]
        public void FrmAppConfig_RecusaTaxaQueNaoENumero()
        {
            var anterior = System.Configuration.ConfigurationManager.AppSettings["Juros"];
            using (var form = new FrmAppConfig())
            {
                form.Show();
                // A dot as decimal separator must be refused under the comma-decimal culture these
                // tests assume.
                form.Controls.Find("txtAte15dias", true)[0].Text = "2.5";

                var titulos = Dialogs.Fechando(() => ((Button)form.Controls.Find("btnSalvar", true)[0]).PerformClick());

                Assert.Equal(new[] { "Taxa inválida" }, titulos);
            }
            // A refused rate leaves the stored setting as it was.
            Assert.Equal(anterior, System.Configuration.ConfigurationManager.AppSettings["Juros"]);
        }
    }
}
