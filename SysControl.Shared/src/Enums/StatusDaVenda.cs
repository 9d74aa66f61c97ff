/*
 * Sale statuses with display labels; Indefinido is zero, the default for an unset field.
 */
using System.ComponentModel;

namespace SysControl.Shared.Enums
{
    public enum StatusDaVenda
    {
        [Description("Indefinido")]
        Indefinido,

        [Description("Pago")]
        Pago,

        [Description("Em Dia")]
        EmDia,

        [Description("Pendente")]
        Pendente
    }
}
