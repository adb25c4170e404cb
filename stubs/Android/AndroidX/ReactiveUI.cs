// Stand-in for ReactiveUI.AndroidX (and ReactiveUI's Android view helpers): the reactive activity and fragment bases
// raise property changes and are ICanActivate, so WhenActivated starts on resume and ends on pause.
using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Subjects;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.Preference;

namespace ReactiveUI.AndroidX
{
    /// <summary>
    /// Each reactive base pushes Activated after the base OnResume and Deactivated after the base
    /// OnPause, as ReactiveUI does. These stubs carry only the two property-change events and the
    /// activation streams, not the library's Changing, Changed or ThrownExceptions streams or its
    /// ViewModel-typed variants.
    /// </summary>
    public class ReactiveAppCompatActivity : AppCompatActivity, IReactiveObject, ICanActivate
    {
        private readonly Subject<Unit> _activated = new Subject<Unit>();
        private readonly Subject<Unit> _deactivated = new Subject<Unit>();

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public IObservable<Unit> Activated => _activated;
        public IObservable<Unit> Deactivated => _deactivated;

        void IReactiveObject.RaisePropertyChanging(PropertyChangingEventArgs args) => PropertyChanging?.Invoke(this, args);
        void IReactiveObject.RaisePropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);

        protected override void OnResume()
        {
            base.OnResume();
            _activated.OnNext(Unit.Default);
        }

        protected override void OnPause()
        {
            base.OnPause();
            _deactivated.OnNext(Unit.Default);
        }
    }

    public class ReactiveFragment : Fragment, IReactiveObject, ICanActivate
    {
        private readonly Subject<Unit> _activated = new Subject<Unit>();
        private readonly Subject<Unit> _deactivated = new Subject<Unit>();

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public IObservable<Unit> Activated => _activated;
        public IObservable<Unit> Deactivated => _deactivated;

        void IReactiveObject.RaisePropertyChanging(PropertyChangingEventArgs args) => PropertyChanging?.Invoke(this, args);
        void IReactiveObject.RaisePropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);

        public override void OnResume()
        {
            base.OnResume();
            _activated.OnNext(Unit.Default);
        }

        public override void OnPause()
        {
            base.OnPause();
            _deactivated.OnNext(Unit.Default);
        }
    }

    public class ReactiveDialogFragment : DialogFragment, IReactiveObject, ICanActivate
    {
        private readonly Subject<Unit> _activated = new Subject<Unit>();
        private readonly Subject<Unit> _deactivated = new Subject<Unit>();

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public IObservable<Unit> Activated => _activated;
        public IObservable<Unit> Deactivated => _deactivated;

        void IReactiveObject.RaisePropertyChanging(PropertyChangingEventArgs args) => PropertyChanging?.Invoke(this, args);
        void IReactiveObject.RaisePropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);

        public override void OnResume()
        {
            base.OnResume();
            _activated.OnNext(Unit.Default);
        }

        public override void OnPause()
        {
            base.OnPause();
            _deactivated.OnNext(Unit.Default);
        }
    }

    public abstract class ReactivePreferenceFragment : PreferenceFragmentCompat, IReactiveObject, ICanActivate
    {
        private readonly Subject<Unit> _activated = new Subject<Unit>();
        private readonly Subject<Unit> _deactivated = new Subject<Unit>();

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public IObservable<Unit> Activated => _activated;
        public IObservable<Unit> Deactivated => _deactivated;

        void IReactiveObject.RaisePropertyChanging(PropertyChangingEventArgs args) => PropertyChanging?.Invoke(this, args);
        void IReactiveObject.RaisePropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);

        public override void OnResume()
        {
            base.OnResume();
            _activated.OnNext(Unit.Default);
        }

        public override void OnPause()
        {
            base.OnPause();
            _deactivated.OnNext(Unit.Default);
        }
    }
}

namespace ReactiveUI.AndroidX
{
    /// <summary>A row of a RecyclerView that is the view for its view model; setting ViewModel raises a change.</summary>
    public class ReactiveRecyclerViewViewHolder<TViewModel> : global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, ILayoutViewHost, IViewFor<TViewModel>, IReactiveObject
        where TViewModel : class
    {
        private TViewModel _viewModel;

        /// <summary>
        /// No item click handling is wired, so this holder offers no Selected stream, unlike
        /// ReactiveUI's holder, which reports clicks on its item view.
        /// </summary>
        protected ReactiveRecyclerViewViewHolder(View view) : base(view) { }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public View View => ItemView;

        public TViewModel ViewModel
        {
            get => _viewModel;
            set => this.RaiseAndSetIfChanged(ref _viewModel, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }

        void IReactiveObject.RaisePropertyChanging(PropertyChangingEventArgs args) => PropertyChanging?.Invoke(this, args);
        void IReactiveObject.RaisePropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);
    }
}

namespace ReactiveUI
{
    /// <summary>A view that hosts a layout for a view model (set as the layout's view host).</summary>
    public interface ILayoutViewHost
    {
        View View { get; }
    }

    public static class ViewMixins
    {
        public static ILayoutViewHost GetViewHost(this View item) => item.ViewHost;
    }
}
