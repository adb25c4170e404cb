/*
 * Binds a collapsed market row: the market label, four totals and the selected state follow the
 * view model. The caret on the label flips whenever IsExpanded changes. Tapping the expand row
 * writes the view model's expanded and selected flags.
 */
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using ZenreVik.Core.ViewModels;
using ReactiveUI;
using ReactiveUI.AndroidX;
using System;
using System.Reactive;
using Binding;

namespace ZenreVik.Droid.ViewHolders
{
    public class MarketViewHolderCollapsed : ReactiveRecyclerViewViewHolder<VolumeReportCellViewModel>
    {
        readonly bool _isTwoPane;
        item_volume_report_collapsed_row Binding { get; }

        /// <summary>
        /// In single-pane mode each tap toggles IsExpanded. In two-pane mode a tap always selects
        /// the row. It also toggles the row only if the row was already selected or is collapsed,
        /// so an expanded, unselected row just becomes selected and stays expanded.
        /// </summary>
        void OnExpandRowClicked(object sender, EventArgs e)
        {
            if (!_isTwoPane || ViewModel.IsSelected || !ViewModel.IsExpanded)
                ViewModel.IsExpanded = !ViewModel.IsExpanded;
            if (_isTwoPane)
                ViewModel.IsSelected = true;
        }

        public MarketViewHolderCollapsed(View itemView, bool isTwoPane) : base(itemView)
        {
            Binding = new item_volume_report_collapsed_row(itemView);
            _isTwoPane = isTwoPane;
            this.OneWayBind(ViewModel, vm => vm.MarketLabel, v => v.Binding.market.Text);
            this.OneWayBind(ViewModel, vm => vm.Total1, v => v.Binding.total1.Text);
            this.OneWayBind(ViewModel, vm => vm.Total2, v => v.Binding.total2.Text);
            this.OneWayBind(ViewModel, vm => vm.Total3, v => v.Binding.total3.Text);
            this.OneWayBind(ViewModel, vm => vm.Total4, v => v.Binding.total4.Text);
            this.OneWayBind(ViewModel, vm => vm.IsSelected, v => v.Binding.expand_row.Selected);
            this.WhenAnyValue(x => x.ViewModel.IsExpanded).Subscribe(UpdateCaretDrawable);
            Binding.expand_row.Click += OnExpandRowClicked;
        }

        void UpdateCaretDrawable(bool isExpanded)
        {
            // Caret up when expanded and down when collapsed, drawn at the start of the market
            // label.
            var drawableRes = isExpanded ? Resource.Drawable.ic_caret_up : Resource.Drawable.ic_caret_down;
            Binding.market.SetCompoundDrawablesWithIntrinsicBounds(Binding.market.Context.GetDrawable(drawableRes), null, null, null);
        }
    }
}
