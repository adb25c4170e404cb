/*
 * Draws an optional drawable over a RelativeLayout's children, placed by a gravity. The foreground
 * and gravity come from the Foreground and ForegroundGravity properties, or from styled attributes
 * in the three-argument constructor, and changing either requests a layout. OnLayout and
 * OnSizeChanged mark the foreground bounds stale, and Draw recomputes them with Gravity.Apply on
 * the next pass before drawing the foreground after the children. The drawable-state overrides
 * keep the foreground's state, animations and invalidations tied to this view.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Quaranor.Core.Droid.Widget
{
	public class ForegroundRelativeLayout : RelativeLayout
	{
        private Drawable mForeground;

        /// <summary>
        /// Set by layout and size changes and cleared by Draw, so bounds are computed once per
        /// change instead of on every frame.
        /// </summary>
        private bool mForegroundBoundsChanged;

        /// <summary>
        /// Reused on each bounds recompute so that Draw allocates no new rectangles.
        /// </summary>
        private readonly Rect mSelfBounds = new Rect();

        private readonly Rect mOverlayBounds = new Rect();

        private GravityFlags mForegroundGravity = GravityFlags.Fill;

        /// <summary>
        /// True places the foreground against the whole view; false keeps it inside the padding.
        /// </summary>
        protected bool mForegroundInPadding = true;

        /// <summary>
        /// Takes no attributes, so the gravity stays Fill and no foreground is set.
        /// </summary>
        public ForegroundRelativeLayout(Context context) :
            base(context)
        {
        }

        public ForegroundRelativeLayout(Context context, IAttributeSet attrs) :
            this(context, attrs, 0)
        {
        }

        public ForegroundRelativeLayout(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            // Reads the foreground and its gravity from XML; the gravity read here is stored
            // directly and skips the setter's defaults.
            var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.ForegroundRelativeLayout, defStyle, 0);

            mForegroundGravity = (GravityFlags) a.GetInt(Resource.Styleable.ForegroundRelativeLayout_android_foregroundGravity, (int) mForegroundGravity);

            var drawable = a.GetDrawable(Resource.Styleable.ForegroundRelativeLayout_android_foreground);
            if (drawable != null)
            {
                Foreground = drawable;
            }

            // Returns the TypedArray to the framework; it must come after every read from it.
            a.Recycle();
        }

        /**
         * Describes how the foreground is positioned.
         *
         * @param foregroundGravity See {@link android.view.Gravity}
         */
        public GravityFlags ForegroundGravity
        {
            get
            {
                return mForegroundGravity;
            }
            set
            {
                if (mForegroundGravity != value)
                {
                    // A gravity with no horizontal part gets Start, and one with no vertical part
                    // gets Top; e.g. CenterVertical alone becomes CenterVertical|Start. Fill
                    // already has both parts and is kept unchanged.
                    if ((value & GravityFlags.RelativeHorizontalGravityMask) == 0)
                    {
                        value |= GravityFlags.Start;
                    }

                    if ((value & GravityFlags.VerticalGravityMask) == 0)
                    {
                        value |= GravityFlags.Top;
                    }

                    mForegroundGravity = value;

                    if (mForegroundGravity == GravityFlags.Fill && mForeground != null)
                    {
                        Rect padding = new Rect();
                        mForeground.GetPadding(padding);
                    }

                    // A new gravity moves the foreground, and the following OnLayout marks its
                    // bounds stale.
                    RequestLayout();
                }
            }
        }

        protected override bool VerifyDrawable(Drawable who)
        {
            // Without this, invalidations and scheduled animation frames raised by the foreground
            // would not be accepted by this view.
            return base.VerifyDrawable(who) || who == mForeground;
        }

        public override void JumpDrawablesToCurrentState()
        {
            base.JumpDrawablesToCurrentState();
            // Snaps the foreground straight to its current state, skipping any state-change
            // animation.
            if (mForeground != null) mForeground.JumpToCurrentState();
        }

        protected override void DrawableStateChanged()
        {
            base.DrawableStateChanged();
            if (mForeground != null && mForeground.IsStateful)
            {
                // Gives the foreground the same pressed, focused and similar states as the view.
                mForeground.SetState(GetDrawableState());
            }
        }

        /**
         * Supply a Drawable that is to be rendered on top of all of the child
         * views in the frame layout.
         *
         * @param drawable The Drawable to be drawn on top of the children.
         */
        public Drawable Foreground
        {
            get
            {
                return mForeground;
            }
            set
            {
                if (mForeground != value)
                {
                    if (mForeground != null)
                    {
                        // Detaches the old drawable so it no longer invalidates or schedules
                        // frames on this view.
                        mForeground.SetCallback(null);
                        UnscheduleDrawable(mForeground);
                    }

                    mForeground = value;

                    if (value != null)
                    {
                        // ViewGroups skip drawing by default; this makes Draw run so the
                        // foreground is painted.
                        SetWillNotDraw(false);
                        value.SetCallback(this);
                        if (value.IsStateful)
                        {
                            value.SetState(GetDrawableState());
                        }
                        if (mForegroundGravity == GravityFlags.Fill)
                        {
                            Rect padding = new Rect();
                            value.GetPadding(padding);
                        }
                    }
                    else
                    {
                        // With no foreground there is nothing of this class left to paint, so
                        // drawing can be skipped again.
                        SetWillNotDraw(true);
                    }
                    RequestLayout();
                    Invalidate();
                }
            }
        }

        protected override void OnLayout(bool changed, int left, int top, int right,
                               int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            // Set on every layout, including the one a new foreground or gravity requests with the
            // size unchanged, so the next draw places the foreground again.
            mForegroundBoundsChanged = true;
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            mForegroundBoundsChanged = true;
        }

        public override void Draw(Canvas canvas)
        {
            // The children are drawn first, so the foreground lands on top of them.
            base.Draw(canvas);

            var foreground = mForeground;
            if (foreground != null)
            {
                if (mForegroundBoundsChanged)
                {
                    mForegroundBoundsChanged = false;
                    Rect selfBounds = mSelfBounds;
                    Rect overlayBounds = mOverlayBounds;

                    // Size comes from the view's edges, so the bounds are in the view's own
                    // coordinates starting at 0,0.
                    int w = Right - Left;
                    int h = Bottom - Top;

                    if (mForegroundInPadding)
                    {
                        selfBounds.Set(0, 0, w, h);
                    }
                    else
                    {
                        selfBounds.Set(PaddingLeft, PaddingTop, w - PaddingRight, h - PaddingBottom);
                    }

                    // Positions the drawable's intrinsic size in the chosen area. E.g. 200x100
                    // with 10 padding on each side and not in padding gives 10,10,190,90, and a
                    // centred 40x20 drawable gets 80,40,120,60.
                    Gravity.Apply(mForegroundGravity, foreground.IntrinsicWidth, foreground.IntrinsicHeight, selfBounds, overlayBounds);
                    foreground.Bounds = overlayBounds;
                }

                foreground.Draw(canvas);
            }
        }
    }
}
