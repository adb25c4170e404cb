/*
 * Dialog fragment base that gives each instance its own message subscriber. Deliveries run on the
 * host activity's UI thread, the subscriber is registered only between OnResume and OnPause, and
 * it is disposed in OnDestroy.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Quaranor.Core.Droid.Activities;
using Quaranor.Core.Droid.Utils;
using Splat;

namespace Quaranor.Core.Droid.Fragments
{
    public class BaseDialogFragment : DialogFragment
    {
        protected MessageSubscriber Messenger { get; private set; }

        public BaseActivity BaseActivity => Activity as BaseActivity;

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // The subscriber is created here because the proxy needs Activity. OnResume's Register
            // relies on this having run first.
            Messenger = InjectorHelper.Get<MessageSubscriber>();
            Messenger.Proxy = new ActivityMessageProxy(Activity);
        }

        public override void OnResume()
        {
            base.OnResume();

            Messenger.Register();
        }

        public override void OnPause()
        {
            Messenger.UnRegister();

            base.OnPause();
        }

        public override void OnDestroy()
        {
            // The null-conditional covers a fragment destroyed before OnActivityCreated ran.
            Messenger?.Dispose();

            base.OnDestroy();
        }

        protected View InflateView(int layoutResId) => LayoutInflater.From(Activity).Inflate(layoutResId, null);
    }
}
