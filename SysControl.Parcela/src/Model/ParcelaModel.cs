/*
 * Holds one installment of a sale: its ids, amounts, due date and status. It also exposes Juros,
 * an interest amount computed on each read from the configuration settings and the days elapsed
 * since DataVencimento.
 */
namespace SysControl.Parcela.Model
{
    using SysControl.Configuration.Service;
    using SysControl.Shared.Enums;
    using System;

    public class ParcelaModel
    {
        /// <summary>
        /// Each model creates its own ConfigurationService, and Juros calls Get on it every time it
        /// is read.
        /// </summary>
        private readonly ConfigurationService _configurationService = new ConfigurationService();

        public ParcelaModel()
        {
        }

        /// <summary>
        /// Defaults to a fresh Guid so a new model already has an Id. The controller's readers
        /// overwrite it with the stored value.
        /// </summary>
        public Guid Id { set; get; } = Guid.NewGuid();
        public Guid VendaId { set; get; }
        public decimal ValorParcela { set; get; }
        public decimal TotalPagar { set; get; }
        public decimal Juros
        {
            get
            {
                var juros = _configurationService.Get().Juros;

                if (juros.Custom)
                {
                    // Whole days overdue. This is zero or negative when the due date is today or
                    // later.
                    var dias = (int)(DateTime.Today - DataVencimento.Date).TotalDays;

                    // 1 to 29 days use the short-term rate, 30 days or more the long-term one.
                    if (dias < 30 && dias > 0)
                    {
                        // Example: 200 due, 10 days late and Ate15dias of 2 gives 200 * 0.02 = 4.
                        return TotalPagar * (juros.Ate15dias / 100M);
                    }
                    else if (dias >= 30)
                    {
                        return TotalPagar * (juros.Maior30dias / 100M);
                    }
                    return 0M;
                }
                else
                {
                    var totalDias = (int)(DateTime.Today - DataVencimento.Date).TotalDays;

                    // Nothing is charged on a zero or negative total, or before the day after the
                    // due date.
                    if (TotalPagar <= 0.000M || totalDias <= 0)
                    {
                        return 0M;
                    }

                    // Default rule: 1% per 30 days, prorated by day. For example, 300 due and 15
                    // days late gives 300 * 0.01 / 30 * 15 = 1.5.
                    return TotalPagar * 0.01M / 30 * totalDias;
                }
            }
        }
        public DateTime DataVencimento { set; get; }
        public StatusDaVenda Status { set; get; }
    }
}
