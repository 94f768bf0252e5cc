/*
 * Only fixes the page name passed to PaginaWebActivity; all behaviour comes from that base class.
 */
using Android.App;

namespace PDVMobile.Activitys
{
    /// <summary>The site's page "politica-privacidade".</summary>
    [Activity(Label = "Política de privacidade")]
    public class PoliticaPrivacidadeActivity : PaginaWebActivity
    {
        public PoliticaPrivacidadeActivity() : base("politica-privacidade") { }
    }
}
