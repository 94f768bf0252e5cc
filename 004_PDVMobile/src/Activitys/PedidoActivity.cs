using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;

namespace PDVMobile.Activitys
{
    // SCAFFOLD: to be written from its callers.
    [Activity(Label = "PedidoActivity")]
    public class PedidoActivity : AppCompatActivity
    {
        public static PedidoReceiver receiver;

        public class PedidoReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
            }
        }
    }
}
