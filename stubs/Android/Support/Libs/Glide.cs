// Stand-in for the Glide image library binding (Bumptech.Glide; Android-only): With(..).Load(..) builds a request whose
// Into(ImageView) shows the placeholder, loads the source on a worker (a local file or file: URI must exist; an
// http(s) URL must answer 2xx) and then, on the UI loop, tells the listener and sets the image (or keeps the placeholder).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Bumptech.Glide.Load;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;

namespace Bumptech.Glide.Load
{
    public sealed class DataSource : Java.Lang.Object
    {
        public static readonly DataSource Local = new DataSource("LOCAL"), Remote = new DataSource("REMOTE");
        readonly string name;
        DataSource(string name) { this.name = name; }
        public override string ToString() => name;
    }
}

namespace Bumptech.Glide.Load.Engine
{
    public sealed class DiskCacheStrategy : Java.Lang.Object
    {
        public static readonly DiskCacheStrategy All = new DiskCacheStrategy("ALL"), None = new DiskCacheStrategy("NONE");
        readonly string name;
        DiskCacheStrategy(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public class GlideException : Java.Lang.Exception
    {
        public GlideException(string message) : base(message) { }
    }
}

namespace Bumptech.Glide.Request.Target
{
    public interface ITarget : IJavaObject { }
}

namespace Bumptech.Glide.Request
{
    public interface IRequestListener : IJavaObject
    {
        bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3);
        bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, DataSource p3, bool p4);
    }
}

namespace Bumptech.Glide
{
    public static class Glide
    {
        public static RequestManager With(Context context) => new RequestManager(context ?? throw new ArgumentNullException(nameof(context)));
        public static RequestManager With(View view) => new RequestManager((view ?? throw new ArgumentNullException(nameof(view))).Context);
    }

    public class RequestManager : Java.Lang.Object
    {
        internal readonly Context Context;
        internal RequestManager(Context context) { Context = context; }
        public RequestBuilder AsBitmap() => new RequestBuilder(this) { AsBitmapRequest = true };
        public RequestBuilder Load(string model) => new RequestBuilder(this).Load(model);
    }

    /// <summary>The image an ImageView shows after a load: its source and what kind of resource was asked for.</summary>
    public class LoadedDrawable : Drawable
    {
        public LoadedDrawable(string source, bool bitmap) { Name = source; IsBitmap = bitmap; }
        public bool IsBitmap { get; }
    }

    public class RequestBuilder : Java.Lang.Object
    {
        readonly RequestManager manager;
        string model;
        int placeholder;
        IRequestListener listener;
        internal bool AsBitmapRequest;
        /// <summary>
        /// The scale mode and disk cache strategy are only recorded, so nothing is cropped or
        /// cached, unlike Glide, which applies both.
        /// </summary>
        public string ScaleMode { get; private set; }
        public DiskCacheStrategy CacheStrategy { get; private set; }

        internal RequestBuilder(RequestManager manager) { this.manager = manager; }

        public RequestBuilder Load(string model) { this.model = model; return this; }
        public RequestBuilder CenterCrop() { ScaleMode = "centerCrop"; return this; }
        public RequestBuilder FitCenter() { ScaleMode = "fitCenter"; return this; }
        public RequestBuilder Placeholder(int resourceId) { placeholder = resourceId; return this; }
        public RequestBuilder Listener(IRequestListener requestListener) { listener = requestListener; return this; }
        public RequestBuilder SetDiskCacheStrategy(DiskCacheStrategy strategy) { CacheStrategy = strategy; return this; }

        sealed class ImageViewTarget : Java.Lang.Object, ITarget
        {
            public ImageViewTarget(ImageView view) { View = view; }
            public ImageView View { get; }
        }

        public ITarget Into(ImageView view)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            var target = new ImageViewTarget(view);
            if (placeholder != 0) view.SetImageDrawable(manager.Context.GetDrawable(placeholder));
            var source = model;
            AndroidStub.UiLoop.StartWork(() =>
            {
                string error = Fetch(source, out var dataSource);
                AndroidStub.UiLoop.RunOnUi(() =>
                {
                    Java.Lang.Object m = source;
                    if (error != null)
                    {
                        if (listener == null || !listener.OnLoadFailed(new GlideException(error), m, target, true))
                            Console.Error.WriteLine("Glide: load failed for " + source + ": " + error);
                        return;
                    }
                    // The listener and the view get a LoadedDrawable even for an AsBitmap request,
                    // where Glide hands over an Android Bitmap.
                    var image = new LoadedDrawable(source, AsBitmapRequest);
                    if (listener == null || !listener.OnResourceReady(image, m, target, dataSource, true)) view.SetImageDrawable(image);
                });
            });
            return target;
        }

        /// <summary>Checks that the source can be read; returns an error message, or null.</summary>
        static string Fetch(string source, out DataSource dataSource)
        {
            dataSource = DataSource.Local;
            if (string.IsNullOrEmpty(source)) return "no model";
            try
            {
                // For an http(s) URL only the status in the response headers is checked and no
                // image bytes are decoded, whereas Glide fetches and decodes the image and fails
                // on data that is not one.
                if (source.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || source.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    dataSource = DataSource.Remote;
                    using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
                    using var resp = http.GetAsync(source, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();
                    return resp.IsSuccessStatusCode ? null : $"HTTP {(int)resp.StatusCode}";
                }
                var path = source.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new System.Uri(source).LocalPath : source;
                return File.Exists(path) ? null : "file not found: " + path;
            }
            catch (Exception e) { return e.Message; }
        }
    }
}

namespace Com.Bumptech.Glide
{
    /// <summary>The Glide binding's Java-package namespace (com.bumptech.glide): the app names it in a using only.</summary>
    public static class GlidePackage { }
}
