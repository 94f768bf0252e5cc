/*
 * Reads the current screen orientation from the context's resource configuration and sets the
 * requested orientation of an activity. The read methods only inspect the configuration, while the
 * set methods change what the activity asks the system for. LockOrientation pins the activity to
 * whichever of portrait or landscape it is in now, and unlockOrientation hands the choice back to
 * the sensor. Together they form a pair around work that should not be interrupted by rotation.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;

namespace PDVMobile.Utils
{
    public class OrientationUtil
    {
        public static int getOrientation(Context context)
        {
            var orientation = context.Resources.Configuration.Orientation;
            // Returns the raw numeric value of the configuration's Orientation enum.
            return (int)orientation;
        }

        public static bool isVertical(Context context)
        {
            var orientation = context.Resources.Configuration.Orientation;
            return (Android.Content.Res.Orientation.Portrait == orientation);
        }

        public static bool isHorizontal(Context context)
        {
            var orientation = context.Resources.Configuration.Orientation;
            return (Android.Content.Res.Orientation.Landscape == orientation);
        }

        public static void setOrientationVertical(Activity context)
        {
            context.RequestedOrientation = ScreenOrientation.Portrait;
        }

        public static void setOrientationHorizontal(Activity context)
        {
            context.RequestedOrientation = ScreenOrientation.Landscape;
        }

        public static bool isHorizontalTablet(Context context)
        {
            // The screen-size bits are masked out of ScreenLayout and compared with SizeLarge
            // exactly, so an extra-large screen does not count. The result is true only for a
            // large screen that is currently in landscape.
            return (((int)context.Resources.Configuration.ScreenLayout & (int)ScreenLayout.SizeMask) ==
                    (int)ScreenLayout.SizeLarge) &&
                   context.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape;

        }

        public static void LockOrientation(Activity activity)
        {

            var currentOrientation = activity.Resources.Configuration.Orientation;

            // Any orientation other than landscape, including undefined, locks to portrait.
            if (currentOrientation == Android.Content.Res.Orientation.Landscape)
            {
                activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
            }
            else
                activity.RequestedOrientation = Android
                            .Content.PM.ScreenOrientation.Portrait;
        }

        public static void unlockOrientation(Activity activity)
        {
            // Sensor lets the physical sensor choose the orientation again, replacing a lock set
            // by LockOrientation or by the setOrientation methods.
            activity.RequestedOrientation = Android
                        .Content.PM.ScreenOrientation.Sensor;
        }
    }
}
