using System;
using SysControl.Model;
using SysControl.Shared.Extensions;
using Xunit;

namespace SysControl.Tests
{
    public class RegrasTests
    {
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
            Assert.Equal(ultimo, new DateTime(ano, mes, 10).LastDay());
        }
    }
}
