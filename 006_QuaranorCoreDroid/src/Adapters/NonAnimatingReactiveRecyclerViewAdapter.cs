using System;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;

using DynamicData.Binding;

using ReactiveUI;

using Splat;

namespace Quaranor.Core.Droid.Adapters
{
    /// <summary>
    /// Calls NotifyDataSetChanged for every change set, so RecyclerView rebinds all rows without
    /// item animations.
    /// </summary>
    public abstract class NonAnimatingReactiveRecyclerViewAdapter<TViewModel> : AndroidX.RecyclerView.Widget.RecyclerView.Adapter, IEnableLogger
        where TViewModel : class, IReactiveObject
    
    {
        private readonly ReadOnlyObservableCollection<TViewModel> _list;
        private IDisposable _inner;

        protected NonAnimatingReactiveRecyclerViewAdapter(ReadOnlyObservableCollection<TViewModel> list)
        {
            _list = list;
            // No scheduler is applied, so notifications run on the thread that changes the
            // collection. The subscription lives until Dispose.
            _inner = _list
                     .ToObservableChangeSet()
                     .Do(_ => NotifyDataSetChanged())
                     .Subscribe();
        }

        /// <summary>
        /// Gets the TViewModel at the specified index, returns null
        /// if nothing is found.
        /// </summary>
        public TViewModel this[int index]
        {
            get
            {
                // An out-of-range index yields null instead of throwing, so a holder can be bound
                // to a null view model.
                if (_list.Count <= 0 || index < 0 || index >= _list.Count) return null;
                return _list[index];
            }
        }

        /// <summary>
        /// Gets the item count.
        /// </summary>
        /// <value>The item count.</value>
        public override int ItemCount => _list.Count;

        /// <summary>
        /// Called by RecyclerView to display the data at the specified position.
        /// </summary>
        /// <param name="holder">Holder.</param>
        /// <param name="position">Position.</param>
        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            ((IViewFor)holder).ViewModel = this[position];
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Swaps in an empty disposable so that repeated Dispose calls dispose the subscription
            // once.
            Interlocked.Exchange(ref _inner, Disposable.Empty).Dispose();
        }
    }
}
