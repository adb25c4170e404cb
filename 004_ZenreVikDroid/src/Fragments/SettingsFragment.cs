/*
 * Settings screen built from an XML preference resource and a SettingsViewModel. The constructor
 * creates the view model and registers handlers for its email, phone, licenses and link
 * interactions. It also declares bindings that run while the fragment is active: four summaries
 * come from view-model values, and five preference clicks run commands. OnCreatePreferences loads
 * the resource and looks up each preference by key, giving it a localized title. The handlers turn
 * interaction input into an intent or a dialog.
 */
using Android.OS;
using AndroidX.Preference;
using ZenreVik.Core.Properties;
using ZenreVik.Core.ViewModels;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Disposables;
using Quaranor.Core.Droid;
using Quaranor.Core.Droid.Fragments;
using Quaranor.Localization.Properties;
using Preference = AndroidX.Preference.Preference;
using Android.Content;
using Quaranor.Core.Models;

namespace ZenreVik.Droid.Fragments
{
    public class SettingsFragment : BasePreferenceFragment<SettingsViewModel>
    {
        /// <summary>
        /// These stay null until OnCreatePreferences fills them, and the activation bindings below
        /// dereference them.
        /// </summary>
        private Preference UserId { get; set; }
        private Preference Version { get; set; }

        private Preference FeedbackEmail { get; set; }
        private Preference FeedbackCall { get; set; }
        private Preference LegalInfo { get; set; }
        private Preference Licenses { get; set; }
        private Preference Logout { get; set; }

        public SettingsFragment() : base()
        {
            ViewModel = new SettingsViewModel();
            // Handlers are registered once here rather than on each activation, and the
            // registrations are never disposed, so they remain in place while the fragment is
            // inactive.
            ViewModel.OpenEmailApp.RegisterHandler(HandleOpenEmailApp);
            ViewModel.OpenPhoneApp.RegisterHandler(HandleOpenPhoneApp);
            ViewModel.OpenLicenses.RegisterHandler(HandleOpenLicenses);
            ViewModel.OpenLink.RegisterHandler(HandleOpenLink);
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.UserId, v => v.UserId.Summary)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.AppVersion, v => v.Version.Summary)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.RalvoviaFeedbackEmail, v => v.FeedbackEmail.Summary)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.RalvoviaFeedbackPhoneNumber, v => v.FeedbackCall.Summary)
                    .DisposeWith(disposables);

                // The "PreferenceClick" event name makes each command run when its preference is
                // tapped.
                this.BindCommand(ViewModel, vm => vm.Logout, v => v.Logout, "PreferenceClick")
                    .DisposeWith(disposables);
                this.BindCommand(ViewModel, vm => vm.ShowLegalInfo, v => v.LegalInfo, "PreferenceClick")
                    .DisposeWith(disposables);
                this.BindCommand(ViewModel, vm => vm.ShowLicenses, v => v.Licenses, "PreferenceClick")
                    .DisposeWith(disposables);
                this.BindCommand(ViewModel, vm => vm.SubmitFeedbackEmail, v => v.FeedbackEmail, "PreferenceClick")
                    .DisposeWith(disposables);
                this.BindCommand(ViewModel, vm => vm.SubmitFeedbackCall, v => v.FeedbackCall, "PreferenceClick")
                    .DisposeWith(disposables);
            });
        }

        public override void OnCreatePreferences(Bundle savedInstanceState, string rootKey)
        {
            base.OnCreatePreferences(savedInstanceState, rootKey);

            AddPreferencesFromResource(Resource.Xml.pref_main);

            // FindPreference returns null for a key that pref_main lacks, which would make the
            // Title assignment throw.
            UserId = FindPreference("user_id");
            UserId.Title = AppResources.UserIdNumber;

            Version = FindPreference("version");
            Version.Title = SharedResources.AppVersion;

            FeedbackEmail = FindPreference("feedback_email");
            FeedbackEmail.Title = SharedResources.Feedback;

            // Both feedback entries share one title. Their summaries, bound to the email address
            // and the phone number, tell them apart.
            FeedbackCall = FindPreference("feedback_call");
            FeedbackCall.Title = SharedResources.Feedback;

            LegalInfo = FindPreference("legal_info");
            LegalInfo.Title = SharedResources.LegalInfo;

            Licenses = FindPreference("licenses");
            Licenses.Title = SharedResources.LicenseInfo;

            Logout = FindPreference("logout");
            Logout.Title = SharedResources.Logout;
        }

        /// <summary>
        /// Builds a send-to intent with a mailto: URI so that email apps handle it, filling
        /// recipient, subject and body from the message. Only the first To address is used; a null
        /// or empty To list leaves a single null entry. SetOutput completes the interaction so the
        /// awaiting command can continue.
        /// </summary>
        void HandleOpenEmailApp(IInteractionContext<EmailMessage, System.Reactive.Unit> interaction)
        {
            var message = interaction.Input;

            var intent = new Intent(Intent.ActionSendto);
            intent.SetType("text/plain");
            intent.SetData(Android.Net.Uri.Parse("mailto:"));
            intent.AddFlags(ActivityFlags.NewTask);

            intent.PutExtra(Intent.ExtraEmail, new[] { message.To?.FirstOrDefault() });
            intent.PutExtra(Intent.ExtraSubject, message.Subject);
            intent.PutExtra(Intent.ExtraText, message.Body);

            Activity.StartActivity(intent);

            interaction.SetOutput(System.Reactive.Unit.Default);
        }

        void HandleOpenPhoneApp(IInteractionContext<string, System.Reactive.Unit> interaction)
        {
            // ActionDial opens the dialer with the number filled in from "tel:" plus the input,
            // without placing the call.
            var intent = new Intent(Intent.ActionDial);
            intent.SetData(Android.Net.Uri.Parse($"tel:{interaction.Input}"));

            Activity.StartActivity(intent);

            interaction.SetOutput(System.Reactive.Unit.Default);
        }

        void HandleOpenLicenses(IInteractionContext<System.Reactive.Unit, System.Reactive.Unit> interaction)
        {
            // The tag "licenses" identifies the dialog within the parent fragment manager.
            new OpenSourceLicensesDialogFragment().Show(ParentFragmentManager, "licenses");
            interaction.SetOutput(System.Reactive.Unit.Default);
        }

        void HandleOpenLink(IInteractionContext<string, System.Reactive.Unit> interaction)
        {
            // Passes the interaction and this fragment's activity to a shared extension that
            // handles opening the link.
            interaction.HandleOpenLinkInteraction(Activity);
        }
    }
}
