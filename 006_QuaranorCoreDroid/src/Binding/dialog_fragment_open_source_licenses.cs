/*
 * Gives typed access to the WebView in the open-source licenses dialog layout, bound either from
 * an activity or from an inflated view.
 */
namespace Binding
{
	// Metadata.xml XPath class reference: path="/layout/mode[@name='Default']/class[@name='dialog_fragment_open_source_licenses']"
	[global::Android.Runtime.Register("dialog_fragment_open_source_licenses", DoNotGenerateAcw=true)]
	internal sealed class dialog_fragment_open_source_licenses : global::Xamarin.Android.Design.LayoutBinding
	{
		/// <summary>
		/// Backing field handed by reference to FindView in the web property, together with the
		/// layout's web resource id.
		/// </summary>
		private Android.Webkit.WebView __web;
        // Metadata.xml XPath field reference: path="/layout/mode[@name='Default']/class[@name='dialog_fragment_open_source_licenses']/field[@name='web']"
        public Android.Webkit.WebView web { get { return FindView (global::Quaranor.Core.Droid.Resource.Id.web, ref __web); } }
        public dialog_fragment_open_source_licenses (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : base (client, itemNotFoundHandler) { }
        /// <summary>
        /// The optional item-not-found handler is forwarded unchanged to the base binding, and it
        /// defaults to null.
        /// </summary>
        public dialog_fragment_open_source_licenses (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : base (client, itemNotFoundHandler) { }
	}
}
