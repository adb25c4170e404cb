/*
 * Extension that turns a dip value into pixels with the context's display metrics; e.g. 16 dp at
 * density 2.0 gives 32 px.
 */
using Android.Content;
using Android.Util;

namespace Quaranor.Core.Droid.Utils
{
    public static class DensityUtil
    {
        public static float DpToPx(this Context context, float valueInDp)
        {
            var metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }
    }
}
