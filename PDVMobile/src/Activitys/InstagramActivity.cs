using Android.App;

namespace PDVMobile.Activitys
{
    /// <summary>The site's page "instagram".</summary>
    [Activity(Label = "Instagram")]
    public class InstagramActivity : PaginaWebActivity
    {
        public InstagramActivity() : base("instagram") { }
    }
}
