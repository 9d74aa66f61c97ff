/*
 * Check rules on the models alone: the unit price a sale line uses, a month's last day, and Juros
 * on an overdue instalment under each rule.
 */
using System;
using SysControl.Model;
using SysControl.Shared.Extensions;
using SysControl.Shared.Model;
using SysControl.Utils;
using Xunit;

namespace SysControl.Tests
{
    public class RegrasTests
    {
        /// <summary>
        /// With PrecoVenda 10: a discount of 8 is used, 0 means none, and 12 is above the price and
        /// ignored; Total is that price times 3 units.
        /// </summary>
        [Theory]
        [InlineData(8, 8)]
        [InlineData(0, 10)]
        [InlineData(12, 10)]
        public void ValidaValor_UsaDescontoSoAbaixoDoPreco(decimal desconto, decimal esperado)
        {
            var item = new ProdutoVendaModel { PrecoVenda = 10M, PrecoDesconto = desconto, Quantidade = 3 };

            Assert.Equal(esperado, item.ValidaValor());
            Assert.Equal(3 * esperado, item.Total);
        }

        [Theory]
        [InlineData(2024, 2, 29)]
        [InlineData(2023, 12, 31)]
        public void LastDay_DaOUltimoDiaDoMes(int ano, int mes, int ultimo)
        {
            // 2024 is a leap year, so February ends on the 29th.
            Assert.Equal(ultimo, new DateTime(ano, mes, 10).LastDay());
        }
    }

    public class JurosTests
    {
        /// <summary>
        /// The Juros rule is global configuration, so it is put back in finally even when a check
        /// fails; both instalment model types are checked.
        /// </summary>
        private static decimal[] Juros(Juros regra, int diasDeAtraso, decimal totalPagar = 300M)
        {
            var anterior = AppConfig.GetJuros();
            try
            {
                AppConfig.SetJuros(regra);
                var vencimento = DateTime.Today.AddDays(-diasDeAtraso);
                return new[]
                {
                    new ParcelaModel { TotalPagar = totalPagar, DataVencimento = vencimento }.Juros,
                    new Parcela.Model.ParcelaModel { TotalPagar = totalPagar, DataVencimento = vencimento }.Juros
                };
            }
            finally
            {
                AppConfig.SetJuros(anterior);
            }
        }

        [Fact]
        public void Padrao_CobraUmPorCentoAoMesPelosDiasDeAtraso()
        {
            var padrao = new Juros();

            // 1% of 300,00 is 3,00 a month, a third of it for 10 days; nothing is charged when not
            // overdue or nothing is owed.
            Assert.Equal(new[] { 1M, 1M }, Juros(padrao, 10));
            Assert.Equal(new[] { 0M, 0M }, Juros(padrao, 0));
            Assert.Equal(new[] { 0M, 0M }, Juros(padrao, 10, 0M));
        }

        [Fact]
        public void Custom_TaxaCurtaAte29DiasETaxaMaiorDepoisDe30()
        {
            var custom = new Juros { Custom = true, Ate15dias = 2M, Maior30dias = 5M };

            // The custom rates apply whole: 2% of 300,00 is 6,00 at 20 days, 5% is 15,00 at 40.
            Assert.Equal(new[] { 6M, 6M }, Juros(custom, 20));
            Assert.Equal(new[] { 15M, 15M }, Juros(custom, 40));
        }
    }
}
