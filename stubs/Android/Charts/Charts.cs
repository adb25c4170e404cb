// Stand-in for the MPAndroidChart binding (MikePhil.Charting): a bar chart keeps its settings and data, and the
// screen shows the data it was given, one stacked bar per entry.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;

namespace MikePhil.Charting.Charts
{
    /// <summary>
    /// Imitates MPAndroidChart's bar chart types. The chart draws nothing and shows its data as
    /// text instead: each entry's stacked values are joined by "+" in brackets, such as "[1+2.5]
    /// [3]". Its animation, zoom, scroll, border and touch setters have empty bodies.
    /// </summary>
    public class BarChart : View
    {
        public BarChart(Context context) : base(context) { }
        public BarChart(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public BarData Data { get; set; }
        public Description Description { get; set; } = new Description();
        public XAxis XAxis { get; } = new XAxis();
        public YAxis AxisLeft { get; } = new YAxis();
        public YAxis AxisRight { get; } = new YAxis();
        public Legend Legend { get; } = new Legend();

        public void SetMaxVisibleValueCount(int count) { }
        public void SetDrawValueAboveBar(bool enabled) { }
        public void AnimateY(int durationMillis, Animation.Easing.EasingOption easing) { }
        public void SetPinchZoom(bool enabled) { }
        public void DisableScroll() { }
        public void SetDrawBorders(bool enabled) { }
        public void SetTouchEnabled(bool enabled) { }

        internal override string ScreenText => Data == null ? "(no data)" : string.Join(" ", Data.DataSets.SelectMany(set => set.Entries.Select(e =>
            "[" + string.Join("+", e.YVals.Select(v => v.ToString(CultureInfo.InvariantCulture))) + "]")));
    }
}

namespace MikePhil.Charting.Components
{
    public class ComponentBase : Java.Lang.Object
    {
        public bool Enabled { get; set; } = true;
    }

    public class Description : ComponentBase { }

    public class Legend : ComponentBase { }

    public class XAxis : ComponentBase
    {
        public void SetDrawGridLines(bool enabled) { }
    }

    public class YAxis : ComponentBase
    {
        public float AxisMinimum { get; set; }
        public float AxisMaximum { get; set; }
        public float Granularity { get; set; }
        public bool GranularityEnabled { get; set; }
    }
}

namespace MikePhil.Charting.Animation
{
    public static class Easing
    {
        public enum EasingOption { Linear, EaseInCubic, EaseOutCubic, EaseInOutCubic }
    }
}

namespace MikePhil.Charting.Interfaces.Datasets
{
    public interface IBarDataSet
    {
        IList<BarEntry> Entries { get; }
    }
}

namespace MikePhil.Charting.Data
{
    public class BarEntry : Java.Lang.Object
    {
        public BarEntry(float x, float[] yVals) { X = x; YVals = yVals; }
        public float X { get; }
        public float[] YVals { get; }
    }

    public class BarDataSet : Java.Lang.Object, Interfaces.Datasets.IBarDataSet
    {
        public BarDataSet(IList<BarEntry> yVals, string label) { Entries = yVals; Label = label; }

        public IList<BarEntry> Entries { get; }
        public string Label { get; }
        public float ValueTextSize { get; set; }
        public int ValueTextColor { get; set; }
        public int[] Colors { get; private set; }
        public string[] StackLabels { get; private set; }
        public bool DrawValues { get; private set; } = true;

        public void SetColors(params int[] colors) => Colors = colors;
        public void SetDrawValues(bool enabled) => DrawValues = enabled;
        public void SetStackLabels(string[] labels) => StackLabels = labels;
    }

    public class BarData : Java.Lang.Object
    {
        public BarData(params Interfaces.Datasets.IBarDataSet[] dataSets) { DataSets = dataSets; }

        public IList<Interfaces.Datasets.IBarDataSet> DataSets { get; }
        public float BarWidth { get; set; }
        public bool HighlightEnabled { get; set; }
    }
}

namespace MikePhil.Charting.Util
{
    public static class Utils
    {
        /// <summary>
        /// Does nothing here, where MPAndroidChart's Utils.Init reads display metrics from the
        /// context.
        /// </summary>
        public static void Init(Context context) { }
    }
}
