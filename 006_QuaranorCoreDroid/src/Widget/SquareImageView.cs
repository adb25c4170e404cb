/*
 * Image view that forces a square size after the normal measure pass. An orientation attribute
 * read from XML picks which measured side wins: 0, the default, copies the width to the height,
 * and any other value copies the height to the width.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Quaranor.Core.Droid.Widget
{
	public class SquareImageView : ImageView
	{
        private int _orientation;

        /// <summary>
        /// Used when the runtime wraps an existing Java instance; Init does not run, so orientation
        /// stays 0.
        /// </summary>
        public SquareImageView(IntPtr javaReference, JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Has no attributes to read, so orientation stays 0 and width decides.
        /// </summary>
        public SquareImageView(Context context) :
            base(context)
        {
        }

        public SquareImageView(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            Init(context, attrs, 0);
        }

        public SquareImageView(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            Init(context, attrs, defStyle);
        }

        private void Init(Context context, IAttributeSet attrs, int defStyle)
        {
            var arr = context.ObtainStyledAttributes(attrs, Resource.Styleable.SquareImageView, defStyle, 0);
            try
            {
                _orientation = arr.GetInteger(Resource.Styleable.SquareImageView_android_orientation, 0);
            }
            finally
            {
                // Recycling sits in finally so the TypedArray is returned even if the read throws.
                arr?.Recycle();
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The base pass sets the measured size first; the square is then taken from it.
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            var width = MeasuredWidth;
            var height = MeasuredHeight;

            if (width != height)
            {
                // Orientation === 0 -> Make width dominant
                if (_orientation == 0)
                {
                    // E.g. a 300x200 measurement with orientation 0 becomes 300x300.
                    SetMeasuredDimension(width, width);
                }
                else
                {
                    SetMeasuredDimension(height, height);
                }
            }
        }
    }
}
