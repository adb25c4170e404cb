using System;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using ZenreVik.Core.ViewModels;
using ReactiveUI;
using ReactiveUI.AndroidX;
using System.Reactive;
using System.Reactive.Linq;
using Binding;

namespace ZenreVik.Droid.ViewHolders
{
    /// <summary>
    /// Row holder for an FPV report cell: amount and expiry, the card in the alert colour when the
    /// voucher expires within 30 days, and a tap opens the shop.
    /// </summary>
    public class FpvViewHolder : ReactiveRecyclerViewViewHolder<FpvReportCellViewModel>
    {
        item_fpv_report_cell Binding { get; set; }

        public FpvViewHolder(View itemView, int primaryColor, int expirationAlertColor) : base(itemView)
        {
            Binding = new item_fpv_report_cell(itemView);
            this.OneWayBind(ViewModel, vm => vm.Amount, v => v.Binding.amount.Text);
            this.OneWayBind(ViewModel, vm => vm.ExpirationString, v => v.Binding.expiration.Text);
            this.WhenAnyValue(x => x.ViewModel.IsExpirationLessThan30Days)
                .Subscribe(isExpiring => Binding.expiration_container.SetCardBackgroundColor(isExpiring ? expirationAlertColor : primaryColor));
            // A row whose expiry could not be read has no shop command.
            itemView.Click += (sender, e) => ViewModel?.ShopSelected?.Execute().Subscribe();
        }
    }
}
