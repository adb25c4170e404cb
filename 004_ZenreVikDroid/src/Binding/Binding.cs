#pragma warning disable 1591
namespace Binding {
	/// <summary>
	/// Binds only the loading bar pair: a FrameLayout holder and a ProgressBar. The same two ids,
	/// 0x7f0800cb and 0x7f0800ca, are also resolved under the same names by activity_market_detail,
	/// fragment_market_list and fragment_contests_list. Code that shows or hides the loading bar
	/// can therefore read loading_bar_view and loading_bar the same way from any of these bindings.
	/// </summary>
	internal sealed class horizontal_progress_bar : global::Xamarin.Android.Design.LayoutBinding {
		/// <summary>
		/// Starts null and is passed to FindView by ref, so the view found on the first read can be
		/// kept here rather than searched for again.
		/// </summary>
		private global::Android.Widget.FrameLayout __loading_bar_view;
		
		/// <summary>
		/// Has its own cache, separate from __loading_bar_view, so reading one property never fills
		/// the other.
		/// </summary>
		private global::Android.Widget.ProgressBar __loading_bar;
		
		/// <summary>
		/// Binds over an activity, so the views are looked up through that activity. Conditional
		/// preservation keeps this constructor through linking only when the class itself is kept.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public horizontal_progress_bar (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// Overload for a View client, for when the views sit under a given view rather than an
		/// activity. itemNotFoundHandler defaults to null and is handed to the base class, which
		/// decides what a missing id yields.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public horizontal_progress_bar (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// Each read calls FindView with the id and the backing field. After a successful lookup
		/// the field holds the view, so later reads can reuse it instead of walking the view tree.
		/// </summary>
		public global::Android.Widget.FrameLayout loading_bar_view {
			get {
				return this.FindView<global::Android.Widget.FrameLayout> (0x7f0800cb, ref this.__loading_bar_view);
			}
		}
		
