/*
 * Only fixes the page name passed to PaginaWebActivity; all else is inherited.
 */
using Android.App;

namespace PDVMobile.Activitys
{
    /// <summary>The site's page "solucoes".</summary>
    [Activity(Label = "Soluções")]
    public class SolucoesActivity : PaginaWebActivity
    {
        public SolucoesActivity() : base("solucoes") { }
    }
}
