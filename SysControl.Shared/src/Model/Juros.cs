namespace SysControl.Shared.Model
{
    /// <summary>
    /// Interest rules kept as JSON in the "Juros" app setting. Rates are percentages.
    /// </summary>
    public class Juros
    {
        public bool Custom { get; set; }
        public decimal Ate15dias { get; set; }
        public decimal Maior30dias { get; set; }
    }
}
