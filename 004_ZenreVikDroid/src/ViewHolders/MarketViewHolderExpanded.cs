/*
 * Binds an expanded market row: four totals, four volume and four carry-over values as text, the
 * selected state, and a caret that follows IsExpanded. In single-pane mode it also draws a stacked
 * bar chart. The chart data is rebuilt through BarChartUtil whenever any of the eight chart values
 * changes. Tapping the expand row sets the expanded and selected flags as the collapsed row does.
 * The three colours passed in are used only for the chart.
 */
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using ZenreVik.Core.Properties;
using ZenreVik.Core.ViewModels;
using ZenreVik.Droid.Utils;
using ReactiveUI;
using ReactiveUI.AndroidX;
using System;
using System.Reactive;
using Binding;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;
using MikePhil.Charting.Interfaces.Datasets;
using BarData = MikePhil.Charting.Data.BarData;
using BarEntry = MikePhil.Charting.Data.BarEntry;

namespace ZenreVik.Droid.ViewHolders
{
    public class MarketViewHolderExpanded : ReactiveRecyclerViewViewHolder<VolumeReportCellViewModel>
    {
        /// <summary>
        /// Fixed at construction, this decides both how a tap changes the row and whether the chart
        /// is wired up at all.
        /// </summary>
        readonly bool _isTwoPane;
        readonly int _primaryColor;
        readonly int _accentColor;
        readonly int _whiteColor;
        item_volume_report_expanded_row Binding { get; }

        /// <summary>
        /// Single pane: each tap toggles expansion. Two pane: a tap selects the row, and toggles
        /// only if it was selected or collapsed. For example, an expanded row that is not selected
        /// stays expanded and becomes selected.
        /// </summary>
        void OnExpandRowClicked(object sender, EventArgs e)
        {
            if (!_isTwoPane || ViewModel.IsSelected || !ViewModel.IsExpanded)
                ViewModel.IsExpanded = !ViewModel.IsExpanded;
            if (_isTwoPane)
                ViewModel.IsSelected = true;
        }

        public MarketViewHolderExpanded(View itemView, bool isTwoPane, int primaryColor, int accentColor, int whiteColor) : base(itemView)
        {
            Binding = new item_volume_report_expanded_row(itemView);
            _isTwoPane = isTwoPane;
            _primaryColor = primaryColor;
            _accentColor = accentColor;
            _whiteColor = whiteColor;
            // These labels are plain localized text, set once rather than bound.
            Binding.volume_label.Text = AppResources.Quantity;
            Binding.carryover_label.Text = AppResources.CarryOver;
            this.OneWayBind(ViewModel, vm => vm.MarketLabel, v => v.Binding.market.Text);
            this.OneWayBind(ViewModel, vm => vm.Total1, v => v.Binding.total1.Text);
            this.OneWayBind(ViewModel, vm => vm.Total2, v => v.Binding.total2.Text);
            this.OneWayBind(ViewModel, vm => vm.Total3, v => v.Binding.total3.Text);
            this.OneWayBind(ViewModel, vm => vm.Total4, v => v.Binding.total4.Text);
            this.OneWayBind(ViewModel, vm => vm.Volume1, v => v.Binding.volume1.Text);
            this.OneWayBind(ViewModel, vm => vm.Volume2, v => v.Binding.volume2.Text);
            this.OneWayBind(ViewModel, vm => vm.Volume3, v => v.Binding.volume3.Text);
            this.OneWayBind(ViewModel, vm => vm.Volume4, v => v.Binding.volume4.Text);
            this.OneWayBind(ViewModel, vm => vm.CarryOver1, v => v.Binding.carryover1.Text);
            this.OneWayBind(ViewModel, vm => vm.CarryOver2, v => v.Binding.carryover2.Text);
            this.OneWayBind(ViewModel, vm => vm.CarryOver3, v => v.Binding.carryover3.Text);
            this.OneWayBind(ViewModel, vm => vm.CarryOver4, v => v.Binding.carryover4.Text);
            this.OneWayBind(ViewModel, vm => vm.IsSelected, v => v.Binding.expand_row.Selected);
            this.WhenAnyValue(x => x.ViewModel.IsExpanded).Subscribe(UpdateCaretDrawable);
            Binding.expand_row.Click += OnExpandRowClicked;
            // The chart is only wired up in single-pane mode.
            if (!_isTwoPane)
            {
                // A change to any of the eight chart values builds a new BarData from all eight
                // and assigns it to the chart.
                this.WhenAnyValue(
                    x => x.ViewModel.Volume1ChartValue,
                    x => x.ViewModel.CarryOver1ChartValue,
                    x => x.ViewModel.Volume2ChartValue,
                    x => x.ViewModel.CarryOver2ChartValue,
                    x => x.ViewModel.Volume3ChartValue,
                    x => x.ViewModel.CarryOver3ChartValue,
                    x => x.ViewModel.Volume4ChartValue,
                    x => x.ViewModel.CarryOver4ChartValue,
                    CreateBarData)
                    .BindTo(this, v => v.Binding.bar_chart.Data);
                // bar_chart can be absent from the inflated layout, so the click hook and the
                // default settings are guarded. A tap on the chart only selects the row and does
                // not toggle expansion.
                if (Binding.bar_chart != null)
                    Binding.bar_chart.Click += (sender, args) => ViewModel.IsSelected = true;
                SetDefaultBarChartSettings();
            }
        }

