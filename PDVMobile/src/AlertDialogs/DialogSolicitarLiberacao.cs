/*
 * Offers up to three ways to obtain a supervisor release: an immediate remote request, a
 * supervisor login or a scheduled release. A successful answer is relayed to the caller.
 * SolicitarLiberacaoShowAsync stores the caller's action and client in static fields. It hides the
 * scheduled option when LiberacaoMobileDao returns no entries and hides the immediate option in
 * offline mode. Each option registers the nested receiver for LIBERACAO_REMOTA before starting its
 * flow. On a RESULT of true, the receiver re-broadcasts the caller's action with the serialized
 * client and LIBERACAO set to true, then dismisses the option dialog. Otherwise it shows MENSAGEM
 * as a warning and keeps the dialog open.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;

namespace PDVMobile.AlertDialogs
{
    public class DialogSolicitarLiberacao
    {
        readonly Context context;
        /// <summary>
        /// These fields are static so the nested receiver can reach them, which means a second
        /// request overwrites the first one's action, client and dialog.
        /// </summary>
        private static string _intentFlag;
        static LiberacaoRemotaReceiver receiver;
        static Cliente _cliente;
        static AlertDialog _alertDialog;
        public DialogSolicitarLiberacao(Context context)
        {
            this.context = context;
        }
        /// <summary>
        /// Despite the name, this runs synchronously. The list lookup below blocks on .Result until
        /// the DAO returns.
        /// </summary>
        public void SolicitarLiberacaoShowAsync(Cliente cliente, String intentFlag, string titulo, string mensagem)
        {
            _intentFlag = intentFlag;
            _cliente = cliente;
            LayoutInflater layoutInflater = LayoutInflater.From(context);
            AlertDialog.Builder alerBuilder = new AlertDialog.Builder(context);
            alerBuilder.SetTitle("Selecione uma das opções");
            alerBuilder.SetCancelable(false);
            var view = layoutInflater.Inflate(Resource.Layout.view_buttons_login_senha, null);

            var btnLoginSupervisor = view.FindViewById<Button>(Resource.Id.btn_senha_supervisor);
            var btnSolicitarNaHora = view.FindViewById<Button>(Resource.Id.btn_senha_na_hora);
            var btnLiberacaoAgendada = view.FindViewById<Button>(Resource.Id.btn_liberacao_agendada);

            // The loaded entries are reused by the scheduled-release option, so they are read once
            // when the dialog opens.
            List<MobileDispositivo> liberacaoMobiles = new List<MobileDispositivo>();
            using (LiberacaoMobileDao liberacaoMobileDao = new LiberacaoMobileDao(Configuracoes.modoOffLine))
            {
                liberacaoMobiles = liberacaoMobileDao.GetListAsync().Result;
                var mostrarLiberacaoAgendada = liberacaoMobiles.Count > 0;
                if (!mostrarLiberacaoAgendada)
                {
                    btnLiberacaoAgendada.Enabled = mostrarLiberacaoAgendada;
                    btnLiberacaoAgendada.Visibility = ViewStates.Gone;
                }
            }
            // In offline mode, the immediate remote request is hidden and disabled.
            if (Configuracoes.modoOffLine)
            {
                btnSolicitarNaHora.Enabled = !Configuracoes.modoOffLine;
                btnSolicitarNaHora.Visibility = ViewStates.Gone;
            }

            alerBuilder.SetView(view);
            alerBuilder.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {

            });
            // The shown dialog is stored so the receiver can dismiss it after a successful
            // release.
            _alertDialog = alerBuilder.Show();

            // Each option registers a new receiver before the flow starts, so the reply is not
            // missed. Any receiver still registered from an earlier click is unregistered first.
            btnSolicitarNaHora.Click += (sender, e) =>
            {
                if (receiver != null)
                    LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                receiver = new LiberacaoRemotaReceiver();
                LocalBroadcastManager.GetInstance(context).RegisterReceiver(receiver,
                    new IntentFilter("LIBERACAO_REMOTA"));
                new PedirLiberacaoRemota(context, cliente).Execute();
            };

            btnLoginSupervisor.Click += (sender, e) =>
            {
                if (receiver != null)
                    LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                receiver = new LiberacaoRemotaReceiver();
                LocalBroadcastManager.GetInstance(context).RegisterReceiver(receiver,
                    new IntentFilter("LIBERACAO_REMOTA"));

                // Passing "LIBERACAO_REMOTA" as the action lets the supervisor login reply reach
                // the receiver registered just above.
                new DialogLoginSupervisor(context, "LIBERACAO_REMOTA").Show();
            };
            btnLiberacaoAgendada.Click += (sender, e) =>
            {
                if (receiver != null)
                    LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                receiver = new LiberacaoRemotaReceiver();
                LocalBroadcastManager.GetInstance(context).RegisterReceiver(receiver,
                    new IntentFilter("LIBERACAO_REMOTA"));

                // The already-loaded entries are passed in, so the scheduled-release dialog does
                // not query them again.
                new DialogLiberacaoMobile(
                        context, 
                        cliente, 
                        titulo, 
                        mensagem, 
                        liberacaoMobiles, 
                        "LIBERACAO_REMOTA"
                    ).Show();
            };
        }
        [IntentFilter(new[] { "LIBERACAO_REMOTA" }), BroadcastReceiver(Enabled = true, Exported = false)]
        public class LiberacaoRemotaReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                receiver.ClearAbortBroadcast();
                // A missing RESULT extra counts as false and is handled as a refusal.
                if (intent.GetBooleanExtra("RESULT", false))
                {
                    ToastAlert.success(context, intent.GetStringExtra("MENSAGEM"), GravityFlags.Bottom, ToastLength.Long);
                    Intent result = new Intent(_intentFlag);
                    result.PutExtra("CLIENTE", JsonConvert.SerializeObject(_cliente));
                    result.PutExtra("LIBERACAO", true);
                    LocalBroadcastManager.GetInstance(context).SendBroadcast(result);
                    _alertDialog.Dismiss();

                }
                else
                {

                    ToastAlert.warning(context, intent.GetStringExtra("MENSAGEM"), GravityFlags.Bottom, ToastLength.Long);
                }
            }
        }
    }
}