		/// <summary>
		/// Resolved on its own by id 0x7f0800ca, not found through loading_bar_view, so it works
		/// even if loading_bar_view has never been read.
		/// </summary>
		public global::Android.Widget.ProgressBar loading_bar {
			get {
				return this.FindView<global::Android.Widget.ProgressBar> (0x7f0800ca, ref this.__loading_bar);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Binds an activity layout made of a coordinator, a toolbar, a FrameLayout named
	/// market_detail_container and the shared loading bar pair. The container id 0x7f0800cf is also
	/// exposed by fragment_market_list, and each binding finds the view with that id only within
	/// its own client.
	/// </summary>
	internal sealed class activity_market_detail : global::Xamarin.Android.Design.LayoutBinding {
		/// <summary>
		/// Same id, 0x7f08006f, as activity_main.coordinator. The two do not clash because each
		/// binding searches only its own client.
		/// </summary>
		private global::AndroidX.CoordinatorLayout.Widget.CoordinatorLayout __coordinator;
		
		/// <summary>
		/// Cache for the container property, filled on the first read that finds id 0x7f0800cf.
		/// </summary>
		private global::Android.Widget.FrameLayout __market_detail_container;
		
		private global::AndroidX.AppCompat.Widget.Toolbar __toolbar;

		private global::Android.Widget.FrameLayout __loading_bar_view;

		private global::Android.Widget.ProgressBar __loading_bar;

		/// <summary>
		/// Activity overload. The binding keeps the client given here, and every property of this
		/// class later searches that client.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public activity_market_detail (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload, with the same optional not-found handler as the Activity constructor.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public activity_market_detail (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// Typed as the AndroidX CoordinatorLayout, so callers get it already cast.
		/// </summary>
		public global::AndroidX.CoordinatorLayout.Widget.CoordinatorLayout coordinator {
			get {
				return this.FindView<global::AndroidX.CoordinatorLayout.Widget.CoordinatorLayout> (0x7f08006f, ref this.__coordinator);
			}
		}
		
		/// <summary>
		/// Finds the FrameLayout with id 0x7f0800cf. Whatever is placed into it is handled by the
		/// code that holds this binding, not by this class.
		/// </summary>
		public global::Android.Widget.FrameLayout market_detail_container {
			get {
				return this.FindView<global::Android.Widget.FrameLayout> (0x7f0800cf, ref this.__market_detail_container);
			}
		}
		
		/// <summary>
		/// Toolbar id 0x7f08014b is shared with activity_main and activity_settings, so toolbar
		/// setup code reads the same-named property on each binding.
		/// </summary>
		public global::AndroidX.AppCompat.Widget.Toolbar toolbar {
			get {
				return this.FindView<global::AndroidX.AppCompat.Widget.Toolbar> (0x7f08014b, ref this.__toolbar);
			}
		}

		/// <summary>
		/// Same id and type as horizontal_progress_bar.loading_bar_view, kept in this class's own
		/// cache field.
		/// </summary>
		public global::Android.Widget.FrameLayout loading_bar_view {
			get {
				return this.FindView<global::Android.Widget.FrameLayout> (0x7f0800cb, ref this.__loading_bar_view);
			}
		}

		/// <summary>
		/// ProgressBar with id 0x7f0800ca, resolved separately from loading_bar_view.
		/// </summary>
		public global::Android.Widget.ProgressBar loading_bar {
			get {
				return this.FindView<global::Android.Widget.ProgressBar> (0x7f0800ca, ref this.__loading_bar);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Binds the main activity's layout: a coordinator, a toolbar, a BottomNavigationView, the
	/// content_host FrameLayout, and a LinearLayout side_menu with four TextView action entries. It
	/// only finds these views; wiring navigation or click handlers is left to the code holding the
	/// binding.
	/// </summary>
	internal sealed class activity_main : global::Xamarin.Android.Design.LayoutBinding {
		private global::AndroidX.CoordinatorLayout.Widget.CoordinatorLayout __coordinator;
		
		/// <summary>
		/// Typed as the Material BottomNavigationView, so its navigation members are available with
		/// no cast.
		/// </summary>
		private global::Google.Android.Material.BottomNavigation.BottomNavigationView __bottom_navigation;
		
		private global::Android.Widget.FrameLayout __content_host;
		
		private global::AndroidX.AppCompat.Widget.Toolbar __toolbar;
		
		/// <summary>
		/// side_menu and the four action_* TextViews each have their own cache field. Reading an
		/// action view neither reads nor fills side_menu.
		/// </summary>
		private global::Android.Widget.LinearLayout __side_menu;
		
		private global::Android.Widget.TextView __action_volume_report;
		
		private global::Android.Widget.TextView __action_contests_list;
		
		private global::Android.Widget.TextView __action_fpv_report;
		
		private global::Android.Widget.TextView __action_abcc_report;

		/// <summary>
		/// Activity overload. No view is looked up during construction; every lookup waits until a
		/// property is first read.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public activity_main (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload, for building the binding over a view instead of the activity.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public activity_main (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// Resolves id 0x7f08006f, the same coordinator id as activity_market_detail.
		/// </summary>
		public global::AndroidX.CoordinatorLayout.Widget.CoordinatorLayout coordinator {
			get {
				return this.FindView<global::AndroidX.CoordinatorLayout.Widget.CoordinatorLayout> (0x7f08006f, ref this.__coordinator);
			}
		}
		
		/// <summary>
		/// Bottom navigation bar, id 0x7f08004f. It appears in no other binding here.
		/// </summary>
		public global::Google.Android.Material.BottomNavigation.BottomNavigationView bottom_navigation {
			get {
				return this.FindView<global::Google.Android.Material.BottomNavigation.BottomNavigationView> (0x7f08004f, ref this.__bottom_navigation);
			}
		}
		
		public global::Android.Widget.FrameLayout content_host {
			get {
				// activity_settings uses this same content_host id. Code that swaps fragments by id
				// should use the container of the activity it is currently running in.
				return this.FindView<global::Android.Widget.FrameLayout> (0x7f08006b, ref this.__content_host);
			}
		}
		
		/// <summary>
		/// Toolbar, id 0x7f08014b.
		/// </summary>
		public global::AndroidX.AppCompat.Widget.Toolbar toolbar {
			get {
				return this.FindView<global::AndroidX.AppCompat.Widget.Toolbar> (0x7f08014b, ref this.__toolbar);
			}
		}
		
		/// <summary>
		/// LinearLayout with id 0x7f08011f. Its children are not reached through this property;
		/// each action entry has its own property.
		/// </summary>
		public global::Android.Widget.LinearLayout side_menu {
			get {
				return this.FindView<global::Android.Widget.LinearLayout> (0x7f08011f, ref this.__side_menu);
			}
		}
		
		/// <summary>
		/// Each action_* property is a separate lookup by its own id, here 0x7f08003d, and is not
		/// derived from side_menu.
		/// </summary>
		public global::Android.Widget.TextView action_volume_report {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08003d, ref this.__action_volume_report);
			}
		}
		
		/// <summary>
		/// Action entry with id 0x7f080032.
		/// </summary>
		public global::Android.Widget.TextView action_contests_list {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080032, ref this.__action_contests_list);
			}
		}
		
		/// <summary>
		/// Action entry with id 0x7f080035.
		/// </summary>
		public global::Android.Widget.TextView action_fpv_report {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080035, ref this.__action_fpv_report);
			}
		}
		
