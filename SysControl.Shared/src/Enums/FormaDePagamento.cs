/*
 * Values with display labels in Description attributes, read through GetDescription; Indefinido
 * comes first, so it is the zero default.
 */
using System.ComponentModel;

namespace SysControl.Shared.Enums
{
    public enum FormaDePagamento
    {
        [Description("Indefinido")]
        Indefinido,

        [Description("Dinheiro")]
        Dinheiro,

        [Description("Carnê")]
        Carne,

        [Description("Cartão - Débito")]
        CartaoDebito,

        [Description("Cartão - Crédito")]
        CartaoCredito
    }
}
