/*
 * Turns a view's Click event into an observable that the view-group and widget wrappers extend;
 * each subscription attaches its own handler to the view and removes it on dispose.
 */
using System;
using System.Reactive.Linq;
using System.Reactive;
using Android.Widget;
using Java.Lang;

namespace Android.Views
{
    public class RxViewEvents
    {
        private readonly View _data;

        public RxViewEvents(View data)
        {
            _data = data;
        }

        public IObservable<EventArgs> Click
        {
            get
            {
                return Observable.FromEvent<EventHandler, EventArgs>(eventHandler =>
                {
                    // Drops the sender, so subscribers see only the EventArgs.
                    return (sender, e) => eventHandler(e);
                }, x => _data.Click += x, x => _data.Click -= x);
            }
        }
    }
    public class RxViewGroupEvents : RxViewEvents
    {
        private readonly ViewGroup _data;

        public RxViewGroupEvents(ViewGroup data)
            : base(data)
        {
            _data = data;
        }
    }
}
