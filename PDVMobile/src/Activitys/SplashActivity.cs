/*
 * Shows the splash screen. OnCreate copies the offline and homologation flags from preferences
 * into Configuracoes. OnResume shows the app's version name and code and starts background work,
 * which waits four seconds before opening CadastroLicencaActivity. NoHistory keeps the splash out
 * of the back stack.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using PDVMobile.Utils;
using ForcaDeVendas.Dominio.Helpers;
using System;
using Android.Content.PM;

namespace PDVMobile.Activitys
{
    [Activity(MainLauncher = true, NoHistory = true)]
    public class SplashActivity : AppCompatActivity
    {
        static readonly string TAG = "X:" + typeof(SplashActivity).Name;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_splash);
            // These flags are set before the next screen opens, since that screen is only started
            // after the delay in SimulateStartup.
            Configuracoes.modoOffLine = PreferenceUtils.enableModoOffLine(this);
            Configuracoes.modoHomologacao = PreferenceUtils.enableHomologacao(this);
        }

        // Launches the startup task
        protected override void OnResume()
        {
            base.OnResume();

            var txtVersao = FindViewById<TextView>(Resource.Id.txtVersao);
            PackageInfo pInfo = this.PackageManager.GetPackageInfo(this.PackageName, 0);

            txtVersao.Text = string.Format("Versão: {0} - {1}", pInfo.VersionName, pInfo.VersionCode);

            var imageView = FindViewById<ImageView>(Resource.Id.imageView1);

            // The task body calls an async void method, so the task finishes at the first await
            // while the delay and the StartActivity call continue on their own.
            Task startupWork = new Task(() =>
            {
                SimulateStartup();
            });
            startupWork.Start();
        }

        // Simulates background work that happens behind the splash screen
        async void SimulateStartup()
        {
            await Task.Delay(4000); // Simulate a bit of startup work.

            StartActivity(new Intent(Android.App.Application.Context, typeof(CadastroLicencaActivity)));
        }
    }
}
