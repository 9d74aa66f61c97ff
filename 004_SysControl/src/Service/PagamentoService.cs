using System;
using System.Collections.Generic;
using System.Linq;
using SysControl.Controller;
using SysControl.Model;

namespace SysControl.Service
{
    public class PagamentoService
    {
        private readonly PagamentoController _pagamentoController = new PagamentoController();

        public bool Incluir(PagamentoModel pagamento)
        {
            return _pagamentoController.Incluir(pagamento);
        }

        /// <summary>
        /// Read to the end here, so the connection is closed before the caller uses the list.
        /// </summary>
        public List<PagamentoModel> GetPagamentos(Guid origemId)
        {
            return _pagamentoController.GetPagamentos(origemId).ToList();
        }
    }
}
