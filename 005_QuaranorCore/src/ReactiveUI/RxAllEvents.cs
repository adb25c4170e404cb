/*
 * Exposes the PropertyChanged and PropertyChanging events of a ReactiveObject as observables of
 * their event args. Events() wraps the object in a holder whose two properties each build an
 * observable over one event. Subscribers get only the args, not the sender.
 */
using System;
using System.Reactive.Linq;
using System.ComponentModel;
namespace ReactiveUI
{
	public static class EventExtensions
	{
		public static RxReactiveObjectEvents Events(this ReactiveObject item)
		{
			return new RxReactiveObjectEvents(item);
		}
	}
	public class RxReactiveObjectEvents
	{
		/// <summary>
		/// The wrapped object; both observables attach their handlers to it, not to the holder.
		/// </summary>
		private readonly ReactiveObject _data;
		public RxReactiveObjectEvents(ReactiveObject data)
		{
			_data = data;
		}
		/// <summary>
		/// Rebuilt on every property read. The conversion lambda keeps the args and discards the
		/// sender, and the handler is added to and removed from the event by the last two lambdas.
		/// </summary>
		public IObservable<PropertyChangedEventArgs> PropertyChanged => Observable.FromEvent<PropertyChangedEventHandler, PropertyChangedEventArgs>(eventHandler =>
                                                                            {
                                                                                return (sender, e) =>
                                                                                       {
                                                                                           eventHandler(e);
                                                                                       };
                                                                            }, x => _data.PropertyChanged += x, x => _data.PropertyChanged -= x);
		/// <summary>
		/// Same pattern over PropertyChanging and its PropertyChangingEventArgs. This observable is
		/// independent of PropertyChanged: each attaches its own handler to its own event.
		/// </summary>
		public IObservable<PropertyChangingEventArgs> PropertyChanging => Observable.FromEvent<PropertyChangingEventHandler, PropertyChangingEventArgs>(eventHandler =>
                                                                              {
                                                                                  return (sender, e) =>
                                                                                         {
                                                                                             eventHandler(e);
                                                                                         };
                                                                              }, x => _data.PropertyChanging += x, x => _data.PropertyChanging -= x);
	}
}
