/*
 * Reports whether the device has an active network that is connected, and records in two static
 * flags whether that network was mobile or Wi-Fi.
 */
using Android.Content;
using Android.Net;
using System;


namespace PDVMobile.Utils
{
    public class CheckInternet
    {
        /// <summary>
        /// Both flags are only ever set to true here and never reset. After a switch from mobile to
        /// Wi-Fi, both stay true, so they show which link types were seen, not the current one.
        /// </summary>
        public static bool Wifi;
        public static bool Mobile;

        public static bool isNetworkConnected(Context context)
        {
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);

                NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;

                if (activeNetworkInfo != null && activeNetworkInfo.IsConnected)
                {
                    switch (activeNetworkInfo.Type)
                    {
                        case ConnectivityType.Mobile:
                            Mobile = true;
                            break;
                        case ConnectivityType.Wifi:
                            Wifi = true;
                            break;
                    }
                    // IsConnected was already checked above, so this always returns true.
                    return activeNetworkInfo.IsConnected;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
