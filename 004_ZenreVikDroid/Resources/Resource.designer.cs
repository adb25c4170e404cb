// Hand-kept in place of the resource designer Xamarin generates: the numbers of the resources in Resources/ beside
// this file. Ids follow the one alphabetical table of the binding classes (type 0x7f08); menu_settings and
// market_detail_container keep their own numbers. Ids for views the tables never numbered start at
// 0x7f080180. Ids shared with 006 (loading_bar, loading_bar_view, toolbar) have the same numbers there.
namespace ZenreVik.Droid
{
    public partial class Resource
    {
        public partial class Boolean
        {
            public const int two_pane_mode = 0x7f040000;
        }

        public partial class Color
        {
            public const int conferencePurple = 0x7f050000;
            public const int gray_100 = 0x7f050001;
            public const int gray_50 = 0x7f050002;
            public const int gray_70 = 0x7f050003;
            public const int primaryPink = 0x7f050004;
            public const int primaryRed = 0x7f050005;
        }

        public partial class Drawable
        {
            public const int ic_caret_down = 0x7f070000;
            public const int ic_caret_up = 0x7f070001;
            public const int ic_info = 0x7f070002;
        }

        public partial class Id
        {
            public const int action_abcc_report = 0x7f080029;
            public const int action_change_sort_order = 0x7f08002a;
            public const int action_change_sort_order1 = 0x7f08002b;
            public const int action_contests_list = 0x7f080032;
            public const int action_fpv_report = 0x7f080035;
            public const int action_volume_report = 0x7f08003d;
            public const int amount = 0x7f080044;
            public const int app_icon = 0x7f080045;
            public const int app_name = 0x7f080046;
            public const int bar_chart = 0x7f08004a;
            public const int bottom_navigation = 0x7f08004f;
            public const int busy_indicator = 0x7f080056;
            public const int carryover1 = 0x7f080059;
            public const int carryover2 = 0x7f08005a;
            public const int carryover3 = 0x7f08005b;
            public const int carryover4 = 0x7f08005c;
            public const int carryover_label = 0x7f08005d;
            public const int chart_fragment_container = 0x7f08005e;
            public const int close = 0x7f080068;
            public const int commission_week_spinner = 0x7f08006a;
            public const int content_host = 0x7f08006b;
            public const int coordinator = 0x7f08006f;
            public const int current_cvp_total = 0x7f080070;
            public const int current_cvp_total_label = 0x7f080071;
            public const int date_earned = 0x7f080074;
            public const int date_used = 0x7f080075;
            public const int description = 0x7f080078;
            public const int empty_view = 0x7f080083;
            public const int expand_row = 0x7f08008a;
            public const int expiration = 0x7f08008c;
            public const int expiration_container = 0x7f08008d;
            public const int faq_1_answer = 0x7f08008e;
            public const int faq_1_question = 0x7f08008f;
            public const int faq_2_answer = 0x7f080090;
            public const int faq_2_question = 0x7f080091;
            public const int faq_3_answer = 0x7f080092;
            public const int faq_3_question = 0x7f080093;
            public const int faq_4_answer = 0x7f080094;
            public const int faq_4_question = 0x7f080095;
            public const int footnote = 0x7f08009b;
            public const int forgot_password_link = 0x7f08009d;
            public const int form_card_view = 0x7f08009e;
            public const int form_container = 0x7f08009f;
            public const int free_voucher_label = 0x7f0800a2;
            public const int header_date_earned = 0x7f0800b0;
            public const int header_date_used = 0x7f0800b1;
            public const int header_market = 0x7f0800b2;
            public const int header_placement = 0x7f0800b3;
            public const int info_button = 0x7f0800bc;
            public const int information = 0x7f0800bd;
            public const int list = 0x7f0800c6;
            public const int loading_bar = 0x7f0800ca;
            public const int loading_bar_view = 0x7f0800cb;
            public const int login_button = 0x7f0800cc;
            public const int login_screen = 0x7f0800cd;
            public const int market = 0x7f0800ce;
            public const int market_detail_container = 0x7f0800cf; // 2131230927, MarketDetailActivity
            public const int menu_settings = 0x7f0800d3; // 2131230931, MainActivity
            public const int message = 0x7f0800d6;
            public const int opt_in_button = 0x7f0800e7;
            public const int opted_in_label = 0x7f0800e8;
            public const int password_group = 0x7f0800ef;
            public const int password_input = 0x7f0800f0;
            public const int password_label = 0x7f0800f1;
            public const int password_layout = 0x7f0800f2;
            public const int placement = 0x7f0800f5;
            public const int previous_cvp_total = 0x7f0800f6;
            public const int previous_cvp_total_label = 0x7f0800f7;
            public const int privacy_policy = 0x7f0800f8;
            public const int recycler_view = 0x7f0800fd;
            public const int report_info = 0x7f0800fe;
            public const int side_menu = 0x7f08011f;
            public const int title = 0x7f080148;
            public const int toolbar = 0x7f08014b;
            public const int total1 = 0x7f08014e;
            public const int total2 = 0x7f08014f;
            public const int total3 = 0x7f080150;
            public const int total4 = 0x7f080151;
            public const int username_input = 0x7f08015e;
            public const int username_label = 0x7f08015f;
            public const int username_layout = 0x7f080160;
            public const int volume1 = 0x7f080168;
            public const int volume2 = 0x7f080169;
            public const int volume3 = 0x7f08016a;
            public const int volume4 = 0x7f08016b;
            public const int volume_label = 0x7f08016c;
            public const int weekly_cvp_needed = 0x7f08016f;
            public const int weekly_cvp_needed_label = 0x7f080170;
            public const int weeks_left_in_contest = 0x7f080171;
            public const int weeks_left_in_contest_label = 0x7f080172;
            public const int csp_amount_value = 0x7f080180;
            public const int csp_period_text = 0x7f080181;
            public const int data_last_refreshed = 0x7f080182;
            public const int login_with_token = 0x7f080184;
            public const int swipe_refresh_layout = 0x7f080185;
            public const int token_group = 0x7f080186;
            public const int token_input = 0x7f080187;
            public const int token_label = 0x7f080188;
            public const int token_layout = 0x7f080189;
        }

