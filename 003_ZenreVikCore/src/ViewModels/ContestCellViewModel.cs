/*
 * Turns one contest and the app config into display strings for a contest cell. It produces CVP
 * figures with two decimals, weeks left as a whole number, the contest URL and a progress fraction
 * toward the next goal. IsOptedIn starts from the contest and can change later. OptIn and
 * GoToContestInfo only emit Unit, leaving any action to their subscribers.
 */
using System;
using System.Reactive;
using Quaranor.Core;
using Quaranor.Core.Extensions.ReactiveExtensions;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ZenreVik.Core.Models;

namespace ZenreVik.Core.ViewModels
{
    public class ContestCellViewModel : ReactiveObject
    {
        public int Id { get; }

        public string Title { get; }

        public string Description { get; }

        public string Information { get; }

        public string CurrentCvpTotal { get; }

        public string PreviousCvpTotal { get; }

        public string NextCvpGoal { get; }

        public string WeeklyCvpNeeded { get; }

        public string WeeksLeftInContest { get; }

        public float PercentageToGoal { get; }

        public string ContestUrl { get; }

        [Reactive]
        public bool IsOptedIn { get; set; }

        public ReactiveCommand<Unit, Unit> OptIn { get; }

        public ReactiveCommand<Unit, Unit> GoToContestInfo { get; }

        public ContestCellViewModel(Contest contest, Config config)
        {
            ContestUrl = contest.GetContestUrl(config);
            
            OptIn = ReactiveCommand.Create(() => Unit.Default);
            GoToContestInfo = ReactiveCommand.Create(() => Unit.Default);
            Id = contest.ContestId;
            // contest and its ContestStats are dereferenced directly, so both must be non-null.
            // PrizeLevel and Information fall back to empty strings.
            Title = contest.ContestStats.Description;
            Description = contest.ContestStats.PrizeLevel ?? String.Empty;
            Information = contest.Information ?? String.Empty;
            // N2 uses the current culture's group and decimal separators, so 1234.5 gives
            // "1,234.50" under en-US.
            CurrentCvpTotal = contest.ContestStats.CurrentCvpTotal.ToString("N2");
            PreviousCvpTotal = contest.ContestStats.PreviousCvpTotal.ToString("N2");
            NextCvpGoal = contest.ContestStats.NextGoal.ToString("N2");
            WeeklyCvpNeeded = contest.ContestStats.WeeklyCvpNeeded.ToString("N2");
            WeeksLeftInContest = contest.ContestStats.WeeksLeftInContest.ToString("N0");
            IsOptedIn = contest.OptedIn;
            // A goal of zero or less gives 0 instead of dividing. Otherwise 150 toward a goal of
            // 200 gives 0.75.
            var tempPercent = contest.ContestStats.NextGoal <= 0 ? 0.0f : (Convert.ToSingle(contest.ContestStats.CurrentCvpTotal) / Convert.ToSingle(contest.ContestStats.NextGoal));
            // Capped at 1, so 300 toward a goal of 200 gives 1. A negative total is not raised and
            // stays negative.
            PercentageToGoal = tempPercent > 1 ? 1 : tempPercent;
        }
    }
}
