using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using SysControl.Pages;
using SysControl.Service;
using SysControl.Shared.Enums;
using SysControl.Shared.Utils;
using Xunit;
using ClienteModel = SysControl.Cliente.Model.ClienteModel;
using EnderecoModel = SysControl.Shared.Model.EnderecoModel;
using ParcelaModel = SysControl.Parcela.Model.ParcelaModel;
using VendaModel = SysControl.Venda.Model.VendaModel;

namespace SysControl.Tests
{
    public class ClienteTests
    {
        private readonly ClienteService _clienteService = new ClienteService();
        private readonly EnderecoService _enderecoService = new EnderecoService();
        private readonly VendaService _vendaService = new VendaService();

        /// <summary>
        /// As FrmClienteCadastro's Salvar: the address first, then the customer pointing at it.
        /// </summary>
        private ClienteModel Cadastrar(string nome, EnderecoModel endereco = null)
        {
            // Every customer points at a stored address, so a blank one is inserted when none is
            // given.
            endereco = _enderecoService.Incluir(endereco ?? new EnderecoModel { Cep = "", Logradouro = "", Numero = "", Bairro = "", Cidade = "", Uf = "" });
            return _clienteService.Incluir(new ClienteModel
            {
                Nome = nome, Apelido = "", Cpf = "", Celular = "", Telefone = "1111-1111", Observacao = "", IsAtivo = true, Endereco = endereco
            });
        }

        private VendaModel Vender(Guid clienteId, DateTime data, params ParcelaModel[] parcelas)
        {
            var venda = new VendaModel { ClienteId = clienteId, DataVenda = data, ValorVenda = 90M, TotalPagar = 90M, Status = StatusDaVenda.EmDia, FormaPagamento = FormaDePagamento.Carne };
            venda.Parcelas.AddRange(parcelas);
            // Callers assert the result is not null, so a failed insert fails at the sale itself.
            return new Venda.Controllers.VendaController().Incluir(venda);
        }

        [Fact]
        public void Cadastrar_ComEnderecoDoCep()
        {
            // Buscar returns an object even for an unknown CEP, and only its fields stay null.
            Assert.Null(Cep.Buscar("99999999").Cidade);
            var endereco = Cep.Buscar("01310-100");
            Assert.Equal(new[] { "Paulista", "Bela Vista", "São Paulo", "SP" }, new[] { endereco.Logradouro, endereco.Bairro, endereco.Cidade, endereco.Uf });
            endereco.Cep = "01310-100";
            endereco.Numero = "1000";

            var cliente = Cadastrar("Ana " + Guid.NewGuid(), endereco);

            var lido = _clienteService.Get(cliente.Id);
            Assert.Equal(cliente.Nome, lido.Nome);
            Assert.Equal(endereco.Id, lido.EnderecoId);
            Assert.Equal("Paulista", _enderecoService.Get(lido.EnderecoId).Logradouro);
        }

        [Fact]
        public void GetByNome_AchaPorParteDoNome()
        {
            // Format "N" gives 32 hex digits without hyphens, so any slice of it appears in no
            // other name.
            var marca = Guid.NewGuid().ToString("N");
            var cliente = Cadastrar("Bruno " + marca + " Silva");
            Cadastrar("Carla " + Guid.NewGuid().ToString("N"));

            // Characters 4 to 23 of the marker, so only a match anywhere inside the name finds it.
            Assert.Equal(new[] { cliente.Id }, _clienteService.GetByNome(marca.Substring(4, 20)).Select(c => c.Id));
            // The quotes must be taken as part of the searched name, so nothing matches.
            Assert.Empty(_clienteService.GetByNome(marca + "' OR '1'='1"));
        }

