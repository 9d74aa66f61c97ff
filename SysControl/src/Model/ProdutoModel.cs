/*
 * Stock item with cost and sale prices, size and quantity on hand. IsAtivo starts false.
 */
using System;

namespace SysControl.Model
{
    public class ProdutoModel
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public string Detalhamento { get; set; }
        public int Quantidade { get; set; }
        public string Tamanho { get; set; }
        public decimal PrecoCusto { get; set; }
        public decimal PrecoVenda { get; set; }
        /// <summary>
        /// Defaults to the local time at which the object is created, while DataSaida stays null
        /// until set.
        /// </summary>
        public DateTime? DataEntrada { get; set; } = DateTime.Now;
        public DateTime? DataSaida { get; set; }
        public bool IsAtivo { get; set; }
    }
}
