// Stand-in for Android.Support.V4.App.ActivityCompat and Android.Support.V4.Content.ContextCompat (Android Support v4):
// permission checks and requests. Every permission is granted on this device (as for an app installed with them).
using Android.Content;
using Android.Content.PM;

namespace Android.Support.V4.App
{
    public class ActivityCompat : Content.ContextCompat
    {
        /// <summary>Asks for the permissions; the answer (all granted) reaches OnRequestPermissionsResult on the UI loop.</summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
            => activity.RequestPermissions(permissions, requestCode);
    }
}

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission)
            => context == null ? throw new System.ArgumentNullException(nameof(context)) : Permission.Granted;

        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => context.GetDrawable(id);
    }
}

namespace Android.Support.V4.Content.PM
{
    /// <summary>The support library's package-manager helpers (android.support.v4.content.pm): the app names the
    /// namespace in a using only.</summary>
    public static class PackageInfoCompat { }
}
