// Java side of the media picker library net.dortatec.mediapicker (bound by Net), run by the runtime stand-in:
// FileProcessing and Utility (paths of file and document uris, folders, copies), the picker enums, and the image and
// video picker builders, which keep their options; build() hands a picker those options. The stand-in has no image
// codec, so "compress" copies the image unchanged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Java.Interop;
using Uri = Android.Net.Uri;

namespace JavaSide.MediaPicker
{
    /// <summary>A Java enum constant: name, ordinal, and the values()/valueOf of its class.</summary>
    public abstract class JavaEnum<T> where T : JavaEnum<T>
    {
        static readonly List<T> all = new List<T>();
        protected JavaEnum(string name) { Name = name; Ordinal = all.Count; all.Add((T)this); }
        public string Name { get; }
        public int Ordinal { get; }
        public override string ToString() => Name;

        public static T[] values() { RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle); return all.ToArray(); }
        /// <summary>
        /// A null name throws IllegalArgumentException in this stub, unlike Java's Enum.valueOf,
        /// which throws NullPointerException for a null name.
        /// </summary>
        public static T valueOf(string name)
            => values().FirstOrDefault(v => v.Name == name)
               ?? throw new Java.Lang.IllegalArgumentException("No enum constant " + typeof(T).Name + "." + name);
    }

    /// <summary>The JPEG quality of each level (100 keeps the image as it is).</summary>
    [JavaClass("net/dortatec/mediapicker/Image/ImagePicker$ComperesLevel")]
    public sealed class ComperesLevel : JavaEnum<ComperesLevel>
    {
        public static readonly ComperesLevel HARD = new ComperesLevel("HARD", 20), MEDIUM = new ComperesLevel("MEDIUM", 50),
            NONE = new ComperesLevel("NONE", 100), SOFT = new ComperesLevel("SOFT", 80);
        readonly int value;
        ComperesLevel(string name, int value) : base(name) { this.value = value; }
        public int getValue() => value;
        public static ComperesLevel getEnum(int value) => values().FirstOrDefault(v => v.value == value);
    }

    [JavaClass("net/dortatec/mediapicker/Image/ImagePicker$Mode")]
    [JavaClass("net/dortatec/mediapicker/Video/VideoPicker$Mode")]
    public sealed class Mode : JavaEnum<Mode>
    {
        public static readonly Mode CAMERA = new Mode("CAMERA"), GALLERY = new Mode("GALLERY"), CAMERA_AND_GALLERY = new Mode("CAMERA_AND_GALLERY");
        Mode(string name) : base(name) { }
        public int getValue() => Ordinal;
    }

    [JavaClass("net/dortatec/mediapicker/Image/ImagePicker$Directory")]
    [JavaClass("net/dortatec/mediapicker/Video/VideoPicker$Directory")]
    public sealed class Directory : JavaEnum<Directory>
    {
        public static readonly Directory DEFAULT = new Directory("DEFAULT");
        Directory(string name) : base(name) { }
        public int getValue() => Ordinal;
    }

    [JavaClass("net/dortatec/mediapicker/Image/ImagePicker$Extension")]
    [JavaClass("net/dortatec/mediapicker/Video/VideoPicker$Extension")]
    public sealed class Extension : JavaEnum<Extension>
    {
        public static readonly Extension PNG = new Extension("PNG", ".png"), JPG = new Extension("JPG", ".jpg"), MP4 = new Extension("MP4", ".mp4");
        readonly string value;
        Extension(string name, string value) : base(name) { this.value = value; }
        public string getValue() => value;
    }

    /// <summary>The options of a picker; the image and video builders set them and return themselves.</summary>
    public abstract class PickerOptions
    {
        public Android.App.Activity Context;
        public Mode Mode = JavaSide.MediaPicker.Mode.CAMERA;
        public string Directory;
        public Extension Extension;
        public bool Debug;

        protected PickerOptions(Android.App.Activity context, string folder, Extension extension)
        {
            Context = context;
            Directory = Utility.PickerFolder(folder);
            Extension = extension;
        }

        public Android.App.Activity getContext() => Context;
        internal PickerOptions CopyForPicker() => (PickerOptions)MemberwiseClone();
    }

    [JavaClass("net/dortatec/mediapicker/Image/ImagePicker$Builder")]
    public sealed class ImagePickerBuilder : PickerOptions
    {
        public bool AllowMultiple, AllowOnline;
        public ComperesLevel Level = ComperesLevel.NONE;
        public int MinWidth, MinHeight;

        public ImagePickerBuilder(Android.App.Activity context) : base(context, "images", Extension.PNG) { }

        public ImagePickerBuilder allowMultipleImages(bool allowMultiple) { AllowMultiple = allowMultiple; return this; }
        public ImagePickerBuilder allowOnlineImages(bool allowOnlineImages) { AllowOnline = allowOnlineImages; return this; }
        public ImagePickerBuilder compressLevel(ComperesLevel level) { Level = level; return this; }
        public ImagePickerBuilder directory(string directory) { Directory = directory; return this; }
        public ImagePickerBuilder directory(Directory directory) { Directory = Utility.PickerFolder("images"); return this; }
        public ImagePickerBuilder enableDebuggingMode(bool debug) { Debug = debug; return this; }
        public ImagePickerBuilder extension(Extension extension) { Extension = extension; return this; }
        public ImagePickerBuilder mode(Mode mode) { Mode = mode; return this; }

        public ImagePickerBuilder scale(int minWidth, int minHeight)
        {
            if (minWidth < 0 || minHeight < 0) throw new Java.Lang.IllegalArgumentException("scale " + minWidth + "x" + minHeight);
            MinWidth = minWidth; MinHeight = minHeight;
            return this;
        }

        public ImagePicker build() => new ImagePicker(this);
    }

    /// <summary>A picker with the options its builder had when it was built.</summary>
    [JavaClass("net/dortatec/mediapicker/Image/ImagePicker")]
    public sealed class ImagePicker
    {
        public readonly ImagePickerBuilder Options;
        public ImagePicker(ImagePickerBuilder builder)
            => Options = (ImagePickerBuilder)(builder ?? throw new Java.Lang.NullPointerException("builder")).CopyForPicker();
    }

    [JavaClass("net/dortatec/mediapicker/Video/VideoPicker$Builder")]
    public sealed class VideoPickerBuilder : PickerOptions
    {
        public VideoPickerBuilder(Android.App.Activity context) : base(context, "videos", Extension.MP4) { }

        public VideoPickerBuilder directory(string directory) { Directory = directory; return this; }
        public VideoPickerBuilder directory(Directory directory) { Directory = Utility.PickerFolder("videos"); return this; }
        public VideoPickerBuilder enableDebuggingMode(bool debug) { Debug = debug; return this; }
        public VideoPickerBuilder extension(Extension extension) { Extension = extension; return this; }
        public VideoPickerBuilder mode(Mode mode) { Mode = mode; return this; }
        public VideoPicker build() => new VideoPicker(this);
    }

    [JavaClass("net/dortatec/mediapicker/Video/VideoPicker")]
    public sealed class VideoPicker
    {
        public readonly VideoPickerBuilder Options;
        public VideoPicker(VideoPickerBuilder builder) => Options = (VideoPickerBuilder)builder.CopyForPicker();
    }

    [JavaClass("net/dortatec/mediapicker/Utility")]
    public sealed class Utility
    {
        static readonly Random random = new Random();

        /// <summary>The picker's folder on external storage: /mediapicker/images/ or /mediapicker/videos/.</summary>
        public static string PickerFolder(string kind) => Android.OS.Environment.ExternalStorageDirectory.Path + "/mediapicker/" + kind + "/";

        public static string getRandomString()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            lock (random) return new string(Enumerable.Range(0, 16).Select(_ => chars[random.Next(chars.Length)]).ToArray());
        }

        public static void createFolder(string path) => System.IO.Directory.CreateDirectory(path);

        /// <summary>Writes the source image to the destination (unchanged: no codec here), creating its folder.</summary>
        public static void compressAndRotateIfNeeded(Java.IO.File sourceFile, Java.IO.File destinationFile, int value, int reqWidth, int reqHeight)
        {
            if (!File.Exists(sourceFile.Path)) throw new Java.IO.FileNotFoundException(sourceFile.Path + " (No such file or directory)");
            var dir = Path.GetDirectoryName(Path.GetFullPath(destinationFile.Path));
            System.IO.Directory.CreateDirectory(dir);
            File.Copy(sourceFile.Path, destinationFile.Path, true);
        }

        /// <summary>A compressed copy of the image in the picker's image folder; returns its path.</summary>
        public static string compressImage(string path)
        {
            if (!File.Exists(path)) throw new Java.IO.FileNotFoundException(path + " (No such file or directory)");
            var folder = PickerFolder("images");
            System.IO.Directory.CreateDirectory(folder);
            var dest = folder + getRandomString() + Path.GetExtension(path);
            File.Copy(path, dest);
            return dest;
        }

        public static string getRealPathFromURI(Android.Content.Context context, Uri contentUri)
            => contentUri.Scheme == "file" ? contentUri.Path : FileProcessing.getDataColumn(context, contentUri, null, null);
    }

    [JavaClass("net/dortatec/mediapicker/FileProcessing")]
    public sealed class FileProcessing
    {
        public static bool isExternalStorageDocument(Uri uri) => uri.Authority == "com.android.externalstorage.documents";
        public static bool isDownloadsDocument(Uri uri) => uri.Authority == "com.android.providers.downloads.documents";
        public static bool isMediaDocument(Uri uri) => uri.Authority == "com.android.providers.media.documents";

        /// <summary>The id of a document uri (content://authority/document/ID, ID percent-encoded), or null.</summary>
        static string DocumentId(Uri uri)
        {
            var s = uri.ToString().Split('?', '#')[0];
            int at = uri.Scheme == "content" ? s.IndexOf("/document/", "content://".Length, StringComparison.Ordinal) : -1;
            var id = at < 0 ? null : s.Substring(at + "/document/".Length);
            return string.IsNullOrEmpty(id) || id.Contains('/') ? null : System.Uri.UnescapeDataString(id);
        }

        /// <summary>The file path of a uri: document uris of external storage, downloads and media, content uris through
        /// the content resolver's _data column, file uris by their path; null otherwise.</summary>
        public static string getPath(Android.Content.Context context, Uri uri)
        {
            var id = DocumentId(uri);
            if (id != null)
            {
                var split = id.Split(':', 2);
                if (isExternalStorageDocument(uri))
                    return split[0].Equals("primary", StringComparison.OrdinalIgnoreCase) && split.Length == 2
                        ? Android.OS.Environment.ExternalStorageDirectory.Path + "/" + split[1] : null;
                if (isDownloadsDocument(uri))
                    return long.TryParse(id, out var n) ? getDataColumn(context, Uri.Parse("content://downloads/public_downloads/" + n), null, null) : null;
                if (isMediaDocument(uri) && split.Length == 2)
                {
                    var table = split[0] switch { "image" => "images", "video" => "video", "audio" => "audio", _ => null };
                    return table == null ? null
                        : getDataColumn(context, Uri.Parse("content://media/external/" + table + "/media"), "_id=?", new[] { split[1] });
                }
                return null;
            }
            if (uri.Scheme == "content") return getDataColumn(context, uri, null, null);
            if (uri.Scheme == "file") return uri.Path;
            return null;
        }

        /// <summary>The _data column of the first row the content resolver finds for the uri, or null.</summary>
        public static string getDataColumn(Android.Content.Context context, Uri uri, string selection, string[] selectionArgs)
        {
            var cursor = context.ContentResolver.Query(uri, new[] { "_data" }, selection, selectionArgs, null);
            try { return cursor != null && cursor.MoveToFirst() ? cursor.GetString(cursor.GetColumnIndexOrThrow("_data")) : null; }
            finally { cursor?.Close(); }
        }

        public static string getVideoPath(Uri uri, Android.App.Activity activity)
            => uri.Scheme == "file" ? uri.Path : getDataColumn(activity, uri, null, null);

        /// <summary>Copies a file, or a folder with everything in it, creating the target folders.</summary>
        public static void copyDirectory(Java.IO.File sourceLocation, Java.IO.File targetLocation)
        {
            string src = sourceLocation.Path, dst = targetLocation.Path;
            if (System.IO.Directory.Exists(src))
            {
                System.IO.Directory.CreateDirectory(dst);
                foreach (var child in System.IO.Directory.EnumerateFileSystemEntries(src))
                    copyDirectory(new Java.IO.File(child), new Java.IO.File(dst, Path.GetFileName(child)));
            }
            else if (File.Exists(src)) File.Copy(src, dst, true);
            else throw new Java.IO.FileNotFoundException(src + " (No such file or directory)");
        }
    }
}
