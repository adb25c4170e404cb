// Stand-in for Android.Widget and Android.Webkit: text views keep their text, a spinner shows its adapter's items
// and reports the one selected, a web view keeps the page it was given; the screen shows each as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        private string _text = "";

        public string Text
        {
            get => _text;
            set { _text = value; RaisePropertyChanged(nameof(Text)); }
        }

        /// <summary>
        /// Nothing in this class raises EditorAction, so its handlers never run in this stub,
        /// unlike Android, which raises it when the keyboard's action key is pressed in the view.
        /// </summary>
        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>
        /// The four drawables are ignored and nothing is stored or drawn in this stub, unlike
        /// Android, which draws them beside the text at their intrinsic sizes.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }

        internal override void ReadAttributes(AttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            Text = Android.Content.Res.ResourceTable.Text(attrs["android:text"]) ?? Text;
        }

        internal override string ScreenText => Quote(Text);

        internal static string Quote(string text) => "\"" + text?.Replace("\n", "\\n") + "\"";

        public class EditorActionEventArgs : EventArgs
        {
            public bool Handled { get; set; }
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        internal override bool Command(string verb, string argument)
        {
            if (verb != "type") return base.Command(verb, argument);
            Text = argument;
            return true;
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ImageView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Drawable Drawable { get; private set; }
        /// <summary>
        /// The flag is ignored in this stub, unlike Android, where it lets the view adjust its
        /// bounds to keep the drawable's aspect ratio.
        /// </summary>
        public void SetAdjustViewBounds(bool adjustViewBounds) { }
        public void SetImageBitmap(Bitmap bm) => Drawable = new BitmapDrawable(bm);
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal event Action Changed;

        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual bool HasStableIds => false;
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        public AdapterView(Context context) : base(context) { }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        internal void RaiseItemSelected(View view, int position, long id) => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, id));

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }
    }

    /// <summary>Shows its adapter's items; like the device, it selects the first item once it has items and
    /// reports each new selection (posted to the main looper, as after a layout pass).</summary>
    public class Spinner : AdapterView
    {
        private BaseAdapter _adapter;

        public Spinner(Context context) : base(context) { }

        public int SelectedItemPosition { get; private set; } = InvalidPosition;

        public BaseAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null) _adapter.Changed -= OnChanged;
                _adapter = value;
                if (_adapter != null) _adapter.Changed += OnChanged;
                SelectedItemPosition = InvalidPosition;
                OnChanged();
            }
        }

        private void OnChanged()
        {
            if (_adapter == null || _adapter.Count == 0) SelectedItemPosition = InvalidPosition;
            else if (SelectedItemPosition == InvalidPosition || SelectedItemPosition >= _adapter.Count) SetSelection(0);
        }

        public void SetSelection(int position)
        {
            if (position == SelectedItemPosition) return;
            SelectedItemPosition = position;
            Looper.MainLooper.Post(() =>
            {
                if (_adapter != null && position == SelectedItemPosition && position < _adapter.Count)
                    RaiseItemSelected(_adapter.GetView(position, null, this), position, _adapter.GetItemId(position));
            });
        }

        private string ItemText(int position) => Android.Host.Device.TextOf(_adapter.GetDropDownView(position, null, this));

        internal override string ScreenText => _adapter == null ? null
            : (SelectedItemPosition >= 0 ? TextView.Quote(ItemText(SelectedItemPosition)) + " " : "")
              + "[" + string.Join(" | ", Enumerable.Range(0, _adapter.Count).Select(ItemText)) + "]";

        internal override bool Command(string verb, string argument)
        {
            if (verb != "select" || _adapter == null || !int.TryParse(argument, out var n) || n < 0 || n >= _adapter.Count) return base.Command(verb, argument);
            SetSelection(n);
            return true;
        }
    }
}

namespace Android.Webkit
{
    public class WebView : View
    {
        public WebView(Context context) : base(context) { }

        /// <summary>The page it shows.</summary>
        public string Data { get; private set; }

        /// <summary>
        /// Only the page markup is kept: the base URL, MIME type, encoding and history URL are
        /// ignored in this stub, unlike Android, which resolves relative links against the base URL
        /// and records the history URL.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Data = data;

        /// <summary>The page's text without its markup.</summary>
        internal override string ScreenText => Data == null ? null : Android.Widget.TextView.Quote(
            Regex.Replace(Regex.Replace(Regex.Replace(Data, "<(script|style|head)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]+>", " "), "\\s+", " ").Trim());
    }
}

namespace Android.Widget
{
    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }

        private bool _checked;

        public bool Checked
        {
            get => _checked;
            set { _checked = value; RaisePropertyChanged(nameof(Checked)); }
        }

        internal override string ScreenText => (Checked ? "[x] " : "[ ] ") + base.ScreenText;

        internal override bool Command(string verb, string argument)
        {
            if (verb != "tap" || !Enabled) return base.Command(verb, argument);
            Checked = !Checked;
            PerformClick();
            return true;
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
    }
}
