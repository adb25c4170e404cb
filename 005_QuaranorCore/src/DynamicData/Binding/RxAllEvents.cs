/*
 * Exposes the PropertyChanged event of an AbstractNotifyPropertyChanged as an IObservable of
 * PropertyChangedEventArgs. The Events extension wraps the object in a holder, and the holder's
 * property builds the observable on each read.
 */
using System;
using System.Reactive.Linq;
using System.ComponentModel;
namespace DynamicData.Binding
{
	public static class EventExtensions
	{
		public static RxAbstractNotifyPropertyChangedEvents Events(this AbstractNotifyPropertyChanged item)
		{
			return new RxAbstractNotifyPropertyChangedEvents(item);
		}
	}
	public class RxAbstractNotifyPropertyChangedEvents
	{
		private readonly AbstractNotifyPropertyChanged _data;
		public RxAbstractNotifyPropertyChangedEvents(AbstractNotifyPropertyChanged data)
		{
			_data = data;
		}
		/// <summary>
		/// The expression body runs on every access, so each read returns a separate observable.
		/// The handler it makes ignores the sender and passes only the args to the observer. The
		/// add and remove lambdas hook and unhook that handler on the held object.
		/// </summary>
		public IObservable<PropertyChangedEventArgs> PropertyChanged => Observable.FromEvent<PropertyChangedEventHandler, PropertyChangedEventArgs>(eventHandler =>
                                                                            {
                                                                                return (sender, e) =>
                                                                                       {
                                                                                           eventHandler(e);
                                                                                       };
                                                                            }, x => _data.PropertyChanged += x, x => _data.PropertyChanged -= x);
	}
}
