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
        /// The payments of the whole months from dataInicial to dataFinal, one group a month (keyed
        /// by its 1st day), oldest first.
        /// </summary>
        public List<IGrouping<DateTime, PagamentoModel>> HistoricoSaldo(DateTime dataInicial, DateTime dataFinal)
        {
            return _pagamentoController.HistoricoSaldo(dataInicial, dataFinal)
                .GroupBy(p => new DateTime(p.DataPagamento.Year, p.DataPagamento.Month, 1)).OrderBy(g => g.Key).ToList();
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
