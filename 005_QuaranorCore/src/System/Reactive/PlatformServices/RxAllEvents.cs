/*
 * Turns events from three platform-service sources into observables of their event args. There is
 * one Events extension per source type, each wrapping the source in a holder class. Each holder
 * keeps the source and exposes one property per event. A property builds its observable on every
 * read, hooks and unhooks a handler through add and remove lambdas, and passes only the args,
 * never the sender. The clock-changed holders differ only in the type they hold.
 */
using System;
using System.Reactive.Linq;
namespace System.Reactive.PlatformServices
{
	public static class EventExtensions
	{
		/// <summary>
		/// Wraps a lifecycle-notification source so its Resuming and Suspending events can be
		/// observed.
		/// </summary>
		public static RxIHostLifecycleNotificationsEvents Events(this IHostLifecycleNotifications item)
		{
			return new RxIHostLifecycleNotificationsEvents(item);
		}
		public static RxINotifySystemClockChangedEvents Events(this INotifySystemClockChanged item)
		{
			return new RxINotifySystemClockChangedEvents(item);
		}
		/// <summary>
		/// For a variable typed as PeriodicTimerSystemClockMonitor this overload wins over the
		/// interface one, since an identity conversion beats a conversion to an interface. It
		/// yields the monitor-specific holder.
		/// </summary>
		public static RxPeriodicTimerSystemClockMonitorEvents Events(this PeriodicTimerSystemClockMonitor item)
		{
			return new RxPeriodicTimerSystemClockMonitorEvents(item);
		}
	}
	public class RxIHostLifecycleNotificationsEvents
	{
		/// <summary>
		/// The source whose events the observables attach to; set once in the constructor.
		/// </summary>
		private readonly IHostLifecycleNotifications _data;
		public RxIHostLifecycleNotificationsEvents(IHostLifecycleNotifications data)
		{
			_data = data;
		}
		/// <summary>
		/// The property body runs on each read, so every access produces a new observable. Its
		/// handler forwards the HostResumingEventArgs to the observer and drops the sender. The add
		/// and remove lambdas attach and detach the handler on the held source.
		/// </summary>
		public IObservable<HostResumingEventArgs> Resuming => Observable.FromEvent<EventHandler<HostResumingEventArgs>, HostResumingEventArgs>(eventHandler =>
                                                              {
                                                                  return (sender, e) =>
                                                                         {
                                                                             eventHandler(e);
                                                                         };
                                                              }, x => _data.Resuming += x, x => _data.Resuming -= x);
		/// <summary>
		/// Same construction as Resuming, over the Suspending event and HostSuspendingEventArgs,
		/// with its own separate handler.
		/// </summary>
		public IObservable<HostSuspendingEventArgs> Suspending => Observable.FromEvent<EventHandler<HostSuspendingEventArgs>, HostSuspendingEventArgs>(eventHandler =>
                                                                  {
                                                                      return (sender, e) =>
                                                                             {
                                                                                 eventHandler(e);
                                                                             };
                                                                  }, x => _data.Suspending += x, x => _data.Suspending -= x);
	}
	/// <summary>
	/// Holder for any INotifySystemClockChanged source, giving an observable over its single
	/// clock-change event.
	/// </summary>
	public class RxINotifySystemClockChangedEvents
	{
		private readonly INotifySystemClockChanged _data;
		public RxINotifySystemClockChangedEvents(INotifySystemClockChanged data)
		{
			_data = data;
		}
		/// <summary>
		/// Rebuilt on each read; forwards SystemClockChangedEventArgs and ignores the sender,
		/// attaching through the held interface reference.
		/// </summary>
		public IObservable<SystemClockChangedEventArgs> SystemClockChanged => Observable.FromEvent<EventHandler<SystemClockChangedEventArgs>, SystemClockChangedEventArgs>(eventHandler =>
                                                                              {
                                                                                  return (sender, e) =>
                                                                                         {
                                                                                             eventHandler(e);
                                                                                         };
                                                                              }, x => _data.SystemClockChanged += x, x => _data.SystemClockChanged -= x);
	}
	/// <summary>
	/// Holder typed to the concrete monitor class. The event is reached through the class type, not
	/// the interface.
	/// </summary>
	public class RxPeriodicTimerSystemClockMonitorEvents
	{
		private readonly PeriodicTimerSystemClockMonitor _data;
		public RxPeriodicTimerSystemClockMonitorEvents(PeriodicTimerSystemClockMonitor data)
		{
			_data = data;
		}
		/// <summary>
		/// Same conversion as the interface-based holder: each read yields a new observable, only
		/// the args reach the observer, and the add and remove lambdas hook the monitor's event.
		/// </summary>
		public IObservable<SystemClockChangedEventArgs> SystemClockChanged => Observable.FromEvent<EventHandler<SystemClockChangedEventArgs>, SystemClockChangedEventArgs>(eventHandler =>
                                                                              {
                                                                                  return (sender, e) =>
                                                                                         {
                                                                                             eventHandler(e);
                                                                                         };
                                                                              }, x => _data.SystemClockChanged += x, x => _data.SystemClockChanged -= x);
	}
}
