/*
 * Loads the stored product for an order item off the UI thread and then opens the product item
 * dialog for it. OnPreExecute shows a spinner the user cannot dismiss. RunInBackground fetches the
 * product by the item's product and store codes into a field. OnPostExecute, back on the UI
 * thread, opens the dialog on success or shows the exception message as a toast, and then closes
 * the spinner.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.AlertDialogs;
using PDVMobile.Utils;

namespace PDVMobile.AsyncTasks
{
    public class AtualiarProdutoPedidoTask : AsyncTask<int, int, bool>
    {
        private ProgressDialog progressdialog;
        readonly Context context;

        private ItensPedido _itensPedido;
        private Produto _produto;
        protected override void OnPreExecute()
        {
            progressdialog = new ProgressDialog(context);
            progressdialog.SetCancelable(false);
            progressdialog.Max = 100;
            progressdialog.SetMessage("Aguarde...");
            progressdialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            progressdialog.Show();
            base.OnPreExecute();
        }
        private string error = string.Empty;

        public AtualiarProdutoPedidoTask(Context context, ItensPedido itensPedido)
        {
            this.context = context;
            this._itensPedido = itensPedido;
        }

        protected override bool RunInBackground(params int[] @params)
        {
            try
            {
                using (var produto = new ProdutosDao(Configuracoes.modoOffLine))
                {
                    // .Result blocks, which is acceptable here because RunInBackground runs on a
                    // worker thread. The product is kept in _produto because OnPostExecute reads
                    // it from there.
                    _produto = produto.GetAsync(_itensPedido.codigoProduto, _itensPedido.codigoLoja).Result;
                }
            }
            catch (System.Exception e)
            {
                // The message is kept so OnPostExecute can show it in a toast. Returning false
                // stops the product dialog from opening.
                error = e.Message;
                return false;
            }

            return true;
        }
        protected override void OnPostExecute(bool result)
        {
            if (result)
            {
                new DialogItemProduto(context, _produto, true).Show();
            }
            if (!string.IsNullOrEmpty(error))
            {
                ToastAlert.error(context, error, GravityFlags.Bottom, ToastLength.Short);
            }
            // The spinner is closed on both the success and failure paths.
            progressdialog.Dismiss();
        }
    }
}
