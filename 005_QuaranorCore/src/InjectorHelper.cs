using System;
using Splat;

namespace Quaranor.Core
{
    /// <summary>
    /// The app's service locator, on Splat. A later registration of a type replaces the earlier
    /// one, and Get of a type nobody registered returns null.
    /// </summary>
    public static class InjectorHelper
    {
        /// <summary>A new instance per resolve.</summary>
        public static void Register<T>(Func<T> factory)
        {
            Locator.CurrentMutable.Register(() => factory(), typeof(T));
        }

        /// <summary>The factory runs once, on the first resolve.</summary>
        public static void RegisterSingleton<T>(Func<T> factory)
        {
            Locator.CurrentMutable.RegisterLazySingleton(() => factory(), typeof(T));
        }

        public static T Get<T>()
        {
            return Locator.Current.GetService<T>();
        }
    }
}