        [Fact]
        public void GetDevedores_SoQuemDeveNoPeriodo()
        {
            var devedor = Cadastrar("Devedor " + Guid.NewGuid());
            var quitado = Cadastrar("Quitado " + Guid.NewGuid());
            var depois = Cadastrar("Depois " + Guid.NewGuid());
            // Due on the last day of the period and owing 30, so listed; the second owes 0, and
            // the third falls due the day after the period.
            Assert.NotNull(Vender(devedor.Id, new DateTime(1991, 1, 5), new ParcelaModel { ValorParcela = 30M, TotalPagar = 30M, DataVencimento = new DateTime(1991, 3, 31) }));
            Assert.NotNull(Vender(quitado.Id, new DateTime(1991, 1, 5), new ParcelaModel { ValorParcela = 30M, TotalPagar = 0M, DataVencimento = new DateTime(1991, 3, 10) }));
            Assert.NotNull(Vender(depois.Id, new DateTime(1991, 1, 5), new ParcelaModel { ValorParcela = 30M, TotalPagar = 30M, DataVencimento = new DateTime(1991, 4, 1) }));

            // Period from 1 to 31 March 1991, both ends inclusive.
            var ids = _vendaService.GetDevedores(new DateTime(1991, 3, 1), new DateTime(1991, 3, 31)).Select(c => c.Id).ToList();

            Assert.Contains(devedor.Id, ids);
            Assert.DoesNotContain(quitado.Id, ids);
            Assert.DoesNotContain(depois.Id, ids);
        }

        [Fact]
        public void AlterarEExcluir_ClienteEEndereco()
        {
            var cliente = Cadastrar("Diego " + Guid.NewGuid());
            var lido = _clienteService.Get(cliente.Id);
            var endereco = _enderecoService.Get(lido.EnderecoId);
            lido.Telefone = "2222-3333";
            endereco.Cidade = "Campinas";

            _clienteService.Alterar(lido);
            _enderecoService.Alterar(endereco);

            Assert.Equal("2222-3333", _clienteService.Get(cliente.Id).Telefone);
            Assert.Equal("Campinas", _enderecoService.Get(endereco.Id).Cidade);

            Assert.Equal(cliente.Id, _clienteService.Excluir(cliente.Id));
            Assert.Equal(endereco.Id, _enderecoService.Excluir(endereco.Id));
            Assert.Null(_clienteService.Get(cliente.Id));
            Assert.Null(_enderecoService.Get(endereco.Id));
        }

        private static object Sql(string sql, string valor)
        {
            var conexao = new DbConnection.Connection();
            try
            {
                var cmd = new MySqlCommand(sql, conexao.Conectar());
                cmd.Parameters.AddWithValue("valor", valor);
                return cmd.ExecuteScalar();
            }
            finally
            {
                // Runs even when the query throws, so no helper call leaves a connection open.
                conexao.Desonectar();
            }
        }

        private static Model.ProdutoModel Produto(int quantidade)
        {
            var produtos = new Controller.ProdutoController();
            // "T" plus 12 hex digits gives a 13-character code, new on every run.
            var codigo = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // Fechando closes the dialogs that Incluir shows, which would otherwise block the
            // test.
            Dialogs.Fechando(() => produtos.Incluir(new Model.ProdutoModel { Codigo = codigo, Descricao = "Calça", Detalhamento = "", Quantidade = quantidade, Tamanho = "40", PrecoCusto = 60M, PrecoVenda = 90M, IsAtivo = true }));
            // Read back to get the Id given on insert.
            return produtos.Get(codigo);
        }

