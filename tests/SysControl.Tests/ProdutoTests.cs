using System;
using SysControl.Model;
using SysControl.Service;
using SysControl.Utils;
using Xunit;

namespace SysControl.Tests
{
    public class ProdutoTests
    {
        [Fact]
        public void Incluir_LembraOCodigoERecusaCodigoDuplicado()
        {
            var codigo = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var service = new ProdutoService();

            var titulos = Dialogs.Fechando(() => service.Incluir(new ProdutoModel
            {
                Codigo = codigo, Descricao = "Camisa", Detalhamento = "", Quantidade = 3, Tamanho = "M",
                PrecoCusto = 50M, PrecoVenda = 65M, IsAtivo = true
            }));

            Assert.Equal(new[] { "Sucesso!" }, titulos);
            Assert.Equal(codigo, AppConfig.GetLastAddedProductCode());
            Assert.Equal(65M, new Controller.ProdutoController().Get(codigo).PrecoVenda);

            titulos = Dialogs.Fechando(() => service.Incluir(new ProdutoModel
            {
                Codigo = codigo, Descricao = "Outra", Detalhamento = "", Quantidade = 1, Tamanho = "",
                PrecoCusto = 1M, PrecoVenda = 2M, IsAtivo = true
            }));

            Assert.Equal(new[] { "Código duplicado" }, titulos);
            Assert.Equal("Camisa", new Controller.ProdutoController().Get(codigo).Descricao);
        }
    }
}
