/*
 * Maps the app's tracker, localizer, repository and service interfaces to factories that build
 * their concrete types, so later Get calls resolve them. The app object goes through
 * RegisterSingleton; every other entry uses Register.
 */
using Quaranor.Core;
using static Quaranor.Core.InjectorHelper;
using Quaranor.Localization;
using ZenreVik.Core.Analytics;
using Quaranor.Core.Analytics;
using ZenreVik.Core.Repositories;
using ZenreVik.Core.Services;

namespace ZenreVik.Core
{
    public static class Injector
    {
        public static void Inject()
        {
            Register<ITracker>(() => new AlviRelTracker());
            Register<IRalvoviaTracker>(() => new RalvoviaTracker());
            Register<ILocalizer>(() => new Localizer());
            // When no arguments are passed, RalvoviaApp's constructor resolves ITracker,
            // ISessionManager and IUserService through Get, so those must be resolvable by the
            // time it is built.
            RegisterSingleton<IRalvoviaApp>(() => new RalvoviaApp());

            Register<IContestRepository>(() => new ContestRepository());
            Register<IReportRepository>(() => new ReportRepository());

            Register<IContestService>(() => new HttpContestService());
            Register<IReportService>(() => new HttpReportService());
        }
    }
}