        /// <summary>
        /// A product sold from zero stock goes below zero and comes back to zero; a product that is
        /// not in the sale keeps its DataSaida.
        /// </summary>
        [Fact]
        public void Devolucao_DevolveOEstoque()
        {
            var produtos = new Controller.ProdutoController();
            var calca = Produto(5);
            var semEstoque = Produto(0);
            var bone = Produto(1);
            // Set directly so the test can check that the return leaves a product outside the sale
            // untouched.
            Sql("UPDATE produto SET DataSaida = '2026-12-01' WHERE Codigo = @valor", bone.Codigo);
            var cliente = Cadastrar("Elisa " + Guid.NewGuid());
            var venda = new VendaModel { ClienteId = cliente.Id, DataVenda = DateTime.Today, ValorVenda = 360M, TotalPagar = 360M, Status = StatusDaVenda.Pendente, FormaPagamento = FormaDePagamento.Dinheiro };
            foreach (var produto in new[] { calca, semEstoque })
                venda.Produtos.Add(new Model.ProdutoVendaModel { Id = produto.Id, Codigo = produto.Codigo, Descricao = "Calça", Quantidade = 2, Tamanho = "40", PrecoVenda = 90M });
            Assert.NotNull(new Venda.Controllers.VendaController().Incluir(venda));
            // Two of each sold: 5 - 2 = 3, and 0 - 2 = -2.
            Assert.Equal((3, -2), (produtos.Get(calca.Codigo).Quantidade, produtos.Get(semEstoque.Codigo).Quantidade));

            // Returns the id of the returned sale.
            Assert.Equal(venda.Id, _vendaService.ExluirParaDevolucao(venda.Id));

            // Stock back to where it was: 3 + 2 = 5, and -2 + 2 = 0.
            Assert.Equal((5, 0), (produtos.Get(calca.Codigo).Quantidade, produtos.Get(semEstoque.Codigo).Quantidade));
            Assert.Equal(new DateTime(2026, 12, 1), Sql("SELECT DataSaida FROM produto WHERE Codigo = @valor", bone.Codigo));
            Assert.Empty(_vendaService.GetComprasCliente(cliente.Id));
        }

        /// <summary>
        /// Connections open on the server to this database, once the pool has closed its idle ones.
        /// </summary>
        private static long Abertas()
        {
            // Closes idle pooled connections; the pause gives the server time to drop them before
            // counting.
            MySqlConnection.ClearAllPools();
            Thread.Sleep(300);
            // Counts every client's connections to this database, not only this test's.
            return Convert.ToInt64(Sql("SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE DB = @valor", "syscontroldb"));
        }

        /// <summary>
        /// The lists close their reader and connection when the caller stops at the first row.
        /// </summary>
        [Fact]
        public void Listas_LidasAteAPrimeiraLinha_FechamAConexao()
        {
            var cliente = Cadastrar("Gil " + Guid.NewGuid());
            var produtos = new Controller.ProdutoController();
            var produto = Produto(5);
            var venda = Vender(cliente.Id, DateTime.Today, new ParcelaModel { ValorParcela = 90M, TotalPagar = 90M, DataVencimento = DateTime.Today, Status = StatusDaVenda.EmDia });

            var antes = Abertas();
            // Each list is left after one row; First disposes the enumerator, which must close the
            // reader and connection.
            new Venda.Controllers.VendaController().GetComprasCliente(cliente.Id).First();
            new Controller.ParcelaController().GetByVendaId(venda.Id).First();
            produtos.AutoCompleteDescricao().First();
            produtos.Get(new[] { produto.Id }).First();

            // The count taken before is the upper bound, so any connection still open pushes it
            // above.
            Assert.InRange(Abertas(), 0, antes);
        }

        /// <summary>
        /// The purchases grid, refilled from another thread as a payment screen may do.
        /// </summary>
        [Fact]
        public void GetDadosCompraCliente_PreencheAsComprasDeOutraThread()
        {
            var cliente = Cadastrar("Fábio " + Guid.NewGuid());
            using (var frm = new FrmClienteDetalhes(cliente.Id))
            {
                frm.Show();
                var grid = (DataGridView)frm.Controls.Find("comprasDataGrid", true)[0];
                var threadDoGrid = 0;
                // Records the thread that adds rows to the grid.
                grid.RowsAdded += (s, e) => threadDoGrid = Thread.CurrentThread.ManagedThreadId;
                Vender(cliente.Id, new DateTime(1991, 2, 1));

                // Called from a pool thread; DoEvents keeps the UI thread pumping so work sent
                // back to it can run, where a blocking Wait would hang.
                var tarefa = Task.Run(() => frm.GetDadosCompraCliente());
                while (!tarefa.IsCompleted)
                    Application.DoEvents();

                Assert.Null(tarefa.Exception);
                // Rows must be added on the UI thread, not on the calling one.
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, threadDoGrid);
                Assert.Equal(1, grid.Rows.Count);
                // The first cell is skipped; the expected texts assume day-first dates and comma
                // decimals.
                Assert.Equal(new object[] { "01/02/1991", "90,00", "90,00", "Em Dia", "Carnê" }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Skip(1).Select(c => c.Value));
            }
        }
    }
}
