/*
 * Loads prospects through ProspectDao as an Android AsyncTask and broadcasts them as JSON. The
 * constructor decides which query runs: a search string runs a list search, and an id runs a
 * single lookup. OnPostExecute always sends the dataSet list on IntentFilter, even after a
 * failure. It shows any error message in an alert and then closes the spinner dialog.
 */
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

namespace PDVMobile.AsyncTasks
{
    public class ProspectTask : AsyncTask<int, int, int>
    {

        private List<Prospect> dataSet = new List<Prospect>();
        private string error = string.Empty;
        private ProgressDialog progressdialog;
        private Context context;
        private string pesquisa;
        private int id;

        public string IntentFilter { get; }

        protected override void OnPreExecute()
        {
            progressdialog = new ProgressDialog(context);
            progressdialog.SetCancelable(false); // set cancelable to false
            this.progressdialog.Max = 100;
            this.progressdialog.SetMessage("Aguarde...");
            this.progressdialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            progressdialog.Show();
            base.OnPreExecute();
        }
        //busca prospect pelo id
        public ProspectTask(string IntentFilter, Context context, int id)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.id = id;
        }

        //busca listagem de prospects pela pesquisa
        public ProspectTask(string IntentFilter, Context context, string pesquisa)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.pesquisa = pesquisa;
        }

        protected override int RunInBackground(params int[] @params)
        {
            try
                {
                using (ProspectDao dao = new ProspectDao(Configuracoes.modoOffLine))
                {
                    // Only the search constructor sets pesquisa. A task built with an id leaves it
                    // null and falls through to GetAsync(id).
                    if (pesquisa != null)
                    {
                        dataSet = dao.GetListSearchAsync(pesquisa).Result;
                        return 1;
                    }

                    Prospect result = dao.GetAsync(id).Result;
                    // Whatever GetAsync returns is added, so the list holds exactly one element on
                    // this path.
                    dataSet.Add(result);

                    return 1;
                }
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                    this.error = ex.InnerException.Message;
                else
                    this.error = ex.Message;

                // If a query threw, dataSet stays the empty initial list, and that empty list is
                // what gets broadcast.
                return 0; //Não foi possivel realizar consulta com os filtros
            }
        }

        protected override void OnPostExecute(int result)
        {
            Intent intent = new Intent(IntentFilter);
            // The int result from RunInBackground is not put in the intent. Only the JSON list
            // goes under "result", so receivers can spot a failure only by an empty list plus the
            // alert.
            intent.PutExtra("result", JsonConvert.SerializeObject(dataSet));
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);

            if (!string.IsNullOrEmpty(error))
                AlertDialogUtil.error(this.context, this.error);

            this.progressdialog.Dismiss();
        }
    }
}
