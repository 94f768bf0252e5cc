// Stand-in for Java.Util.Date and Java.Text.SimpleDateFormat (Xamarin.Android): a moment in milliseconds since
// 1970 (UTC), formatted in local time with the pattern letters of java.text.SimpleDateFormat.
using System;
using System.Text;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/Date", DoNotGenerateAcw = true)]
    public class Date : Java.Lang.Object
    {
        public Date() : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) { }
        public Date(long date) { Time = date; }
        public long Time { get; set; }
        internal DateTime Local => DateTimeOffset.FromUnixTimeMilliseconds(Time).LocalDateTime;
    }
}

namespace Java.Text
{
    [Register("java/text/SimpleDateFormat", DoNotGenerateAcw = true)]
    public class SimpleDateFormat : Java.Lang.Object
    {
        readonly string pattern;
        public SimpleDateFormat(string pattern) { this.pattern = ToNet(pattern ?? throw new Java.Lang.NullPointerException()); }

        public string Format(Java.Util.Date date) => date.Local.ToString(pattern, System.Globalization.CultureInfo.CurrentCulture);

        /// <summary>Java pattern letters to .NET custom format: y M d H h m s are shared; S is f, a is tt, E is ddd; quotes kept.</summary>
        static string ToNet(string p)
        {
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char c in p)
            {
                if (c == '\'') { quoted = !quoted; sb.Append(c); }
                else if (quoted || !char.IsLetter(c)) sb.Append(c == '\\' || c == '%' || c == '/' || c == ':' ? "\\" + c : c.ToString());
                else sb.Append(c switch { 'S' => "f", 'a' => "t", 'E' => "ddd", _ => c.ToString() });
            }
            return sb.ToString();
        }
    }
}
