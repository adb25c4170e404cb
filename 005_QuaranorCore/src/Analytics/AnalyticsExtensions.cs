using System;
using System.Reactive.Disposables;
using Quaranor.Core.ViewModels;

namespace Quaranor.Core.Analytics.AnalyticsExtensions
{
    public static class AnalyticsExtension
    {
        /// <summary>
        /// Records a screen view of the view model and times it until the result is disposed.
        /// </summary>
        public static IDisposable TrackScreenView(this ViewModelBase viewModel)
        {
            var tracker = InjectorHelper.Get<ITracker>();
            if (tracker == null)
                return Disposable.Empty;

            var name = $"{EventConstants.ScreenView}:{viewModel.GetType().Name}";
            tracker.TrackBreadcrumb(name);
            return tracker.TrackTiming(name);
        }
    }
}
