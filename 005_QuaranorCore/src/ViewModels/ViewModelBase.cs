using System;
using System.ComponentModel;
using ReactiveUI;
using System.Reactive.Disposables;
using Quaranor.Core.Analytics.AnalyticsExtensions;

namespace Quaranor.Core.ViewModels
{
    public class ViewModelBase : ReactiveObject, IActivatableViewModel, INotifyPropertyChanging
    {
        /// <summary>
        /// Read at each activation, not at construction; subclasses override it to opt out.
        /// </summary>
        protected virtual bool ShouldTrackScreenView { get; } = true;

        public ViewModelBase(ViewModelActivator activator = null)
        {
            Activator = activator ?? new ViewModelActivator();

            this.WhenActivated(d =>
            {
                // Disposed with d, so tracking ends on deactivation and starts again on the next
                // activation.
                if (ShouldTrackScreenView)
                {
                    // When this view model is activated, TrackScreenView
                    // This way we don't have to manually call TrackScreenView in every view model
                    this.TrackScreenView().DisposeWith(d);
                }
            });
        }

        public ViewModelActivator Activator { get; }
    }
}
