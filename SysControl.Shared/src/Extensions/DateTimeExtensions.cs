/*
 * Returns the number of days in the given date's month.
 */
using System;

namespace SysControl.Shared.Extensions
{
    public static class DateTimeExtensions
    {
        public static int LastDay(this DateTime data)
        {
            // December wraps to January 1 of the same year; stepping back a day still lands on a
            // 31st.
            int mes = data.Month + 1 > 12 ? 1 : data.Month + 1;

            DateTime novaData = new DateTime(data.Year, mes, 1);
            novaData = novaData.AddDays(-1);

            return novaData.Day;
        }
    }
}
