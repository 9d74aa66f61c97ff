using System;
using System.Linq;
using System.Threading.Tasks;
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

        public VendaModel Get(Guid vendaId)
        {
            return _vendaController.Get(vendaId);
        }

        public VendaModel Editar(VendaModel venda)
        {
            return _vendaController.Editar(venda);
        }
    }
}