		/// <summary>
		/// Action entry with id 0x7f080029. The four action ids are distinct, so each property
		/// returns a different TextView.
		/// </summary>
		public global::Android.Widget.TextView action_abcc_report {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080029, ref this.__action_abcc_report);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Binds one TextView, text1, for a spinner item row, normally built over that row's View.
	/// item_spinner_dropdown resolves the same id 0x7f08013e under the same name, so code filling
	/// either kind of row reads text1 the same way.
	/// </summary>
	internal sealed class item_spinner : global::Xamarin.Android.Design.LayoutBinding {
		private global::Android.Widget.TextView __text1;
		
		/// <summary>
		/// Activity overload. A single-TextView row is normally bound through the View overload
		/// below.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public item_spinner (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload, taking the inflated row as its client.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public item_spinner (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// TextView with id 0x7f08013e, cached in __text1 after the first read.
		/// </summary>
		public global::Android.Widget.TextView text1 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08013e, ref this.__text1);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Dropdown counterpart of item_spinner: the same single text1 property with the same id, in a
	/// separate class so each row layout has its own binding type.
	/// </summary>
	internal sealed class item_spinner_dropdown : global::Xamarin.Android.Design.LayoutBinding {
		private global::Android.Widget.TextView __text1;
		
		/// <summary>
		/// Activity overload, kept for symmetry with the other bindings.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public item_spinner_dropdown (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload, taking a dropdown row as its client.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public item_spinner_dropdown (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// Same id 0x7f08013e as item_spinner.text1.
		/// </summary>
		public global::Android.Widget.TextView text1 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08013e, ref this.__text1);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Binds the collapsed market row: an expand_row ConstraintLayout, four header guidelines, a
	/// market TextView and four totals. item_volume_report_expanded_row resolves every one of these
	/// ids under the same names, so code that fills this shared part can run against either
	/// binding.
	/// </summary>
	internal sealed class item_volume_report_collapsed_row : global::Xamarin.Android.Design.LayoutBinding {
		/// <summary>
		/// Cache for the row's ConstraintLayout, id 0x7f08008a, which the expanded row uses too.
		/// </summary>
		private global::AndroidX.ConstraintLayout.Widget.ConstraintLayout __expand_row;
		
		/// <summary>
		/// Guidelines header1 to header4 use consecutive ids 0x7f0800ac to 0x7f0800af, the same
		/// four found in fragment_market_list, market_list_header and the expanded row.
		/// </summary>
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header1_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header2_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header3_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header4_guideline;
		
		private global::Android.Widget.TextView __market;
		
		/// <summary>
		/// The total fields run total1, total3, total4, total2, but the ids rise with the suffix:
		/// total1 0x7f08014e, total2 0x7f08014f, total3 0x7f080150, total4 0x7f080151. Choose a
		/// view by its name, not by its place in the class.
		/// </summary>
		private global::Android.Widget.TextView __total1;
		
		private global::Android.Widget.TextView __total3;
		
		private global::Android.Widget.TextView __total4;
		
		private global::Android.Widget.TextView __total2;
		
