/*
 * Only fixes the page name passed to PaginaWebActivity; all else is inherited.
 */
using Android.App;

namespace PDVMobile.Activitys
{
    /// <summary>The site's page "sobre-nos".</summary>
    [Activity(Label = "Sobre nós")]
    public class SobreNosActivity : PaginaWebActivity
    {
        public SobreNosActivity() : base("sobre-nos") { }
    }
}
