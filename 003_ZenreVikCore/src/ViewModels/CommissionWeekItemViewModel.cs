/*
 * Holds one commission week, given by its end date, and derives a label for the seven days that
 * end on it. Label is an output property that WhenAnyValue and ToPropertyEx keep in step with
 * Week.
 */
using System;
using System.Reactive.Linq;
using Quaranor.Core.Extensions.DateTimeExtensions;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace ZenreVik.Core.ViewModels
{
    public class CommissionWeekItemViewModel : ReactiveObject
    {
        [ObservableAsProperty]
        public string Label { get; }

        [Reactive]
        public DateTime Week { get; private set; }

        public CommissionWeekItemViewModel(DateTime week)
        {
            Week = week;
            this.WhenAnyValue(x => x.Week)
                .Select(CreateLabel)
                .ToPropertyEx(this, x => x.Label);
        }

        private static string CreateLabel(DateTime date)
        {
            // DateTime.MinValue stands for no week and gives an empty label. It must be caught
            // here, since AddDays(-6) on it would throw.
            if (date == DateTime.MinValue)
            {
                return string.Empty;
            }
            // The range starts six days back, so a week ending on the 14th is labelled from the
            // 8th to the 14th.
            return FormatDate(date.AddDays(-6)) + " - " + FormatDate(date);
        }

        private static string FormatDate(DateTime date)
        {
            // string.Join<char> places the zero-width no-break character U+FEFF between every pair
            // of characters in the formatted date.
            return string.Join<char>("\uFEFF", date.ToFriendlyShortDateString());
        }
    }
}
