/*
 * Shows a cash-register supervisor login form and reports the outcome to the caller through local
 * broadcasts. The login field is prefilled with the last supervisor name stored in
 * PreferenceUtils. Tapping the layout's login button registers a static LoginReceiver for "LOGIN"
 * and runs LoginSupervisorTask with the typed login and password. The receiver unregisters itself
 * and then either forwards success on the caller's flag and dismisses the dialog, or shows a
 * warning toast and leaves the form open for another try. Because the receiver is a nested class,
 * it shares the dialog, receiver and flag through static fields, so only the latest Show is
 * reachable.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;

namespace PDVMobile.AlertDialogs
{
    public class DialogLoginSupervisor
    {
        private readonly Context context;
        private readonly string intentFlag;
        /// <summary>
        /// A static copy of intentFlag, because the nested receiver cannot read the instance field.
        /// </summary>
        private static string _intentFlag;


        EditText txtLogin;
        EditText txtSenha;
        Button btnLogar;
        static AlertDialog alertDialog;
        static LoginReceiver receiver;

        public DialogLoginSupervisor(Context context, string intentFlag)
        {
            this.context = context;
            this.intentFlag = intentFlag;
        }

        public void Show()
        {
            // Copied on each Show, so the receiver reports to the most recently shown dialog's
            // caller.
            _intentFlag = intentFlag;
            var inflater = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle("Login fiscal de caixa");

            View view = inflater.Inflate(Resource.Layout.dialog_login_layout, null);
            txtLogin = view.FindViewById<EditText>(Resource.Id.txt_login);
            txtSenha = view.FindViewById<EditText>(Resource.Id.txt_senha);
            btnLogar = view.FindViewById<Button>(Resource.Id.btn_logar);

            alert.SetView(view);

            // Prefills only when a name is stored; an empty or null name leaves the field blank.
            if (!string.IsNullOrEmpty(PreferenceUtils.UltimoUsuarioSupervisorLogadoNome(context)))
            {
                txtLogin.Text = PreferenceUtils.UltimoUsuarioSupervisorLogadoNome(context);
            }
            
            // Cancel reports RESULT false on the caller's own flag.
            alert.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {
                Intent intent = new Intent(intentFlag);
                intent.PutExtra("RESULT", false);
                intent.PutExtra("MENSAGEM", "Usuário cancelou o login.");
                LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            });

            // This is a layout button, not a dialog button, so tapping it does not close the
            // dialog; only a successful reply does.
            btnLogar.Click += (sender, e) =>
            {
                receiver = new LoginReceiver();
                LocalBroadcastManager.GetInstance(context).RegisterReceiver(receiver, new IntentFilter("LOGIN"));

                // The field text is read at tap time, so edits made after a failed attempt are
                // used on the next try.
                new LoginSupervisorTask(context, "LOGIN", txtLogin.Text, txtSenha.Text).Execute();
            };

            // Kept so the receiver can dismiss this dialog on success.
            alertDialog = alert.Show();
        }

        [BroadcastReceiver(Enabled = true, Exported = false)]
        [IntentFilter(new string[] { "LOGIN" })]
        public class LoginReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // Unregisters before acting, so each tap handles at most one reply.
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                receiver.ClearAbortBroadcast();

                // A missing RESULT extra counts as a failure.
                if (intent.GetBooleanExtra("RESULT", false))
                {
                    // Success is reported on the caller's flag too, with RESULT true.
                    var serviceIntent = new Intent(_intentFlag);
                    serviceIntent.PutExtra("RESULT", true);
                    serviceIntent.PutExtra("MENSAGEM", intent.GetStringExtra("MENSAGEM"));
                    LocalBroadcastManager.GetInstance(context).SendBroadcast(serviceIntent);
                    alertDialog.Dismiss();
                }
                else
                {
                    // The form stays open with the entered values, so the user can correct them
                    // and tap again.
                    ToastAlert.warning(context, intent.GetStringExtra("MENSAGEM"), GravityFlags.Bottom, ToastLength.Long);
                }
            }
        }
    }
}
