// Stand-in for AndroidX (AppCompat, Fragment, Preference, RecyclerView, CoordinatorLayout), Material's Snackbar and
// Xamarin.Android.Design's LayoutBinding: fragment transactions attach fragments and drive them with their host's
// lifecycle, a RecyclerView binds every item of its adapter, a snackbar shows on its screen until dismissed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Activity
    {
        public FragmentActivity() { SupportFragmentManager = new FragmentManager(this, null); }

        public FragmentManager SupportFragmentManager { get; }

        /// <summary>The state fragments follow: 1 created, 2 view created (also when stopped), 3 started, 4 resumed.</summary>
        internal int FragmentState => Lifecycle switch { Stage.Created => 1, Stage.Stopped => 2, Stage.Started => 3, Stage.Resumed => 4, _ => 0 };

        internal override void DispatchFragments() => SupportFragmentManager.Dispatch();
        internal override void DispatchOptionsMenu(IMenu menu, bool create) => SupportFragmentManager.DispatchOptionsMenu(menu, create);
        internal override bool DispatchOptionsItemSelected(IMenuItem item) => SupportFragmentManager.DispatchOptionsItemSelected(item);
    }

    public class Fragment : Java.Lang.Object
    {
        internal int State;
        internal FragmentManager Manager;
        internal int ContainerId;
        private FragmentManager _children;

        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public bool HasOptionsMenu { get; set; }
        public View View { get; internal set; }
        public FragmentActivity Activity => Manager?.Host;
        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);
        public FragmentManager ParentFragmentManager => Manager;
        public FragmentManager ChildFragmentManager => _children ?? (_children = new FragmentManager(null, this));

        /// <summary>
        /// With no host activity this fails with a NullReferenceException from the null Activity.
        /// AndroidX throws IllegalStateException for a fragment that is not attached.
        /// </summary>
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual void OnPrepareOptionsMenu(IMenu menu) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>Steps the fragment up or down Android's lifecycle to the target state; its children follow it.</summary>
        internal void MoveTo(int target)
        {
            while (State < target)
            {
                switch (++State)
                {
                    // The saved-state bundle is always null here, at every lifecycle step.
                    // AndroidX passes the saved bundle when it recreates a fragment.
                    case 1: OnAttach(Activity); OnCreate(null); break;
                    case 2: CreateView(); OnActivityCreated(null); break;
                    case 3: OnStart(); Started(true); break;
                    case 4: OnResume(); break;
                }
                _children?.Dispatch();
            }
            while (State > target)
            {
                _children?.Dispatch(State - 1);
                switch (State--)
                {
                    case 4: OnPause(); break;
                    case 3: Started(false); OnStop(); break;
                    case 2: DestroyView(); break;
                    case 1: OnDestroy(); OnDetach(); break;
                }
            }
        }

        internal virtual void CreateView()
        {
            var container = ContainerId == 0 ? null : ((View)Manager.Parent?.View ?? Activity.Window.DecorView).FindViewById<ViewGroup>(ContainerId)
                ?? throw new Java.Lang.IllegalArgumentException($"No view found for id 0x{ContainerId:x} for fragment {GetType().Name}");
            View = OnCreateView(LayoutInflater, container, null);
            if (View == null) return;
            container?.AddView(View);
            OnViewCreated(View, null);
        }

        internal virtual void Started(bool started) { }

        internal virtual void DestroyView()
        {
            OnDestroyView();
            View?.ParentGroup?.RemoveView(View);
            View = null;
        }

        internal void DispatchOptionsMenu(IMenu menu, bool create)
        {
            if (create) OnCreateOptionsMenu(menu, Activity.MenuInflater); else OnPrepareOptionsMenu(menu);
            _children?.DispatchOptionsMenu(menu, create);
        }

        internal bool DispatchOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item) || _children?.DispatchOptionsItemSelected(item) == true;
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity _host;
        private readonly List<Fragment> _added = new List<Fragment>();

        internal FragmentManager(FragmentActivity host, Fragment parent) { _host = host; Parent = parent; }

        internal Fragment Parent { get; }
        internal FragmentActivity Host => Parent?.Activity ?? _host;

        public IList<Fragment> Fragments => _added.ToList();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentByTag(string tag) => _added.LastOrDefault(f => f.Tag == tag);

        /// <summary>Nothing in the app puts a transaction on the back stack, so there is never one to pop.</summary>
        public bool PopBackStackImmediate() => false;

        internal void Add(Fragment fragment, int containerId, string tag)
        {
            fragment.Manager = this;
            fragment.ContainerId = containerId;
            fragment.Tag = tag;
            _added.Add(fragment);
            fragment.MoveTo(Parent?.State ?? _host.FragmentState);
            // A fragment with an options menu that comes or goes makes the host redo its menu.
            if (fragment.HasOptionsMenu) Host?.InvalidateOptionsMenu();
        }

        internal void Remove(Fragment fragment)
        {
            if (!_added.Remove(fragment)) return;
            if (fragment.HasOptionsMenu) Host?.InvalidateOptionsMenu();
            fragment.MoveTo(0);
            fragment.Manager = null;
        }

        internal void Dispatch(int? target = null)
        {
            foreach (var fragment in _added.ToList()) fragment.MoveTo(target ?? Parent?.State ?? _host.FragmentState);
        }

        internal void DispatchOptionsMenu(IMenu menu, bool create)
        {
            foreach (var fragment in _added.Where(f => f.HasOptionsMenu && f.State >= 2).ToList()) fragment.DispatchOptionsMenu(menu, create);
        }

        internal bool DispatchOptionsItemSelected(IMenuItem item) => _added.Where(f => f.HasOptionsMenu && f.State >= 2).ToList().Any(f => f.DispatchOptionsItemSelected(item));
    }

    /// <summary>Collects adds, replaces and removals; Commit runs them at once, so the fragments have reached their
    /// host's state when it returns.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private readonly List<Action> _operations = new List<Action>();

        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Then(() => _manager.Add(fragment, containerViewId, tag));
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Then(() =>
        {
            foreach (var other in _manager.Fragments.Where(f => f.ContainerId == containerViewId && f != fragment)) _manager.Remove(other);
            if (!_manager.Fragments.Contains(fragment)) _manager.Add(fragment, containerViewId, tag);
        });

        public FragmentTransaction Remove(Fragment fragment) => Then(() => _manager.Remove(fragment));

        private FragmentTransaction Then(Action operation)
        {
            _operations.Add(operation);
            return this;
        }

        /// <summary>
        /// AndroidX's Commit only schedules the transaction, and CommitNow runs it at once. It
        /// returns a negative number unless the transaction was added to the back stack. Here every
        /// commit runs before returning and gives 0.
        /// </summary>
        public int Commit()
        {
            _operations.ForEach(o => o());
            return 0;
        }
    }

    /// <summary>Shows the dialog it creates while started, and removes itself when that dialog is dismissed.</summary>
    public class DialogFragment : Fragment
    {
        private bool _cancelable = true;
        private bool _viewDestroyed;

        public Dialog Dialog { get; private set; }

        public bool Cancelable
        {
            get => _cancelable;
            set { _cancelable = value; Dialog?.SetCancelable(value); }
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
        public virtual void OnCancel(IDialogInterface dialog) { }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!_viewDestroyed) Manager?.Remove(this);
        }

        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public void Dismiss()
        {
            if (Dialog?.IsShowing == true) Dialog.Dismiss(); else Manager?.Remove(this);
        }

        internal override void CreateView()
        {
            _viewDestroyed = false;
            var dialog = Dialog = OnCreateDialog(null);
            dialog.SetCancelable(_cancelable);
            dialog.Cancelled += () => OnCancel(dialog);
            dialog.Dismissed += () => OnDismiss(dialog);
            View = OnCreateView(LayoutInflater, null, null);
            if (View != null) dialog.SetContentView(View);
        }

        internal override void Started(bool started)
        {
            if (started) Dialog.Show(); else Dialog.Hide();
        }

        internal override void DestroyView()
        {
            _viewDestroyed = true;
            Dialog?.Dismiss();
            Dialog = null;
            base.DestroyView();
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }
        public void SetSupportActionBar(Toolbar toolbar) => SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
    }

    /// <summary>The action bar a toolbar plays.</summary>
    public class ActionBar : Java.Lang.Object
    {
        private readonly Toolbar _toolbar;
        internal ActionBar(Toolbar toolbar) { _toolbar = toolbar; }

        public string Title
        {
            get => _toolbar.Title;
            set => _toolbar.Title = value;
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => _toolbar.HomeAsUp = showHomeAsUp;
    }

    public static class AppCompatDelegate
    {
        /// <summary>
        /// Here this is only a stored flag, and setting it changes nothing. In AppCompat, enabling
        /// it turns on loading of vector drawables from resources.
        /// </summary>
        public static bool CompatVectorFromResourcesEnabled { get; set; }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }

        public string Title { get; set; }
        internal bool HomeAsUp;

        internal override string ScreenText => TextView.Quote(Title) + (HomeAsUp ? " (up)" : "");
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
    }
}

