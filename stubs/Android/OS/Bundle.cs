// Stand-in for Android.OS.Bundle and IParcelable (Mono.Android): a string-keyed map of values.
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public interface IParcelable { }

    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle b) { if (b != null) PutAll(b); }

        internal void Put(string key, object value) => map[key] = value;
        public object Get(string key) => map.TryGetValue(key, out var v) ? v : null;
        public void PutAll(Bundle b) { foreach (var kv in b.map) map[kv.Key] = kv.Value; }
        public bool ContainsKey(string key) => map.ContainsKey(key);
        public int Size() => map.Count;
        public bool IsEmpty => map.Count == 0;
        public ICollection<string> KeySet() => map.Keys.ToList();
        public void Remove(string key) => map.Remove(key);
        public void Clear() => map.Clear();

        public void PutString(string key, string value) => Put(key, value);
        public void PutInt(string key, int value) => Put(key, value);
        public void PutLong(string key, long value) => Put(key, value);
        public void PutDouble(string key, double value) => Put(key, value);
        public void PutBoolean(string key, bool value) => Put(key, value);
        public void PutBundle(string key, Bundle value) => Put(key, value);
        public void PutParcelable(string key, IParcelable value) => Put(key, value);
        public void PutStringArray(string key, string[] value) => Put(key, value);

        /// <summary>
        /// A value that is not a string gives its ToString() here, unlike Android, which returns
        /// null for a value of another type.
        /// </summary>
        public string GetString(string key) => Get(key)?.ToString();
        /// <summary>
        /// A key stored with a null value gives null here, unlike Android, which returns
        /// defaultValue whenever the stored string is null.
        /// </summary>
        public string GetString(string key, string defaultValue) => map.ContainsKey(key) ? GetString(key) : defaultValue;
        public int GetInt(string key) => GetInt(key, 0);
        /// <summary>
        /// Any stored number is converted here: a long put with PutLong is read back as an int, and
        /// one out of int range throws OverflowException. Android returns defaultValue for a value
        /// of another type.
        /// </summary>
        public int GetInt(string key, int defaultValue) => Get(key) is object v && IsNumber(v) ? System.Convert.ToInt32(v) : defaultValue;
        public long GetLong(string key, long defaultValue = 0) => Get(key) is object v && IsNumber(v) ? System.Convert.ToInt64(v) : defaultValue;
        public double GetDouble(string key) => GetDouble(key, 0);
        public double GetDouble(string key, double defaultValue) => Get(key) is object v && IsNumber(v) ? System.Convert.ToDouble(v) : defaultValue;
        public bool GetBoolean(string key) => GetBoolean(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Get(key) is bool b ? b : defaultValue;
        public Bundle GetBundle(string key) => Get(key) as Bundle;
        public string[] GetStringArray(string key) => Get(key) as string[];
        public Java.Lang.Object GetParcelable(string key) => Get(key) as Java.Lang.Object;

        static bool IsNumber(object v) => v is int || v is long || v is double || v is float || v is short || v is byte;

        public override string ToString()
            => "{" + string.Join(", ", map.Select(kv => kv.Key + "=" + Show(kv.Value))) + "}";

        static string Show(object v) => v is System.Collections.IEnumerable e && !(v is string)
            ? "[" + string.Join(", ", e.Cast<object>()) + "]" : v?.ToString() ?? "null";
    }
}
