// Stand-in for Android.Support.V4.Content.FileProvider (Android Support v4): shares a file as a content URI,
// content://<authority><absolute path>, which GetFile (and the ContentResolver) turn back into the file.
using System;
using Android.Content;

namespace Android.Support.V4.Content
{
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (string.IsNullOrEmpty(authority)) throw new ArgumentException("authority");
            var path = System.IO.Path.GetFullPath(file.AbsolutePath);
            return Android.Net.Uri.Parse("content://" + authority + string.Join("/", Array.ConvertAll(path.Split('/'), Uri.EscapeDataString)));
        }

        /// <summary>The file a URI of GetUriForFile stands for (null for another URI).</summary>
        public static Java.IO.File GetFile(Android.Net.Uri uri)
            => uri?.Scheme == "content" && !string.IsNullOrEmpty(uri.Path) ? new Java.IO.File(uri.Path) : null;
    }
}
