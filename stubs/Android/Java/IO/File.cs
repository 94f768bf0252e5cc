// Stand-in for Java.IO.File, Java.IO.FileOutputStream and Java.IO.ISerializable (Xamarin.Android), on the host's
// file system with java.io.File's path rules (joined with '/', repeated and trailing separators dropped).
using System;
using System.Linq;
using Android.Runtime;
using Java.Interop;

namespace Java.IO
{
    [Register("java/io/Serializable", "", "Java.IO.ISerializableInvoker")]
    public interface ISerializable : IJavaObject { }

    [Register("java/io/File", DoNotGenerateAcw = true)]
    public class File : Java.Lang.Object, ISerializable
    {
        readonly string path;

        public File(string pathname) { path = Normalize(pathname ?? throw new Java.Lang.NullPointerException()); }
        /// <summary>
        /// With a non-null parent, a null child gives just the parent's own path here, where
        /// java.io.File throws NullPointerException.
        /// </summary>
        public File(string parent, string child) : this(parent == null ? child : parent + "/" + child) { }
        public File(File parent, string child) : this(parent?.Path, child) { }
        protected File(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { path = Handles.Resolve(javaReference)?.ToString() ?? ""; }

        static string Normalize(string p)
        {
            var s = string.Join("/", p.Split('/').Where((part, i) => part.Length > 0 || i == 0));
            return s.Length == 0 && p.StartsWith("/") ? "/" : s;
        }

        public string Path => path;
        public string AbsolutePath => Path.StartsWith("/") ? Path : Normalize(Environment.CurrentDirectory + "/" + Path);
        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);

        public bool Mkdirs()
        {
            if (Exists()) return false;
            // Only IOException is turned into false here, so an UnauthorizedAccessException from
            // CreateDirectory escapes. java.io.File.mkdirs returns false when it cannot create the
            // directory.
            try { System.IO.Directory.CreateDirectory(Path); return true; } catch (System.IO.IOException) { return false; }
        }

        /// <summary>Creates a new empty file named prefix + random digits + suffix (".tmp" when null) in directory (the temp folder when null).</summary>
        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            if (prefix == null || prefix.Length < 3) throw new Java.Lang.IllegalArgumentException("Prefix string too short");
            var dir = directory?.Path ?? System.IO.Path.GetTempPath();
            for (var random = new Random(); ; )
            {
                var f = new File(dir, prefix + (uint)random.Next() + (suffix ?? ".tmp"));
                if (f.Exists()) continue;
                try { using (new System.IO.FileStream(f.Path, System.IO.FileMode.CreateNew)) { } }
                catch (System.IO.DirectoryNotFoundException e) { throw new IOException(e.Message); }
                return f;
            }
        }

        public override string ToString() => Path;
    }

    /// <summary>Writes straight to the file (no buffering, as in Java): the constructor creates or truncates it.</summary>
    [Register("java/io/FileOutputStream", DoNotGenerateAcw = true)]
    public class FileOutputStream : Java.Lang.Object
    {
        readonly string path;

        public FileOutputStream(string name)
        {
            try { System.IO.File.WriteAllBytes(name, Array.Empty<byte>()); }
            catch (System.Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException) { throw new FileNotFoundException(name + " (" + e.Message + ")"); }
            path = name;
        }

        public FileOutputStream(File file) : this(file.Path) { }

        public void Write(byte[] buffer)
        {
            using (var s = new System.IO.FileStream(path, System.IO.FileMode.Append)) s.Write(buffer, 0, buffer.Length);
        }
    }

    [Register("java/io/FileNotFoundException", DoNotGenerateAcw = true)]
    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}

namespace Java.Lang
{
    [Register("java/lang/NullPointerException", DoNotGenerateAcw = true)]
    public class NullPointerException : RuntimeException
    {
        public NullPointerException() { }
        public NullPointerException(string message) : base(message) { }
    }
}
