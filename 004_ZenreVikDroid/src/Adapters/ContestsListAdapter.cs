/*
 * Contest list adapter that gives opted-in and not-opted-in contests different layouts and holder
 * types, chosen from each item's IsOptedIn flag.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using ZenreVik.Core.ViewModels;
using ZenreVik.Droid.ViewHolders;
using System.Collections.ObjectModel;
using Quaranor.Core.Droid.Adapters;

namespace ZenreVik.Droid.Adapters
{
    public class ContestsListAdapter : NonAnimatingReactiveRecyclerViewAdapter<ContestCellViewModel>
    {
        private const int ViewTypeOptedOut = 0;
        private const int ViewTypeOptedIn = 1;

        public ContestsListAdapter(ReadOnlyObservableCollection<ContestCellViewModel> backingList)
            : base(backingList)
        {
        }

        /// <summary>
        /// Only view type 1 produces the opted-in holder; any other value falls through to the
        /// opted-out one.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == ViewTypeOptedIn)
                return new ContestOptedInViewHolder(InflateView(parent, Resource.Layout.viewholder_contest_already_in));
            else
                return new ContestOptedOutViewHolder(InflateView(parent, Resource.Layout.viewholder_contest_not_in));
        }

        public override int GetItemViewType(int position)
        {
            var vm = this[position];
            if (!vm.IsOptedIn)
                return ViewTypeOptedOut;
            else
                return ViewTypeOptedIn;
        }

        /// <summary>
        /// Inflates against the parent to get layout parameters but does not attach, because
        /// RecyclerView adds the view itself.
        /// </summary>
        static View InflateView(ViewGroup parent, int layoutRes)
        {
            return LayoutInflater.From(parent.Context).Inflate(layoutRes, parent, false);
        }
    }
}
