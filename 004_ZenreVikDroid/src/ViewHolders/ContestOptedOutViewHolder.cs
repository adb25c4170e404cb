/*
 * Shows one row for a contest the user has not joined. The opt-in label is set once, then the
 * title, the information text and both buttons follow whichever cell view model the adapter
 * assigns.
 */
using Android.Views;
using Binding;
using ReactiveUI;
using ReactiveUI.AndroidX;
using ZenreVik.Core.Properties;
using ZenreVik.Core.ViewModels;

namespace ZenreVik.Droid.ViewHolders
{
    /// <summary>
    /// Row of a contest the user is not in: the opt-in button and the info button.
    /// </summary>
    public class ContestOptedOutViewHolder : ReactiveRecyclerViewViewHolder<ContestCellViewModel>
    {
        item_contest_opted_out_row Binding { get; }

        public ContestOptedOutViewHolder(View itemView) : base(itemView)
        {
            Binding = new item_contest_opted_out_row(itemView);
            Binding.opt_in_button.Text = AppResources.OptIn;

            this.OneWayBind(ViewModel, vm => vm.Title, v => v.Binding.title.Text);
            this.OneWayBind(ViewModel, vm => vm.Information, v => v.Binding.information.Text);
            // Opt-in runs the current cell's OptIn command.
            this.BindCommand(ViewModel, vm => vm.OptIn, v => v.Binding.opt_in_button);
            this.BindCommand(ViewModel, vm => vm.GoToContestInfo, v => v.Binding.info_button);
        }
    }
}
