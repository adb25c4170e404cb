// Stand-in for the AndroidX and Material widgets the app's screens use (ConstraintLayout, CardView,
// SwipeRefreshLayout, BottomNavigationView, text input fields) and AndroidX.Core's compat helpers: plain views that
// keep their state; a pull-to-refresh ("refresh ID") raises Refresh, a navigation tap ("nav ID") selects its item.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.ConstraintLayout.Widget
{
    /// <summary>
    /// Plain views that keep their state but do none of the libraries' layout, drawing or
    /// text-field decoration; user input arrives only through the "refresh" and "nav" Command
    /// verbs.
    /// </summary>
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context) { }
    }

    /// <summary>Shows or hides the views it names in app:constraint_referenced_ids with its own visibility.</summary>
    public class Group : View
    {
        private string[] _referenced = Array.Empty<string>();

        public Group(Context context) : base(context) { }

        /// <summary>
        /// Declared with new, so the referenced views follow only when set through a Group-typed
        /// reference, unlike ConstraintLayout, where setVisibility on a Group through any reference
        /// applies to them.
        /// </summary>
        public new ViewStates Visibility
        {
            get => base.Visibility;
            set
            {
                base.Visibility = value;
                foreach (var name in _referenced)
                    if (RootView.FindViewById(ResourceTable.IdOf("@id/" + name)) is View view) view.Visibility = value;
            }
        }

        internal override void ReadAttributes(AttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            _referenced = attrs["app:constraint_referenced_ids"]?.Split(',').Select(s => s.Trim()).ToArray() ?? _referenced;
        }
    }

    public class Guideline : View
    {
        public Guideline(Context context) : base(context) { }
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }

        public int CardBackgroundColor { get; private set; }

        public void SetCardBackgroundColor(int color) => CardBackgroundColor = color;
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        internal override string ScreenText => Refreshing ? "(refreshing)" : null;

        internal override bool Command(string verb, string argument)
        {
            if (verb != "refresh") return base.Command(verb, argument);
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id, null);
    }
}

namespace AndroidX.Core.Content.Resources
{
    public static class ResourcesCompat
    {
        public static int GetColor(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme) => res.GetColor(id, theme);
    }
}

namespace Google.Android.Material.BottomNavigation
{
    /// <summary>One item view per menu item, with the item's id; "nav ID" selects a visible one.</summary>
    public class BottomNavigationView : LinearLayout
    {
        private readonly Menu _menu = new Menu();

        public BottomNavigationView(Context context) : base(context) { }

        public IMenu Menu => _menu;

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        internal override void ReadAttributes(AttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            if (attrs["app:menu"] is string menu)
            {
                new MenuInflater().Inflate(ResourceTable.Number("menu", menu.Substring("@menu/".Length)), _menu);
                foreach (var item in _menu.Items)
                    AddView(new ItemView(Context, item) { Id = item.ItemId });
            }
        }

        internal override bool Command(string verb, string argument)
        {
            var view = verb == "nav" ? FindViewById(ResourceTable.IdOf("@id/" + argument)) as ItemView : null;
            if (view == null || view.Visibility != ViewStates.Visible) return base.Command(verb, argument);
            // Handled is never read back and no item is marked checked, unlike Material, which
            // checks the selected item when the listener handles it.
            NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(true, view.Item));
            return true;
        }

        private sealed class ItemView : TextView
        {
            public ItemView(Context context, MenuItem item) : base(context) { Item = item; }
            public MenuItem Item { get; }
            internal override string ScreenText => Quote(Item.Title);
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }
}

namespace Google.Android.Material.TextField
{
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
    }

    public class TextInputEditText : EditText
    {
        public TextInputEditText(Context context) : base(context) { }
    }
}
