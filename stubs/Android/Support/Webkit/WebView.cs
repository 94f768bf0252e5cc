// Stand-in for Android.Webkit.WebView (Mono.Android): keeps the page it was given (HTML or URL); drawing writes the
// page's text (tags removed, one line per block element) onto the canvas, so an image or PDF made from it holds the text.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : this(context) { }

        public string Url { get; private set; }
        public string Html { get; private set; }

        public void LoadUrl(string url) { Url = url; Html = null; }
        public void LoadData(string data, string mimeType, string encoding) { Url = "data:" + mimeType; Html = data; }
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Url = baseUrl ?? "about:blank"; Html = data; }

        /// <summary>The page's text lines: block tags and &lt;br&gt; end a line, other tags are dropped, entities decoded.</summary>
        public IList<string> TextLines()
        {
            var lines = new List<string>();
            if (Html == null) return lines;
            var body = Regex.Replace(Html, "<(script|style|head)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            body = Regex.Replace(body, "<(br|/p|/div|/tr|/h[1-6]|/li|/table)[^>]*>", "\n", RegexOptions.IgnoreCase);
            body = Regex.Replace(body, "</t[dh]>", " ", RegexOptions.IgnoreCase);
            body = WebUtility.HtmlDecode(Regex.Replace(body, "<[^>]*>", ""));
            foreach (var l in body.Split('\n'))
            {
                var t = Regex.Replace(l, "\\s+", " ").Trim();
                if (t.Length > 0) lines.Add(t);
            }
            return lines;
        }

        public override void Draw(Canvas canvas)
        {
            if (Html == null) { base.Draw(canvas); return; }
            var paint = new Paint();
            float y = 20;
            foreach (var line in TextLines()) { canvas.DrawText(line, 4, y, paint); y += 20; }
        }

        internal override int CountLeaves() => Html == null ? 1 : Math.Max(1, (TextLines().Count + 1) / 2);

        protected internal override string DescribeState() => Html != null ? string.Join(" | ", TextLines()) : Url;
    }
}
