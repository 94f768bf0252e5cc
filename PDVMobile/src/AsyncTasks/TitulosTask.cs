/*
 * Loads financial titles on a background thread, either for one client code or by a search text,
 * and delivers them as JSON through a local broadcast. The constructor that is used decides the
 * query: the int constructor sets codigoCliente, and the string constructor leaves it at 0 so the
 * search runs. A spinner blocks the screen from OnPreExecute to OnPostExecute, and any error
 * message saved in the background is shown as an alert after the broadcast.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Newtonsoft.Json;
using ForcaDeVendas.Dominio.GenericDao;
using PDVMobile.Utils;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Helpers;

namespace PDVMobile.AsyncTasks
{
    public class TitulosTask : AsyncTask<int, int, int>
    {
        private ProgressDialog progressdialog;
        private List<Titulo> dataSet;
        private Context context;
        private int id;
        private int codigoCliente;
        private string queryPesquisa;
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

        /// <summary>
        /// The client code stays 0 here, so RunInBackground takes the search branch.
        /// </summary>
        public TitulosTask(String IntentFilter, Context context, string queryPesquisa)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.queryPesquisa = queryPesquisa;
        }

        /// <summary>
        /// The search text stays null here. A code of 0 or less would therefore send a null search
        /// to the DAO.
        /// </summary>
        public TitulosTask(String IntentFilter, Context context, int codigoCliente)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.codigoCliente = codigoCliente;
        }

        protected override int RunInBackground(params int[] @params)
        {

            try
            {
                using (TitulosDao dao = new TitulosDao(Configuracoes.modoOffLine))
                {
                    // Only a positive client code selects the per-client query.
                    if (codigoCliente > 0)
                    {
                        dataSet = dao.GetTituloPorClienteAsync(codigoCliente).Result;
                        return 1;
                    }
                    else
                    {
                        dataSet = dao.GetListForClienteAllAsync(queryPesquisa).Result;
                        return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from Task.Result are AggregateExceptions, so the inner message is the
                // one that explains the failure.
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
        /// The list is sent even after an error, when it is null and serializes to "null".
        /// </summary>
        protected override void OnPostExecute(int result)
        {
            Intent intent = new Intent(IntentFilter);
            intent.PutExtra("result", JsonConvert.SerializeObject(dataSet));
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);

            if (!string.IsNullOrEmpty(error))
            {
                AlertDialogUtil.error(context, error);
            }
            progressdialog.Dismiss();
        }
    }
}
