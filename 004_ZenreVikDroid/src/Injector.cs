using Quaranor.Core;
using Quaranor.Core.Droid;

namespace ZenreVik.Droid
{
    public static class Injector
    {
        public static void Inject()
        {
            // Singleton, so every Config lookup shares this one China-domain instance.
            InjectorHelper.RegisterSingleton<Config>(() => new DefaultConfig(ConfigDomain.China, null, null, null));
        }
    }
}
