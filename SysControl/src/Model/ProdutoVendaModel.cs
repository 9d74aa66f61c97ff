/*
 * One product line in a sale, priced at the discount when the discount applies.
 */
using System;

namespace SysControl.Model
{
    public class ProdutoVendaModel
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid VendaId { get; set; }
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public int Quantidade { get; set; }
        public string Tamanho { get; set; }
        public decimal PrecoVenda { get; set; }
        public decimal PrecoDesconto { get; set; }
        public decimal Total => Quantidade * ValidaValor();

        public decimal ValidaValor()
        {
            // The discount is used only when it is positive and below the list price. With list
            // 50, discount 40 and quantity 3, Total is 120. A discount of 60 is ignored and gives
            // 150.
            if (PrecoDesconto > 0.00M && PrecoDesconto < PrecoVenda)
                return PrecoDesconto;

            return PrecoVenda;
        }
    }
}
