/*
 * Runs the login screen: it fills in the last logged-in user name from preferences and, on each
 * button tap, starts a LoginTask with the typed login and password and listens for its local LOGIN
 * broadcast. The nested receiver reads the result flag. On success it opens MainActivity when the
 * current user has a codigoFuncionario above 0, and otherwise shows DialogUsuarios. The activity
 * and the receiver share the static _context and loginReceiver fields, which is how the receiver
 * reaches this screen and unregisters itself.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.AlertDialogs;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;

namespace PDVMobile.Activitys
{
    [Activity(NoHistory = true, Label = "Faça seu login", Icon = "@drawable/Icon")]
    public class LoginActivity : AppCompatActivity
    {
        /// <summary>
        /// Static so the nested receiver, which holds no reference to the activity, can start
        /// activities and show the dialog from it. It is set at the start of OnCreate.
        /// </summary>
        private static Android.App.Activity _context;

        EditText txtLogin;
        EditText txtSenha;
        Button btnLogar;
        private static LoginReceiver loginReceiver;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            _context = this;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_login);

            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                SetSupportActionBar(toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }

            txtLogin = FindViewById<EditText>(Resource.Id.txtLogin);
            txtSenha = FindViewById<EditText>(Resource.Id.txtSenha);
            btnLogar = FindViewById<Button>(Resource.Id.btnLogar);

            if (!string.IsNullOrEmpty(PreferenceUtils.UltimoUsuarioLogadoNome(this)))
            {
                txtLogin.Text = PreferenceUtils.UltimoUsuarioLogadoNome(this);
            }

            btnLogar.Click += (o, e) =>
            {
                Log.Info("GET CLIENTES", "ASYNC");
                new LoginTask(this, txtLogin.Text, txtSenha.Text).Execute();
                // A new receiver is registered on every tap, in place of the earlier one.
                LocalBroadcastManager.GetInstance(this).UnregisterReceiver(loginReceiver);
                loginReceiver = new LoginReceiver();
                LocalBroadcastManager.GetInstance(this)
                    .RegisterReceiver(loginReceiver, new IntentFilter("LOGIN"));
            };


        }

        protected override void OnDestroy()
        {
            // Unregisters whatever receiver is current when the screen is destroyed, so a pending
            // one is not left registered.
            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(loginReceiver);
            base.OnDestroy();
        }

        [BroadcastReceiver(Enabled = true, Exported = false)]
        [IntentFilter(new[] { "LOGIN" })]
        public class LoginReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // Unregisters itself on the first broadcast, so each registered receiver handles a
                // single result.
                LocalBroadcastManager.GetInstance(context)
                        .UnregisterReceiver(loginReceiver);
                Log.Info("RECEIVE Login", "recebido");
                // A missing or false result ends here with no navigation, leaving the user on the
                // login screen to try again.
                if (intent.GetBooleanExtra("result", false))
                {
                    if (Configuracoes.usuario.codigoFuncionario > 0)
                    {
                        _context.StartActivity(new Intent(Android.App.Application.Context, typeof(MainActivity)));
                    }
                    else
                    {
                        new DialogUsuarios(_context).Show();
                    }
                }            
                // Clears the shared field so OnDestroy and the next tap no longer point at this
                // finished receiver.
                loginReceiver = null;
            }
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    {
                        Finish();
                    }
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
