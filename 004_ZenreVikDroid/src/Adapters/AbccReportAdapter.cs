/*
 * Adapter whose rows vary in length. Each row's view type is its certificate count, and
 * OnCreateViewHolder inflates that many inner certificate views into an outer container before
 * wrapping it in a holder.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using ZenreVik.Core.ViewModels;
using ZenreVik.Droid.ViewHolders;
using System.Collections.ObjectModel;
using Quaranor.Core.Droid.Adapters;

namespace ZenreVik.Droid.Adapters
{
    public class AbccReportAdapter : NonAnimatingReactiveRecyclerViewAdapter<AbccReportCellViewModel>
    {
        public AbccReportAdapter(ReadOnlyObservableCollection<AbccReportCellViewModel> list)
            : base(list)
        {

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var inflater = LayoutInflater.From(parent.Context);
            var certificatesContainer = inflater.Inflate(Resource.Layout.viewholder_abcc_report_outer, parent, false) as ViewGroup;
            // For an item with 3 certificates, viewType is 3 and three inner views are appended.
            // With 0 the container stays empty. Holders are reused only between items with equal
            // counts.
            for (int i = 0; i < viewType; ++i)
            {
                inflater.Inflate(Resource.Layout.viewholder_abcc_report, certificatesContainer, attachToRoot: true);
            }
            return new AbccReportViewHolder(certificatesContainer);
        }

        public override int GetItemViewType(int position)
        {
            var vm = this[position];
            return vm.Certificates.Count;
        }
    }
}
