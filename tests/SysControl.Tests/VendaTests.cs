/*
 * Check sale creation through the service and through the new-sale screen: items, instalments and
 * payment method are stored together, stock goes down by what is sold and back up on Devolução,
 * and a sale with an unknown product leaves nothing behind. Products are inserted with random
 * codes first, and each sale is read back through the services.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SysControl.Controller;
using SysControl.Model;
using SysControl.Pages;
using SysControl.Service;
using SysControl.Shared.Enums;
using SysControl.Shared.Extensions;
using Xunit;
using static SysControl.Tests.Dialogs;
using ClienteModel = SysControl.Cliente.Model.ClienteModel;
using VendaModel = SysControl.Venda.Model.VendaModel;


namespace SysControl.Tests
{
    public class VendaTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these services are not shared between
        /// tests.
        /// </summary>
        private readonly ProdutoService _produtoService = new ProdutoService();
        private readonly VendaService _vendaService = new VendaService();

        /// <summary>
        /// Inserts a product with a random code; Incluir raises a message box, which Fechando
        /// closes.
        /// </summary>
        private ProdutoModel NovoProduto(decimal preco, int quantidade)
        {
            var produto = new ProdutoModel
            {
                Codigo = "T" + Guid.NewGuid().ToString("N").Substring(0, 12), Descricao = "Produto venda",
                Detalhamento = "", Quantidade = quantidade, Tamanho = "", PrecoCusto = 1M, PrecoVenda = preco, IsAtivo = true
            };
            Dialogs.Fechando(() => _produtoService.Incluir(produto));
            return produto;
        }

        /// <summary>
        /// A cart line for the product with quantidade units and an optional discount price, used
        /// only below PrecoVenda.
        /// </summary>
        private static ProdutoVendaModel Item(ProdutoModel p, int quantidade, decimal desconto = 0M) => new ProdutoVendaModel
        {
            Id = p.Id, Codigo = p.Codigo, Descricao = p.Descricao, Quantidade = quantidade, Tamanho = p.Tamanho,
            PrecoVenda = p.PrecoVenda, PrecoDesconto = desconto
        };

        [Fact]
        public void Incluir_CarneEmTres_SalvaItensParcelasEBaixaEstoque()
        {
            var camisa = NovoProduto(19.90M, 10);
            var calca = NovoProduto(80M, 5);
            var itens = new[] { Item(camisa, 2), Item(calca, 1, 60M) }.ToList();
            // 2 × 19,90 + 1 × 60,00 (the discount, below 80,00) = 99,80.
            var total = itens.Sum(i => i.Total);
            var venda = new VendaModel
            {
                ClienteId = Guid.NewGuid(), DataVenda = DateTime.Now, ValorVenda = total, TotalPagar = total,
                Status = StatusDaVenda.EmDia, FormaPagamento = FormaDePagamento.Carne, Produtos = itens,
                Parcelas = FrmInicarVenda.GerarParcelas(total, 3, new DateTime(2003, 1, 31))
            };

            Assert.NotNull(_vendaService.Incluir(venda));

            var salva = _vendaService.GetAsync(venda.Id).Result;
            Assert.Equal(99.80M, salva.TotalPagar);
            Assert.Equal(FormaDePagamento.Carne, salva.FormaPagamento);
            Assert.Equal(2, salva.Produtos.Count);
            Assert.Equal(2, salva.Produtos.Single(p => p.Codigo == camisa.Codigo).Quantidade);
            Assert.Equal(1, salva.Produtos.Single(p => p.Codigo == calca.Codigo).Quantidade);

            var parcelas = new ParcelaService().GetByVendaIdAsync(venda.Id).Result.OrderBy(p => p.DataVencimento).ToList();
            // 99,80 / 3 is 33,266…; each instalment gets 33,26 and the first also takes the 0,02
            // left over.
            Assert.Equal(new[] { 33.28M, 33.26M, 33.26M }, parcelas.Select(p => p.TotalPagar));
            // A month without the starting day gets its last day: 31 January is followed by 28
            // February 2003, then 31 March.
            Assert.Equal(new[] { new DateTime(2003, 1, 31), new DateTime(2003, 2, 28), new DateTime(2003, 3, 31) },
                parcelas.Select(p => p.DataVencimento));
            Assert.All(parcelas, p => Assert.Equal(StatusDaVenda.EmDia, p.Status));

            // Stock drops by the units sold: 10 − 2 and 5 − 1.
            Assert.Equal(8, _produtoService.Get(camisa.Codigo).Quantidade);
            Assert.Equal(4, _produtoService.Get(calca.Codigo).Quantidade);
        }

        /// <summary>
        /// A code added twice adds to its cart line, so the sale holds one row a product, which
        /// Devolução gives back to the stock.
        /// </summary>
        [Fact]
        public void IniciarVenda_MesmoCodigoDuasVezes_UmaLinhaEDevolucaoDevolveOEstoque()
        {
            var camisa = NovoProduto(10M, 10);
            var calca = NovoProduto(50M, 4);
            var cliente = new ClienteModel { Id = Guid.NewGuid(), Nome = "Venda" };

            using (var frm = new FrmInicarVenda())
            {
                frm.Show();
                // Types a code and quantity into the cart boxes and clicks Adicionar, as a user
                // would.
                void Adicionar(string codigo, int quantidade)
                {
                    Achar<TextBox>(frm, "txtCodigo").Text = codigo;
                    Achar<NumericUpDown>(frm, "numQuantidade").Value = quantidade;
                    Achar<Button>(frm, "btnAdicionar").PerformClick();
                }

                frm.SelecionarCliente(cliente);
                Adicionar(camisa.Codigo, 2);
                Adicionar(calca.Codigo, 1);
                // Adding the shirt again merges into its row: 2 + 3 = 5 units at 10,00 is 50,00,
                // and with the 50,00 trousers the total is 100,00.
                Adicionar(camisa.Codigo, 3);

                var grid = Achar<DataGridView>(frm, "dgvCarrinho");
                Assert.Equal(2, grid.RowCount);
                Assert.Equal((5, "50,00"), ((int)grid.Rows[0].Cells[2].Value, (string)grid.Rows[0].Cells[5].Value));
                Assert.Equal("Total: 100,00", Achar<Label>(frm, "lblTotal").Text);

                var formas = Achar<ComboBox>(frm, "cbFormaPagamento");
                // The combo lists payment methods by their description, so the item is found by
                // that text.
                formas.SelectedIndex = formas.Items.IndexOf(FormaDePagamento.Dinheiro.GetDescription());
                Assert.Equal(new[] { "Sucesso!" }, Dialogs.Fechando(() => Achar<Button>(frm, "btnFinalizar").PerformClick()));
            }

            // The customer Id is new, so its only purchase is the one just finished.
            var venda = _vendaService.GetAsync(_vendaService.GetComprasCliente(cliente.Id).Single().Id).Result;
            Assert.Equal(5, venda.Produtos.Single(p => p.Codigo == camisa.Codigo).Quantidade);
            Assert.Equal(5, _produtoService.Get(camisa.Codigo).Quantidade);

            // Devolução returns the sale Id and puts back the 5 shirts and the one pair of
            // trousers.
            Assert.Equal(venda.Id, _vendaService.ExluirParaDevolucao(venda.Id));
            Assert.Equal((10, 4), (_produtoService.Get(camisa.Codigo).Quantidade, _produtoService.Get(calca.Codigo).Quantidade));
        }

        [Fact]
        public void Incluir_ProdutoInexistente_DesfazTudo()
        {
            var camisa = NovoProduto(30M, 5);
            // This product is never inserted, so saving the sale must fail.
            var fantasma = new ProdutoModel { Codigo = "X", Descricao = "Fantasma", Tamanho = "", PrecoVenda = 10M };
            // Produtos = { … } adds to the list the new VendaModel already holds, since a
            // collection initializer calls Add on the existing property.
            var venda = new VendaModel
            {
                ClienteId = Guid.NewGuid(), DataVenda = DateTime.Now, ValorVenda = 40M, TotalPagar = 40M,
                Status = StatusDaVenda.EmDia, FormaPagamento = FormaDePagamento.Carne,
                Produtos = { Item(camisa, 1), Item(fantasma, 1) },
                Parcelas = FrmInicarVenda.GerarParcelas(40M, 2, new DateTime(2003, 5, 10))
            };

            // Incluir returns null and nothing is kept: no sale, no items, no instalments, and the
            // shirt's stock is still 5.
            Assert.Null(_vendaService.Incluir(venda));

            Assert.Null(_vendaService.GetAsync(venda.Id).Result);
            Assert.Empty(new ProdutoVendaController().GetByVendaId(venda.Id).ToList());
            Assert.Empty(new ParcelaService().GetByVendaIdAsync(venda.Id).Result);
            Assert.Equal(5, _produtoService.Get(camisa.Codigo).Quantidade);
        }
    }
}
