// Stand-in for Android.Content.ISharedPreferences, ISharedPreferencesEditor and
// Android.Preferences.PreferenceManager (Mono.Android): one XML file per name under the device's
// shared_prefs folder, in Android's own format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;

namespace Android.Content
{
    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        bool Contains(string key);
        IDictionary<string, object> All { get; }
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
            => AndroidStub.SharedPreferences.Open(AndroidStub.AppResources.PackageName + "_preferences");
    }
}

namespace AndroidStub
{
    public sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        SharedPreferences(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            foreach (var e in XDocument.Load(path).Root.Elements())
            {
                var key = (string)e.Attribute("name");
                var v = (string)e.Attribute("value");
                // Only the five scalar element types are read; a string set element is skipped
                // here, while Android loads it.
                switch (e.Name.LocalName)
                {
                    case "string": values[key] = e.Value; break;
                    case "boolean": values[key] = v == "true"; break;
                    case "int": values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
                    case "long": values[key] = long.Parse(v, CultureInfo.InvariantCulture); break;
                    case "float": values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
                }
            }
        }

        /// <summary>The preferences of a name, read once from its file and shared after that.</summary>
        public static ISharedPreferences Open(string name)
        {
            var path = Path.Combine(Device.Folder("shared_prefs"), name + ".xml");
            lock (open)
            {
                if (!open.TryGetValue(path, out var p)) open[path] = p = new SharedPreferences(path);
                return p;
            }
        }

        internal static void Reset() { lock (open) open.Clear(); }

        /// <summary>
        /// A stored value of another type gives the default here, unlike Android, which throws
        /// ClassCastException; a missing key gives the default in both.
        /// </summary>
        T Get<T>(string key, T def) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : def; }
        public string GetString(string key, string defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
        public ISharedPreferencesEditor Edit() => new Editor(this);

        void Save()
        {
            XElement root;
            lock (values)
                root = new XElement("map", values.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Value switch
                {
                    string s => new XElement("string", new XAttribute("name", kv.Key), s),
                    bool b => new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false")),
                    _ => new XElement(kv.Value is int ? "int" : kv.Value is long ? "long" : "float", new XAttribute("name", kv.Key),
                        new XAttribute("value", Convert.ToString(kv.Value, CultureInfo.InvariantCulture)))
                }));
            new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root).Save(path);
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            bool clear;
            public Editor(SharedPreferences p) { prefs = p; }
            ISharedPreferencesEditor Put(string k, object v) { changes[k] = v; return this; }
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            /// <summary>
            /// Always returns true; a failed write throws from Save instead, unlike Android, where
            /// commit returns false.
            /// </summary>
            public bool Commit()
            {
                lock (prefs.values)
                {
                    if (clear) prefs.values.Clear();
                    foreach (var kv in changes) if (kv.Value == null) prefs.values.Remove(kv.Key); else prefs.values[kv.Key] = kv.Value;
                }
                prefs.Save();
                return true;
            }
            /// <summary>
            /// Apply writes the file before it returns here, unlike Android, which updates memory
            /// at once and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}
