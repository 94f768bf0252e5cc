/*
 * Searches products in one of three modes and broadcasts the result as JSON under
 * "PRODUTOS_PESQUISA". The tipo value selects an exact match, a contains-style search, or a
 * customer-based most-sold list where the search text is a numeric customer code. Any failure is
 * kept as a message, shown as a short toast, and the list broadcast anyway. Because dataSet starts
 * empty, an unknown tipo or a failed query broadcasts an empty list.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using PDVMobile.Utils;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;

namespace PDVMobile.AsyncTasks
{
    public class ProdutosTask : AsyncTask<int, int, int>
    {
        #region propeties
        private ProgressDialog progressdialog;
        /// <summary>
        /// Initialised empty so the unknown-tipo and failure paths still serialize a list rather
        /// than null.
        /// </summary>
        private List<Produto> dataSet = new List<Produto>();
        private string error = string.Empty;
        private readonly Context context;
        private readonly int tipo;
        private readonly string search;
        /// <summary>
        /// The store code is captured at construction, while codigoRamo is read from
        /// Configuracoes.empresa when the query runs.
        /// </summary>
        private int codigoLoja;
        /// <summary>
        /// These are the values callers pass as tipo. The switch below matches the literals 1, 2
        /// and 3, so changing a constant here without its case label breaks the mapping.
        /// </summary>
        public static int EQUALS = 1 , CONTEM = 2, MIX = 3;
        #endregion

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

        public ProdutosTask(Context context, int tipo , string search)
        {
            this.tipo = tipo;
            this.context = context;
            this.search = search;
            codigoLoja = Configuracoes.empresa.codigo;
        }

        protected override int RunInBackground(params int[] @params)
        {
            try
            {
                using (var produtoDao = new ProdutosDao(Configuracoes.modoOffLine))
                {
                    switch (tipo)
                    {
                        case 1:
                            dataSet = produtoDao.GetListSearchEqualsAsync(search, codigoLoja , Configuracoes.empresa.codigoRamo).Result;
                            break;
                        case 2:
                            dataSet = produtoDao.GetListSearchAsync(search, codigoLoja , Configuracoes.empresa.codigoRamo).Result;
                            break;
                        case 3:
                            // Convert.ToInt32 turns "15" into customer 15, turns null into 0, and
                            // throws FormatException for non-numeric text, which the catch below
                            // turns into the toast message.
                            dataSet = produtoDao.GetListMaisVendidoPorClienteAsync(Convert.ToInt32(search), codigoLoja, Configuracoes.empresa.codigoRamo).Result;
    		                break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The inner message is kept when present, because the blocking Result wraps
                // failures.
                if (ex.InnerException != null)
                {
                    error = ex.InnerException.Message;
                }
                else
                {
                    error = ex.Message;
                }
            }
            // Always reports 1, so success or failure is known only from error.
            return 1;
        }


        protected override void OnPostExecute(int result)
        {
            var intent = new Intent("PRODUTOS_PESQUISA");
            // The toast is shown before the broadcast, and the broadcast still goes out after an
            // error.
            if (!string.IsNullOrEmpty(error))
            {
                ToastAlert.error(context, error, GravityFlags.Bottom, ToastLength.Short);
            }
            // Serialized with JsonHelper rather than JsonConvert, so receivers parse whatever
            // format that helper produces.
            intent.PutExtra("result", JsonHelper<List<Produto>>.SerializeObject(dataSet));
            Android.Support.V4.Content.LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            progressdialog.Dismiss();
        }
    }
}
