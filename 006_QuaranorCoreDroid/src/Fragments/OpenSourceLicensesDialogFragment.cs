/*
 * Dialog that shows the licenses.html asset in a web view, read fully into a string and loaded as
 * UTF-8 HTML, with a single OK button that dismisses it.
 */
using System.IO;
using Android.App;
using Android.OS;
using Android.Views;
using Binding;
using Quaranor.Localization.Properties;

namespace Quaranor.Core.Droid.Fragments
{
    public class OpenSourceLicensesDialogFragment : BaseDialogFragment
    {
        dialog_fragment_open_source_licenses Binding { get; set; }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            View inflated = InflateView(Resource.Layout.dialog_fragment_open_source_licenses);
            Binding = new dialog_fragment_open_source_licenses(inflated);

            string licenses;

            // The asset must exist, or Open throws and the dialog is not created. The using block
            // closes the stream once the text is read.
            using (var reader = new StreamReader(Activity.Assets.Open("licenses.html")))
            {
                licenses = reader.ReadToEnd();
            }

            // The empty base URL and history URL mean no page location is given for the loaded
            // HTML.
            Binding.web.LoadDataWithBaseURL("", licenses, "text/html", "UTF-8", "");

            return new AlertDialog.Builder(Activity)
                   .SetView(inflated)
                   .SetCancelable(true)
                   .SetPositiveButton(SharedResources.Ok, (sender, args) => Dismiss())
                   .Create();
        }
    }
}
