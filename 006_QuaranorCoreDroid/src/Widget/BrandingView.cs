/*
 * Shows a logo image decoded from a drawable resource at a reduced size. Each constructor calls
 * Initialize, which reads the screen's pixel size and asks DecodeSampledBitmapFromResource for a
 * bitmap no larger than needed. That method reads the image bounds first, lets
 * CalculateInSampleSize pick a power-of-two downscale, then decodes the pixels. Dispose recycles
 * the held bitmap before the base view is disposed.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace Quaranor.Core.Droid.Widget
{
    public class BrandingView : ImageView
	{
        public BrandingView(Context context) : base(context)
        {
            Initialize();
        }

        public BrandingView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public BrandingView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Lets the view resize its bounds to keep the bitmap's aspect ratio.
            SetAdjustViewBounds(true);
            
            var metrics = Resources.DisplayMetrics;
            // The screen's width and height serve as the requested size, so the logo is never
            // decoded larger than the display needs.
            SetImageBitmap(DecodeSampledBitmapFromResource(Resources, Resource.Drawable.half_quaranor_logo, metrics.WidthPixels, metrics.HeightPixels));
        }

        /// <summary>
        /// Returns the largest power of two that still leaves both sides at least the requested
        /// size, or 1 when the image already fits. E.g. a 4000x4000 image for 1000x1000 has halves
        /// of 2000; the loop goes 1 to 2 to 4 and stops because 2000/4 is 500, so it decodes at
        /// 1000x1000.
        /// </summary>
        private static int CalculateInSampleSize(
            BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            var height = options.OutHeight;
            var width = options.OutWidth;
            var inSampleSize = 1;

            if (height > reqHeight || width > reqWidth) {

                var halfHeight = height / 2;
                var halfWidth = width / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) >= reqHeight
                        && (halfWidth / inSampleSize) >= reqWidth) {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }

        private static Bitmap DecodeSampledBitmapFromResource(Resources res, int resId,
                int reqWidth, int reqHeight)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            var options = new BitmapFactory.Options
            {
                InPreferredConfig = Bitmap.Config.Rgb565,
                InJustDecodeBounds = true
            };
            // With InJustDecodeBounds set, this call returns no bitmap and only fills OutWidth and
            // OutHeight, which the sample size needs.
            BitmapFactory.DecodeResource(res, resId, options);

            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            // Decodes the pixels using the chosen sample size and RGB_565, which stores two bytes
            // per pixel and no alpha.
            return BitmapFactory.DecodeResource(res, resId, options);
        }

        protected override void Dispose(bool disposing)
        {
            var drawable = (BitmapDrawable) Drawable;
            var bitmap = drawable?.Bitmap;
            // Recycling frees the bitmap's pixel memory now rather than leaving it until garbage
            // collection.
            bitmap?.Recycle();
            base.Dispose(disposing);
        }
    }
}
