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
            // Java locale strings look like "en", "en_US", "no_NO_NY" (a variant) or "sr_RS_#Latn". The
            // last gives ("sr", "RS", "Latn"): a script is the last part and starts with '#'.
            var locale = Java.Util.Locale.Default.ToString().Split('_');
            var script = locale.Length > 2 && locale[locale.Length - 1].StartsWith("#") ? locale[locale.Length - 1].Substring(1) : string.Empty;

            return new Tuple<string, string, string>(locale[0], locale.Length > 1 ? locale[1] : string.Empty, script);
        }
    }
}
