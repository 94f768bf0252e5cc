using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;

namespace PDVMobile.Activitys
{
    // SCAFFOLD: to be written from its callers.
    [Activity(Label = "PromocaoListAcitivity")]
    public class PromocaoListAcitivity : AppCompatActivity
    {
    }
}
