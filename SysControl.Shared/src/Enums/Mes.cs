/*
 * Months of the year with Portuguese display labels read through GetDescription.
 */
using System.ComponentModel;

namespace SysControl.Shared.Enums
{
    public enum Mes
    {
        /// <summary>
        /// Indefinido takes value 0, so Janeiro is 1 through Dezembro 12, matching DateTime.Month
        /// and allowing a direct cast from it.
        /// </summary>
        [Description("Indefinido")]
        Indefinido,

        [Description("Janeiro")]
        Janeiro,

        [Description("Fevereiro")]
        Fevereiro,

        [Description("Março")]
        Marco,

        [Description("Abril")]
        Abril,

        [Description("Maio")]
        Maio,

        [Description("Junho")]
        Junho,

        [Description("Julho")]
        Julho,

        [Description("Agosto")]
        Agosto,

        [Description("Setembro")]
        Setembro,

        [Description("Outubro")]
        Outubro,

        [Description("Novembro")]
        Novembro,

        [Description("Dezembro")]
        Dezembro
    }
}
