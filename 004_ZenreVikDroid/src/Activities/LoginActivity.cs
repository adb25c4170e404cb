/*
 * Runs the login screen. CreateIntent packs the screen to open after login into the intent as an
 * extra. OnCreate builds the view binding and the view model, fills in the fixed texts and
 * registers the error handler once. The field, visibility and command bindings are made inside
 * WhenActivated, so they are dropped on deactivation and made again on the next activation. When
 * Login yields true, the packed intent is started and this activity finishes.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Binding;
using ReactiveUI;
using Quaranor.Core.Droid;
using Quaranor.Core.Droid.Activities;
using Quaranor.Localization.Properties;
using ZenreVik.Core.Properties;
using ZenreVik.Core.ViewModels;

namespace ZenreVik.Droid.Activities
{
    /// <summary>
    /// Signs in with a password, or with a token in "switch user" mode, then opens the screen it
    /// was given and closes. Errors show in a snackbar.
    /// </summary>
    [Activity(Theme = "@style/AppTheme.NoActionBar")]
    public class LoginActivity : BaseActivity<LoginViewModel>
    {
        /// <summary>
        /// Written by CreateIntent and read back in the login success handler; both must use this
        /// same key.
        /// </summary>
        private const string ExtraNextIntent = "nextIntent";

        private activity_login Binding { get; set; }

        public static Intent CreateIntent(Context context, Intent nextIntent)
        {
            var intent = new Intent(context, typeof(LoginActivity));
            // An Intent is Parcelable, so the whole next screen, flags included, travels inside
            // this one.
            intent.PutExtra(ExtraNextIntent, nextIntent);
            return intent;
        }

        /// <summary>
        /// NewTask lets it start from the application context; ClearTask closes every other
        /// screen.
        /// </summary>
        public static Intent CreateIntentClearingHistory(Context context, Intent nextIntent)
        {
            var intent = CreateIntent(context, nextIntent);
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            return intent;
        }

        protected override Func<Context, bool, Intent> AppUpgradeIntentCreator => AppUpgradeActivity.CreateIntent;

        public override int GetLayoutResource() => Resource.Layout.activity_login;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Both are created before WhenActivated, because every binding below reads Binding and
            // ViewModel.
            Binding = new activity_login(this);
            ViewModel = new LoginViewModel();

            Binding.password_label.Text = SharedResources.Password;
            Binding.login_button.Text = AppResources.Login;
            Binding.forgot_password_link.Text = SharedResources.ForgotPassword;
            Binding.privacy_policy.Text = AppResources.ByClickingLogin;

            // Registered outside WhenActivated, so one handler serves the view model for the life
            // of the activity; messages show as snackbars on login_screen.
            ViewModel.ShowErrorMessage.RegisterHandler(interaction => Interactions.HandleMessageWithSnackbar(interaction, Binding.login_screen));

            this.WhenActivated(disposables =>
            {
                this.Bind(ViewModel, vm => vm.Username, v => v.Binding.username_input.Text).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.Password, v => v.Binding.password_input.Text).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.Token, v => v.Binding.token_input.Text).DisposeWith(disposables);
                // The checkbox and IsLoginWithToken are bound both ways, so ticking it flips the
                // mode and the subscription below swaps the field groups.
                this.Bind(ViewModel, vm => vm.IsLoginWithToken, v => v.Binding.login_with_token.Checked).DisposeWith(disposables);

                // The password fields or the token fields show, as the mode asks.
                this.WhenAnyValue(x => x.ViewModel.IsLoginWithToken)
                    .Subscribe(withToken =>
                    {
                        Binding.password_group.Visibility = withToken ? ViewStates.Gone : ViewStates.Visible;
                        Binding.token_group.Visibility = withToken ? ViewStates.Visible : ViewStates.Gone;
                    })
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.Binding.busy_indicator.Visibility, busy => busy ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(disposables);

                this.BindCommand(ViewModel, vm => vm.Login, v => v.Binding.login_button).DisposeWith(disposables);
                // Keeps the button's Enabled state in step with whether Login can run right now.
                ViewModel.Login.CanExecute.BindTo(this, v => v.Binding.login_button.Enabled).DisposeWith(disposables);
                this.BindCommand(ViewModel, vm => vm.ForgotPassword, v => v.Binding.forgot_password_link).DisposeWith(disposables);

                // Login yields a bool; only true navigates, while a false result leaves the user
                // on this screen to try again.
                ViewModel.Login
                    .Where(loggedIn => loggedIn)
                    .Subscribe(_ =>
                    {
                        StartActivity((Intent)Intent.GetParcelableExtra(ExtraNextIntent));
                        // Finishing after the start takes the login screen off the back stack, so
                        // Back does not return to it.
                        Finish();
                    })
                    .DisposeWith(disposables);
            });
        }
    }
}
