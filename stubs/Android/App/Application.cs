// Stand-in for Android.App: the app's process (Application), its screens (Activity, driven through Android's
// lifecycle by the device host), dialogs shown on the screen, and the manifest attributes the host reads.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// The device host drives each Activity through Perform calls, which set Lifecycle, call the On
    /// hooks (whose base versions relay to the Application's registered callbacks) and pass the
    /// state on to fragments. Dialogs are entries in their owning activity's Dialogs list rather
    /// than windows, so showing one only adds it there.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Theme { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public string Label { get; set; }
        public Type ParentActivity { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Value { get; set; }
    }

    public class Application : Context
    {
        private static Context _context;
        private readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() { }
        protected Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        public static Context Context
        {
            // When no context has been set, a new bare Application is created and kept, unlike
            // Android, where the context is the running app's own.
            get => _context ?? (_context = new Application());
            set => _context = value;
        }

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Remove(callback);

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call) => _callbacks.ToList().ForEach(call);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }

    public class Activity : Context
    {
        internal enum Stage { New, Created, Started, Resumed, Stopped, Destroyed }

        internal Stage Lifecycle;
        internal readonly List<Dialog> Dialogs = new List<Dialog>();
        internal Google.Android.Material.Snackbar.Snackbar Snackbar;
        internal Menu OptionsMenu;
        internal View Focus;

        public Activity() { Window = new Window(this); }

        public Intent Intent { get; set; }
        public Window Window { get; }
        public bool IsFinishing { get; private set; }
        public Application Application => Android.Host.Device.Current.Application;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public MenuInflater MenuInflater { get; } = new MenuInflater();
        public View CurrentFocus => Focus;

        protected virtual void OnCreate(Bundle savedInstanceState) => Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnRestart() { }
        protected virtual void OnStart() => Application?.Dispatch(c => c.OnActivityStarted(this));
        protected virtual void OnResume() => Application?.Dispatch(c => c.OnActivityResumed(this));
        protected virtual void OnPause() => Application?.Dispatch(c => c.OnActivityPaused(this));
        protected virtual void OnStop() => Application?.Dispatch(c => c.OnActivityStopped(this));
        protected virtual void OnDestroy() => Application?.Dispatch(c => c.OnActivityDestroyed(this));

        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void SetContentView(int layoutResID) => LayoutInflater.Inflate(layoutResID, Content(), true);

        public virtual void SetContentView(View view) => Content().AddView(view);

        private ViewGroup Content()
        {
            var content = FindViewById<ViewGroup>(Android.Resource.Id.Content);
            content.RemoveAllViews();
            return content;
        }

        public View FindViewById(int id) => Window.DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        /// <summary>Closes the screen once the current work on the main looper is done.</summary>
        public void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Android.Host.Device.Current.Finish(this);
        }

        /// <summary>
        /// Always posts to the main looper, even when called on the UI thread, unlike Android,
        /// which runs the action at once in that case.
        /// </summary>
        public void RunOnUiThread(Action action) => Looper.MainLooper.Post(action);

        public void InvalidateOptionsMenu() => Looper.MainLooper.Post(() => { if (Lifecycle == Stage.Resumed) BuildOptionsMenu(); });

        /// <summary>Goes back to the given parent screen, closing those above it, or opens it in place of this one.</summary>
        public bool NavigateUpTo(Intent upIntent)
        {
            Android.Host.Device.Current.StartActivity(upIntent.AddFlags(ActivityFlags.ClearTop));
            Finish();
            return true;
        }

        /// <summary>The theme the activity switched to, shown on its screen.</summary>
        internal int ThemeId;

        /// <summary>
        /// Only records the id; no styles are reapplied, unlike Android, where setTheme changes the
        /// attributes the activity resolves.
        /// </summary>
        public void SetTheme(int resid) => ThemeId = resid;

        /// <summary>The console draws no animations.</summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        // Called by the device host, in Android's order; fragments follow the activity's state.
        internal void PerformCreate(Bundle state) { Lifecycle = Stage.Created; OnCreate(state); DispatchFragments(); }
        internal void PerformStart() { if (Lifecycle == Stage.Stopped) OnRestart(); Lifecycle = Stage.Started; OnStart(); DispatchFragments(); }
        internal void PerformResume() { Lifecycle = Stage.Resumed; OnResume(); DispatchFragments(); BuildOptionsMenu(); }
        internal void PerformPause() { Lifecycle = Stage.Started; DispatchFragments(); OnPause(); }
        internal void PerformStop() { Lifecycle = Stage.Stopped; DispatchFragments(); OnStop(); }

        internal void PerformDestroy()
        {
            Lifecycle = Stage.Destroyed;
            DispatchFragments();
            // Showing dialogs are dismissed here and raise Dismissed, unlike Android, where a
            // dialog still showing at destroy is reported as a leaked window and no dismiss
            // listener runs.
            foreach (var dialog in Dialogs.ToList()) dialog.Dismiss();
            OnDestroy();
        }

        internal virtual void DispatchFragments() { }

        /// <summary>Builds the options menu: the activity's own items, then its fragments', then each prepares it.</summary>
        internal void BuildOptionsMenu()
        {
            var menu = new Menu();
            var show = OnCreateOptionsMenu(menu);
            DispatchOptionsMenu(menu, true);
            OnPrepareOptionsMenu(menu);
            DispatchOptionsMenu(menu, false);
            OptionsMenu = show ? menu : null;
        }

        internal virtual void DispatchOptionsMenu(IMenu menu, bool create) { }

        /// <summary>A menu item goes to the activity first, then to its fragments.</summary>
        internal bool PerformOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item) || DispatchOptionsItemSelected(item);

        internal virtual bool DispatchOptionsItemSelected(IMenuItem item) => false;
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal View Content;
        internal bool Cancelable = true;
        internal event Action Cancelled;
        internal event Action Dismissed;

        public Dialog(Context context) { Context = context; }

        public Context Context { get; }
        public bool IsShowing { get; private set; }

        /// <summary>
        /// A dialog built on a non-activity context attaches to the top activity, unlike Android,
        /// which fails to show such a dialog for lack of a window token.
        /// </summary>
        private Activity Owner => Context as Activity ?? Android.Host.Device.Current.Top;

        public void SetContentView(View view) => Content = view;
        public void SetCancelable(bool flag) => Cancelable = flag;

        public void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            Owner.Dialogs.Add(this);
        }

        public void Hide()
        {
            IsShowing = false;
            Owner.Dialogs.Remove(this);
        }

        public void Dismiss()
        {
            if (!IsShowing) return;
            Hide();
            Dismissed?.Invoke();
        }

        public void Cancel()
        {
            Cancelled?.Invoke();
            Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        private AlertDialog(Context context) : base(context) { }

        /// <summary>Lays the dialog out as title, message, custom view and buttons (button1 positive, button2 negative,
        /// button3 neutral); a button runs its handler and then closes the dialog.</summary>
        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;
            private readonly List<(int Which, int Id, string Text, EventHandler<DialogClickEventArgs> Handler)> _buttons = new List<(int, int, string, EventHandler<DialogClickEventArgs>)>();
            private string _title, _message;
            private View _view;
            private bool _cancelable = true;

            public Builder(Context context) { _context = context; }

            public Builder SetTitle(string title) { _title = title; return this; }
            public Builder SetMessage(string message) { _message = message; return this; }
            public Builder SetView(View view) { _view = view; return this; }
            public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-1, Android.Resource.Id.Button1, text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-2, Android.Resource.Id.Button2, text, handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-3, Android.Resource.Id.Button3, text, handler);

            private Builder Button(int which, int id, string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons.RemoveAll(b => b.Which == which);
                _buttons.Add((which, id, text, handler));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context);
                var layout = new LinearLayout(_context);
                if (_title != null) layout.AddView(new TextView(_context) { Id = Android.Resource.Id.Title, Text = _title });
                if (_message != null) layout.AddView(new TextView(_context) { Id = Android.Resource.Id.Message, Text = _message });
                if (_view != null) layout.AddView(_view);
                foreach (var b in _buttons.OrderBy(b => b.Id))
                {
                    var button = new Button(_context) { Id = b.Id, Text = b.Text };
                    button.Click += (sender, e) =>
                    {
                        b.Handler?.Invoke(dialog, new DialogClickEventArgs(b.Which));
                        dialog.Dismiss();
                    };
                    layout.AddView(button);
                }
                dialog.SetContentView(layout);
                dialog.SetCancelable(_cancelable);
                return dialog;
            }
        }
    }
}
