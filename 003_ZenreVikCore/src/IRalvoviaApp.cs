/*
 * Declares app startup and exception handling as observables, plus a shared preference key name.
 */
using System;
using System.Reactive;
   
namespace ZenreVik.Core
{
    public static class Constants
    {
        public const string PreferenceKeyIsUsingSwitchUser = "isUsingSwitchUser";
    }

    public interface IRalvoviaApp
    {
        IObservable<Unit> Initialize { get; }

        IObservable<Unit> HandleException(Exception exception);
    }
}
