// Stand-in for the phone: the console device host. It starts an app the way Android does (its [Application], then
// its MainLauncher activity), drives the activity lifecycle in Android's order, runs the main looper that Handler and
// RxApp.MainThreadScheduler post to, reads commands and prints the screen as text after each one.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using Snackbar = Google.Android.Material.Snackbar.Snackbar;

namespace Android.OS
{
    /// <summary>The main thread's message queue. Work posted from any thread runs, in order of due time, on the thread
    /// that pumps it (the device host's); an exception that escapes it goes to the runtime's unhandled-exception hook.</summary>
    public sealed class Looper : IScheduler
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static readonly TimeSpan Horizon = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan Poll = TimeSpan.FromMilliseconds(10);
        private readonly object _gate = new object();
        private readonly List<Work> _queue = new List<Work>();
        private long _sequence;

        /// <summary>Network requests the app has in flight: their answers are still to come, so the looper is not idle.</summary>
        private static int _requests;

        static Looper()
        {
            System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(System.Reactive.Observer.Create<System.Diagnostics.DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(System.Reactive.Observer.Create<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref _requests);
                        else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref _requests);
                    }));
            }));
        }

        internal Looper() { }

        public static Looper MainLooper => Android.Host.Device.Current.Looper;

        internal IDisposable Post(Action action, TimeSpan delay = default)
        {
            var work = new Work(action, Clock.Elapsed + delay, Interlocked.Increment(ref _sequence));
            lock (_gate)
            {
                _queue.Add(work);
                Monitor.PulseAll(_gate);
            }
            return work;
        }

        /// <summary>Runs posted work until none is due, none falls due within a second, no network request is in
        /// flight and nothing new has been posted, nor any background work left waiting for a pool thread, for the
        /// settle time (so quick answers from background work are in, however busy the machine).</summary>
        internal void RunUntilIdle(TimeSpan settle)
        {
            var quietSince = Clock.Elapsed;
            var deadline = quietSince + TimeSpan.FromSeconds(20);
            while (true)
            {
                Work next;
                lock (_gate)
                {
                    var now = Clock.Elapsed;
                    if (ThreadPool.PendingWorkItemCount > 0) quietSince = now;
                    _queue.RemoveAll(w => w.Cancelled);
                    next = _queue.Where(w => w.Due <= now).OrderBy(w => w.Due).ThenBy(w => w.Sequence).FirstOrDefault();
                    if (next == null)
                    {
                        var soonest = _queue.Count == 0 ? TimeSpan.MaxValue : _queue.Min(w => w.Due);
                        if (soonest - now > Horizon && now - quietSince >= settle && Volatile.Read(ref _requests) <= 0 || now > deadline) return;
                        var quietFor = settle - (now - quietSince);
                        Monitor.Wait(_gate, soonest - now <= Horizon ? soonest - now : quietFor > Poll ? quietFor : Poll);
                        continue;
                    }
                    _queue.Remove(next);
                }
                try { next.Action(); }
                catch (Exception e) when (AndroidEnvironment.RaiseUnhandled(e)) { }
                quietSince = Clock.Elapsed;
            }
        }

        public DateTimeOffset Now => DateTimeOffset.Now;

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) => Schedule(state, TimeSpan.Zero, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) => Schedule(state, dueTime - Now, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var inner = new SingleAssignmentDisposable();
            var work = Post(() => { if (!inner.IsDisposed) inner.Disposable = action(this, state); }, dueTime < TimeSpan.Zero ? TimeSpan.Zero : dueTime);
            return new CompositeDisposable(work, inner);
        }

        private sealed class Work : IDisposable
        {
            public Work(Action action, TimeSpan due, long sequence) { Action = action; Due = due; Sequence = sequence; }
            public Action Action { get; }
            public TimeSpan Due { get; }
            public long Sequence { get; }
            public bool Cancelled { get; private set; }
            public void Dispose() => Cancelled = true;
        }
    }
}

namespace Android.Host
{
    /// <summary>
    /// The console phone. <see cref="Run"/> plays a whole session; tests and hosts can also <see cref="Launch"/> an app,
    /// open screens with Context.StartActivity and <see cref="Execute"/> commands. Commands: tap ID, type ID TEXT,
    /// select ID N, nav ID, menu ID, row ID N, refresh ID, back, up, show, quit; "ID[N]/CHILD" names a view in row N.
    /// </summary>
    public sealed class Device : IDisposable
    {
        private static readonly HashSet<Assembly> Registered = new HashSet<Assembly>();
        private static Device _current;
        private readonly List<Activity> _stack = new List<Activity>();
        private readonly List<string> _opened = new List<string>();
        private readonly IScheduler _previousScheduler;
        private readonly Action<string> _browser;
        private Application _application;
        private bool _quit;
        private bool _disposed;

