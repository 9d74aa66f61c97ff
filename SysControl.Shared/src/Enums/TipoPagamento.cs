/*
 * Payment kinds Venda and Parcela with display labels; Indefinido is the zero default.
 */
using System.ComponentModel;

namespace SysControl.Shared.Enums
{
    public enum TipoPagamento
    {
        [Description("Indefinido")]
        Indefinido,

        [Description("Venda")]
        Venda,

        [Description("Parcela")]
        Parcela
    }
}
