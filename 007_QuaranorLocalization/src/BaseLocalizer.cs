/*
 * Builds a localizer whose constructor resolves the current culture and applies it to both the
 * platform locale and the shared resources; subclasses supply the resource manager and culture.
 */
using System.Globalization;
using System.Resources;
using Quaranor.Core;
using Quaranor.Localization.Properties;

namespace Quaranor.Localization
{
    public abstract class BaseLocalizer : ILocalizer
    {
        protected BaseLocalizer(ICultureConverter cultureConverter = null)
        {
            // Without an argument, the converter comes from the injector.
            var converter = cultureConverter ?? InjectorHelper.Get<ICultureConverter>();

            var culture = converter.GetCurrentCultureInfo();

            converter.SetLocale(culture);
            SharedResources.Culture = culture;
        }

        protected abstract ResourceManager ResourceManager { get; }

        protected abstract CultureInfo Culture { get; }
    }
}
