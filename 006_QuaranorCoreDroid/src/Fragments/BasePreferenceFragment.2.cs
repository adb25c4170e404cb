using Android.OS;
using Android.Runtime;
using ReactiveUI;
using ReactiveUI.AndroidX;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using Quaranor.Core.Droid.Activities;
using Quaranor.Core.Droid.Utils;

namespace Quaranor.Core.Droid.Fragments
{
    /// <summary>
    /// Gives ReactiveUI bindings a typed ViewModel. The [Reactive] attribute makes changes to it
    /// raise notifications.
    /// </summary>
    public class BasePreferenceFragment<TViewModel> : BasePreferenceFragment, IViewFor<TViewModel> where TViewModel : class
    {
        protected BasePreferenceFragment()
        {
        }

        [Reactive] public TViewModel ViewModel { get; set; }

        /// <summary>
        /// The untyped setter throws InvalidCastException for a view model of another type.
        /// </summary>
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (TViewModel) value; }
    }
}
