// Part of the Android stand-in (no Android counterpart): the apps outside the app that answer an intent started
// for a result. The gallery answers ACTION_PICK / ACTION_GET_CONTENT of image/*, video/* or */*: the user picks
// the newest file of that kind in the phone's camera folder (sdcard/DCIM under the device folder); with none, the
// user backs out (Canceled). The file manager answers ACTION_GET_CONTENT of a document type it knows (a workbook):
// the newest such file in sdcard/Download. Other intents leaving the app are cancelled.
using System;
using System.IO;
using System.Linq;
using Android.Content;

namespace AndroidStub
{
    public static class OutsideApps
    {
        static readonly System.Collections.Generic.Dictionary<string, string> documents = new System.Collections.Generic.Dictionary<string, string>
            { ["application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"] = ".xlsx" };
        static readonly string[] images = { ".png", ".jpg", ".jpeg", ".gif", ".bmp", ".webp" }, videos = { ".mp4", ".3gp", ".mkv", ".webm" };

        /// <summary>The result data of the app that handles the intent, or null when it is cancelled.</summary>
        public static Intent Answer(Intent intent)
        {
            if (intent.Action != Intent.ActionPick && intent.Action != Intent.ActionGetContent) return null;
            if (intent.Action == Intent.ActionGetContent && documents.TryGetValue(intent.Type ?? "", out var ext))
            {
                var doc = new DirectoryInfo(Device.Folder("sdcard/" + Android.OS.Environment.DirectoryDownloads)).EnumerateFiles("*" + ext)
                    .OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
                return doc == null ? null : new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(doc.FullName)));
            }
            var kind = (intent.Type ?? "*/*").Split('/')[0];
            var file = new DirectoryInfo(Device.Folder("sdcard/" + Android.OS.Environment.DirectoryDcim)).EnumerateFiles("*", SearchOption.AllDirectories)
                .Where(f => kind == "*" || (kind == "image" ? images : kind == "video" ? videos : Array.Empty<string>()).Contains(f.Extension.ToLowerInvariant()))
                .OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
            return file == null ? null : new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(file.FullName)));
        }
    }
}
