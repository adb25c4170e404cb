// Stand-in for Android.Views: views keep their state, clicks run their handlers, animations finish on the main
// looper, layouts and menus are built from the app's XML (LayoutInflater, MenuInflater) by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    /// <summary>A view raises PropertyChanged for the state the user changes (text, checked), so bindings see it.</summary>
    public class View : Java.Lang.Object, Drawable.ICallback, System.ComponentModel.INotifyPropertyChanged
    {
        internal ViewGroup ParentGroup;
        internal ViewPropertyAnimator Animator;
        internal ReactiveUI.ILayoutViewHost ViewHost;

        public View(Context context) { Context = context; }
        /// <summary>
        /// The attributes are ignored in this stub, unlike Android, where the constructor applies
        /// them; here LayoutInflater applies them afterwards through ReadAttributes.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        /// <summary>
        /// The Java reference is ignored and the view takes the application context, unlike
        /// Xamarin.Android, which wraps the existing Java view with its own context.
        /// </summary>
        protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : this(Android.App.Application.Context) { }

        public Context Context { get; }
        public Resources Resources => Context.Resources;
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public float Alpha { get; set; } = 1f;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public bool Selected { get; set; }
        public bool Enabled { get; set; } = true;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();
        /// <summary>
        /// Always null in this stub, unlike Android, which gives the window's token once the view
        /// is attached.
        /// </summary>
        public IBinder WindowToken => null;

        // The console lays nothing out: every view measures 0 x 0 at 0,0.
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }

        public View RootView => ParentGroup == null ? this : ParentGroup.RootView;

        public event EventHandler Click;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        internal void RaisePropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

        public bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public View FindViewById(int id) => id == 0 ? null : Find(v => v.Id == id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View Find(Func<View, bool> match) => match(this) ? this : null;

        /// <summary>The view's one property animator, as on the platform.</summary>
        public ViewPropertyAnimator Animate() => Animator ??= new ViewPropertyAnimator(this);

        /// <summary>Stops a view animation, of which the device runs none; a property animation goes on.</summary>
        public void ClearAnimation() { }

        /// <summary>
        /// Layout, redraw and drawable requests do nothing in this stub, unlike Android, which
        /// schedules a layout or draw pass.
        /// </summary>
        public void RequestLayout() { }
        public void Invalidate() { }
        public void SetWillNotDraw(bool willNotDraw) { }
        public void UnscheduleDrawable(Drawable who) { }
        public int[] GetDrawableState() => Array.Empty<int>();
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }

        /// <summary>
        /// Returns false for every drawable in this stub, unlike Android, whose base returns true
        /// for the view's own background and foreground.
        /// </summary>
        protected virtual bool VerifyDrawable(Drawable who) => false;
        public virtual void JumpDrawablesToCurrentState() { }
        protected virtual void DrawableStateChanged() { }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        /// <summary>
        /// Measures 0 x 0 in this stub, unlike Android, whose default takes the suggested minimum
        /// or the size the spec allows.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(0, 0);
        public virtual void Draw(Canvas canvas) { }

        /// <summary>Takes the common layout attributes; subclasses add theirs.</summary>
        internal virtual void ReadAttributes(AttributeSet attrs)
        {
            if (attrs["android:id"] is string id) Id = ResourceTable.IdOf(id, attrs.Assembly);
            if (attrs["android:visibility"] is string visibility) Visibility = Enum.Parse<ViewStates>(visibility, true);
            if (attrs["android:alpha"] is string alpha) Alpha = float.Parse(alpha, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>What the screen shows after the view's id and type, or null.</summary>
        internal virtual string ScreenText => null;

        /// <summary>The views the screen shows inside this one; a list labels its rows "[N]".</summary>
        internal virtual IEnumerable<(string Label, View View)> ScreenChildren => Enumerable.Empty<(string, View)>();

        /// <summary>Runs a device command on this view ("tap", "type", "select", "row", ...); false when it has no such use.</summary>
        internal virtual bool Command(string verb, string argument) => verb == "tap" && Enabled && PerformClick();
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public int ChildCount => _children.Count;
        public View GetChildAt(int index) => _children[index];

        public void AddView(View child) => AddView(child, -1, child.LayoutParameters);
        public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            // Android throws IllegalStateException with this message; this stub throws a plain
            // Throwable.
            if (child.ParentGroup != null) throw new Java.Lang.Throwable("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.ParentGroup = this;
            child.LayoutParameters = @params;
            _children.Insert(index < 0 ? _children.Count : index, child);
        }

        public void RemoveView(View view)
        {
            if (_children.Remove(view)) view.ParentGroup = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in _children.ToList()) RemoveView(child);
        }

        internal override View Find(Func<View, bool> match) => base.Find(match) ?? _children.Select(c => c.Find(match)).FirstOrDefault(v => v != null);

        internal override IEnumerable<(string Label, View View)> ScreenChildren => _children.Select(c => ((string)null, c));

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        /// <summary>
        /// Never raised in this stub, unlike Android, which raises it before each frame is drawn.
        /// </summary>
        public event EventHandler<PreDrawEventArgs> PreDraw;

        public class PreDrawEventArgs : EventArgs
        {
            public bool Handled { get; set; }
        }
    }

    /// <summary>Property animations jump to their end values once their duration has passed on the main looper.</summary>
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View _view;
        private float? _alpha;
        private long _duration = 300;
        private Java.Lang.IRunnable _endAction;
        private IDisposable _pending;

        internal ViewPropertyAnimator(View view) { _view = view; }

        public ViewPropertyAnimator Alpha(float value) { _alpha = value; return this; }
        public ViewPropertyAnimator SetDuration(long duration) { _duration = duration; return this; }
        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable) { _endAction = runnable; return this; }

        /// <summary>Starts what was set since the last start, in place of an animation still running.</summary>
        public void Start()
        {
            Cancel();
            var (alpha, endAction) = (_alpha, _endAction);
            (_alpha, _endAction) = (null, null);
            _pending = Looper.MainLooper.Post(() =>
            {
                _pending = null;
                if (alpha.HasValue) _view.Alpha = alpha.Value;
                endAction?.Run();
            }, TimeSpan.FromMilliseconds(_duration));
        }

        /// <summary>Stops the running animation where it is: its end action never runs.</summary>
        public void Cancel()
        {
            _pending?.Dispose();
            _pending = null;
        }
    }

    public class InflateException : Java.Lang.Throwable
    {
        public InflateException(string message) : base(message) { }
    }

    /// <summary>Builds views from layout XML: each element names a view class (short names are Android widgets),
    /// constructed with (Context, IAttributeSet) or (Context), given its attributes and added to its parent.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly Dictionary<string, Type> ViewTypes = new Dictionary<string, Type>();
        private readonly Context _context;

        private LayoutInflater(Context context) { _context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var (assembly, xml) = ResourceTable.Xml("layout", ResourceTable.NameOf("layout", resource) ?? $"#0x{resource:x}");
            return Inflate(assembly, xml, root, attachToRoot);
        }

        private View Inflate(Assembly assembly, XElement xml, ViewGroup root, bool attachToRoot)
        {
            if (xml.Name.LocalName == "merge")
            {
                foreach (var child in xml.Elements()) Build(child, assembly, root);
                return root;
            }
            var view = Build(xml, assembly, attachToRoot ? root : null);
            return attachToRoot ? root : view;
        }

        private View Build(XElement element, Assembly assembly, ViewGroup parent)
        {
            var attrs = new AttributeSet(element, assembly);
            if (element.Name.LocalName == "include")
            {
                var (includedAssembly, xml) = ResourceTable.Xml("layout", attrs["layout"].Substring("@layout/".Length));
                var count = parent?.ChildCount ?? 0;
                var view = Inflate(includedAssembly, xml, parent, parent != null);
                view = parent == null ? view : parent.GetChildAt(count);
                view.ReadAttributes(attrs);
                return view;
            }
            var type = ViewType(element.Name.LocalName == "view" ? attrs["class"] : element.Name.LocalName);
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            // Falls back to a (Context) constructor when there is no (Context, IAttributeSet) one,
            // unlike Android, which requires the two-argument constructor.
            var created = (View)(ctor != null ? ctor.Invoke(new object[] { _context, attrs }) : Activator.CreateInstance(type, _context));
            created.ReadAttributes(attrs);
            if (created is ViewGroup group)
                foreach (var child in element.Elements().Where(e => e.Name.LocalName != "requestFocus"))
                    Build(child, assembly, group);
            parent?.AddView(created, new ViewGroup.LayoutParams(Size(attrs["android:layout_width"]), Size(attrs["android:layout_height"])));
            return created;
        }

        /// <summary>
        /// Any other size, such as a dp value, becomes WrapContent in this stub, unlike Android,
        /// which resolves the dimension.
        /// </summary>
        private static int Size(string value) => value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent;

        /// <summary>The view class an element names: "TextView" is an Android widget, a dotted name any loaded view
        /// class (matched without regard to case, so "androidx.recyclerview.widget.RecyclerView" works).</summary>
        private static Type ViewType(string tag)
        {
            lock (ViewTypes)
            {
                if (ViewTypes.Count == 0 || !ViewTypes.ContainsKey(tag.ToLowerInvariant()))
                    foreach (var type in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types).Where(t => typeof(View).IsAssignableFrom(t)))
                    {
                        ViewTypes.TryAdd(type.FullName.ToLowerInvariant(), type);
                        ViewTypes.TryAdd(type.FullName.ToLowerInvariant().Replace("google.android.", "com.google.android."), type);
                        if (type.Namespace == "Android.Widget" || type.Namespace == "Android.Views" || type.Namespace == "Android.Webkit")
                            ViewTypes.TryAdd(type.Name.ToLowerInvariant(), type);
                    }
                return ViewTypes.TryGetValue(tag.ToLowerInvariant(), out var found) ? found : throw new InflateException($"Binary XML file: Error inflating class {tag}");
            }
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try { return assembly.GetExportedTypes(); } catch (Exception) { return Enumerable.Empty<Type>(); }
        }
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        bool IsVisible { get; }
        IMenuItem SetTitle(Java.Lang.ICharSequence title);
        IMenuItem SetTitle(string title);
        IMenuItem SetVisible(bool visible);
    }

    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();
        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        internal string Title;
        public int ItemId { get; internal set; }
        public bool IsVisible { get; private set; } = true;
        public IMenuItem SetTitle(Java.Lang.ICharSequence title) => SetTitle(title?.ToString());
        public IMenuItem SetTitle(string title) { Title = title; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
    }

    public class MenuInflater : Java.Lang.Object
    {
        internal MenuInflater() { }

        /// <summary>Adds the menu file's items (also those inside groups) with their id, title and visibility.</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            var (assembly, xml) = ResourceTable.Xml("menu", ResourceTable.NameOf("menu", menuRes) ?? $"#0x{menuRes:x}");
            foreach (var item in xml.Descendants().Where(e => e.Name.LocalName == "item"))
            {
                var attrs = new AttributeSet(item, assembly);
                ((Menu)menu).Items.Add(new MenuItem { ItemId = ResourceTable.IdOf(attrs["android:id"], assembly), Title = ResourceTable.Text(attrs["android:title"]) }
                    .SetVisible(attrs["android:visible"] != "false") as MenuItem);
            }
        }
    }

    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
            DecorView = new Android.Widget.FrameLayout(context);
            ((ViewGroup)DecorView).AddView(new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content });
        }

        public View DecorView { get; }
        public Color StatusBarColor { get; private set; }
        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, FillHorizontal = 7, HorizontalGravityMask = 7,
        CenterVertical = 0x10, Top = 0x30, Bottom = 0x50, FillVertical = 0x70, VerticalGravityMask = 0x70,
        Center = 0x11, Fill = 0x77, Start = 0x800003, End = 0x800005, RelativeHorizontalGravityMask = 0x800007,
    }

    public static class Gravity
    {
        /// <summary>Places a w x h box in the container by the gravity's horizontal and vertical parts.</summary>
        public static void Apply(GravityFlags gravity, int w, int h, Rect container, Rect outRect)
        {
            (int, int) Place(int axis, int size, int from, int to) => (axis & 7) switch
            {
                7 => (from, to),
                1 => (from + (to - from - size) / 2, from + (to - from + size) / 2),
                5 => (to - size, to),
                _ => (from, from + size),
            };
            var (left, right) = Place((int)gravity, w, container.Left, container.Right);
            var (top, bottom) = Place((int)gravity >> 4, h, container.Top, container.Bottom);
            outRect.Set(left, top, right, bottom);
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    /// <summary>The console has no soft keyboard; text comes with the "type" command.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// Both do nothing and return false in this stub, while Android asks the input method to
        /// show or hide the keyboard.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags) => false;
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}
