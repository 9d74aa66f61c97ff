using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysControl.Cliente.Model;
using SysControl.Controller;
using SysControl.Venda.Controllers;
using SysControl.Venda.Model;

namespace SysControl.Service
{
    public class VendaService
    {
        private readonly VendaController _vendaController = new VendaController();
        private readonly ProdutoVendaController _produtoVendaController = new ProdutoVendaController();

        /// <summary>
        /// The sale with its items; null when no sale has this Id.
        /// </summary>
        public Task<VendaModel> GetAsync(Guid vendaId)
        {
            return Task.Run(() =>
            {
                var venda = _vendaController.Get(vendaId);

                if (venda != null)
                    venda.Produtos = _produtoVendaController.GetByVendaId(vendaId).ToList();

                return venda;
            });
        }

        /// <summary>
        /// The saved sale, or null when it was rolled back.
        /// </summary>
        public VendaModel Incluir(VendaModel venda)
        {
            return _vendaController.Incluir(venda);
        }

        public VendaModel Get(Guid vendaId)
        {
            return _vendaController.Get(vendaId);
        }

        public VendaModel Editar(VendaModel venda)
        {
            return _vendaController.Editar(venda);
        }

        /// <summary>
        /// Read to the end here, so the connection is closed before the caller uses the lists.
        /// </summary>
        public List<VendaModel> GetComprasCliente(Guid clienteId)
        {
            return _vendaController.GetComprasCliente(clienteId).ToList();
        }

        public List<ClienteModel> GetDevedores(DateTime dataInicial, DateTime dataFinal)
        {
            return _vendaController.GetDevedores(dataInicial, dataFinal).ToList();
        }

        public Guid ExluirParaDevolucao(Guid vendaId)
        {
            return _vendaController.ExluirParaDevolucao(vendaId);
        }
    }
}