        /// <summary>A new device in place of the current one; the main thread scheduler posts to its looper.</summary>
        public Device() : this(true) { }

        private Device(bool owner)
        {
            _current?.Dispose();
            Looper = new Android.OS.Looper();
            if (owner)
            {
                _previousScheduler = RxApp.MainThreadScheduler;
                RxApp.MainThreadScheduler = Looper;
                Xamarin.Essentials.Browser.Opened += _browser = url => Opened(new Intent(Intent.ActionView).SetData(Android.Net.Uri.Parse(url)));
            }
            _current = this;
        }

        /// <summary>The device the code runs on: the last one made (work posted after it was disposed is dropped).
        /// Code that runs with none made gets a bare one whose looper nobody runs.</summary>
        public static Device Current => _current ?? new Device(false);

        public Android.OS.Looper Looper { get; }

        public Application Application => _application ?? Application.Context as Application;

        /// <summary>The screen in front.</summary>
        public Activity Top => _stack.LastOrDefault();

        /// <summary>How long the main looper must be quiet before the device counts it idle.</summary>
        public TimeSpan SettleTime { get; set; } = TimeSpan.FromMilliseconds(300);

        /// <summary>Starts the app in the given assembly, reads commands from input until "quit" or its end, and
        /// writes the screen after the start and after each command.</summary>
        public static void Run(Assembly app, TextReader input, TextWriter output)
        {
            using (var device = new Device())
            {
                try
                {
                    device.Launch(app);
                    output.Write(device.Screen());
                    string line;
                    while (!device._quit && (line = input.ReadLine()) != null)
                    {
                        if (line.Trim().Length == 0) continue;
                        output.WriteLine("> " + line.Trim());
                        output.Write(device.Execute(line));
                    }
                    device.Quit();
                }
                catch (Exception e)
                {
                    Android.Util.Log.Error("AndroidRuntime", "FATAL EXCEPTION: " + e);
                    output.WriteLine($"crash {e.GetType().Name}: {e.Message}");
                }
            }
        }

