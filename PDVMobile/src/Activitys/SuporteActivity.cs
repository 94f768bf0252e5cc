/*
 * Only fixes the page name passed to PaginaWebActivity; all else is inherited.
 */
using Android.App;

namespace PDVMobile.Activitys
{
    /// <summary>The site's page "suporte".</summary>
    [Activity(Label = "Suporte")]
    public class SuporteActivity : PaginaWebActivity
    {
        public SuporteActivity() : base("suporte") { }
    }
}
