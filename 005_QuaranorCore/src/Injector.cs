/*
 * Inject must run before any InjectorHelper.Get, because Get returns null for a type with no
 * registration. Inject builds nothing itself: each line stores a factory lambda against its
 * interface, and objects appear only when resolved. The singleton lines run their factory on the
 * first resolve. Calling Inject again replaces every registration listed here.
 */
using Quaranor.Core.App;
using Quaranor.Core.Cache;
using Quaranor.Core.Http;
using Quaranor.Core.Identity;
using Quaranor.Core.Repositories;
using Quaranor.Core.Services;
using TinyMessenger;
using Xamarin.Essentials.Interfaces;
using static Quaranor.Core.InjectorHelper;

namespace Quaranor.Core
{
    /// <summary>
    /// Registers the shared core's services. The session manager, upgrade manager, caches, app
    /// and message hub are singletons; the services and repositories are built anew per resolve.
    /// </summary>
    public static class Injector
    {
        public static void Inject(string applicationName, string legacyCacheName)
        {
            // The two names are captured by the lambda and reach CacheFactory only when
            // ICacheFactory is first resolved, so the values from the first Inject call before
            // that resolve are the ones used.
            RegisterSingleton<ICacheFactory>(() => new CacheFactory(applicationName, legacyCacheName));
            RegisterSingleton<ISessionManager>(() => new SessionManager());
            RegisterSingleton<IAppUpgradeManager>(() => new AppUpgradeManager());
            RegisterSingleton<IApp>(() => new InstalledApp());
            RegisterSingleton<ITinyMessengerHub>(() => new TinyMessengerHub());
            // Preferences and Browser are not singletons: each Get builds a fresh Essentials
            // wrapper, like the services below.
            Register<IPreferences>(() => new PreferencesImplementation());
            Register<IBrowser>(() => new BrowserImplementation());

            // Each resolve of IHttpClientFactory gets its own factory instance rather than a
            // shared one.
            Register<IHttpClientFactory>(() => new HttpClientFactory());
            Register<ISessionService>(() => new HttpSessionService());
            Register<IUserService>(() => new HttpUserService());
            Register<INotificationService>(() => new HttpNotificationService());
            Register<ITmanService>(() => new HttpTmanService());
            Register<IProductUrlService>(() => new HttpProductUrlService());
            Register<IUrlShortenerService>(() => new HttpUrlShortenerService());
            Register<IAppVersionService>(() => new HttpAppVersionService());

            Register<ITmanRepository>(() => new TmanRepository());
            Register<INotificationRepository>(() => new NotificationRepository());
            Register<IPwpUrlRepository>(() => new PwpUrlRepository());
            Register<ISearchDownlineRepository>(() => new SearchDownlineRepository());
        }
    }
}
