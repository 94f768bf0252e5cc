/*
 * Loads a list of customers off the UI thread and hands it, as JSON, to whatever listens on the
 * broadcast action the caller passes in. The constructor used decides which query RunInBackground
 * runs. A visit day above zero wins first, then a prebuilt filter query, then a text search.
 * Otherwise it calls the id-based listing with a limit of 100. The spinner shown in OnPreExecute
 * cannot be cancelled, and OnPostExecute broadcasts, shows any kept error and then dismisses it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;
using System.Collections.Generic;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.ModelDefaultApp;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Android.Content.Res;
using Newtonsoft.Json;
using PDVMobile.Utils;

namespace PDVMobile.AsyncTasks
{
    public class ClientesTask : AsyncTask<int, int, int>
    {
        private ProgressDialog progressdialog;
        private List<Cliente> dataSet;
        private Context context;
        private string error = string.Empty;
        /// <summary>
        /// Stays empty unless the filter constructor builds it, and an empty value skips the query
        /// branch.
        /// </summary>
        private string query = string.Empty;
        /// <summary>
        /// Left null by the id constructor, which is what lets RunInBackground fall through to the
        /// id listing. An empty string still takes the search branch.
        /// </summary>
        private string pesquisa;
        /// <summary>
        /// Stays 0 unless the visit-day constructor sets it. Only a value above 0 selects the
        /// visit-day search, so 0 or a negative day falls through to the plain text search.
        /// </summary>
        private readonly int diaVisita;
        private int id;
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

        public ClientesTask(string IntentFilter, Context context, int id)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.id = id;
        }
        public ClientesTask(string IntentFilter, Context context, string pesquisa, List<FiltroQuery> filtros = null)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.pesquisa = pesquisa;
            // The filter list, which defaults to null, is passed on unchanged together with the
            // text and the offline flag read at construction time.
            query = FiltroQueryHelper.MontQuery(filtros, pesquisa, Configuracoes.modoOffLine);
        }
        public ClientesTask(string IntentFilter, Context context, string pesquisa,int diaVisita)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.pesquisa = pesquisa;
            this.diaVisita = diaVisita;
        }
        protected override int RunInBackground(params int[] @params)
        {
            try
            {
                // Online or offline data access is chosen from Configuracoes.modoOffLine at run
                // time, not at construction.
                using (var dao = new ClientesDao(Configuracoes.modoOffLine))
                {
                    if (diaVisita > 0)
                    {
                        // Blocking on Result is acceptable here because this runs on the task's
                        // worker thread, not the UI thread.
                        dataSet = dao.GetListSearchDiaVisitaAsync(pesquisa, diaVisita).Result;
                        return 1;
                    }
                    if (!string.IsNullOrEmpty(query))
                    {
                        dataSet = dao.GetListQueryAsync(query).Result;
                        return 1;
                    }
                    if (pesquisa != null)
                    {
                        dataSet = dao.GetListSearchAsync(pesquisa).Result;
                        return 1;
                    }
                    dataSet = dao.GetListMaxAsync(id, 100).Result;
                }
                return 1;
            }
            catch (Exception ex)
            {
                // Task.Result wraps failures in an AggregateException, so the inner message is
                // kept when present because it is the more specific one.
                if (ex.InnerException != null)
                {
                    error = ex.InnerException.Message;
                }
                else
                {
                    error = ex.Message;
                }
                // OnPostExecute ignores this value, and dataSet was never assigned, so the
                // broadcast carries the JSON text "null" before the error alert appears.
                return 0;
            }
        }

        protected override void OnPostExecute(int result)
        {
            // The broadcast goes out on success and failure alike, so the receiver always gets a
            // reply.
            var intent = new Intent(IntentFilter);
            intent.PutExtra("result", JsonConvert.SerializeObject(dataSet));
            Android.Support.V4.Content.LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            if (!string.IsNullOrEmpty(error))
            {
                AlertDialogUtil.error(context, error);
            }
            progressdialog.Dismiss();
        }
    }
}
