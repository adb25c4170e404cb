/*
 * Turns a SQLiteConnection's TableChanged event into an observable. Events() wraps the connection
 * in a holder, and the holder's property builds the observable from that connection.
 */
using System;
using System.Reactive.Linq;
namespace Akavache.Sqlite3.Internal
{
	public static class EventExtensions
	{
		public static RxSQLiteConnectionEvents Events(this SQLiteConnection item)
		{
			return new RxSQLiteConnectionEvents(item);
		}
	}
	public class RxSQLiteConnectionEvents
	{
		private readonly SQLiteConnection _data;
		public RxSQLiteConnectionEvents(SQLiteConnection data)
		{
			_data = data;
		}
		/// <summary>
		/// Each read builds a new observable. The conversion lambda drops the sender and forwards
		/// only the args. The last two lambdas add and remove that handler on the held connection.
		/// </summary>
		public IObservable<NotifyTableChangedEventArgs> TableChanged => Observable.FromEvent<EventHandler<NotifyTableChangedEventArgs>, NotifyTableChangedEventArgs>(eventHandler =>
                                                                        {
                                                                            return (sender, e) =>
                                                                                   {
                                                                                       eventHandler(e);
                                                                                   };
                                                                        }, x => _data.TableChanged += x, x => _data.TableChanged -= x);
	}
}
