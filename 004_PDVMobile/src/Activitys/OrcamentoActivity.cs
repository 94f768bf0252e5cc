using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;

namespace PDVMobile.Activitys
{
    // SCAFFOLD: to be written from its callers.
    [Activity(Label = "OrcamentoActivity")]
    public class OrcamentoActivity : AppCompatActivity
    {
        public static Android.Support.V4.View.ViewPager mViewPager;

        public static void RefreshView(int pagina)
        {
        }
    }
}
