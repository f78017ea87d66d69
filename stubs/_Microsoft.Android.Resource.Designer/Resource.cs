// Stand-in for the _Microsoft.Android.Resource.Designer assembly that the Android build generates
// from the app's resources: the ids of the resources the app's code names. Android.Content.Res.Resources
// (Mono.Android stand-in) finds a resource's type and name from these fields.
namespace _Microsoft.Android.Resource.Designer
{
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Tabbar = 0x7f0b0001;
            public const int Toolbar = 0x7f0b0002;
        }

        public partial class Drawable
        {
            public const int thumb = 0x7f080001;
        }

        public partial class Raw
        {
            public const int path697331l = 0x7f110001;
            public const int path781857l = 0x7f110002;
        }
    }
}
