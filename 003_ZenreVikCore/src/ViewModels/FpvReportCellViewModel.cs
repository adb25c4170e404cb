/*
 * Builds one display row of an FPV report. It finds the expiration and amount columns by name in
 * the report's visible columns. It turns the expiration from milliseconds since the Unix epoch
 * into a local date and flags dates under 30 days away. It also formats the amount and makes a
 * command that opens the shop URL in the browser.
 */
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Reactive;
using Quaranor.Core.Models.Reports;
using Xamarin.Essentials.Interfaces;
using ReactiveUI.Fody.Helpers;
using ZenreVik.Core.Properties;

namespace ZenreVik.Core.ViewModels
{
    public class FpvReportCellViewModel : ReactiveObject
    {
        private const string ColumnExpirationDate = "expirationDate";
        private const string ColumnFpvAmount = "fpvAmount";

        [Reactive] public string ExpirationString { get; private set; }
        [Reactive] public string Amount { get; set; }
        [Reactive] public bool IsExpirationLessThan30Days { get; set; }

        public ReactiveCommand<Unit, Unit> ShopSelected { get; }

        public FpvReportCellViewModel(ReportData report, IList<ReportDataCell> row, string shopUrl, IBrowser browser)
        {
            var expirationColumnNumber = report.VisibleColumns.IndexOf(ColumnExpirationDate);
            var value = row[expirationColumnNumber].Value;

            // When the expiration cell is null or not a boxed long, the constructor returns early.
            // Amount, ExpirationString and ShopSelected then stay null and the flag stays false.
            if (value == null || value.GetType() != typeof(long))
                return;

            var timestamp = (long)Convert.ToDouble(value);
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // For example, 86400000 gives 2 January 1970 UTC, which is then shifted to local time.
            var date = epoch.AddMilliseconds(timestamp).ToLocalTime();

            // Past dates give a negative span, so expired entries are flagged too.
            IsExpirationLessThan30Days = (date - DateTime.Now).TotalDays < 30;
            ExpirationString = $"{AppResources.ExpiresOn} {date.ToShortDateString()}";

            Amount = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnFpvAmount)].Value);
            this.ShopSelected = ReactiveCommand.CreateFromTask(() => browser.OpenAsync(shopUrl));
        }

        private static string FormatNumberValue(object value)
        {
            if (value == null)
                return "";

            return value.ToString();
        }
    }
}
