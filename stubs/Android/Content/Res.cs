// Stand-in for Android.Content.Res (Mono.Android): Resources reads strings and colours from the app's
// Resources/values; the configuration is a portrait phone.
using Android.Content.PM;

namespace Android.Content.Res
{
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }
    [System.Flags] public enum ScreenLayout { SizeUndefined = 0, SizeSmall = 1, SizeNormal = 2, SizeLarge = 3, SizeXlarge = 4, SizeMask = 15 }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation = Orientation.Portrait;
        public ScreenLayout ScreenLayout = ScreenLayout.SizeNormal;
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
        public class NotFoundException : System.Exception { public NotFoundException(string m) : base(m) { } }

        /// <summary>Portrait unless the top activity asked for a landscape orientation.</summary>
        public Configuration Configuration
        {
            get
            {
                var o = AndroidStub.ActivityManager.Top?.RequestedOrientation;
                return new Configuration { Orientation = o == ScreenOrientation.Landscape || o == ScreenOrientation.SensorLandscape ? Orientation.Landscape : Orientation.Portrait };
            }
        }

        public string GetString(int id) => AndroidStub.AppResources.GetString(id) ?? throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        public string GetString(int id, params object[] args) => string.Format(GetString(id), args);
        public string[] GetStringArray(int id) => AndroidStub.AppResources.GetStringArray(id);
        public Android.Graphics.Color GetColor(int id) => new Android.Graphics.Color(AndroidStub.AppResources.GetColor(id));
        /// <summary>
        /// The theme is ignored here, unlike Android, which resolves the colour's theme attributes
        /// with it; the theme overload of GetDrawable below ignores it too.
        /// </summary>
        public Android.Graphics.Color GetColor(int id, Theme theme) => GetColor(id);
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => AndroidStub.AppResources.GetDrawable(id);
        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);
        public Android.Util.DisplayMetrics DisplayMetrics => new Android.Util.DisplayMetrics();

        public class Theme : Java.Lang.Object { }
    }
}
