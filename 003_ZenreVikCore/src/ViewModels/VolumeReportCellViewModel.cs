/*
 * Turns one report row into the display values for a single volume cell. These are a market label,
 * text for four volume, carry-over and total figures, and non-negative chart values for the volume
 * and carry-over figures. Columns are found by name through the report's VisibleColumns list, so
 * the row's cells must be in the same order as that list. All values are computed once in the
 * constructor. Only IsExpanded and IsSelected are settable afterwards.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using Quaranor.Core.Exceptions;
using Quaranor.Core.Models.Reports;
using Quaranor.Core.ViewModels;

namespace ZenreVik.Core.ViewModels
{
    public class VolumeReportCellViewModel : ViewModelBase
    {
        /// <summary>
        /// These are column names looked up in VisibleColumns. If one is absent, IndexOf returns -1
        /// and indexing the row with it fails.
        /// </summary>
        private const string ColumnRalvoviaBcIndex = "ralvoviaBcIndex";
        private const string ColumnVolume1 = "volume1";
        private const string ColumnVolume2 = "volume2";
        private const string ColumnVolume3 = "volume3";
        private const string ColumnVolume4 = "volume4";
        private const string ColumnCarryOver1 = "carryOver1";
        private const string ColumnCarryOver2 = "carryOver2";
        private const string ColumnCarryOver3 = "carryOver3";
        private const string ColumnCarryOver4 = "carryOver4";
        private const string ColumnTotal1 = "total1";
        private const string ColumnTotal2 = "total2";
        private const string ColumnTotal3 = "total3";
        private const string ColumnTotal4 = "total4";

        [Reactive] public long BusinessCenterIndex { get; private set; }
        [Reactive] public string MarketLabel { get; private set; }

        [Reactive] public string Volume1 { get; private set; }
        [Reactive] public string Volume2 { get; private set; }
        [Reactive] public string Volume3 { get; private set; }
        [Reactive] public string Volume4 { get; private set; }

        [Reactive] public string CarryOver1 { get; private set; }
        [Reactive] public string CarryOver2 { get; private set; }
        [Reactive] public string CarryOver3 { get; private set; }
        [Reactive] public string CarryOver4 { get; private set; }

        [Reactive] public string Total1 { get; private set; }
        [Reactive] public string Total2 { get; private set; }
        [Reactive] public string Total3 { get; private set; }
        [Reactive] public string Total4 { get; private set; }

        [Reactive] public float Volume1ChartValue { get; private set; }
        [Reactive] public float Volume2ChartValue { get; private set; }
        [Reactive] public float Volume3ChartValue { get; private set; }
        [Reactive] public float Volume4ChartValue { get; private set; }

        [Reactive] public float CarryOver1ChartValue { get; private set; }
        [Reactive] public float CarryOver2ChartValue { get; private set; }
        [Reactive] public float CarryOver3ChartValue { get; private set; }
        [Reactive] public float CarryOver4ChartValue { get; private set; }

        /// <summary>
        /// These are the only publicly settable properties. The constructor does not set them, so
        /// both start false.
        /// </summary>
        [Reactive] public bool IsExpanded { get; set; }
        [Reactive] public bool IsSelected { get; set; }

        public VolumeReportCellViewModel(ReportData report, IList<ReportDataCell> row, ViewModelActivator activator = null) : base(activator)
        {
            // The cell is unboxed with a direct cast, so its value must already be a boxed long.
            // An int or double there throws InvalidCastException.
            BusinessCenterIndex = (long)row[report.VisibleColumns.IndexOf(ColumnRalvoviaBcIndex)].Value;
            // Index 0 uses the Region resource, and any other index is formatted into the Market
            // resource. The next statement then appends a space and the Total resource to either
            // label.
            MarketLabel = BusinessCenterIndex == 0 ? Properties.AppResources.Region : string.Format(Properties.AppResources.Market, BusinessCenterIndex);
            MarketLabel = $"{MarketLabel} {Properties.AppResources.Total}";

            Volume1 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnVolume1)].Value);
            Volume2 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnVolume2)].Value);
            Volume3 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnVolume4)].Value);
            Volume4 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnVolume3)].Value);

            CarryOver1 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnCarryOver1)].Value);
            CarryOver2 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnCarryOver2)].Value);
            CarryOver3 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnCarryOver4)].Value);
            CarryOver4 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnCarryOver3)].Value);

            Total1 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnTotal1)].Value);
            Total2 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnTotal2)].Value);
            Total3 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnTotal4)].Value);
            Total4 = FormatNumberValue(row[report.VisibleColumns.IndexOf(ColumnTotal3)].Value);

            Volume1ChartValue = ConvertToNumberForChart(row[report.VisibleColumns.IndexOf(ColumnVolume1)].Value);
            Volume2ChartValue = ConvertToNumberForChart(row[report.VisibleColumns.IndexOf(ColumnVolume2)].Value);
            Volume3ChartValue = ConvertToNumberForChart(row[report.VisibleColumns.IndexOf(ColumnVolume4)].Value);
            Volume4ChartValue = ConvertToNumberForChart(row[report.VisibleColumns.IndexOf(ColumnVolume3)].Value);

            CarryOver1ChartValue = ConvertToNumberForChart(row[report.VisibleColumns.IndexOf(ColumnCarryOver1)].Value);
            CarryOver2ChartValue = ConvertToNumberForChart(row[report.VisibleColumns.IndexOf(ColumnCarryOver2)].Value);
            CarryOver3ChartValue = ConvertToNumberForChart(row[report.VisibleColumns.IndexOf(ColumnCarryOver4)].Value);
            CarryOver4ChartValue = ConvertToNumberForChart(row[report.VisibleColumns.IndexOf(ColumnCarryOver3)].Value);
        }

        private static string FormatNumberValue(object value)
        {
            return Math.Truncate(Convert.ToDouble(value)).ToString("0.00");
        }

        /// <summary>
        /// Truncates toward zero, then clamps negatives to 0 so chart values are never negative.
        /// For example, -3.8 gives 0 and 12.9 gives 12. Large doubles lose precision in the float
        /// cast.
        /// </summary>
        private static float ConvertToNumberForChart(object value)
        {
            var v = (float)Math.Truncate(Convert.ToDouble(value));
            return v < 0 ? 0 : v;
        }
    }
}
