/*
 * Sale header with its product lines and installments, both lists starting empty rather than null.
 * WorkerController recomputes TotalPagar and Status from the installments.
 */
using SysControl.Shared.Enums;
using System;
using System.Collections.Generic;

namespace SysControl.Model
{
    public class VendaModel
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid ClienteId { get; set; }
        public DateTime DataVenda { get; set; }
        public decimal ValorVenda { get; set; }
        public decimal TotalPagar { get; set; }
        public StatusDaVenda Status { get; set; }
        public FormaDePagamento FormaPagamento { get; set; }
        public List<ProdutoVendaModel> Produtos { get; set; } = new List<ProdutoVendaModel>();
        public List<ParcelaModel> Parcelas { get; set; } = new List<ParcelaModel>();
    }
}