namespace AndroidX.Preference
{
    /// <summary>Shows its preferences as rows, each with the id its key names ("tap logout").</summary>
    public abstract class PreferenceFragmentCompat : AndroidX.Fragment.App.Fragment
    {
        private readonly List<Preference> _preferences = new List<Preference>();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The root key is always null here. AndroidX reads it from the fragment's arguments,
            // so a screen meant to open at a nested preference shows the whole list instead.
            OnCreatePreferences(savedInstanceState, null);
        }

        public abstract void OnCreatePreferences(Bundle savedInstanceState, string rootKey);

        public void AddPreferencesFromResource(int preferencesResId)
        {
            var (assembly, xml) = ResourceTable.Xml("xml", ResourceTable.NameOf("xml", preferencesResId));
            // Only plain Preference elements become rows. Switches, check boxes, categories and
            // other preference types that AndroidX would inflate are skipped, and FindPreference
            // returns null for their keys.
            foreach (var element in xml.Descendants().Where(e => e.Name.LocalName == "Preference"))
            {
                var attrs = new AttributeSet(element, assembly);
                _preferences.Add(new Preference { Key = attrs["android:key"], Title = ResourceTable.Text(attrs["android:title"]), Summary = ResourceTable.Text(attrs["android:summary"]) });
            }
        }

