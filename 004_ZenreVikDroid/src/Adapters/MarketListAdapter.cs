/*
 * Market report adapter with collapsed and expanded row layouts, picked per item from its
 * IsExpanded flag. Both holder kinds receive the two-pane flag; only expanded holders also get the
 * primary, accent and white colors.
 */
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using ZenreVik.Core.ViewModels;
using ZenreVik.Droid.ViewHolders;
using ReactiveUI;
using Quaranor.Core.Droid.Adapters;

namespace ZenreVik.Droid.Adapters
{
    public class MarketListAdapter : NonAnimatingReactiveRecyclerViewAdapter<VolumeReportCellViewModel>
    {
        private const int ViewTypeCollapsed = 0;
        private const int ViewTypeExpanded = 1;

        /// <summary>
        /// Kept alongside the base class's copy so that GetItemViewType can index the list
        /// directly.
        /// </summary>
        private readonly ReadOnlyObservableCollection<VolumeReportCellViewModel> _backingList;

        readonly bool _isTwoPane;
        private readonly int _primaryColor;
        private readonly int _accentColor;
        private readonly int _whiteColor;

        public MarketListAdapter(ReadOnlyObservableCollection<VolumeReportCellViewModel> backingList,
                                    bool isTwoPane,
                                    int primaryColor,
                                    int accentColor,
                                    int whiteColor)
            : base(backingList)
        {
            _backingList = backingList;
            _isTwoPane = isTwoPane;
            _primaryColor = primaryColor;
            _accentColor = accentColor;
            _whiteColor = whiteColor;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // View type 0 gives a collapsed holder; any other value falls through to the expanded
            // one.
            if (viewType == ViewTypeCollapsed)
            {
                var collapsedView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewholder_market_collapsed, parent, false);
                return new MarketViewHolderCollapsed(collapsedView, _isTwoPane);
            }

            var expandedView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewholder_market_expanded, parent, false);
            return new MarketViewHolderExpanded(expandedView, _isTwoPane, _primaryColor, _accentColor, _whiteColor);
        }

        /// <summary>
        /// A row switches layout only when RecyclerView asks for its view type again, for example
        /// after a change notification for that position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var vm = _backingList[position];
            if (!vm.IsExpanded)
                return ViewTypeCollapsed;
            else
                return ViewTypeExpanded;
        }
    }
}
