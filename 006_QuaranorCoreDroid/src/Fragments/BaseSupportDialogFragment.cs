/*
 * Reactive dialog fragment base that exposes the host as BaseActivity, null for any other host
 * type, and inflates layouts with the activity's inflater and no parent.
 */
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.Fragment.App;
using ReactiveUI.AndroidX;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Quaranor.Core.Droid.Activities;
using Quaranor.Core.Droid.Utils;
using Xamarin.Essentials;

namespace Quaranor.Core.Droid.Fragments
{
    public class BaseSupportDialogFragment : ReactiveDialogFragment
    {
        public BaseActivity BaseActivity => Activity as BaseActivity;

        protected View InflateView(int layoutResId) => LayoutInflater.From(Activity).Inflate(layoutResId, null);
    }
}