        public partial class Layout
        {
            public const int activity_abcc_faq = 0x7f0b0000;
            public const int activity_app_upgrade = 0x7f0b0001;
            public const int activity_login = 0x7f0b0002;
            public const int activity_main = 0x7f0b0003;
            public const int activity_market_detail = 0x7f0b0004;
            public const int activity_settings = 0x7f0b0005;
            public const int fragment_abcc_report = 0x7f0b0006;
            public const int fragment_contests_list = 0x7f0b0007;
            public const int fragment_fpv_report = 0x7f0b0008;
            public const int fragment_market_detail = 0x7f0b0009;
            public const int fragment_market_list = 0x7f0b000a;
            public const int spinner_dropdown_item_dark = 0x7f0b000b;
            public const int spinner_item_dark = 0x7f0b000c;
            public const int toolbar = 0x7f0b000d;
            public const int viewholder_abcc_report = 0x7f0b000e;
            public const int viewholder_abcc_report_outer = 0x7f0b000f;
            public const int viewholder_contest_already_in = 0x7f0b0010;
            public const int viewholder_contest_not_in = 0x7f0b0011;
            public const int viewholder_fpv = 0x7f0b0012;
            public const int viewholder_market_collapsed = 0x7f0b0013;
            public const int viewholder_market_expanded = 0x7f0b0014;
        }

        public partial class Menu
        {
            public const int info = 0x7f0c0000;
            public const int menu_bottom_navigation = 0x7f0c0001;
            public const int menu_main_options = 0x7f0c0002;
            public const int menu_sort = 0x7f0c0003;
        }

        public partial class Mipmap
        {
            public const int ic_launcher = 0x7f0d0000;
        }

        public partial class String
        {
            public const int info = 0x7f0f0000;
            public const int login_with_token = 0x7f0f0001;
            public const int mobile_app_name_ralvovia_reporting = 0x7f0f0002;
            public const int token = 0x7f0f0003;
            public const int username = 0x7f0f0004;
        }

        public partial class Style
        {
            public const int AppTheme = 0x7f100000;
            public const int AppTheme_NoActionBar = 0x7f100001;
            public const int AppTheme_NoActionBar_ConferencePurple = 0x7f100002;
            public const int SplashTheme = 0x7f100003;
        }

        public partial class Xml
        {
            public const int pref_main = 0x7f110000;
        }
    }
}