        void SetDefaultBarChartSettings() {
            if (Binding.bar_chart != null)
            {
                // The left axis is fixed to 0 to 5000 rather than scaling to the data, so bar
                // heights use the same scale in every row.
                Binding.bar_chart.AxisLeft.AxisMaximum = 5000;
                Binding.bar_chart.AxisLeft.AxisMinimum = 0;
                Binding.bar_chart.SetMaxVisibleValueCount(8);
                Binding.bar_chart.XAxis.Enabled = false;
                Binding.bar_chart.XAxis.SetDrawGridLines(false);
                Binding.bar_chart.AxisLeft.Enabled = true;
                Binding.bar_chart.AxisRight.Enabled = false;
                Binding.bar_chart.SetDrawValueAboveBar(false);
                Binding.bar_chart.Description = new Description { Enabled = false };
                Binding.bar_chart.SetPinchZoom(false);
                Binding.bar_chart.DisableScroll();
                Binding.bar_chart.SetDrawBorders(false);
                Binding.bar_chart.Legend.Enabled = false;
                // Bars grow upward over 500 ms along an ease-in cubic curve.
                Binding.bar_chart.AnimateY(500, MikePhil.Charting.Animation.Easing.EasingOption.EaseInCubic);
                // With touch off, the chart neither zooms, scrolls nor highlights.
                Binding.bar_chart.SetTouchEnabled(false);
            }
        }

        void UpdateCaretDrawable(bool isExpanded)
        {
            var drawableRes = isExpanded ? Resource.Drawable.ic_caret_up : Resource.Drawable.ic_caret_down;
            Binding.market.SetCompoundDrawablesWithIntrinsicBounds(Binding.market.Context.GetDrawable(drawableRes), null, null, null);
        }

        BarData CreateBarData(float volume1, float carryover1,
                              float volume2, float carryover2,
                              float volume3, float carryover3,
                              float volume4, float carryover4)
        {
            // Bar width is 0.55 in x units, with bars one unit apart. No values are drawn and no
            // stack labels are set. White, accent and primary go in as the text, carry-over and
            // volume colours.
            return BarChartUtil.CreateVolumeReportBarData(volume1, carryover1, volume2, carryover2, volume3, carryover3, volume4, carryover4, 0.55f, false, false, _whiteColor, _accentColor, _primaryColor);
        }
    }
}
