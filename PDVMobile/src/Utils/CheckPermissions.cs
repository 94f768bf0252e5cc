using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Support.V4.Content;

namespace PDVMobile.Utils
{
    /// <summary>Run-time permission checks of the picker.</summary>
    public static class CheckPermissions
    {
        const int RequestCamera = 1783;

        /// <summary>
        /// True when the camera and storage permissions are granted. Without a context nothing can be
        /// checked (false); when an activity lacks them, it asks for them and answers false.
        /// </summary>
        public static bool CheckSelfPermissionCamera(Context context)
        {
            if (context == null) return false;
            string[] permissoes = { Manifest.Permission.Camera, Manifest.Permission.WriteExternalStorage };
            foreach (var p in permissoes)
            {
                if (ContextCompat.CheckSelfPermission(context, p) == Permission.Granted) continue;
                if (context is Activity activity) ActivityCompat.RequestPermissions(activity, permissoes, RequestCamera);
                return false;
            }
            return true;
        }
    }
}
