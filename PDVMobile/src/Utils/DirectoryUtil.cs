/*
 * Checks whether external storage permissions are available and, if not, asks the user for them.
 * The user's answer arrives later in the activity's permission callback under request code 100.
 */
using Android;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using System;

namespace PDVMobile.Utils
{
    public class DirectoryUtil
    {
        public static bool CheckSelfPermissionDiretory(Context context)
        {
            try
            {

                // Below API level 19 it returns true without checking anything.
                if ((int)Build.VERSION.SdkInt >= 19)
                {

                    // The request is made only when both permissions are missing; if either one is
                    // granted, the method returns true.
                    if (ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadExternalStorage) != Permission.Granted &&
                        ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                    {
                        // The context must be an Activity, or the cast throws and the catch
                        // returns false. Once the request is sent, the method falls through to
                        // return false, because the user has not answered yet.
                        ActivityCompat.RequestPermissions((Android.App.Activity)context, new string[] {
                            Manifest.Permission.ReadExternalStorage,
                            Manifest.Permission.WriteExternalStorage,
                        }, 100);

                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }
    }
}
