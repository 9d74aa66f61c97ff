/*
 * One payment. OrigemId holds the Id of either a sale or one of its installments, as the lookups
 * in PagamentoController expect.
 */
using SysControl.Shared.Enums;
using System;

namespace SysControl.Model
{
    public class PagamentoModel
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid OrigemId { get; set; }
        public decimal ValorPago { get; set; }
        public DateTime DataPagamento { get; set; }
        public TipoPagamento TipoPagamento { get; set; }
    }
}
