/*
 * Gives the base localizer the generated resource table and culture. The culture is set once, at
 * construction, from the given culture converter or, when none is passed, one resolved through
 * Get.
 */
using System.Globalization;
using System.Resources;
using Quaranor.Core;
using static Quaranor.Core.InjectorHelper;
using Quaranor.Localization;
using ZenreVik.Core.Properties;

namespace ZenreVik.Core
{
    public class Localizer : BaseLocalizer
    {
        public Localizer(ICultureConverter cultureConverter = null)
            : base(cultureConverter)
        {
            // AppResources.Culture is static, so each new Localizer replaces the culture for every
            // reader of AppResources.
            AppResources.Culture = (cultureConverter ?? Get<ICultureConverter>()).GetCurrentCultureInfo();
        }

        protected override ResourceManager ResourceManager => AppResources.ResourceManager;

        protected override CultureInfo Culture => AppResources.Culture;
    }
}
