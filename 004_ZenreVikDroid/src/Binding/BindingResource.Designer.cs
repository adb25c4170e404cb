#pragma warning disable 1591

using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Google.Android.Material.TextField;
using Xamarin.Android.Design;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace Binding
{
	internal sealed class item_contest_opted_in_row : LayoutBinding
	{
		private TextView __current_cvp_total_label;
		private TextView __current_cvp_total;
		private TextView __previous_cvp_total_label;
		private TextView __previous_cvp_total;
		private TextView __weekly_cvp_needed_label;
		private TextView __weekly_cvp_needed;
		private TextView __weeks_left_in_contest_label;
		private TextView __weeks_left_in_contest;
		private TextView __description;
		private TextView __footnote;
		private TextView __information;
		private TextView __opted_in_label;
		private TextView __title;
		private ImageButton __info_button;

		[Preserve(Conditional = true)]
		public item_contest_opted_in_row(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public item_contest_opted_in_row(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public TextView current_cvp_total_label => FindView<TextView>(2131230833, ref __current_cvp_total_label);
		public TextView current_cvp_total => FindView<TextView>(2131230832, ref __current_cvp_total);
		public TextView previous_cvp_total_label => FindView<TextView>(2131230967, ref __previous_cvp_total_label);
		public TextView previous_cvp_total => FindView<TextView>(2131230966, ref __previous_cvp_total);
		public TextView weekly_cvp_needed_label => FindView<TextView>(2131231088, ref __weekly_cvp_needed_label);
		public TextView weekly_cvp_needed => FindView<TextView>(2131231087, ref __weekly_cvp_needed);
		public TextView weeks_left_in_contest_label => FindView<TextView>(2131231090, ref __weeks_left_in_contest_label);
		public TextView weeks_left_in_contest => FindView<TextView>(2131231089, ref __weeks_left_in_contest);
		public TextView description => FindView<TextView>(2131230840, ref __description);
		public TextView footnote => FindView<TextView>(2131230875, ref __footnote);
		public TextView information => FindView<TextView>(2131230909, ref __information);
		public TextView opted_in_label => FindView<TextView>(2131230952, ref __opted_in_label);
		public TextView title => FindView<TextView>(2131231048, ref __title);
		public ImageButton info_button => FindView<ImageButton>(2131230908, ref __info_button);
	}

	internal sealed class item_contest_opted_out_row : LayoutBinding
	{
		private TextView __information;
		private Button __opt_in_button;
		private TextView __title;
		private ImageButton __info_button;

		[Preserve(Conditional = true)]
		public item_contest_opted_out_row(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public item_contest_opted_out_row(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public TextView information => FindView<TextView>(2131230909, ref __information);
		public Button opt_in_button => FindView<Button>(2131230951, ref __opt_in_button);
		public TextView title => FindView<TextView>(2131231048, ref __title);
		public ImageButton info_button => FindView<ImageButton>(2131230908, ref __info_button);
	}

	internal sealed class item_fpv_report_cell : LayoutBinding
	{
		private View __view;
		private View __view2;
		private View __view3;
		private CardView __expiration_container;
		private TextView __expiration;
		private TextView __amount;

		[Preserve(Conditional = true)]
		public item_fpv_report_cell(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public item_fpv_report_cell(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public View view => FindView<View>(2131231073, ref __view);
		public View view2 => FindView<View>(2131231074, ref __view2);
		public View view3 => FindView<View>(2131231075, ref __view3);
		public CardView expiration_container => FindView<CardView>(2131230861, ref __expiration_container);
		public TextView expiration => FindView<TextView>(2131230860, ref __expiration);
		public TextView amount => FindView<TextView>(2131230788, ref __amount);
	}

	internal sealed class fragment_fpv_report : LayoutBinding
	{
		private ConstraintLayout __fpv_report_screen;
		private TextView __total_available;
		private TextView __free_voucher_label;
		private RecyclerView __recycler_view;
		private FrameLayout __loading_bar_view;
		private ProgressBar __loading_bar;
		private SwipeRefreshLayout __swipe_refresh_layout;
		private TextView __data_last_refreshed;
		private TextView __csp_period_text;
		private TextView __csp_amount_value;

		[Preserve(Conditional = true)]
		public fragment_fpv_report(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public fragment_fpv_report(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public ConstraintLayout fpv_report_screen => FindView<ConstraintLayout>(2131230880, ref __fpv_report_screen);
		public TextView total_available => FindView<TextView>(2131231058, ref __total_available);
		public TextView free_voucher_label => FindView<TextView>(2131230882, ref __free_voucher_label);
		public RecyclerView recycler_view => FindView<RecyclerView>(2131230973, ref __recycler_view);
		public FrameLayout loading_bar_view => FindView<FrameLayout>(2131230923, ref __loading_bar_view);
		public ProgressBar loading_bar => FindView<ProgressBar>(2131230922, ref __loading_bar);
		public SwipeRefreshLayout swipe_refresh_layout => FindView<SwipeRefreshLayout>(2131231109, ref __swipe_refresh_layout);
		public TextView data_last_refreshed => FindView<TextView>(2131231106, ref __data_last_refreshed);
		public TextView csp_period_text => FindView<TextView>(2131231105, ref __csp_period_text);
		public TextView csp_amount_value => FindView<TextView>(2131231104, ref __csp_amount_value);
	}

	internal sealed class layout_contest_item_title : LayoutBinding
	{
		private TextView __title;
		private ImageButton __info_button;

		[Preserve(Conditional = true)]
		public layout_contest_item_title(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public layout_contest_item_title(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public TextView title => FindView<TextView>(2131231048, ref __title);
		public ImageButton info_button => FindView<ImageButton>(2131230908, ref __info_button);
	}

	internal sealed class activity_app_upgrade : LayoutBinding
	{
		private TextView __title;
		private TextView __message;
		private Button __close;

		[Preserve(Conditional = true)]
		public activity_app_upgrade(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public activity_app_upgrade(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public TextView title => FindView<TextView>(2131231048, ref __title);
		public TextView message => FindView<TextView>(2131230934, ref __message);
		public Button close => FindView<Button>(2131230824, ref __close);
	}

	internal sealed class fragment_abcc_report : LayoutBinding
	{
		private ConstraintLayout __abcc_report_screen;
		private Guideline __guideline;
		private ConstraintLayout __header;
		private TextView __header_market;
		private TextView __header_date_earned;
		private TextView __header_date_used;
		private TextView __header_placement;
		private RecyclerView __list;
		private FrameLayout __loading_bar_view;
		private ProgressBar __loading_bar;

		[Preserve(Conditional = true)]
		public fragment_abcc_report(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public fragment_abcc_report(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public ConstraintLayout abcc_report_screen => FindView<ConstraintLayout>(2131230726, ref __abcc_report_screen);
		public Guideline guideline => FindView<Guideline>(2131230888, ref __guideline);
		public ConstraintLayout header => FindView<ConstraintLayout>(2131230891, ref __header);
		public TextView header_market => FindView<TextView>(2131230898, ref __header_market);
		public TextView header_date_earned => FindView<TextView>(2131230896, ref __header_date_earned);
		public TextView header_date_used => FindView<TextView>(2131230897, ref __header_date_used);
		public TextView header_placement => FindView<TextView>(2131230899, ref __header_placement);
		public RecyclerView list => FindView<RecyclerView>(2131230918, ref __list);
		public FrameLayout loading_bar_view => FindView<FrameLayout>(2131230923, ref __loading_bar_view);
		public ProgressBar loading_bar => FindView<ProgressBar>(2131230922, ref __loading_bar);
	}

	internal sealed class item_abcc_report : LayoutBinding
	{
		private TextView __market;
		private TextView __date_earned;
		private TextView __date_used;
		private TextView __placement;

		[Preserve(Conditional = true)]
		public item_abcc_report(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public item_abcc_report(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public TextView market => FindView<TextView>(2131230926, ref __market);
		public TextView date_earned => FindView<TextView>(2131230836, ref __date_earned);
		public TextView date_used => FindView<TextView>(2131230837, ref __date_used);
		public TextView placement => FindView<TextView>(2131230965, ref __placement);
	}

	internal sealed class activity_abcc_faq : LayoutBinding
	{
		private CoordinatorLayout __coordinator;
		private TextView __faq_1_question;
		private TextView __faq_1_answer;
		private TextView __faq_2_question;
		private TextView __faq_2_answer;
		private TextView __faq_3_question;
		private TextView __faq_3_answer;
		private TextView __faq_4_question;
		private TextView __faq_4_answer;
		private Toolbar __toolbar;

		[Preserve(Conditional = true)]
		public activity_abcc_faq(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public activity_abcc_faq(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public CoordinatorLayout coordinator => FindView<CoordinatorLayout>(2131230831, ref __coordinator);
		public TextView faq_1_question => FindView<TextView>(2131230863, ref __faq_1_question);
		public TextView faq_1_answer => FindView<TextView>(2131230862, ref __faq_1_answer);
		public TextView faq_2_question => FindView<TextView>(2131230865, ref __faq_2_question);
		public TextView faq_2_answer => FindView<TextView>(2131230864, ref __faq_2_answer);
		public TextView faq_3_question => FindView<TextView>(2131230867, ref __faq_3_question);
		public TextView faq_3_answer => FindView<TextView>(2131230866, ref __faq_3_answer);
		public TextView faq_4_question => FindView<TextView>(2131230869, ref __faq_4_question);
		public TextView faq_4_answer => FindView<TextView>(2131230868, ref __faq_4_answer);
		public Toolbar toolbar => FindView<Toolbar>(2131231051, ref __toolbar);
	}

	internal sealed class activity_login : LayoutBinding
	{
		private ScrollView __login_screen;
		private ImageView __app_icon;
		private TextView __app_name;
		private CardView __form_card_view;
		private ConstraintLayout __form_container;
		private TextView __username_label;
		private TextInputLayout __username_layout;
		private TextInputEditText __username_input;
		private TextView __password_label;
		private TextInputLayout __password_layout;
		private TextInputEditText __password_input;
		private TextView __privacy_policy;
		private Group __password_group;
		private Button __login_button;
		private TextView __forgot_password_link;
		private ProgressBar __busy_indicator;
		private CheckBox __login_with_token;
		private TextView __token_label;
		private TextInputLayout __token_layout;
		private TextInputEditText __token_input;
		private Group __token_group;

		[Preserve(Conditional = true)]
		public activity_login(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public activity_login(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public ScrollView login_screen => FindView<ScrollView>(2131230925, ref __login_screen);
		public ImageView app_icon => FindView<ImageView>(2131230789, ref __app_icon);
		public TextView app_name => FindView<TextView>(2131230790, ref __app_name);
		public CardView form_card_view => FindView<CardView>(2131230878, ref __form_card_view);
		public ConstraintLayout form_container => FindView<ConstraintLayout>(2131230879, ref __form_container);
		public TextView username_label => FindView<TextView>(2131231071, ref __username_label);
		public TextInputLayout username_layout => FindView<TextInputLayout>(2131231072, ref __username_layout);
		public TextInputEditText username_input => FindView<TextInputEditText>(2131231070, ref __username_input);
		public TextView password_label => FindView<TextView>(2131230961, ref __password_label);
		public TextInputLayout password_layout => FindView<TextInputLayout>(2131230962, ref __password_layout);
		public TextInputEditText password_input => FindView<TextInputEditText>(2131230960, ref __password_input);
		public TextView privacy_policy => FindView<TextView>(2131230968, ref __privacy_policy);
		public Group password_group => FindView<Group>(2131230959, ref __password_group);
		public Button login_button => FindView<Button>(2131230924, ref __login_button);
		public TextView forgot_password_link => FindView<TextView>(2131230877, ref __forgot_password_link);
		public ProgressBar busy_indicator => FindView<ProgressBar>(2131230806, ref __busy_indicator);
		public CheckBox login_with_token => FindView<CheckBox>(2131231108, ref __login_with_token);
		public TextView token_label => FindView<TextView>(2131231112, ref __token_label);
		public TextInputLayout token_layout => FindView<TextInputLayout>(2131231113, ref __token_layout);
		public TextInputEditText token_input => FindView<TextInputEditText>(2131231111, ref __token_input);
		public Group token_group => FindView<Group>(2131231110, ref __token_group);
	}

	internal sealed class layout_volume_report_chart : LayoutBinding
	{
		private ZenreVik.Droid.RalvoviaBarChart __bar_chart;
		private View __view;

		[Preserve(Conditional = true)]
		public layout_volume_report_chart(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public layout_volume_report_chart(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public ZenreVik.Droid.RalvoviaBarChart bar_chart => FindView<ZenreVik.Droid.RalvoviaBarChart>(2131230794, ref __bar_chart);
		public View view => FindView<View>(2131231073, ref __view);
	}

	internal sealed class toolbar : LayoutBinding
	{
		private Toolbar __toolbar;

		[Preserve(Conditional = true)]
		public toolbar(Activity client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		[Preserve(Conditional = true)]
		public toolbar(View client, OnLayoutItemNotFoundHandler itemNotFoundHandler = null)
			: base(client, itemNotFoundHandler)
		{
		}

		public Toolbar toolbar_View => FindView<Toolbar>(2131231051, ref __toolbar);
	}
}
#pragma warning restore 1591
