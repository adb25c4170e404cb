using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using TinyMessenger;
using Java.Lang;
using Android.Views.InputMethods;
using Android.Content;
using Android.App;
using Quaranor.Localization;
using Xamarin.Essentials;
using Quaranor.Core.Identity;
using Quaranor.Core.Droid.Utils;
using ReactiveUI;
using ReactiveUI.AndroidX;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Subjects;

namespace Quaranor.Core.Droid.Activities
{
    /// <summary>
    /// Typed ViewModel for ReactiveUI bindings, raising change notifications.
    /// </summary>
    public abstract class BaseActivity<TViewModel> : BaseActivity, IViewFor<TViewModel> where TViewModel : class
    {
        protected BaseActivity()
        {
        }

        [Reactive] public TViewModel ViewModel { get; set; }

        /// <summary>
        /// The untyped setter casts, and throws InvalidCastException for a view model of another
        /// type.
        /// </summary>
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (TViewModel) value; }
    }
}
