/*
 * Activity that shows the ActTestePosTerminal layout and attaches a click handler to its
 * btnSalvarPagar button; NoHistory keeps it out of the back stack once the user leaves it.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V7.App;
using PDVMobile.AlertDialogs;

namespace PDVMobile.Activitys
{
    [Activity(NoHistory = true, LaunchMode = Android.Content.PM.LaunchMode.SingleTop, Icon = "@drawable/Icon", Label = "Login ERP Sellevo")]
    public class TestePosTerminalActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActTestePosTerminal);
            var btnPagar = this.FindViewById<Button>(Resource.Id.btnSalvarPagar);
            btnPagar.Click += (e, o) => {
            };
        }
   }
} 