        public Preference FindPreference(string key) => _preferences.FirstOrDefault(p => p.Key == key);

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var list = new LinearLayout(Activity);
            foreach (var preference in _preferences)
                list.AddView(new PreferenceView(Activity, preference) { Id = ResourceTable.IdOf("@id/" + preference.Key) });
            return list;
        }

        private sealed class PreferenceView : TextView
        {
            private readonly Preference _preference;

            public PreferenceView(Context context, Preference preference) : base(context)
            {
                _preference = preference;
                Click += (sender, e) => _preference.PerformClick();
            }

            internal override string ScreenText => Quote(_preference.Title) + (_preference.Summary == null ? "" : " " + Quote(_preference.Summary));
        }
    }

    public class Preference : Java.Lang.Object
    {
        public string Key { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }

        public event EventHandler<PreferenceClickEventArgs> PreferenceClick;

        internal void PerformClick() => PreferenceClick?.Invoke(this, new PreferenceClickEventArgs(true, this));

        public class PreferenceClickEventArgs : EventArgs
        {
            public PreferenceClickEventArgs(bool handled, Preference preference) { Handled = handled; Preference = preference; }
            public bool Handled { get; set; }
            public Preference Preference { get; }
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>Shows every item of its adapter as a row: for each position it takes the view type, creates a holder
    /// (or keeps the one of that type it already has there) and binds it. A data change rebinds on the main looper.</summary>
    public class RecyclerView : ViewGroup
    {
        private readonly List<ViewHolder> _holders = new List<ViewHolder>();
        private readonly Observer _observer;
        private Adapter _adapter;
        private bool _pending;

        public RecyclerView(Context context) : base(context) { _observer = new Observer(this); }

        public Adapter GetAdapter() => _adapter;

        /// <summary>Rows are shown one under another whatever the layout manager.</summary>
        public void SetLayoutManager(LayoutManager layout) { }
        /// <summary>
        /// Item decorations are discarded, so no dividers are drawn. A real RecyclerView draws
        /// every decoration that has been added.
        /// </summary>
        public void AddItemDecoration(ItemDecoration decor) { }

        public abstract class LayoutManager : Java.Lang.Object { }
        public abstract class ItemDecoration : Java.Lang.Object { }

        public void SetAdapter(Adapter adapter)
        {
            _adapter?.Observers.Remove(_observer);
            _adapter = adapter;
            _adapter?.Observers.Add(_observer);
            _holders.Clear();
            RemoveAllViews();
            Changed();
        }

        private void Changed()
        {
            lock (_holders)
            {
                if (_pending) return;
                _pending = true;
            }
            Looper.MainLooper.Post(Bind);
        }

        private void Bind()
        {
            lock (_holders) _pending = false;
            var count = _adapter?.ItemCount ?? 0;
            for (var i = 0; i < count; i++)
            {
                var type = _adapter.GetItemViewType(i);
                if (i >= _holders.Count || _holders[i].ItemViewType != type)
                {
                    var holder = _adapter.OnCreateViewHolder(this, type);
                    holder.ItemViewType = type;
                    if (i < _holders.Count) _holders[i] = holder; else _holders.Add(holder);
                }
                _holders[i].AdapterPosition = i;
                _adapter.OnBindViewHolder(_holders[i], i);
            }
            _holders.RemoveRange(count, _holders.Count - count);
            RemoveAllViews();
            foreach (var holder in _holders) AddView(holder.ItemView);
        }

        internal override string ScreenText => $"({_holders.Count} rows)";

        internal override IEnumerable<(string Label, View View)> ScreenChildren => _holders.Select((h, i) => ($"[{i}]", h.ItemView));

        internal override bool Command(string verb, string argument) =>
            verb == "row" && int.TryParse(argument, out var n) && n >= 0 && n < _holders.Count ? _holders[n].ItemView.PerformClick() : base.Command(verb, argument);

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<AdapterDataObserver> Observers = new List<AdapterDataObserver>();

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => -1;

            public void RegisterAdapterDataObserver(AdapterDataObserver observer) => Observers.Add(observer);
            public void NotifyDataSetChanged() => Observers.ToList().ForEach(o => o.OnChanged());
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Observers.ToList().ForEach(o => o.OnItemRangeChanged(positionStart, itemCount));
            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Observers.ToList().ForEach(o => o.OnItemRangeInserted(positionStart, itemCount));
            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Observers.ToList().ForEach(o => o.OnItemRangeRemoved(positionStart, itemCount));
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            public ViewHolder(View itemView) { ItemView = itemView; }
            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
            public int ItemViewType { get; internal set; }
        }

        public abstract class AdapterDataObserver : Java.Lang.Object
        {
            public virtual void OnChanged() { }
            public virtual void OnItemRangeChanged(int positionStart, int itemCount) { }
            public virtual void OnItemRangeInserted(int positionStart, int itemCount) { }
            public virtual void OnItemRangeRemoved(int positionStart, int itemCount) { }
        }

        private sealed class Observer : AdapterDataObserver
        {
            private readonly RecyclerView _view;
            public Observer(RecyclerView view) { _view = view; }
            public override void OnChanged() => _view.Changed();
            public override void OnItemRangeChanged(int positionStart, int itemCount) => _view.Changed();
            public override void OnItemRangeInserted(int positionStart, int itemCount) => _view.Changed();
            public override void OnItemRangeRemoved(int positionStart, int itemCount) => _view.Changed();
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;
        public LinearLayoutManager(Context context) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { }
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public DividerItemDecoration(Context context, int orientation) { }
    }
}

namespace Google.Android.Material.Snackbar
{
    /// <summary>A message at the bottom of its screen, with an optional action button; it stays until dismissed or
    /// replaced (a timed one is shown on one printed screen).</summary>
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        private readonly global::Android.App.Activity _activity;
        private readonly LinearLayout _layout;

        private Snackbar(global::Android.Views.View view, string text, int duration)
        {
            _activity = view.Context as global::Android.App.Activity ?? global::Android.Host.Device.Current.Top;
            Duration = duration;
            _layout = new LinearLayout(view.Context);
            _layout.AddView(new TextView(view.Context) { Id = ResourceTable.IdOf("@id/snackbar_text"), Text = text });
        }

        internal int Duration { get; }

        public global::Android.Views.View View => _layout;

        public static Snackbar Make(global::Android.Views.View view, string text, int duration) => new Snackbar(view, text, duration);

        public Snackbar SetAction(string text, Action<global::Android.Views.View> clickHandler)
        {
            var button = new Button(_layout.Context) { Id = ResourceTable.IdOf("@id/snackbar_action"), Text = text };
            button.Click += (sender, e) =>
            {
                clickHandler(button);
                Dismiss();
            };
            _layout.AddView(button);
            return this;
        }

        public void Show() => _activity.Snackbar = this;

        public void Dismiss()
        {
            if (_activity.Snackbar == this) _activity.Snackbar = null;
        }
    }
}