        /// <summary>As the phone starts an app: takes its version from its manifest, registers each assembly's Java type
        /// map, creates the [Application] class and calls OnCreate, then opens the MainLauncher activity.</summary>
        public void Launch(Assembly app)
        {
            using (var manifest = app.GetManifestResourceStream("Properties/AndroidManifest.xml"))
                if (manifest != null)
                {
                    var root = System.Xml.Linq.XDocument.Load(manifest).Root;
                    System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
                    Xamarin.Essentials.AppInfo.VersionString = (string)root.Attribute(android + "versionName") ?? Xamarin.Essentials.AppInfo.VersionString;
                    Xamarin.Essentials.AppInfo.BuildString = (string)root.Attribute(android + "versionCode") ?? Xamarin.Essentials.AppInfo.BuildString;
                }
            RegisterTypes(app);
            var types = app.GetTypes();
            var applicationType = types.FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            var ctor = applicationType?.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            _application = applicationType == null ? new Application()
                : (Application)(ctor != null ? ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }) : Activator.CreateInstance(applicationType, true));
            Application.Context = _application;
            _application.OnCreate();
            var main = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (main != null) StartActivity(new Intent(_application, main) { Action = Intent.ActionMain }.AddFlags(ActivityFlags.NewTask));
            Idle();
        }

        private static void RegisterTypes(Assembly app)
        {
            var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Append(app));
            while (pending.Count > 0)
            {
                var assembly = pending.Dequeue();
                lock (Registered)
                    if (assembly.IsDynamic || !Registered.Add(assembly)) continue;
                assembly.GetType("Java.Interop.__TypeRegistrations")?.GetMethod("RegisterPackages", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(null, null);
                foreach (var reference in assembly.GetReferencedAssemblies().Where(r => !r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft")))
                    try { pending.Enqueue(Assembly.Load(reference)); } catch (IOException) { }
            }
        }

        /// <summary>Runs the main looper until it is idle.</summary>
        public void Idle() => Looper.RunUntilIdle(SettleTime);

        /// <summary>Runs one command and returns the screen after it (with an "error" line first if it could not be done).</summary>
        public string Execute(string command)
        {
            Idle();
            var error = Perform(command.Trim());
            return (error == null ? "" : "error: " + error + "\n") + Screen();
        }

        private string Perform(string command)
        {
            var parts = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var top = Top;
            switch (parts.FirstOrDefault())
            {
                case null: case "show": return null;
                case "quit": Quit(); return null;
                case "back":
                    var dialog = top?.Dialogs.LastOrDefault();
                    if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); }
                    else top?.OnBackPressed();
                    return null;
                case "up":
                    if (top != null && !top.PerformOptionsItemSelected(new MenuItem { ItemId = Android.Resource.Id.Home })
                        && top.GetType().GetCustomAttribute<ActivityAttribute>()?.ParentActivity is Type parent)
                        top.NavigateUpTo(new Intent(top, parent));
                    return null;
            }
            if (parts.Length < 2) return $"usage: {parts[0]} ID";
            if (parts[0] == "menu")
            {
                var item = top?.OptionsMenu?.Items.FirstOrDefault(i => i.IsVisible && NameOf(i.ItemId) == parts[1]);
                if (item == null) return $"no menu item {parts[1]}";
                top.PerformOptionsItemSelected(item);
                return null;
            }
            if (parts[0] == "nav")
                return Roots().SelectMany(Visible).Any(v => v.Command("nav", parts[1])) ? null : $"no navigation item {parts[1]}";
            var view = FindView(parts[1]);
            if (view == null) return $"no view {parts[1]}";
            if (top != null) top.Focus = view;
            return view.Command(parts[0], parts.Length > 2 ? parts[2] : null) ? null : $"cannot {parts[0]} {parts[1]}";
        }

        /// <summary>What the user sees: the dialog in front if one shows, else the snackbar and the screen.</summary>
        private IEnumerable<View> Roots()
        {
            var top = Top;
            if (top == null) yield break;
            var dialog = top.Dialogs.LastOrDefault();
            if (dialog != null) { yield return dialog.Content; yield break; }
            if (top.Snackbar != null) yield return top.Snackbar.View;
            yield return top.Window.DecorView;
        }

        private static IEnumerable<View> Visible(View view) => view == null || view.Visibility != ViewStates.Visible ? Enumerable.Empty<View>()
            : new[] { view }.Concat(view.ScreenChildren.SelectMany(c => Visible(c.View)));

        /// <summary>Finds "name", "list[2]" (row 2 of list) or "list[2]/name" among the visible views.</summary>
        private View FindView(string path)
        {
            IEnumerable<View> scope = Roots().ToList();
            View found = null;
            foreach (var segment in path.Split('/'))
            {
                var m = Regex.Match(segment, @"^(.+?)(?:\[(\d+)\])?$");
                found = scope.SelectMany(Visible).FirstOrDefault(v => NameOf(v.Id) == m.Groups[1].Value);
                if (found != null && m.Groups[2].Success)
                    found = found.ScreenChildren.Where(c => c.Label != null).Select(c => c.View).ElementAtOrDefault(int.Parse(m.Groups[2].Value));
                if (found == null) return null;
                scope = new[] { found };
            }
            return found;
        }

        private static string NameOf(int id)
        {
            var name = id == 0 ? null : ResourceTable.NameOf("id", id);
            return name != null && name.StartsWith("android:") ? name.Substring(8) : name;
        }

        /// <summary>The text a view shows, or the first text inside it.</summary>
        internal static string TextOf(View view) => view is TextView t ? t.Text : view?.ScreenChildren.Select(c => TextOf(c.View)).FirstOrDefault(s => s != null);

        /// <summary>Prints the screen once the main looper is idle: the activity and each visible view (id, type, text),
        /// list rows, the options menu, a snackbar, dialogs, and the intents handed to other apps since the last print.</summary>
        public string Screen()
        {
            Idle();
            var s = new StringBuilder();
            var top = Top;
            if (top == null) s.AppendLine("(no activity)");
            else
            {
                s.AppendLine("activity " + top.GetType().Name + (top.ThemeId == 0 ? "" : " theme " + ResourceTable.NameOf("style", top.ThemeId)));
                Render(top.Window.DecorView, s, 1);
                foreach (var item in top.OptionsMenu?.Items.Where(i => i.IsVisible) ?? Enumerable.Empty<MenuItem>())
                    s.AppendLine($"  menu {NameOf(item.ItemId)} {TextView.Quote(item.Title)}");
                if (top.Snackbar is Snackbar snackbar)
                {
                    s.AppendLine("  snackbar");
                    Render(snackbar.View, s, 2);
                    if (snackbar.Duration != Snackbar.LengthIndefinite) snackbar.Dismiss();
                }
                foreach (var dialog in top.Dialogs)
                {
                    s.AppendLine("  dialog " + dialog.GetType().Name);
                    Render(dialog.Content, s, 2);
                }
            }
            lock (_opened)
            {
                _opened.ForEach(o => s.AppendLine("intent " + o));
                _opened.Clear();
            }
            return s.ToString();
        }

        private static void Render(View view, StringBuilder s, int depth)
        {
            if (view == null || view.Visibility != ViewStates.Visible) return;
            var name = NameOf(view.Id);
            var text = view.ScreenText;
            if (name != null || text != null)
            {
                s.Append(' ', depth++ * 2).Append(name == null ? "" : name + " ").Append(view.GetType().Name).Append(text == null ? "" : " " + text).Append(view.Selected ? " (selected)" : "").AppendLine(view.Enabled ? "" : " (disabled)");
            }
            foreach (var (label, child) in view.ScreenChildren)
            {
                if (label != null) s.Append(' ', depth * 2).AppendLine(label);
                Render(child, s, label != null ? depth + 1 : depth);
            }
        }

        private void Opened(Intent intent)
        {
            lock (_opened) _opened.Add(intent.ToString());
        }

        internal void StartActivity(Intent intent)
        {
            if (intent.Component == null) Opened(intent);
            else Looper.Post(() => Open(intent));
        }

        internal void Finish(Activity activity) => Looper.Post(() =>
        {
            if (!_stack.Contains(activity)) return;
            var wasTop = activity == Top;
            if (activity.Lifecycle == Activity.Stage.Resumed) activity.PerformPause();
            _stack.Remove(activity);
            if (wasTop && Top != null)
            {
                if (Top.Lifecycle != Activity.Stage.Started) Top.PerformStart();
                Top.PerformResume();
            }
            Destroy(activity);
        });

        /// <summary>Opens an activity as Android does: the one in front pauses, the new one is created, started and
        /// resumed, then the old one stops (or is closed: NoHistory, ClearTop, ClearTask with NewTask).</summary>
        private void Open(Intent intent)
        {
            var previous = Top;
            var existing = _stack.FindLastIndex(a => a.GetType() == intent.Component);
            var cleared = intent.Flags.HasFlag(ActivityFlags.ClearTask | ActivityFlags.NewTask) ? _stack.ToList()
                : intent.Flags.HasFlag(ActivityFlags.ClearTop) && existing >= 0 ? _stack.Skip(existing).ToList() : new List<Activity>();
            if (previous?.Lifecycle == Activity.Stage.Resumed) previous.PerformPause();
            var activity = (Activity)Activator.CreateInstance(intent.Component, true);
            activity.Intent = intent;
            _stack.Add(activity);
            activity.PerformCreate(null);
            if (!activity.IsFinishing) activity.PerformStart();
            if (!activity.IsFinishing) activity.PerformResume();
            if (previous != null && previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) cleared.Add(previous);
            cleared.ForEach(Destroy);
            if (previous != null && _stack.Contains(previous) && previous.Lifecycle == Activity.Stage.Started) previous.PerformStop();
        }

        private void Destroy(Activity activity)
        {
            if (activity.Lifecycle == Activity.Stage.Resumed) activity.PerformPause();
            if (activity.Lifecycle == Activity.Stage.Started) activity.PerformStop();
            if (activity.Lifecycle != Activity.Stage.Destroyed) activity.PerformDestroy();
            _stack.Remove(activity);
        }

        /// <summary>Closes every screen and ends the app.</summary>
        public void Quit()
        {
            if (_quit) return;
            _quit = true;
            Idle();
            foreach (var activity in Enumerable.Reverse(_stack.ToList())) Destroy(activity);
            _application?.OnTerminate();
        }

        public void Dispose()
        {
            if (_disposed || _browser == null) return;
            _disposed = true;
            Xamarin.Essentials.Browser.Opened -= _browser;
            RxApp.MainThreadScheduler = _previousScheduler;
        }
    }
}
