/*
 * Extension methods hand out wrapper objects that expose AdapterView item selection and TextView
 * editor actions as observables, next to the Click stream inherited from the view wrappers. Each
 * property read builds a new cold observable: the widget's event handler is added only when
 * someone subscribes and is removed when that subscription is disposed, so nothing stays attached
 * to the widget after disposal.
 */
using System;
using System.Reactive.Linq;
using Android.Widget;
using Java.Lang;

namespace Android.Widget
{
    /// <summary>
    /// Calling Events() creates a fresh wrapper each time, and the wrappers hold no subscription
    /// state of their own.
    /// </summary>
    public static class EventExtensions
    {
        public static RxAdapterViewEvents Events(this AdapterView item)
        {
            return new RxAdapterViewEvents(item);
        }

        public static RxTextViewEvents Events(this TextView item)
        {
            return new RxTextViewEvents(item);
        }
    }

    public class RxAdapterViewEvents : Android.Views.RxViewGroupEvents
    {
        private readonly AdapterView _data;

        public RxAdapterViewEvents(AdapterView data)
            : base(data)
        {
            _data = data;
        }

        public IObservable<AdapterView.ItemSelectedEventArgs> ItemSelected
        {
            get
            {
                return Observable.FromEvent<EventHandler<AdapterView.ItemSelectedEventArgs>, AdapterView.ItemSelectedEventArgs>(eventHandler =>
                {
                    // Subscribers receive only the event args, and the sender is discarded.
                    return (sender, e) => eventHandler(e);
                }, x => _data.ItemSelected += x, x => _data.ItemSelected -= x);
            }
        }
    }

    public class RxTextViewEvents : Android.Views.RxViewEvents
    {
        private readonly TextView _data;

        public RxTextViewEvents(TextView data)
            : base(data)
        {
            _data = data;
        }

        public IObservable<TextView.EditorActionEventArgs> EditorAction
        {
            get
            {
                return Observable.FromEvent<EventHandler<TextView.EditorActionEventArgs>, TextView.EditorActionEventArgs>(eventHandler =>
                {
                    return (sender, e) => eventHandler(e);
                }, x => _data.EditorAction += x, x => _data.EditorAction -= x);
            }
        }
    }
}
