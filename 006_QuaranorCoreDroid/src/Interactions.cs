/*
 * Handlers that answer ReactiveUI interactions with a string input by showing that input to the
 * user: in a message dialog fragment, in a snackbar, or as a URI opened through an ACTION_VIEW
 * intent. Each handler sets the Unit output right after starting the UI, so the interaction
 * completes without waiting for the user to dismiss anything. The snackbar path through an
 * ICoordinatable completes without showing anything when no coordinator layout is available.
 */
using System;
using ReactiveUI;
using Android.App;
using Android.Content;
using Android.Text.Format;
using Quaranor.Core.Droid.Fragments;
using Google.Android.Material.Snackbar;
using AndroidX.Fragment.App;
using Android.Net;
using Quaranor.Localization.Properties;

namespace Quaranor.Core.Droid
{
    public static class Interactions
    {
        public static void HandleMessageWithAlertDialog(IInteractionContext<string, System.Reactive.Unit> interaction, AndroidX.Fragment.App.FragmentManager fragmentManager)
        {
            MessageDialogFragment.NewInstancePositive(interaction.Input, SharedResources.Ok, true).Show(fragmentManager, nameof(MessageDialogFragment));
            interaction.SetOutput(System.Reactive.Unit.Default);
        }

        public static void HandleMessageWithSnackbar(this IInteractionContext<string, System.Reactive.Unit> interaction, ICoordinatable coordinatable)
        {
            // A null coordinatable or layout still gets an output, so the interaction does not go
            // unhandled.
            if (coordinatable?.CoordinatorLayout == null)
            {
                interaction.SetOutput(System.Reactive.Unit.Default);
                return;
            }

            HandleMessageWithSnackbar(interaction, coordinatable.CoordinatorLayout);
        }

        public static void HandleMessageWithSnackbar(IInteractionContext<string, System.Reactive.Unit> interaction, Android.Views.View view)
        {
            MakeSnackbar(interaction.Input, view);
            interaction.SetOutput(System.Reactive.Unit.Default);
        }

        public static void MakeSnackbar(string message, Android.Views.View view)
        {
            // Indefinite length keeps the bar up until the user taps the empty OK action, which
            // dismisses it.
            var snackbar = Snackbar.Make(view, message, Snackbar.LengthIndefinite);
            snackbar.SetAction(SharedResources.Ok, (v) => { });
            snackbar.Show();
        }

        public static void HandleOpenLinkInteraction(this IInteractionContext<string, System.Reactive.Unit> interaction, Context context)
        {
            var browserIntent = new Intent(Intent.ActionView);
            browserIntent.SetData(Android.Net.Uri.Parse(interaction.Input));

            context.StartActivity(browserIntent);
            interaction.SetOutput(System.Reactive.Unit.Default);
        }
    }
}
