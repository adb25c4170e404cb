/*
 * Message proxy that runs each delivery on the given activity's UI thread, whatever thread
 * published the message.
 */
using Android.App;
using TinyMessenger;

namespace Quaranor.Core.Droid
{
    public class ActivityMessageProxy : ITinyMessageProxy
    {
        readonly Activity _activity;

        public ActivityMessageProxy(Activity activity) => _activity = activity;

        public void Deliver(ITinyMessage message, ITinyMessageSubscription subscription) => _activity.RunOnUiThread(() => subscription.Deliver(message));
    }
}
