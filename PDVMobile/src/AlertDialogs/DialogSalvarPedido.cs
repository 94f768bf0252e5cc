/*
 * Asks whether to close an order, taking an observation, a reference point and a choice of sync
 * mode. Show loads the stored reference point synchronously and fills the fields with it. Salvar
 * updates the in-memory Pedido and calls salva. salva stores the order, installments and reference
 * point in a fixed order, then either starts SincVendaTask or broadcasts the action with
 * PEDIDO_SALVO.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Utils;
using System;

namespace PDVMobile.AlertDialogs
{
    public class DialogSalvarPedido
    {
        /// <summary>
        /// Broadcast when Não is pressed and after a save without sync.
        /// </summary>
        private readonly string aciton;

        private Activity context;

        private Pedido pedido;

        public DialogSalvarPedido(string aciton, Activity context, Pedido pedido)
        {
            this.aciton = aciton;
            this.context = context;
            this.pedido = pedido;
        }

        public void Show()
        {
            LayoutInflater factory = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);

            alert.SetTitle("Deseja realmente fechar esse pedido?");

            var view = factory.Inflate(Resource.Layout.dialog_salvar_pedido, null);
            RadioButton rButtonSincVendaAgora = view.FindViewById<RadioButton>(Resource.Id.rButtonSincVendaAgora);
            RadioButton rButtonSincVendaAgoraWebApi = view.FindViewById<RadioButton>(Resource.Id.rButtonSincVendaAgoraWebApi);
            RadioButton rButtonSincVendaDepois = view.FindViewById<RadioButton>(Resource.Id.rButtonSincVendaDepois);

            // Offline mode shows the web API option checked and hides the direct option; online
            // mode does the reverse. The later option stays visible in both modes.
            if (ForcaDeVendas.Dominio.Helpers.Configuracoes.modoOffLine)
            {
                rButtonSincVendaAgoraWebApi.Checked = true ;
                rButtonSincVendaAgoraWebApi.Visibility = ViewStates.Visible;
                rButtonSincVendaAgora.Visibility = ViewStates.Gone;
            }
            else
            {
                rButtonSincVendaAgora.Checked = true;
                rButtonSincVendaAgora.Visibility = ViewStates.Visible;
                rButtonSincVendaAgoraWebApi.Visibility = ViewStates.Gone;
            }

            EditText txtPontoReferencia = view.FindViewById<EditText>(Resource.Id.txtPontoReferencia);
            EditText txtObservacao = view.FindViewById<EditText>(Resource.Id.txtObservacao);
            // The stored reference point replaces whatever the order held in memory, and stays
            // null when none is stored.
            pedido.pontoReferencia = GetPontoReferencia(pedido);
            if (pedido.pontoReferencia != null)
            {
                txtObservacao.Text = pedido.pontoReferencia.obs;
                txtPontoReferencia.Text = pedido.pontoReferencia.pontoReferencia;
            }
            alert.SetView(view);
            alert.SetNegativeButton("Não", delegate (object senderAlert, DialogClickEventArgs args)
            {
                Intent TabIntent = new Intent(aciton);
                LocalBroadcastManager.GetInstance(context).SendBroadcast(TabIntent);
            });

            alert.SetPositiveButton("Salvar", delegate (object senderAlert, DialogClickEventArgs args)
             {
                 // Runs when either field has text; when both are empty, pedido.pontoReferencia
                 // stays as loaded at 476.
                 if (!string.IsNullOrEmpty(txtObservacao.Text) || !string.IsNullOrEmpty(txtPontoReferencia.Text))
                 {
                     ForcaDeVendas.Dominio.PDVMobile.Models.PontoReferencia pontoReferencia = null;
                     if (pedido.pontoReferencia == null)
                     {
                         pontoReferencia = new PontoReferencia();
                     }
                     else
                     {
                         pontoReferencia = pedido.pontoReferencia;
                     }
                     // Both fields go through RemoverApartir with the same limit of 250.
                     pontoReferencia.obs = ForcaDeVendas.Dominio.Helpers.FormataString.RemoverApartir(txtObservacao.Text, 250);
                     pontoReferencia.pedidoCodigo = pedido.codigo;
                     pontoReferencia.pontoReferencia = ForcaDeVendas.Dominio.Helpers.FormataString.RemoverApartir(txtPontoReferencia.Text, 250);
                     pedido.pontoReferencia = pontoReferencia;
                 }

                 // Each checked button calls salva on its own: either "now" option saves and
                 // syncs, and the later option only saves.
                 if (rButtonSincVendaAgora.Checked)
                 {
                     salva(rButtonSincVendaAgora.Checked, 0);
                 }

                 if (rButtonSincVendaAgoraWebApi.Checked)
                 {
                     salva(rButtonSincVendaAgoraWebApi.Checked, 1);
                 }

                 if (rButtonSincVendaDepois.Checked)
                 {
                     salva(false, -1);
                 }
             });

            Dialog dialog = alert.Create();
            alert.Show();
        }

        /// <summary>
        /// The old installment rows are deleted by order code before the current list is inserted,
        /// so saving the same order again does not duplicate them. The items are reloaded from the
        /// database so the updated and synced order carries the stored items.
        /// </summary>
        private async void salva(Boolean sincronizar, int modoWebApiOrBancoErp)
        {
            using (ForcaDeVendas.Dominio.PDVMobile.Dao.ParcelamentoPedidoDao parcelamentoDao = new ForcaDeVendas.Dominio.PDVMobile.Dao.ParcelamentoPedidoDao())
            {
                await parcelamentoDao.DeletePagamentoPedidoAsync(pedido.codigo);
            }
            using (ForcaDeVendas.Dominio.PDVMobile.Dao.ItensPedidoDao dao = new ForcaDeVendas.Dominio.PDVMobile.Dao.ItensPedidoDao())
            {
                pedido.itensPedido = await dao.GetIdPedidoAsync(pedido.codigo);
            }
            using (ForcaDeVendas.Dominio.PDVMobile.Dao.PedidoDao pedidoDao = new ForcaDeVendas.Dominio.PDVMobile.Dao.PedidoDao())
            {
                bool retornoAtualizarPedido = await pedidoDao.UpdateAsync(pedido);
            }
            using (ForcaDeVendas.Dominio.PDVMobile.Dao.ParcelamentoPedidoDao parcelamentoDao = new ForcaDeVendas.Dominio.PDVMobile.Dao.ParcelamentoPedidoDao())
            {
                // Each insert is awaited, so all are stored before the DAO is disposed and before
                // the sync starts.
                foreach (var r in pedido.parcelamentoPedidoList)
                {
                    await parcelamentoDao.InsertAsync(r);
                }
            }

            if (pedido.pontoReferencia != null)
            {
                using (ForcaDeVendas.Dominio.PDVMobile.Dao.PontoReferenciaDao dao = new ForcaDeVendas.Dominio.PDVMobile.Dao.PontoReferenciaDao())
                {
                    await dao.UpdateAsync(pedido.pontoReferencia);
                }
            }

            // With sync on, SincVendaTask runs under FECHAR_VENDA and the PEDIDO_SALVO broadcast
            // and toast are not sent.
            if (sincronizar)
            {
                new AsyncTasks.SincVendaTask("FECHAR_VENDA", context, pedido, true).Execute();
            }
            else
            {
                ToastAlert.success(context, "Salvo com sucesso");
                Intent TabIntent = new Intent(aciton);
                TabIntent.PutExtra("PEDIDO_SALVO", true);
                LocalBroadcastManager.GetInstance(context).SendBroadcast(TabIntent);
            }
        }

        /// <summary>
        /// Blocks on Result and returns null when the order has no stored reference point.
        /// </summary>
        private PontoReferencia GetPontoReferencia(Pedido pedido)
        {
            PontoReferencia Retorno = null;
            using (ForcaDeVendas.Dominio.PDVMobile.Dao.PontoReferenciaDao dao = new ForcaDeVendas.Dominio.PDVMobile.Dao.PontoReferenciaDao())
            {
                Retorno = dao.GetForPedidoAsync(pedido.codigo).Result;
            }
            return Retorno;
        }
    }
}
