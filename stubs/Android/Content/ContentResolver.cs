// Stand-in for Android.Content.ContentResolver and Android.Database.ICursor (Mono.Android): file and
// content uris name files on this machine (a content uri's path is taken below the device's data folder).
using System.Collections.Generic;
using System.IO;

namespace Android.Content
{
    /// <summary>
    /// Uris become paths on this machine: file uris and existing paths stand as they are, others go
    /// below the device data folder. Streams open those files, a query gives a one-row list cursor,
    /// and some system services are made by reflection from a name table.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        internal static string PathOf(Android.Net.Uri uri)
        {
            var p = uri.Path;
            if (uri.Scheme == "file" || File.Exists(p)) return p;
            return Path.Combine(AndroidStub.Device.DataFolder, "content", uri.Authority ?? "", (p ?? "").TrimStart('/'));
        }

        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(PathOf(uri));
        public Stream OpenOutputStream(Android.Net.Uri uri) => File.Create(PathOf(uri));

        /// <summary>One row describing the file: _display_name, _size, _data.</summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // Projection, selection, arguments and sort order are ignored here; a real provider's
            // query uses them to choose columns and rows.
            var f = new FileInfo(PathOf(uri));
            if (!f.Exists) return new AndroidStub.ListCursor(new[] { "_display_name", "_size", "_data" }, new List<object[]>());
            return new AndroidStub.ListCursor(new[] { "_display_name", "_size", "_data" }, new List<object[]> { new object[] { f.Name, f.Length, f.FullName } });
        }
    }
}

namespace Android.Database
{
    public interface ICursor : System.IDisposable
    {
        int Count { get; }
        bool MoveToFirst();
        bool MoveToNext();
        bool MoveToPosition(int position);
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        void Close();
    }
}

namespace AndroidStub
{
    public sealed class ListCursor : Java.Lang.Object, Android.Database.ICursor
    {
        readonly string[] columns; readonly List<object[]> rows; int pos = -1;
        public ListCursor(string[] columns, List<object[]> rows) { this.columns = columns; this.rows = rows; }
        public int Count => rows.Count;
        public bool MoveToFirst() => MoveToPosition(0);
        public bool MoveToNext() => MoveToPosition(pos + 1);
        public bool MoveToPosition(int p) { pos = System.Math.Min(p, rows.Count); return p >= 0 && p < rows.Count; }
        public int GetColumnIndex(string c) => System.Array.IndexOf(columns, c);
        public int GetColumnIndexOrThrow(string c) { var i = GetColumnIndex(c); if (i < 0) throw new System.ArgumentException("column '" + c + "' does not exist"); return i; }
        object Cell(int i) => pos >= 0 && pos < rows.Count ? rows[pos][i] : throw new System.IndexOutOfRangeException("cursor is not on a row");
        public string GetString(int i) => Cell(i)?.ToString();
        public int GetInt(int i) => System.Convert.ToInt32(Cell(i));
        public long GetLong(int i) => System.Convert.ToInt64(Cell(i));
        public void Close() { }
    }

    /// <summary>System services other than the inflater and window manager: made by reflection from the
    /// stand-in type that implements them (e.g. Android.Net.ConnectivityManager), when present.</summary>
    public static class Services
    {
        static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            ["connectivity"] = "Android.Net.ConnectivityManager",
            ["bluetooth"] = "Android.Bluetooth.BluetoothManager",
            ["input_method"] = "Android.Views.InputMethods.InputMethodManager",
        };

        public static Java.Lang.Object Get(string name, Android.Content.Context context)
        {
            if (!types.TryGetValue(name, out var tn)) return null;
            var t = typeof(Services).Assembly.GetType(tn);
            if (t == null) return null;
            return (Java.Lang.Object)(t.GetConstructor(new[] { typeof(Android.Content.Context) }) != null
                ? System.Activator.CreateInstance(t, context)
                : System.Activator.CreateInstance(t, true));
        }
    }
}
