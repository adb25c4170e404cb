// Hand-kept in place of the resource designer Xamarin generates: the numbers of the resources in Resources/ beside
// this file. Ids that the app's layouts use too keep the app's numbers (type 0x7f08).
namespace Quaranor.Core.Droid
{
    public partial class Resource
    {
        public static class Animation
        {
            public const int slide_up = 0x7f010030;
        }

        public static class Drawable
        {
            public const int half_quaranor_logo = 0x7f0700a0;
        }

        public static class Id
        {
            public const int branding_image = 0x7f080050;
            public const int loading_bar = 0x7f0800ca;
            public const int loading_bar_view = 0x7f0800cb;
            public const int toolbar = 0x7f08014b;
            public const int web = 0x7f080173;
        }

        public static class Layout
        {
            public const int branding = 0x7f0b0030;
            public const int dialog_fragment_open_source_licenses = 0x7f0b0040;
            public const int horizontal_progress_bar = 0x7f0b0050;
        }

        public static class String
        {
            public const int device_screen_size = 0x7f0f0050;
        }

        public static class Styleable
        {
            public static readonly int[] ForegroundRelativeLayout = { 0x01010109, 0x01010200 };
            public const int ForegroundRelativeLayout_android_foreground = 0;
            public const int ForegroundRelativeLayout_android_foregroundGravity = 1;
            public static readonly int[] SquareImageView = { 0x010100c4 };
            public const int SquareImageView_android_orientation = 0;
        }
    }
}
