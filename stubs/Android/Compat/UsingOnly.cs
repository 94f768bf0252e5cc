// Stand-in for Mono.Android namespaces the app names in `using` directives and calls nothing from
// (Android.Text.Method, Android.Icu.Text, Android.Gestures, Android.Locations, Org.Json): one type each, so
// that the namespaces exist, as in Mono.Android. No members: nothing calls them.
namespace Android.Text.Method
{
    public class PasswordTransformationMethod : Java.Lang.Object { }
}

namespace Android.Icu.Text
{
    public class ListFormatter : Java.Lang.Object { }
}

namespace Android.Gestures
{
    public class GestureOverlayView : Android.Views.ViewGroup { public GestureOverlayView(Android.Content.Context c) : base(c) { } }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object { }
}

namespace Org.Json
{
    public class JSONObject : Java.Lang.Object { }
}
