/*
 * Fetches orders off the UI thread with the constructor's id and a limit of 100, then broadcasts
 * them as JSON under "PEDIDOS" and dismisses the spinner. Unlike the other tasks, RunInBackground
 * catches nothing and keeps no error text.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System.Collections.Generic;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Android.Content.Res;
using Newtonsoft.Json;

namespace PDVMobile.AsyncTasks
{
    public class PedidoTask : AsyncTask<int, int, int>
    {
        private ProgressDialog progressdialog;
        private List<Pedido> dataSet;
        private readonly Context context;
        private readonly int id;
        
        protected override void OnPreExecute()
        {
            progressdialog = new ProgressDialog(context);
            progressdialog.SetCancelable(false);
            progressdialog.Max = 100;
            progressdialog.SetMessage("Loading...");
            progressdialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            progressdialog.Show();
            base.OnPreExecute();
        }

        public PedidoTask(Context context,int id)
        {
            this.context = context;
            this.id = id;
        }

        protected override int RunInBackground(params int[] @params)
        {
            using (var dao = new PedidoDao())
            {
                // Blocking on Result is done on the worker thread. The return value is ignored by
                // OnPostExecute.
                dataSet = dao.GetListMaxAsync(id,100).Result;
                return 1;
            }
        }
        
        protected override void OnPostExecute(int result)
        {
            // The action name is fixed, so every order listener receives this result.
            var intent = new Intent("PEDIDOS");
            intent.PutExtra("result", JsonConvert.SerializeObject(dataSet));
            Android.Support.V4.Content.LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            progressdialog.Dismiss();
        }
    }
}
