/*
 * Fills a market's certificate rows in a recycler item. Each time a non-null view model is
 * assigned, each child of the container is wrapped as a certificate row and gets the market,
 * earned date, used date and placement of the certificate at the same index.
 */
using System;
using System.Reactive.Linq;
using Android.Views;
using Binding;
using ReactiveUI;
using ReactiveUI.AndroidX;
using ZenreVik.Core.ViewModels;

namespace ZenreVik.Droid.ViewHolders
{
    /// <summary>
    /// One market's certificates: the container holds one certificate row per certificate, as
    /// many as the adapter inflated for the market's view type.
    /// </summary>
    public class AbccReportViewHolder : ReactiveRecyclerViewViewHolder<AbccReportCellViewModel>
    {
        public AbccReportViewHolder(ViewGroup certificatesContainer) : base(certificatesContainer)
        {
            // This runs again on every view model assignment, so a reused holder shows its new
            // item; a null view model is skipped.
            this.WhenAnyValue(x => x.ViewModel)
                .Where(vm => vm != null)
                .Subscribe(vm =>
                {
                    // The loop stops at the shorter of the two counts: with 3 children and 2
                    // certificates, only the first two rows are written.
                    for (var i = 0; i < certificatesContainer.ChildCount && i < vm.Certificates.Count; i++)
                    {
                        var row = new item_abcc_report(certificatesContainer.GetChildAt(i));
                        var certificate = vm.Certificates[i];
                        row.market.Text = certificate.Market;
                        row.date_earned.Text = certificate.DateEarned;
                        row.date_used.Text = certificate.DateUsed;
                        row.placement.Text = certificate.Placement;
                    }
                });
        }
    }
}
