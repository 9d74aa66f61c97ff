/*
 * Holds one sale, with its header values stored in the venda table and the product lines and
 * installments that are written alongside it.
 */
using SysControl.Shared.Enums;
using System;
using System.Collections.Generic;

namespace SysControl.Venda.Model
{
    public class VendaModel
    {
        /// <summary>
        /// Each new instance gets a fresh Guid, which Incluir inserts as the sale's key.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid ClienteId { get; set; }
        public DateTime DataVenda { get; set; }

        public decimal ValorVenda { get; set; }
        public decimal TotalPagar { get; set; }

        public StatusDaVenda Status { get; set; }
        public FormaDePagamento FormaPagamento { get; set; }

        public List<SysControl.Model.ProdutoVendaModel> Produtos { get; set; } = new List<SysControl.Model.ProdutoVendaModel>();
        public List<Parcela.Model.ParcelaModel> Parcelas { get; set; } = new List<Parcela.Model.ParcelaModel>();
    }
}
