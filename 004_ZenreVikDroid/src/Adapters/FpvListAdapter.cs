/*
 * Adapter for report rows that share one layout. No view type is overridden, so every row gets the
 * same holder type, and the primary and expiration-alert colors given at construction are passed
 * to each holder it creates.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using ZenreVik.Core.ViewModels;
using ZenreVik.Droid.ViewHolders;
using System.Collections.ObjectModel;
using Quaranor.Core.Droid.Adapters;

namespace ZenreVik.Droid.Adapters
{
    public class FpvListAdapter : NonAnimatingReactiveRecyclerViewAdapter<FpvReportCellViewModel>
    {
        readonly int _primaryColor;
        readonly int _expirationAlertColor;

        public FpvListAdapter(ReadOnlyObservableCollection<FpvReportCellViewModel> backingList, int primaryColor, int expirationAlertColor)
            : base(backingList)
        {
            _primaryColor = primaryColor;
            _expirationAlertColor = expirationAlertColor;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewholder_fpv, parent, false);
            return new FpvViewHolder(itemView, _primaryColor, _expirationAlertColor);
        }
    }
}
