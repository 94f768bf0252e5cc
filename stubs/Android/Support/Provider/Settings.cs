// Stand-in for Android.Provider.Settings.Secure and MediaStore (Mono.Android). The device's ANDROID_ID is the setting
// PDV_ANDROID_ID, else a random 64-bit hex id made on first use and kept in the device's data folder.
using System;
using Android.Content;

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The value of a secure setting; only android_id is known on this device, others are null.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                if (name != AndroidId) return null;
                var set = Environment.GetEnvironmentVariable("PDV_ANDROID_ID");
                if (!string.IsNullOrWhiteSpace(set)) return set.Trim();
                return AndroidStub.DeviceFiles.Persistent("android_id", () =>
                {
                    var b = new byte[8];
                    System.Security.Cryptography.RandomNumberGenerator.Fill(b);
                    return Convert.ToHexString(b).ToLowerInvariant();
                });
            }
        }
    }

    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
