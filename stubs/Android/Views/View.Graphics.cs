// Stand-in for the drawing members of Android.Views.View (Mono.Android), on the Android.Graphics stand-in.
namespace Android.Views
{
    public partial class View
    {
        public void SetBackgroundColor(Android.Graphics.Color color) => Background = "#" + color.ToArgb().ToString("x8");

        public bool DrawingCacheEnabled { get; set; }
        public void BuildDrawingCache() { }
        public void BuildDrawingCache(bool autoScale) { }
        public void DestroyDrawingCache() { }
        public Android.Graphics.Bitmap DrawingCache
        {
            get
            {
                // Each read draws a new bitmap rather than reusing one, unlike Android, which
                // keeps the cache until the view is invalidated.
                if (!DrawingCacheEnabled || Width <= 0 || Height <= 0) return null;
                var bmp = Android.Graphics.Bitmap.CreateBitmap(Width, Height, Android.Graphics.Bitmap.Config.Argb8888);
                Draw(new Android.Graphics.Canvas(bmp));
                return bmp;
            }
        }

        /// <summary>Draws the view's printed text onto the canvas, line by line.</summary>
        public virtual void Draw(Android.Graphics.Canvas canvas)
        {
            var paint = new Android.Graphics.Paint();
            float y = 20;
            foreach (var line in AndroidStub.Host.ScreenPrinter.Print(this).Split('\n'))
            {
                if (line.Trim().Length == 0) continue;
                canvas.DrawText(line, 4, y, paint);
                y += 20;
            }
        }

    }
}
