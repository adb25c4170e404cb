using System.Globalization;

namespace Quaranor.Core.Extensions.CultureInfoExtensions
{
    public static class CultureInfoExtension
    {
        /// <summary>
        /// Gives a specific culture that formats numbers and currency: a neutral culture such as
        /// "ms" becomes its default specific one. Never throws; on failure the input comes back.
        /// </summary>
        public static CultureInfo Normalize(this CultureInfo ci)
        {
            if (ci == null || !ci.IsNeutralCulture)
                return ci;
            try
            {
                return CultureInfo.CreateSpecificCulture(ci.Name);
            }
            catch (CultureNotFoundException)
            {
                return ci;
            }
        }
    }
}