		/// <summary>
		/// Activity overload. Rows are usually bound through the View overload over the row view.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public item_volume_report_collapsed_row (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload, taking the row view as its client.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public item_volume_report_collapsed_row (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// ConstraintLayout with id 0x7f08008a, the row's expand_row container.
		/// </summary>
		public global::AndroidX.ConstraintLayout.Widget.ConstraintLayout expand_row {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.ConstraintLayout> (0x7f08008a, ref this.__expand_row);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header1_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ac, ref this.__header1_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header2_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ad, ref this.__header2_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header3_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ae, ref this.__header3_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header4_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800af, ref this.__header4_guideline);
			}
		}
		
		/// <summary>
		/// TextView with id 0x7f0800ce, under the same name as in the expanded row.
		/// </summary>
		public global::Android.Widget.TextView market {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f0800ce, ref this.__market);
			}
		}
		
		/// <summary>
		/// First total, id 0x7f08014e.
		/// </summary>
		public global::Android.Widget.TextView total1 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08014e, ref this.__total1);
			}
		}
		
		/// <summary>
		/// Third total, id 0x7f080150, although it is declared second.
		/// </summary>
		public global::Android.Widget.TextView total3 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080150, ref this.__total3);
			}
		}
		
		/// <summary>
		/// Fourth total, id 0x7f080151.
		/// </summary>
		public global::Android.Widget.TextView total4 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080151, ref this.__total4);
			}
		}
		
		/// <summary>
		/// Second total, id 0x7f08014f, declared last.
		/// </summary>
		public global::Android.Widget.TextView total2 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08014f, ref this.__total2);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Binds the market list fragment: a root ConstraintLayout, six guidelines, the commission week
	/// Spinner, a RecyclerView, the loading bar pair, a market_detail_container, a
	/// SwipeRefreshLayout and a data_last_refreshed TextView. Its ids include every id of
	/// market_list_header and market_list_recycler_view, so those views can also be read through
	/// this larger binding.
	/// </summary>
	internal sealed class fragment_market_list : global::Xamarin.Android.Design.LayoutBinding {
		private global::AndroidX.ConstraintLayout.Widget.ConstraintLayout __volume_report_screen;
		
		/// <summary>
		/// guideline (0x7f0800a8), guideline_vertical (0x7f0800aa) and guideline_horizontal
		/// (0x7f0800a9) are three different ids, so they resolve three different views.
		/// </summary>
		private global::AndroidX.ConstraintLayout.Widget.Guideline __guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header1_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header2_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header3_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header4_guideline;
		
		/// <summary>
		/// Spinner with id 0x7f08006a, the same as market_list_header.commission_week_spinner.
		/// </summary>
		private global::Android.Widget.Spinner __commission_week_spinner;
		
		private global::AndroidX.RecyclerView.Widget.RecyclerView __recycler_view;
		
		private global::Android.Widget.FrameLayout __loading_bar_view;
		
		private global::Android.Widget.ProgressBar __loading_bar;

		/// <summary>
		/// Same id as activity_market_detail.market_detail_container. Here the lookup runs inside
		/// this binding's client, so it finds the view only if that client holds it.
		/// </summary>
		private global::Android.Widget.FrameLayout __market_detail_container;

		private global::AndroidX.ConstraintLayout.Widget.Guideline __guideline_vertical;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __guideline_horizontal;

		/// <summary>
		/// The swipe layout and data_last_refreshed use the same ids as in fragment_contests_list.
		/// </summary>
		private global::AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout __swipe_refresh_layout;

		private global::Android.Widget.TextView __data_last_refreshed;
		
		/// <summary>
		/// Activity overload. Fragment layouts are usually bound through the View overload over the
		/// fragment's root view.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public fragment_market_list (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload, taking the fragment's view as its client.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public fragment_market_list (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// Root ConstraintLayout, id 0x7f08016d.
		/// </summary>
		public global::AndroidX.ConstraintLayout.Widget.ConstraintLayout volume_report_screen {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.ConstraintLayout> (0x7f08016d, ref this.__volume_report_screen);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800a8, ref this.__guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header1_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ac, ref this.__header1_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header2_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ad, ref this.__header2_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header3_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ae, ref this.__header3_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header4_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800af, ref this.__header4_guideline);
			}
		}
		
		/// <summary>
		/// Returns the Spinner itself; filling it with items and handling selection is left to the
		/// caller.
		/// </summary>
		public global::Android.Widget.Spinner commission_week_spinner {
			get {
				return this.FindView<global::Android.Widget.Spinner> (0x7f08006a, ref this.__commission_week_spinner);
			}
		}
		
		/// <summary>
		/// RecyclerView, id 0x7f0800fd, shared with market_list_recycler_view and
		/// fragment_contests_list.
		/// </summary>
		public global::AndroidX.RecyclerView.Widget.RecyclerView recycler_view {
			get {
				return this.FindView<global::AndroidX.RecyclerView.Widget.RecyclerView> (0x7f0800fd, ref this.__recycler_view);
			}
		}
		
		/// <summary>
		/// Loading holder, id 0x7f0800cb.
		/// </summary>
		public global::Android.Widget.FrameLayout loading_bar_view {
			get {
				return this.FindView<global::Android.Widget.FrameLayout> (0x7f0800cb, ref this.__loading_bar_view);
			}
		}
		
		/// <summary>
		/// ProgressBar, id 0x7f0800ca.
		/// </summary>
		public global::Android.Widget.ProgressBar loading_bar {
			get {
				return this.FindView<global::Android.Widget.ProgressBar> (0x7f0800ca, ref this.__loading_bar);
			}
		}
		
		public global::Android.Widget.FrameLayout market_detail_container {
			get {
				return this.FindView<global::Android.Widget.FrameLayout> (0x7f0800cf, ref this.__market_detail_container);
			}
		}
		
		/// <summary>
		/// Vertical guideline, id 0x7f0800aa. The horizontal one, declared next, has the lower id
		/// 0x7f0800a9.
		/// </summary>
		public global::AndroidX.ConstraintLayout.Widget.Guideline guideline_vertical {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800aa, ref this.__guideline_vertical);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline guideline_horizontal {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800a9, ref this.__guideline_horizontal);
			}
		}

		/// <summary>
		/// Ids 0x7f080185 and 0x7f080182 are also used by fragment_contests_list, so code that
		/// handles pull-to-refresh or the last-refreshed text can read the same-named properties on
		/// both bindings.
		/// </summary>
		public global::AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout swipe_refresh_layout {
			get {
				// This view and data_last_refreshed came after the generated table, so their ids
				// come from the range that follows it (0x7f080180 on).
				return this.FindView<global::AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout> (0x7f080185, ref this.__swipe_refresh_layout);
			}
		}

		/// <summary>
		/// TextView with id 0x7f080182. Its text is set by the caller; this property only finds the
		/// view.
		/// </summary>
		public global::Android.Widget.TextView data_last_refreshed {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080182, ref this.__data_last_refreshed);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Binds the header strip: the four header guidelines and the commission week spinner, all with
	/// the same ids as in fragment_market_list. This lets the header be bound over a header view on
	/// its own.
	/// </summary>
	internal sealed class market_list_header : global::Xamarin.Android.Design.LayoutBinding {
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header1_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header2_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header3_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header4_guideline;
		
		private global::Android.Widget.Spinner __commission_week_spinner;
		
		/// <summary>
		/// Activity overload.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public market_list_header (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload, taking a header view as its client.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public market_list_header (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header1_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ac, ref this.__header1_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header2_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ad, ref this.__header2_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header3_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ae, ref this.__header3_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header4_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800af, ref this.__header4_guideline);
			}
		}
		
		/// <summary>
		/// Same Spinner id, 0x7f08006a, as fragment_market_list.
		/// </summary>
		public global::Android.Widget.Spinner commission_week_spinner {
			get {
				return this.FindView<global::Android.Widget.Spinner> (0x7f08006a, ref this.__commission_week_spinner);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Binds a single RecyclerView, id 0x7f0800fd, the id also used by fragment_market_list and
	/// fragment_contests_list.
	/// </summary>
	internal sealed class market_list_recycler_view : global::Xamarin.Android.Design.LayoutBinding {
		private global::AndroidX.RecyclerView.Widget.RecyclerView __recycler_view;
		
		/// <summary>
		/// Activity overload.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public market_list_recycler_view (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload, taking a view that holds the list as its client.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public market_list_recycler_view (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// Cached in __recycler_view after the first lookup succeeds.
		/// </summary>
		public global::AndroidX.RecyclerView.Widget.RecyclerView recycler_view {
			get {
				return this.FindView<global::AndroidX.RecyclerView.Widget.RecyclerView> (0x7f0800fd, ref this.__recycler_view);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Binds the expanded market row: every view of item_volume_report_collapsed_row under the same
	/// name and id, plus a chart guideline, three row guidelines, a volume line and a carryover
	/// line of one label and four values each, a RalvoviaBarChart and a plain View. The extra
	/// properties are the only ones the collapsed binding lacks.
	/// </summary>
	internal sealed class item_volume_report_expanded_row : global::Xamarin.Android.Design.LayoutBinding {
		/// <summary>
		/// Cache for the chart guideline, id 0x7f080062, found only in this binding.
		/// </summary>
		private global::AndroidX.ConstraintLayout.Widget.Guideline __chart_left_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header1_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header2_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header3_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __header4_guideline;
		
		/// <summary>
		/// Row guidelines row1 to row3 use consecutive ids 0x7f080101 to 0x7f080103.
		/// </summary>
		private global::AndroidX.ConstraintLayout.Widget.Guideline __row1_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __row2_guideline;
		
		private global::AndroidX.ConstraintLayout.Widget.Guideline __row3_guideline;
		
		/// <summary>
		/// The volume and carryover lines follow the totals' pattern: fields are listed 1, 3, 4, 2
		/// while ids rise with the suffix, volume1 0x7f080168 to volume4 0x7f08016b and carryover1
		/// 0x7f080059 to carryover4 0x7f08005c. Each label has its own id.
		/// </summary>
		private global::Android.Widget.TextView __volume_label;
		
		private global::Android.Widget.TextView __volume1;
		
		private global::Android.Widget.TextView __volume3;
		
		private global::Android.Widget.TextView __volume4;
		
		private global::Android.Widget.TextView __volume2;
		
		private global::Android.Widget.TextView __carryover_label;
		
		private global::Android.Widget.TextView __carryover1;
		
		private global::Android.Widget.TextView __carryover3;
		
		private global::Android.Widget.TextView __carryover4;
		
		private global::Android.Widget.TextView __carryover2;
		
		private global::AndroidX.ConstraintLayout.Widget.ConstraintLayout __expand_row;
		
		private global::Android.Widget.TextView __market;
		
		private global::Android.Widget.TextView __total1;
		
		private global::Android.Widget.TextView __total3;
		
		private global::Android.Widget.TextView __total4;
		
		private global::Android.Widget.TextView __total2;
		
		/// <summary>
		/// Typed as ZenreVik.Droid.RalvoviaBarChart. The same id, 0x7f08004a, is resolved by
		/// fragment_market_detail.
		/// </summary>
		private global::ZenreVik.Droid.RalvoviaBarChart __bar_chart;
		
		/// <summary>
		/// Named view and typed as the base View class, so callers reach only View members unless
		/// they cast.
		/// </summary>
		private global::Android.Views.View __view;
		
		/// <summary>
		/// Activity overload.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public item_volume_report_expanded_row (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload, taking the expanded row view as its client.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public item_volume_report_expanded_row (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// Left edge guideline for the chart area, id 0x7f080062.
		/// </summary>
		public global::AndroidX.ConstraintLayout.Widget.Guideline chart_left_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f080062, ref this.__chart_left_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header1_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ac, ref this.__header1_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header2_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ad, ref this.__header2_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header3_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800ae, ref this.__header3_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline header4_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f0800af, ref this.__header4_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline row1_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f080101, ref this.__row1_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline row2_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f080102, ref this.__row2_guideline);
			}
		}
		
		public global::AndroidX.ConstraintLayout.Widget.Guideline row3_guideline {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.Guideline> (0x7f080103, ref this.__row3_guideline);
			}
		}
		
		/// <summary>
		/// Label of the volume line, id 0x7f08016c, separate from the four value views.
		/// </summary>
		public global::Android.Widget.TextView volume_label {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08016c, ref this.__volume_label);
			}
		}
		
		/// <summary>
		/// Volume value 1, id 0x7f080168.
		/// </summary>
		public global::Android.Widget.TextView volume1 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080168, ref this.__volume1);
			}
		}
		
		public global::Android.Widget.TextView volume3 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08016a, ref this.__volume3);
			}
		}
		
		public global::Android.Widget.TextView volume4 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08016b, ref this.__volume4);
			}
		}
		
		public global::Android.Widget.TextView volume2 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080169, ref this.__volume2);
			}
		}
		
		/// <summary>
		/// Label of the carryover line, id 0x7f08005d, which follows carryover4 at 0x7f08005c.
		/// </summary>
		public global::Android.Widget.TextView carryover_label {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08005d, ref this.__carryover_label);
			}
		}
		
		/// <summary>
		/// Carryover value 1, id 0x7f080059.
		/// </summary>
		public global::Android.Widget.TextView carryover1 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080059, ref this.__carryover1);
			}
		}
		
		public global::Android.Widget.TextView carryover3 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08005b, ref this.__carryover3);
			}
		}
		
		public global::Android.Widget.TextView carryover4 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08005c, ref this.__carryover4);
			}
		}
		
		public global::Android.Widget.TextView carryover2 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08005a, ref this.__carryover2);
			}
		}
		
		/// <summary>
		/// Same expand_row id as in the collapsed row.
		/// </summary>
		public global::AndroidX.ConstraintLayout.Widget.ConstraintLayout expand_row {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.ConstraintLayout> (0x7f08008a, ref this.__expand_row);
			}
		}
		
		public global::Android.Widget.TextView market {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f0800ce, ref this.__market);
			}
		}
		
		public global::Android.Widget.TextView total1 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08014e, ref this.__total1);
			}
		}
		
		public global::Android.Widget.TextView total3 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080150, ref this.__total3);
			}
		}
		
		public global::Android.Widget.TextView total4 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080151, ref this.__total4);
			}
		}
		
		public global::Android.Widget.TextView total2 {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f08014f, ref this.__total2);
			}
		}
		
		/// <summary>
		/// FindView hands back the chart already cast to RalvoviaBarChart.
		/// </summary>
		public global::ZenreVik.Droid.RalvoviaBarChart bar_chart {
			get {
				return this.FindView<global::ZenreVik.Droid.RalvoviaBarChart> (0x7f08004a, ref this.__bar_chart);
			}
		}
		
		/// <summary>
		/// View with id 0x7f080161, typed as plain View.
		/// </summary>
		public global::Android.Views.View view {
			get {
				return this.FindView<global::Android.Views.View> (0x7f080161, ref this.__view);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Binds only the bar chart of a market detail layout, with the same id and type as
	/// item_volume_report_expanded_row.bar_chart.
	/// </summary>
	internal sealed class fragment_market_detail : global::Xamarin.Android.Design.LayoutBinding {
		private global::ZenreVik.Droid.RalvoviaBarChart __bar_chart;

		/// <summary>
		/// Activity overload.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public fragment_market_detail (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload, taking the fragment's view as its client.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public fragment_market_detail (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// Cached in __bar_chart after the first successful lookup.
		/// </summary>
		public global::ZenreVik.Droid.RalvoviaBarChart bar_chart {
			get {
				return this.FindView<global::ZenreVik.Droid.RalvoviaBarChart> (0x7f08004a, ref this.__bar_chart);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Binds the settings activity: a RelativeLayout root, a content_host FrameLayout and the
	/// toolbar. content_host and toolbar use the same ids as in activity_main.
	/// </summary>
	internal sealed class activity_settings : global::Xamarin.Android.Design.LayoutBinding {
		private global::Android.Widget.RelativeLayout __settings_screen;
		
		private global::Android.Widget.FrameLayout __content_host;
		
		private global::AndroidX.AppCompat.Widget.Toolbar __toolbar;
		
		/// <summary>
		/// Activity overload, taking the settings activity as its client.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public activity_settings (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public activity_settings (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// RelativeLayout root, id 0x7f08011a.
		/// </summary>
		public global::Android.Widget.RelativeLayout settings_screen {
			get {
				return this.FindView<global::Android.Widget.RelativeLayout> (0x7f08011a, ref this.__settings_screen);
			}
		}
		
		/// <summary>
		/// FrameLayout with id 0x7f08006b, found within this binding's client.
		/// </summary>
		public global::Android.Widget.FrameLayout content_host {
			get {
				return this.FindView<global::Android.Widget.FrameLayout> (0x7f08006b, ref this.__content_host);
			}
		}
		
		/// <summary>
		/// Toolbar with id 0x7f08014b.
		/// </summary>
		public global::AndroidX.AppCompat.Widget.Toolbar toolbar {
			get {
				return this.FindView<global::AndroidX.AppCompat.Widget.Toolbar> (0x7f08014b, ref this.__toolbar);
			}
		}
	}
}
#pragma warning restore 1591
namespace Binding {
	
	/// <summary>
	/// Binds the contests list: a root ConstraintLayout, a banner ImageView, an empty_view
	/// TextView, a RecyclerView, the loading bar pair, a swipe layout and the last-refreshed text.
	/// Choosing whether empty_view or the list is shown is left to the code holding the binding;
	/// this class only finds the views.
	/// </summary>
	internal sealed class fragment_contests_list : global::Xamarin.Android.Design.LayoutBinding {
		private global::AndroidX.ConstraintLayout.Widget.ConstraintLayout __contests_screen;
		
		private global::Android.Widget.ImageView __banner_image;
		
		private global::Android.Widget.TextView __empty_view;
		
		private global::AndroidX.RecyclerView.Widget.RecyclerView __recycler_view;
		
		private global::Android.Widget.FrameLayout __loading_bar_view;

		private global::Android.Widget.ProgressBar __loading_bar;

		private global::AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout __swipe_refresh_layout;

		private global::Android.Widget.TextView __data_last_refreshed;

		/// <summary>
		/// Activity overload.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public fragment_contests_list (global::Android.App.Activity client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// View overload, taking the fragment's view as its client.
		/// </summary>
		[global::Android.Runtime.PreserveAttribute(Conditional=true)]
		public fragment_contests_list (global::Android.Views.View client, global::Xamarin.Android.Design.OnLayoutItemNotFoundHandler itemNotFoundHandler = null) : 
				base (client, itemNotFoundHandler)
		{
		}
		
		/// <summary>
		/// Root ConstraintLayout, id 0x7f08006e.
		/// </summary>
		public global::AndroidX.ConstraintLayout.Widget.ConstraintLayout contests_screen {
			get {
				return this.FindView<global::AndroidX.ConstraintLayout.Widget.ConstraintLayout> (0x7f08006e, ref this.__contests_screen);
			}
		}
		
		/// <summary>
		/// ImageView with id 0x7f080049. Its image is set by the caller.
		/// </summary>
		public global::Android.Widget.ImageView banner_image {
			get {
				return this.FindView<global::Android.Widget.ImageView> (0x7f080049, ref this.__banner_image);
			}
		}
		
		/// <summary>
		/// TextView with id 0x7f080083, resolved independently of recycler_view.
		/// </summary>
		public global::Android.Widget.TextView empty_view {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080083, ref this.__empty_view);
			}
		}
		
		/// <summary>
		/// Same RecyclerView id, 0x7f0800fd, as the market list bindings.
		/// </summary>
		public global::AndroidX.RecyclerView.Widget.RecyclerView recycler_view {
			get {
				return this.FindView<global::AndroidX.RecyclerView.Widget.RecyclerView> (0x7f0800fd, ref this.__recycler_view);
			}
		}
		
		public global::Android.Widget.FrameLayout loading_bar_view {
			get {
				return this.FindView<global::Android.Widget.FrameLayout> (0x7f0800cb, ref this.__loading_bar_view);
			}
		}

		public global::Android.Widget.ProgressBar loading_bar {
			get {
				return this.FindView<global::Android.Widget.ProgressBar> (0x7f0800ca, ref this.__loading_bar);
			}
		}

		/// <summary>
		/// Same id as fragment_market_list.swipe_refresh_layout, 0x7f080185.
		/// </summary>
		public global::AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout swipe_refresh_layout {
			get {
				return this.FindView<global::AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout> (0x7f080185, ref this.__swipe_refresh_layout);
			}
		}

		/// <summary>
		/// Same id as fragment_market_list.data_last_refreshed, 0x7f080182.
		/// </summary>
		public global::Android.Widget.TextView data_last_refreshed {
			get {
				return this.FindView<global::Android.Widget.TextView> (0x7f080182, ref this.__data_last_refreshed);
			}
		}
	}
}
#pragma warning restore 1591
