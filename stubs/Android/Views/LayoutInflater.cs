// Stand-in for Android.Views.LayoutInflater (Mono.Android): builds view trees from the app's
// Resources/layout XML files (see AndroidStub.LayoutBuilder).
using Android.Content;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;
        public LayoutInflater(Context context) { this.context = context; }
        public Context Context => context;

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
            => AndroidStub.LayoutBuilder.Inflate(context, resource, root, attachToRoot);
    }
}
