using AndroidX.Preference;
using Android.Views;

namespace ZenreVik.Droid
{
    public class LinkerPreserver
    {
        static void Preserve()
        {
            // This method is to prevent the Linker from removing method calls that occur only in XML.
            Preference preference = null;
            // Must stay uncalled: both assignments dereference null and would throw if run.
            preference.Summary = string.Empty;
            View view = null;
            view.Selected = false;
        }
    }
}
