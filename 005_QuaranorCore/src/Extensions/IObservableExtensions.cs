using System;
using System.Reactive.Linq;
using Quaranor.Core.Analytics;
using Splat;

namespace Quaranor.Core.Extensions.IObservableExtensions
{
    public static class IObservableExtension
    {
        /// <summary>An error is logged, reported to the tracker, and the sequence ends quietly.</summary>
        public static IObservable<T> LoggedAnalyticsCatch<T>(this IObservable<T> source, IEnableLogger logger)
        {
            return source.LoggedAnalyticsCatch(logger, (Exception _) => Observable.Empty<T>());
        }

        /// <summary>An error is logged, reported to the tracker, and the fallback follows.</summary>
        public static IObservable<T> LoggedAnalyticsCatch<T>(this IObservable<T> source, IEnableLogger logger, IObservable<T> fallback)
        {
            return source.LoggedAnalyticsCatch(logger, (Exception _) => fallback);
        }

        /// <summary>An error is logged, reported to the tracker, and the handler's sequence follows.</summary>
        public static IObservable<T> LoggedAnalyticsCatch<T>(this IObservable<T> source, IEnableLogger logger, Func<Exception, IObservable<T>> handler)
        {
            return source.Catch((Exception e) =>
            {
                logger.Log().Warn(e, "Caught an error");
                InjectorHelper.Get<ITracker>()?.TrackException(e);
                return handler(e);
            });
        }
    }
}
