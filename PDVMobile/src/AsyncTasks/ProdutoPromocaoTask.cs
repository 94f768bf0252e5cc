/*
 * Loads the company's promotional products, all of them or those matching a search text, on a
 * background thread and returns them through a local broadcast. A non-cancellable spinner covers
 * the work. The list and any error message are kept in fields between RunInBackground and
 * OnPostExecute. The list is sent as JSON under the extra "result", and the error is then shown as
 * an alert.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Newtonsoft.Json;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Helpers;
using PDVMobile.Utils;

namespace PDVMobile.AsyncTasks
{
    public class ProdutoPromocaoTask : AsyncTask<int, int, int>
    {
        private ProgressDialog progressdialog;
        private List<ProdutoPromocao> dataSet;
            Context context;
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
        string error = string.Empty;

        public ProdutoPromocaoTask(String IntentFilter, Context context, string pesquisa)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.pesquisa = pesquisa;
        }

        /// <summary>
        /// Both queries are limited to the current company code and block on the DAO task. Returns
        /// 1 on success and 0 after an exception.
        /// </summary>
        protected override int RunInBackground(params int[] @params)
        {
            try
            {
                using (ProdutoPromocaoDao dao = new ProdutoPromocaoDao(Configuracoes.modoOffLine))
                {
                    // A null or empty search text selects the full list instead of a search.
                    if (string.IsNullOrEmpty(pesquisa))
                    {
                        dataSet = dao.GetListAllAsync(Configuracoes.empresa.codigo).Result;
                    }
                    else
                    {
                        dataSet = dao.GetListSearchAsync(Configuracoes.empresa.codigo, pesquisa).Result;
                    }
                    return 1;
                }
            }
            catch (Exception ex)
            {
                // Task.Result wraps failures in an AggregateException, so the inner exception
                // carries the useful message.
                if (ex.InnerException != null)
                {
                    error = ex.InnerException.Message;
                }
                else
                {
                    error = ex.Message;
                }
                return 0;
            }
        }

        /// <summary>
        /// Broadcasts even after a failure, in which case dataSet is null and is serialized as
        /// "null". Receivers must handle that.
        /// </summary>
        protected override void OnPostExecute(int result)
        {
            Intent intent = new Intent(IntentFilter);
            intent.PutExtra("result", JsonConvert.SerializeObject(dataSet));
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);

            if(!string.IsNullOrEmpty(error))
            {
                AlertDialogUtil.error(context, error);
            }
            progressdialog.Dismiss();
        }

        
    }
}