namespace Xamarin.Android.Design
{
    public delegate Java.Lang.Object OnLayoutItemNotFoundHandler(int resourceId, Type expectedViewType);

    /// <summary>Finds a layout's views by id on its activity or root view, caching each on first use.</summary>
    public abstract class LayoutBinding
    {
        private readonly global::Android.App.Activity _activity;
        private readonly global::Android.Views.View _view;
        private readonly OnLayoutItemNotFoundHandler _onItemNotFound;

        protected LayoutBinding(global::Android.App.Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
        {
            _activity = client ?? throw new ArgumentNullException(nameof(client));
            _onItemNotFound = itemNotFoundHandler;
        }

        protected LayoutBinding(global::Android.Views.View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
        {
            _view = client ?? throw new ArgumentNullException(nameof(client));
            _onItemNotFound = itemNotFoundHandler;
        }

        protected T FindView<T>(int resourceId, ref T cachedField) where T : global::Android.Views.View
        {
            if (cachedField != null) return cachedField;
            var view = (_activity != null ? _activity.FindViewById<T>(resourceId) : _view.FindViewById<T>(resourceId))
                ?? _onItemNotFound?.Invoke(resourceId, typeof(T)) as T
                ?? throw new InvalidOperationException($"View not found (Resource ID: 0x{resourceId:x})");
            return cachedField = view;
        }
    }
}
