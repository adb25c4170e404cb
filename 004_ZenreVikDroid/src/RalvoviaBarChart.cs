using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using MikePhil.Charting.Charts;

namespace ZenreVik.Droid
{
    /// <summary>
    /// The app's bar chart, inflated from its layouts; it adds nothing to the library's chart.
    /// </summary>
    public class RalvoviaBarChart : BarChart
    {
        public RalvoviaBarChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
