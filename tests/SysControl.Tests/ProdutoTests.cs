/*
 * Check product registration: the service stores a product, remembers its code and refuses a
 * second product with the same code, and the registration screen warns about an empty cost price
 * instead of failing.
 */
using System;
using System.Windows.Forms;
using SysControl.Model;
using SysControl.Pages;
using SysControl.Service;
using SysControl.Utils;
using Xunit;
using static SysControl.Tests.Dialogs;

namespace SysControl.Tests
{
    public class ProdutoTests
    {
        [Fact]
        public void Incluir_LembraOCodigoERecusaCodigoDuplicado()
        {
            // A random code keeps reruns against the same database from colliding with earlier
            // products.
            var codigo = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var service = new ProdutoService();

            // Incluir reports its outcome in a message box, so it runs under Fechando, which
            // closes it and keeps the caption.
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

            // The duplicate is refused and the stored product keeps its first description.
            Assert.Equal(new[] { "Código duplicado" }, titulos);
            Assert.Equal("Camisa", new Controller.ProdutoController().Get(codigo).Descricao);
        }

        /// <summary>
        /// A price box left empty, as a cut or paste with the mouse leaves it, gets the screen's
        /// message when the sale price is typed and when Salvar is pressed.
        /// </summary>
        [Fact]
        public void Cadastro_CustoVazio_AvisaSemErro()
        {
            using (var frm = new FrmProdutoCadastro())
            {
                frm.Show();
                var venda = Achar<TextBox>(frm, "txtPrecoDeVenda");
                Achar<TextBox>(frm, "txtPrecoDeCusto").Text = "";
                venda.Text = "65,00";

                // Typing into the sale price box is simulated by raising its KeyUp.
                Assert.Equal(new[] { "Preço de custo inválido" }, Dialogs.Fechando(() => SoltarTecla(venda)));
                Assert.Equal(new[] { "Produto sem valor" }, Dialogs.Fechando(() => Achar<Button>(frm, "btnSalvar").PerformClick()));
            }
        }
    }
}
