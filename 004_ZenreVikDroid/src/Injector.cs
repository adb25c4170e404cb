using Quaranor.Core;
using Quaranor.Core.Droid;

namespace ZenreVik.Droid
{
    public static class Injector
    {
        public static void Inject()
        {
            // Singleton, so every Config lookup shares this one Ralvovia-domain instance.
            InjectorHelper.RegisterSingleton<Config>(() => new DefaultConfig(ConfigDomain.Ralvovia, null, null, null));
        }
    }
}
