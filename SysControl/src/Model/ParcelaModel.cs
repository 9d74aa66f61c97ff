/*
 * One installment of a sale, holding the amount still owed. It also carries a late-payment
 * interest value that is computed on each read from the Juros app setting.
 */
using Newtonsoft.Json;
using SysControl.Shared.Model;
using SysControl.Shared.Enums;
using System;
using System.Configuration;

namespace SysControl.Model
{
    public class ParcelaModel
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid VendaId { get; set; }
        public decimal ValorParcela { get; set; }
        public decimal TotalPagar { get; set; }
        public decimal Juros
        {
            get
            {
                // The JSON setting is read and parsed again on every access of this property.
                var jurosConfig = JsonConvert.DeserializeObject<Juros>(ConfigurationManager.AppSettings["Juros"]);
                if (jurosConfig.Custom)
                {
                    // Counts whole calendar days since the due date, ignoring time of day. Zero or
                    // negative means the installment is not yet late.
                    var diferencaDatas = (int)(DateTime.Today - this.DataVencimento.Date).TotalDays;

                    // 1 to 29 days use the short-term rate, 30 days or more the long-term one.
                    if (diferencaDatas < 30 && diferencaDatas > 0)
                    {
                        // Rates are percentages: 200 owed with a rate of 2 gives 4.
                        return TotalPagar * (jurosConfig.Ate15dias / 100);
                    }
                    else if (diferencaDatas >= 30)
                    {
                        return TotalPagar * (jurosConfig.Maior30dias / 100);
                    }
                    else
                    {
                        return 0.00M;
                    }
                }
                else
                {
                    var diferencaDatas = (int)(DateTime.Today - this.DataVencimento.Date).TotalDays;

                    if (TotalPagar <= 0.000M || !(diferencaDatas > 0))
                        return 0.00M;

                    // Daily share of a 1% monthly rate: 300 due and 10 days late gives 1.
                    return (TotalPagar * 0.01M / 30) * diferencaDatas;
                }
            }
        }
        public DateTime DataVencimento { get; set; }
        public StatusDaVenda Status { get; set; }
    }
}
