/*
 * Loads employees matching a search text on a background thread and delivers them to the screen
 * through a local broadcast. OnPreExecute shows a blocking spinner, RunInBackground queries
 * FuncionarioDao and stores the list or an error message in fields, and OnPostExecute broadcasts
 * the list as JSON, shows any error, and closes the spinner.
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
using PDVMobile.Utils;
using ForcaDeVendas.Dominio.Helpers;

namespace PDVMobile.AsyncTasks
{
    public class FuncionariosTask : AsyncTask<int, int, int>
    {
        private ProgressDialog progressdialog;
        /// <summary>
        /// Filled only when a search text is given; otherwise it stays null and is broadcast as the
        /// JSON text "null".
        /// </summary>
        private List<Funcionario> dataSet;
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

        public FuncionariosTask(String IntentFilter, Context context, string pesquisa)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.pesquisa = pesquisa;
        }

        /// <summary>
        /// Blocks on the DAO task with Result. Returns 1 when the query finishes, even when no
        /// search ran, and 0 after an exception.
        /// </summary>
        protected override int RunInBackground(params int[] @params)
        {
            try
            {
                using (FuncionarioDao dao = new FuncionarioDao(Configuracoes.modoOffLine))
                {

                    if (pesquisa != null)
                    {
                        dataSet = dao.GetListSearchAsync(pesquisa).Result;
                        return 1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Result wraps failures in an AggregateException, so the inner message is the one
                // worth showing.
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
        /// The broadcast is sent even after a failure, so receivers must handle a null list. The
        /// error alert comes after it.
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
