/*
 * Shows one row for a contest the user has already joined. The constructor fills the fixed labels
 * from AppResources once. It then binds the contest's title, texts and progress figures one way
 * from the view model, and binds the info button to its command. The adapter assigns ViewModel
 * later, and the bindings follow each new assignment, so a recycled holder shows the new row's
 * values.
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
    /// Row of a contest the user is in: its progress figures, and the info button.
    /// </summary>
    public class ContestOptedInViewHolder : ReactiveRecyclerViewViewHolder<ContestCellViewModel>
    {
        /// <summary>
        /// View binding over the item view; every label and button below is reached through it.
        /// </summary>
        item_contest_opted_in_row Binding { get; }

        public ContestOptedInViewHolder(View itemView) : base(itemView)
        {
            Binding = new item_contest_opted_in_row(itemView);
            Binding.current_cvp_total_label.Text = AppResources.CurrentCvp;
            Binding.previous_cvp_total_label.Text = AppResources.PreviousCvp;
            Binding.weekly_cvp_needed_label.Text = AppResources.WeeklyCvpNeeded;
            Binding.weeks_left_in_contest_label.Text = AppResources.WeeksLeftInContest;
            Binding.opted_in_label.Text = AppResources.OptedIn;
            Binding.footnote.Text = AppResources.Footnote;

            // Each one-way binding updates the text whenever ViewModel or the bound property
            // changes, and nothing flows back.
            this.OneWayBind(ViewModel, vm => vm.Title, v => v.Binding.title.Text);
            this.OneWayBind(ViewModel, vm => vm.Description, v => v.Binding.description.Text);
            this.OneWayBind(ViewModel, vm => vm.Information, v => v.Binding.information.Text);
            this.OneWayBind(ViewModel, vm => vm.CurrentCvpTotal, v => v.Binding.current_cvp_total.Text);
            this.OneWayBind(ViewModel, vm => vm.PreviousCvpTotal, v => v.Binding.previous_cvp_total.Text);
            this.OneWayBind(ViewModel, vm => vm.WeeklyCvpNeeded, v => v.Binding.weekly_cvp_needed.Text);
            this.OneWayBind(ViewModel, vm => vm.WeeksLeftInContest, v => v.Binding.weeks_left_in_contest.Text);
            // A tap on the info button runs GoToContestInfo of whichever cell is bound at that
            // moment.
            this.BindCommand(ViewModel, vm => vm.GoToContestInfo, v => v.Binding.info_button);
        }
    }
}
