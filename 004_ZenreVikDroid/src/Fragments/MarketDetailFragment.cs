/*
 * Draws a bar chart for one VolumeReportCellViewModel. Its constructor does not create the view
 * model: the caller assigns ViewModel, as MarketListFragment does in two-pane mode. OnCreateView
 * inflates the layout and applies fixed chart settings before any data arrives. On activation, the
 * market label becomes the action bar title, and the chart data is rebuilt from eight volume and
 * carry-over values whenever any one of them changes.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using AndroidX.Core.Content;
using ZenreVik.Core.ViewModels;
using ZenreVik.Droid.Utils;
using ReactiveUI;
using Quaranor.Core.Droid.Fragments;
using Binding;
using MikePhil.Charting.Animation;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;

namespace ZenreVik.Droid.Fragments
{
    public class MarketDetailFragment: BaseSupportFragment<VolumeReportCellViewModel>
    {
        Binding.fragment_market_detail Binding { get; set; }

        public MarketDetailFragment()
        {
            this.WhenActivated(disposables =>
            {
                // A one-way binding, so the title tracks MarketLabel for as long as this fragment
                // is active.
                this.OneWayBind(ViewModel, vm => vm.MarketLabel, v => v.BaseActivity.SupportActionBar.Title)
                    .DisposeWith(disposables);

                // With eight properties and a selector, any single change calls CreateBarData with
                // all eight current values. The result replaces bar_chart.Data as a whole rather
                // than editing the existing entries.
                this.WhenAnyValue(x => x.ViewModel.Volume1ChartValue,
                                x => x.ViewModel.CarryOver1ChartValue,
                                x => x.ViewModel.Volume2ChartValue,
                                x => x.ViewModel.CarryOver2ChartValue,
                                x => x.ViewModel.Volume3ChartValue,
                                x => x.ViewModel.CarryOver3ChartValue,
                                x => x.ViewModel.Volume4ChartValue,
                                x => x.ViewModel.CarryOver4ChartValue,
                                CreateBarData)
                    .BindTo(this, x => x.Binding.bar_chart.Data)
                    .DisposeWith(disposables);
            });
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = Inflate(inflater, Resource.Layout.fragment_market_detail, container, false);
            Binding = new Binding.fragment_market_detail(view);

            // Runs after Binding is assigned, so the chart exists. It runs once per view creation,
            // before the first data binding.
            SetDefaultBarChartSettings();
            return view;
        }

        void SetDefaultBarChartSettings()
        {
            // Eight matches the four volume and four carry-over values, so value labels stay drawn
            // for a full set.
            Binding.bar_chart.SetMaxVisibleValueCount(8);
            Binding.bar_chart.XAxis.Enabled = false;
            Binding.bar_chart.XAxis.SetDrawGridLines(false);
            Binding.bar_chart.AxisRight.Enabled = false;
            Binding.bar_chart.AxisLeft.Enabled = true;
            // The left axis has a fixed range from 0 to 5000 and does not scale to the data. A
            // granularity of 1 keeps its labels at whole steps.
            Binding.bar_chart.AxisLeft.AxisMinimum = 0;
            Binding.bar_chart.AxisLeft.AxisMaximum = 5000;
            Binding.bar_chart.AxisLeft.Granularity = 1f;
            Binding.bar_chart.AxisLeft.GranularityEnabled = true;
            Binding.bar_chart.SetDrawValueAboveBar(false);
            Binding.bar_chart.Description = new Description { Enabled = false };
            Binding.bar_chart.Legend.Enabled = true;
            // Animates bars rising over 500 ms with an ease-in-cubic curve.
            Binding.bar_chart.AnimateY(500, Easing.EasingOption.EaseInCubic);
        }

        /// <summary>
        /// The parameter order, volume then carry-over for each of four pairs, must match the
        /// property order in the WhenAnyValue call.
        /// </summary>
        BarData CreateBarData(float volume1, float carryover1,
                                float volume2, float carryover2,
                                float volume3, float carryover3,
                                float volume4, float carryover4)
        {
            // Needs an attached Activity for its application context. It passes the pairs through
            // unchanged, with fixed trailing arguments.
            return BarChartUtil.CreateVolumeReportBarData(Activity.ApplicationContext,
                                                        volume1, carryover1,
                                                        volume2, carryover2,
                                                        volume3, carryover3,
                                                        volume4, carryover4,
                                                        0.55f, true, true);
        }
    }
}
