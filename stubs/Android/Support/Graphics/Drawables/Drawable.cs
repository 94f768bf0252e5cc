// Stand-in for Android.Graphics.Drawables (Mono.Android): the base of what an ImageView shows
// (resource drawables are AndroidStub.ResourceDrawable, a Glide load is Bumptech.Glide.LoadedDrawable).
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    [Register("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
    public abstract class Drawable : Java.Lang.Object
    {
        /// <summary>What it shows, as the host prints it (a resource drawable, AndroidStub.ResourceDrawable, sets its name).</summary>
        public string Name { get; set; }
        public override string ToString() => Name ?? GetType().Name;
    }
}
