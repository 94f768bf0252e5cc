// Stand-in for Android.Util (Mono.Android): Log (to stderr), IAttributeSet (a layout element's attributes),
// DisplayMetrics (a 720x1280 phone screen), TypedValue.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Util
{
    public enum LogPriority { Verbose = 2, Debug = 3, Info = 4, Warn = 5, Error = 6, Assert = 7 }

    public static class Log
    {
        /// <summary>Lowest priority written (PDV_LOG_LEVEL: verbose, debug, info, warn, error; default info).</summary>
        static LogPriority Min => Enum.TryParse<LogPriority>(Environment.GetEnvironmentVariable("PDV_LOG_LEVEL") ?? "", true, out var p) ? p : LogPriority.Info;

        static int Write(LogPriority p, string tag, string msg, Exception tr = null)
        {
            if (p < Min) return 0;
            var line = $"{"VDIWEA"[(int)p - 2]}/{tag}: {msg}{(tr != null ? Environment.NewLine + tr : "")}";
            Console.Error.WriteLine(line);
            return line.Length;
        }

        public static int Verbose(string tag, string msg) => Write(LogPriority.Verbose, tag, msg);
        public static int Debug(string tag, string msg) => Write(LogPriority.Debug, tag, msg);
        public static int Info(string tag, string msg) => Write(LogPriority.Info, tag, msg);
        public static int Warn(string tag, string msg) => Write(LogPriority.Warn, tag, msg);
        public static int Error(string tag, string msg) => Write(LogPriority.Error, tag, msg);
        /// <summary>
        /// The throwable's string form goes after a space on the same line, whereas Android's Log.e
        /// puts a newline and the stack trace after the message.
        /// </summary>
        public static int Error(string tag, string msg, Java.Lang.Throwable tr) => Write(LogPriority.Error, tag, msg + " " + tr);
        public static int Wtf(string tag, string msg) => Write(LogPriority.Assert, tag, msg);
        public static int Verbose(string tag, string format, params object[] args) => Verbose(tag, string.Format(format, args));
        public static int Debug(string tag, string format, params object[] args) => Debug(tag, string.Format(format, args));
        public static int Info(string tag, string format, params object[] args) => Info(tag, string.Format(format, args));
        public static int Warn(string tag, string format, params object[] args) => Warn(tag, string.Format(format, args));
        public static int Error(string tag, string format, params object[] args) => Error(tag, string.Format(format, args));
    }

    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        /// <summary>The value of an attribute by its local name; a null namespace matches any namespace.</summary>
        string GetAttributeValue(string namespaceURI, string name);
        int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue);
        bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels = 720, HeightPixels = 1280, DensityDpi = 320;
        public float Density = 2f, ScaledDensity = 2f, Xdpi = 320, Ydpi = 320;
    }

    public static class TypedValue
    {
        /// <summary>
        /// Pt, In and Mm are scaled like Dip, by Density, whereas Android converts them from Xdpi
        /// (for example, inches as value times Xdpi).
        /// </summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
            => unit == ComplexUnitType.Px ? value : unit == ComplexUnitType.Sp ? value * metrics.ScaledDensity : value * metrics.Density;
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }
}

namespace AndroidStub
{
    using Android.Util;

    public sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        readonly List<(string ns, string name, string value)> attrs;
        public XmlAttributeSet(IEnumerable<(string ns, string name, string value)> attrs) { this.attrs = attrs.ToList(); }
        public int AttributeCount => attrs.Count;
        public string GetAttributeName(int index) => attrs[index].name;
        public string GetAttributeValue(int index) => attrs[index].value;
        public string GetAttributeValue(string ns, string name)
            => attrs.Where(a => a.name == name && (ns == null || a.ns == ns)).Select(a => a.value).FirstOrDefault();
        public int GetAttributeResourceValue(string ns, string attribute, int defaultValue)
        {
            var v = GetAttributeValue(ns, attribute);
            var id = AppResources.Resolve(v);
            return id != 0 ? id : defaultValue;
        }
        public bool GetAttributeBooleanValue(string ns, string attribute, bool defaultValue)
            => bool.TryParse(GetAttributeValue(ns, attribute), out var b) ? b : defaultValue;
    }
}
