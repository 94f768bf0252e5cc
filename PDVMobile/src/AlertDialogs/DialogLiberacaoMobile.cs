/*
 * Lets the user pick one MobileDispositivo to request a remote release, and relays the outcome
 * through local broadcasts. Show lists the device names. Tapping one registers a static
 * LoginReceiver for "LOGIN" and runs PedirLiberacaoMobileTask with the chosen device. The receiver
 * unregisters itself. On RESULT true it rebroadcasts on "LIBERACAO_REMOTA" and dismisses the
 * dialog; otherwise it shows a warning toast and the dialog stays open. Cancel reports RESULT
 * false on the caller's intentFlag instead. The dialog and receiver fields are static so the
 * nested receiver can reach them, which means only the latest Show is reachable.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;

namespace PDVMobile.AlertDialogs
{
    public class DialogLiberacaoMobile
    {
        private readonly Context context;
        private readonly string intentFlag;

        EditText txtLogin;
        EditText txtSenha;
        Button btnLogar;
        /// <summary>
        /// Static so LoginReceiver can dismiss it; each Show overwrites it.
        /// </summary>
        static AlertDialog alertDialog;
        Cliente cliente;
        readonly string titulo;
        readonly string mensagem;
        List<MobileDispositivo> listDispositivos;
        /// <summary>
        /// Static so OnReceive can unregister the same instance that the tap registered.
        /// </summary>
        static LoginReceiver receiver;

        public DialogLiberacaoMobile(Context context, Cliente cliente, string titulo, string mensagem, List<MobileDispositivo> listDispositivos, string intentFlag)
        {
            this.context = context;
            this.intentFlag = intentFlag;
            this.cliente = cliente;
            this.titulo = titulo;
            this.mensagem = mensagem;
            this.listDispositivos = listDispositivos;
        }

        public void Show()
        {
            var inflater = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle("Selecione uma das opções abaixo");

            View view = inflater.Inflate(Resource.Layout.base_list_dialog, null);
            ListView list = view.FindViewById<ListView>(Resource.Id.list);
            // Names are added in list order, so a tapped position maps straight back to its
            // device: tapping row 2 selects listDispositivos[2].
            List<string> dataSet = new List<string>();
            listDispositivos.ForEach(r => dataSet.Add(r.nome));

            list.Adapter = new ArrayAdapter(context, Resource.Layout.layout_suspended_coupons, Resource.Id.txt_item_detalhes, dataSet);

            alert.SetView(view);
            // Cancel reports RESULT false on the caller's own flag, not on "LIBERACAO_REMOTA".
            alert.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {
                Intent intent = new Intent(intentFlag);
                intent.PutExtra("RESULT", false);
                intent.PutExtra("MENSAGEM", "Usuário cancelou o login.");
                LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            });

            list.ItemClick += (sender, e) =>
            {
                // Registering before the task starts ensures the receiver is listening before any
                // reply is broadcast.
                receiver = new LoginReceiver();
                LocalBroadcastManager.GetInstance(context).RegisterReceiver(receiver, new IntentFilter("LOGIN"));

                // The "LOGIN" action passed to the task matches the filter registered just above.
                new PedirLiberacaoMobileTask(context, "LOGIN", cliente, titulo, mensagem, listDispositivos[e.Position]).Execute();
            };

            alertDialog = alert.Show();
        }

        [BroadcastReceiver(Enabled = true, Exported = false)]
        [IntentFilter(new string[] { "LOGIN" })]
        public class LoginReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // Unregisters first, so each registration handles at most one reply.
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                receiver.ClearAbortBroadcast();

                // A missing RESULT extra counts as a failure.
                if (intent.GetBooleanExtra("RESULT", false))
                {
                    var result = new Intent("LIBERACAO_REMOTA");
                    result.PutExtra("RESULT", true);
                    result.PutExtra("MENSAGEM", intent.GetStringExtra("MENSAGEM"));
                    LocalBroadcastManager.GetInstance(context).SendBroadcast(result);
                    alertDialog.Dismiss();
                }
                else
                {
                    // The dialog is not dismissed, so the user can pick another device.
                    ToastAlert.warning(context, intent.GetStringExtra("MENSAGEM"), GravityFlags.Bottom, ToastLength.Long);
                }
            }
        }
    }
}
