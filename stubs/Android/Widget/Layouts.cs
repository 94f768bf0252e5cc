// Stand-in for the Android.Widget layouts and simple views (Mono.Android): LinearLayout, FrameLayout,
// RelativeLayout, ScrollView, TableLayout, ImageView, ProgressBar, DatePicker, VideoView, MediaController.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Orientation Orientation { get; set; }
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    /// <summary>
    /// Orientation keeps its Horizontal default here, while Android's TableLayout lays its rows out
    /// vertically.
    /// </summary>
    public class TableLayout : LinearLayout { public TableLayout(Context context) : base(context) { } }
    public class TableRow : LinearLayout { public TableRow(Context context) : base(context) { } }
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        /// <summary>
        /// An empty body: Android scrolls to the top or bottom edge in the given direction, while
        /// this stub does not scroll.
        /// </summary>
        public void FullScroll(FocusSearchDirection direction) { }
        /// <summary>
        /// An empty body here, while Android moves the view's scrolled content to the given
        /// position.
        /// </summary>
        public void ScrollTo(int x, int y) { }
    }
    public class HorizontalScrollView : FrameLayout { public HorizontalScrollView(Context context) : base(context) { } }
    public class Space : View { public Space(Context context) : base(context) { } }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>What the view shows: a resource name, "bitmap WxH", a uri or a drawable's description.</summary>
        public string ImageName { get; set; }
        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
        public void SetImageResource(int resId) => ImageName = AndroidStub.AppResources.NameOf(resId) ?? resId.ToString();
        public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) { Drawable = drawable; ImageName = drawable?.ToString(); }
        public void SetImageBitmap(Android.Graphics.Bitmap bm) => ImageName = bm == null ? null : "bitmap " + bm.Width + "x" + bm.Height;
        public void SetImageURI(Android.Net.Uri uri) => ImageName = uri?.ToString();
        public void SetScaleType(ScaleType scaleType) => Scale = scaleType;
        public ScaleType Scale { get; private set; }
        /// <summary>
        /// The color is ignored here, while Android tints the shown image with it.
        /// </summary>
        public void SetColorFilter(Android.Graphics.Color color) { }
        protected internal override string DescribeState() => ImageName == null ? null : "image=" + ImageName;

        public sealed class ScaleType : Java.Lang.Object
        {
            readonly string name;
            ScaleType(string n) { name = n; }
            public static readonly ScaleType Center = new ScaleType("CENTER"), CenterCrop = new ScaleType("CENTER_CROP"),
                CenterInside = new ScaleType("CENTER_INSIDE"), FitCenter = new ScaleType("FIT_CENTER"), FitXy = new ScaleType("FIT_XY"), Matrix = new ScaleType("MATRIX");
            public override string ToString() => name;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Max { get; set; } = 100;
        public int Progress { get; set; }
        public bool Indeterminate { get; set; }
        protected internal override string DescribeState() => Indeterminate ? null : Progress + "/" + Max;
    }

    public class SeekBar : ProgressBar { public SeekBar(Context context) : base(context) { } }

    public class DatePicker : FrameLayout, AndroidStub.Host.ITextInput
    {
        public DatePicker(Context context) : base(context) { var d = DateTime.Today; UpdateDate(d.Year, d.Month - 1, d.Day); }
        public int Year { get; private set; }
        /// <summary>0-based month, as in Android.</summary>
        public int Month { get; private set; }
        public int DayOfMonth { get; private set; }
        public DateTime DateTime => new DateTime(Year, Month + 1, DayOfMonth);
        public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
        public long MinDate { get; set; }
        public long MaxDate { get; set; }
        /// <summary>"type" sets the date from text such as 2024-05-31 or 31/05/2024.</summary>
        void AndroidStub.Host.ITextInput.Type(string value)
        {
            var d = DateTime.Parse(value, value.Contains('/') ? new System.Globalization.CultureInfo("pt-BR") : System.Globalization.CultureInfo.InvariantCulture);
            UpdateDate(d.Year, d.Month - 1, d.Day);
        }
        protected internal override string DescribeState() => DateTime.ToString("yyyy-MM-dd");
    }

    public class VideoView : View
    {
        public VideoView(Context context) : base(context) { }
        public VideoView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        Android.Media.MediaPlayer.IOnPreparedListener prepared;
        Android.Media.MediaPlayer.IOnErrorListener error;
        public Android.Net.Uri VideoUri { get; private set; }
        public bool IsPlaying { get; private set; }
        public void SetVideoURI(Android.Net.Uri uri) => VideoUri = uri;
        public void SetVideoPath(string path) => VideoUri = Android.Net.Uri.Parse(path);
        /// <summary>
        /// The controller is ignored here, while Android attaches it to show playback controls for
        /// the video.
        /// </summary>
        public void SetMediaController(MediaController controller) { }
        public void SetOnPreparedListener(Android.Media.MediaPlayer.IOnPreparedListener l) => prepared = l;
        public void SetOnErrorListener(Android.Media.MediaPlayer.IOnErrorListener l) => error = l;
        /// <summary>Plays when the video's file exists, or its http(s) address answers (prepared is reported); otherwise reports an error.</summary>
        public void Start()
        {
            var path = VideoUri == null ? null : Android.Content.ContentResolver.PathOf(VideoUri);
            if (VideoUri?.Scheme is "http" or "https" ? Answers(VideoUri.ToString()) : path != null && System.IO.File.Exists(path)) { IsPlaying = true; prepared?.OnPrepared(null); }
            else error?.OnError(null, Android.Media.MediaError.Unknown, 0);
        }
        static bool Answers(string url)
        {
            try { using var http = new System.Net.Http.HttpClient { Timeout = System.TimeSpan.FromSeconds(15) }; return http.GetAsync(url, System.Net.Http.HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult().IsSuccessStatusCode; }
            catch (System.Exception) { return false; }
        }
        public void Pause() => IsPlaying = false;
        public void StopPlayback() => IsPlaying = false;
        protected internal override string DescribeState() => (VideoUri?.ToString() ?? "(no video)") + (IsPlaying ? " playing" : "");
    }

    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context) { }
        /// <summary>
        /// An empty body here, while Android anchors the controller's bar to that view.
        /// </summary>
        public void SetAnchorView(View view) { }
    }
}

namespace Android.Views
{
    public enum FocusSearchDirection { Up = 33, Down = 130, Left = 17, Right = 66 }
}

namespace Android.Media
{
    public enum MediaError { Unknown = 1, ServerDied = 100 }

    public class MediaPlayer : Java.Lang.Object
    {
        public interface IOnPreparedListener { void OnPrepared(MediaPlayer mp); }
        public interface IOnErrorListener { bool OnError(MediaPlayer mp, MediaError what, int extra); }
        public bool Looping { get; set; }
    }
}
