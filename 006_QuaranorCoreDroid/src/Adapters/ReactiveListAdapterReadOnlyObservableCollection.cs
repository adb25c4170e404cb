using System;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Threading;
using Android.Views;
using Android.Widget;
using DynamicData.Binding;
using ReactiveUI;
using Splat;

namespace Quaranor.Core.Droid.Adapters
{
    /// <summary>
    /// List and spinner adapter over a ReadOnlyObservableCollection. A row view comes from
    /// viewCreator (a recycled one is reused), gets its item as view model when it hosts an
    /// IViewFor, then goes through viewInitializer. Every change to the list notifies the view.
    /// </summary>
    public class ReactiveListAdapterReadOnlyObservableCollection<TViewModel> : BaseAdapter<TViewModel>, IEnableLogger
        where TViewModel : class
    {
        private readonly ReadOnlyObservableCollection<TViewModel> _list;
        private readonly Func<TViewModel, ViewGroup, View> _viewCreator;
        private readonly Action<TViewModel, View> _viewInitializer;
        private IDisposable _inner;

        public ReactiveListAdapterReadOnlyObservableCollection(ReadOnlyObservableCollection<TViewModel> backingList, Func<TViewModel, ViewGroup, View> viewCreator, Action<TViewModel, View> viewInitializer = null)
        {
            _list = backingList;
            _viewCreator = viewCreator;
            _viewInitializer = viewInitializer;
            _inner = _list.ToObservableChangeSet().Subscribe(_ => NotifyDataSetChanged());
        }

        public override TViewModel this[int position] => _list[position];

        public override int Count => _list.Count;

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _list[position];
            var view = convertView ?? _viewCreator(item, parent);
            if (view.GetViewHost() is IViewFor<TViewModel> host)
                host.ViewModel = item;
            _viewInitializer?.Invoke(item, view);
            return view;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Interlocked.Exchange(ref _inner, Disposable.Empty).Dispose();
        }
    }
}
