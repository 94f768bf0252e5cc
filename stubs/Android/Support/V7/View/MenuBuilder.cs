// Stand-in for Android.Support.V7.View.Menu.MenuBuilder (Android Support v7 AppCompat): the menu class AppCompat hands to
// OnCreateOptionsMenu; here the stand-in's menu plus the "optional icons visible" flag of the overflow.
using Android.Content;

namespace Android.Support.V7.View.Menu
{
    public class MenuBuilder : AndroidStub.Menu
    {
        public MenuBuilder(Context context) : base(context) { }
        public bool OptionalIconsVisible { get; private set; }
        public void SetOptionalIconsVisible(bool visible) => OptionalIconsVisible = visible;
    }
}
