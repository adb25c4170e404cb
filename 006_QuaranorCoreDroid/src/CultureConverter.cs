using Quaranor.Localization;
using System;
using System.Globalization;
using System.Threading;

namespace Quaranor.Core.Droid
{
    public class CultureConverter : BaseCultureConverter
    {
        public override void SetLocale(CultureInfo ci)
        {
            // Sets both the formatting culture and the UI culture, and only on the calling thread.
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            Console.WriteLine("CurrentCulture set: " + ci.Name);
        }

        protected override Tuple<string, string, string> GetDeviceLanguageAndCountryAndScript()
        {
            // Java locale strings look like "en", "en_US" or "sr_RS_#Latn". The last gives ("sr",
            // "RS", "Latn") after the leading '#' is removed.
            var locale = Java.Util.Locale.Default.ToString().Split('_');

            return locale.Length == 3
                ? new Tuple<string, string, string>(locale[0], locale[1], locale[2].Remove(0, 1))
                : locale.Length == 2
                    ? new Tuple<string, string, string>(locale[0], locale[1], string.Empty)
                    : new Tuple<string, string, string>(locale[0], string.Empty, string.Empty);
        }
    }
}
