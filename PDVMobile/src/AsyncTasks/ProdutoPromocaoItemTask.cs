/*
 * Loads the items of one promotion for the current company on a background thread and broadcasts
 * them as JSON under the IntentFilter action. With no pesquisa it asks the DAO for every item of
 * codigoPromocao; otherwise it asks only for the items that match the text. The offline flag is
 * passed through from Configuracoes. A non-cancelable spinner covers the run, and any error
 * message is shown in a dialog after the broadcast.
 */
namespace PDVMobile.AsyncTasks
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Support.V4.Content;
    using ForcaDeVendas.Dominio.GenericDao;
    using ForcaDeVendas.Dominio.Helpers;
    using ForcaDeVendas.Dominio.PDVMobile.Models;
    using Newtonsoft.Json;
    using PDVMobile.Utils;
    using System;
    using System.Collections.Generic;

    public class ProdutoPromocaoItemTask : AsyncTask<int, int, int>
    {
        private ProgressDialog progressdialog;

        private List<ProdutoPromocaoItem> dataSet;

        private Context context;

        private readonly int codigoPromocao;

        private string pesquisa;

        public string IntentFilter { get; }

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

        public ProdutoPromocaoItemTask(string IntentFilter, Context context, int codigoPromocao, string pesquisa)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.codigoPromocao = codigoPromocao;
            this.pesquisa = pesquisa;
        }

        protected override int RunInBackground(params int[] @params)
        {
            try
            {
                using (var dao = new ProdutoPromocaoItemDao(ForcaDeVendas.Dominio.Helpers.Configuracoes.modoOffLine))
                {
                    // Null and empty text both mean that no filter is applied.
                    if (string.IsNullOrEmpty(pesquisa))
                    {
                        dataSet = dao.GetListAllAsync(ForcaDeVendas.Dominio.Helpers.Configuracoes.empresa.codigo,
                                                       codigoPromocao).Result;
                    }
                    else
                    {
                        dataSet = dao.GetListSearchAsync(ForcaDeVendas.Dominio.Helpers.Configuracoes.empresa.codigo,
                                                       codigoPromocao,
                                                       pesquisa).Result;
                    }

                    return 1;
                }
            }
            catch (Exception e)
            {
                // The DAO calls block on .Result, which wraps failures in an AggregateException,
                // so the inner message is preferred.
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
                return 0;
            }
        }

        protected override void OnPostExecute(int result)
        {
            var intent = new Intent(IntentFilter);
            // Sent even after a failure. In that case dataSet was never assigned and is null,
            // which JsonConvert serializes as the text null, and no success flag is attached for
            // receivers.
            intent.PutExtra("result", JsonConvert.SerializeObject(dataSet));
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            if (!string.IsNullOrEmpty(error))
            {
                AlertDialogUtil.error(context, error);
            }
            // Dismissed last, after the broadcast and after any error dialog has been opened.
            progressdialog.Dismiss();
        }
    }
}
