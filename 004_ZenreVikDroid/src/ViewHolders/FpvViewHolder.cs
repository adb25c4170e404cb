using Android.Views;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using ZenreVik.Core.ViewModels;
using ReactiveUI;
using ReactiveUI.AndroidX;
using System.Reactive;
using Binding;

namespace ZenreVik.Droid.ViewHolders
{
    /// <summary>
    /// Row holder for an FPV report cell; it only holds the generated view binding and sets up no
    /// bindings itself.
    /// </summary>
    public class FpvViewHolder : ReactiveRecyclerViewViewHolder<FpvReportCellViewModel>
    {
        item_fpv_report_cell Binding { get; set; }
    }
}
