/*
 * Frame layout that can be shifted by a fraction of its own width or height. SetXFraction and
 * SetYFraction store the fraction and set TranslationX or TranslationY to size times fraction. If
 * the size is still zero because layout has not run, they subscribe a one-shot pre-draw handler
 * instead, which unsubscribes itself and reapplies the stored fraction once a size exists.
 */
using System;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Quaranor.Core.Droid.Widget
{
    public class SlidingFrameLayout : FrameLayout
    {
        private float _xFraction;

        private float _yFraction;

        /// <summary>
        /// Holds the pending pre-draw subscription; non-null means one is already waiting.
        /// </summary>
        private event EventHandler<ViewTreeObserver.PreDrawEventArgs> _xPreDrawHandler;

        private event EventHandler<ViewTreeObserver.PreDrawEventArgs> _yPreDrawHandler;    

        public SlidingFrameLayout(Context context) :
            base(context)
        {
        }

        public SlidingFrameLayout(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
        }

        public SlidingFrameLayout(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
        }

        private void OnXPreDraw(object sender, ViewTreeObserver.PreDrawEventArgs args)
        {
            ViewTreeObserver.PreDraw -= _xPreDrawHandler;
            _xPreDrawHandler = null;
            // Uses the latest stored fraction; if the width is still zero, this subscribes again
            // for the next pre-draw.
            SetXFraction(_xFraction);
        }

        private void OnYPreDraw(object sender, ViewTreeObserver.PreDrawEventArgs args)
        {
            ViewTreeObserver.PreDraw -= _yPreDrawHandler;
            _yPreDrawHandler = null;
            SetYFraction(_yFraction);
        }

        public float GetXFraction()
        {
            return _xFraction;
        }

        public void SetXFraction(float fraction)
        {
            _xFraction = fraction;
            if (Width == 0)
            {
                // The null check keeps repeated calls before layout from stacking handlers; the
                // last fraction stored wins.
                if (_xPreDrawHandler == null)
                {
                    _xPreDrawHandler = OnXPreDraw;
                    ViewTreeObserver.PreDraw += _xPreDrawHandler;
                }

                return;
            }

            // E.g. a width of 400 and fraction -0.5 move the view 200 pixels left.
            TranslationX = Width * fraction;
        }

        public float GetYFraction()
        {
            return _yFraction;
        }

        public void SetYFraction(float fraction)
        {
            _yFraction = fraction;
            if (Height == 0)
            {
                if (_yPreDrawHandler == null)
                {
                    _yPreDrawHandler = OnYPreDraw;
                    ViewTreeObserver.PreDraw += _yPreDrawHandler;
                }

                return;
            }

            TranslationY = Height * fraction;
        }
    }
}
