// Stand-in for Android.Net.Uri (Mono.Android): an immutable URI reference parsed as Android does
// (scheme, authority, path, query, fragment); file and content URIs carry a path the stand-ins can open.
using System;
using Android.Runtime;

namespace Android.Net
{
    [Register("android/net/Uri", DoNotGenerateAcw = true)]
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
            string rest = text;
            int colon = rest.IndexOf(':'), slash = rest.IndexOfAny(new[] { '/', '?', '#' });
            if (colon > 0 && (slash < 0 || colon < slash)) { Scheme = rest.Substring(0, colon); rest = rest.Substring(colon + 1); }
            int hash = rest.IndexOf('#');
            if (hash >= 0) { Fragment = Decode(rest.Substring(hash + 1)); rest = rest.Substring(0, hash); }
            int q = rest.IndexOf('?');
            if (q >= 0) { Query = Decode(rest.Substring(q + 1)); rest = rest.Substring(0, q); }
            if (rest.StartsWith("//"))
            {
                int end = rest.IndexOf('/', 2);
                Authority = Decode(end < 0 ? rest.Substring(2) : rest.Substring(2, end - 2));
                rest = end < 0 ? "" : rest.Substring(end);
            }
            Path = Scheme != null && Authority == null && !rest.StartsWith("/") ? null : Decode(rest);
        }

        protected Uri(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public static Uri FromFile(Java.IO.File file)
        {
            if (file == null) throw new ArgumentNullException(nameof(file));
            return new Uri("file://" + Encode(file.AbsolutePath));
        }

        public string Scheme { get; }
        public string Authority { get; }
        public string Path { get; }
        public string Query { get; }
        public string Fragment { get; }

        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();

        static string Decode(string s) => s.Length == 0 ? s : System.Uri.UnescapeDataString(s);
        static string Encode(string path) => string.Join("/", Array.ConvertAll(path.Split('/'), System.Uri.EscapeDataString));
    }
}
