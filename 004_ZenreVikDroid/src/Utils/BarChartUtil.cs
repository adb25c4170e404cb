/*
 * Builds stacked bar data for a four-period volume report, where each bar stacks a carry-over
 * value under a volume value. Each stack position gets its own colour. The context overload looks
 * up white text, pink carry-over and red volume colours from resources. It then hands them to the
 * colour overload, which does all the building.
 */
using Android.Content;
using AndroidX.Core.Content.Resources;
using ZenreVik.Core.Properties;
using System.Collections.Generic;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;
using BarData = MikePhil.Charting.Data.BarData;
using BarEntry = MikePhil.Charting.Data.BarEntry;

namespace ZenreVik.Droid.Utils
{
    public class BarChartUtil
    {
        /// <summary>
        /// The private constructor leaves the static methods as the only way to use the class.
        /// </summary>
        BarChartUtil()
        {
        }

        public static BarData CreateVolumeReportBarData(
            Context context,
            float volume1, float carryover1,
            float volume2, float carryover2,
            float volume3, float carryover3,
            float volume4, float carryover4,
            float barWidth,
            bool shouldDrawValues,
            bool shouldShowLabels)
        {
            return CreateVolumeReportBarData(
                volume1, carryover1, volume2, carryover2, volume3, carryover3, volume4, carryover4,
                barWidth, shouldDrawValues, shouldShowLabels,
                ResourcesCompat.GetColor(context.Resources, Android.Resource.Color.White, null),
                ResourcesCompat.GetColor(context.Resources, Resource.Color.primaryPink, null),
                ResourcesCompat.GetColor(context.Resources, Resource.Color.primaryRed, null));
        }

        public static BarData CreateVolumeReportBarData(
            float volume1, float carryover1,
            float volume2, float carryover2,
            float volume3, float carryover3,
            float volume4, float carryover4,
            float barWidth,
            bool shouldDrawValues,
            bool shouldShowLabels,
            int textColor,
            int carryOverColor,
            int volumeColor)
        {
            // Bars are not in parameter order: x 0 to 3 hold pairs 1, 3, 4, 2. So with volume2 =
            // 10 and volume3 = 20, the second bar shows 20 and the last bar shows 10. In each bar
            // the first value, carry-over, is drawn at the bottom.
            var values = new List<BarEntry> {
                    new BarEntry(0, new[] { carryover1, volume1 }),
                    new BarEntry(1, new[] { carryover3, volume3 }),
                    new BarEntry(2, new[] { carryover4, volume4 }),
                    new BarEntry(3, new[] { carryover2, volume2 })
                };
            BarDataSet barDataSet = new BarDataSet(values, "")
            {
                ValueTextSize = 10,
                ValueTextColor = textColor
            };
            // Colours apply per stack position in entry order: carryOverColor to the bottom
            // segment, volumeColor to the top.
            barDataSet.SetColors(carryOverColor, volumeColor);
            barDataSet.SetDrawValues(shouldDrawValues);
            // Stack labels follow the same order, carry-over and then quantity.
            if (shouldShowLabels)
                barDataSet.SetStackLabels(new string[] { AppResources.CarryOver, AppResources.Quantity });
            // Highlighting is off, so a tap does not mark a bar.
            return new BarData(barDataSet)
            {
                BarWidth = barWidth,
                HighlightEnabled = false
            };
        }
    }
}
