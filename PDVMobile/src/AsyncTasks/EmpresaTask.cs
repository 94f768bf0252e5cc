/*
 * Refreshes the device's company list and related reference tables from the GenericDao sources,
 * then broadcasts the company list under "EMPRESA". In offline mode it only reads companies from
 * the PDVMobile.Dao store. Otherwise each table is handled in turn: fetch the rows, delete all
 * rows in the PDVMobile.Dao copy, then insert the fetched rows, blocking on every task. The order
 * is companies, parameters, configuration, employees, users, payment forms, payment plans,
 * customer payment forms and term items. The cancel button requests cancellation, but IsCancelled
 * is read only once, before any of this work starts.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;
using System.Collections.Generic;
using ForcaDeVendas.Dominio.Helpers;
using PDVMobile.Utils;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Android.Content.Res;
using Newtonsoft.Json;

namespace PDVMobile.AsyncTasks
{
    public class EmpresaTask : AsyncTask<int, int, int>
    {
        private ProgressDialog progressdialog;
        private List<Empresa> dataSet;
        private readonly Context context;
        private string error = string.Empty;

        protected override void OnPreExecute()
        {
            progressdialog = new ProgressDialog(context);
            progressdialog.SetCancelable(false);
            progressdialog.Max = 100;
            progressdialog.SetMessage("Aguarde...");
            progressdialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            // Unlike the other tasks' spinners, this one offers a button that asks the AsyncTask
            // to cancel, interrupting if running.
            progressdialog.SetButton("Cancelar", (s, e) =>
            {
                Cancel(true);
            });
            progressdialog.Show();
            base.OnPreExecute();
        }

        public EmpresaTask(Context context)
        {
            this.context = context;
        }

        protected override int RunInBackground(params int[] @params)
        {
            try
            {
                #region remonto todos
                // This is the only cancellation check, so pressing Cancel after this point does
                // not stop the table refreshes that follow.
                if (IsCancelled)
                {
                    return 0;
                }
                // The offline choice comes from the stored preference on the context, not from
                // Configuracoes.modoOffLine as in the search tasks.
                var modoOffLine = PreferenceUtils.enableModoOffLine(context);
                if (modoOffLine)
                {
                    using (var daoOff = new ForcaDeVendas.Dominio.PDVMobile.Dao.EmpresaDao())
                    {
                        // Returning inside the using block still disposes the DAO.
                        dataSet = daoOff.GetListAsync().Result;
                        return 1;
                    }
                }

                // The GenericDao DAOs built with false are the source of each refresh, and the
                // PDVMobile.Dao ones receive the rows.
                using (var dao = new ForcaDeVendas.Dominio.GenericDao.EmpresaDao(false))
                {
                    using (var daoOff = new ForcaDeVendas.Dominio.PDVMobile.Dao.EmpresaDao())
                    {
                        // The source list is read before the delete, so an exception from the read
                        // leaves the existing rows in place.
                        dataSet = dao.GetListAsync().Result;
                        var delete = daoOff.DeleteAllAsync().Result;
                        // The delete and insert results share one variable and neither is
                        // inspected, so only an exception stops the refresh.
                        delete = daoOff.InsertAsync(dataSet).Result;
                        // The licence's current date is set to the device clock right after
                        // companies are refreshed, before the remaining tables.
                        Configuracoes.licenca.dataAtual= DateTime.Now;
                    }
                }

                // Every block below follows the same fetch, delete, insert order. An exception in
                // any of them skips the rest, but tables already done stay refreshed and dataSet
                // still holds the companies for the broadcast.
                using (var daoParam = new ParametrosDao(false))
                {
                    using (var daoOffParamtro = new ForcaDeVendas.Dominio.PDVMobile.Dao.ParametrosDao())
                    {
                        var listParamtros = daoParam.GetLisParametrosAllAsyn().Result;
                        var deleteParam = daoOffParamtro.DeleteAllAsync().Result;
                        deleteParam = daoOffParamtro.InsertAsync(listParamtros).Result;
                    }
                }

                using (var dao = new ConfiguracaoDao(false))
                {
                    using (var daoOff = new ForcaDeVendas.Dominio.PDVMobile.Dao.ConfiguracaoDao())
                    {
                        var listData = dao.GetConfiguracaoAll().Result;
                        var delete = daoOff.DeleteAllAsync().Result;
                        delete = daoOff.InsertAsync(listData).Result;
                    }
                }

                using (var dao = new FuncionarioDao(false))
                {
                    using (var daoOff = new ForcaDeVendas.Dominio.PDVMobile.Dao.FuncionarioDao())
                    {
                        var listData = dao.GetListAll().Result;
                        var delete = daoOff.DeleteAllAsync().Result;
                        delete = daoOff.InsertAsync(listData).Result;
                    }
                }
                using (var dao = new UsuariosDao(false))
                {
                    using (var daoOff = new ForcaDeVendas.Dominio.PDVMobile.Dao.UsuariosDao())
                    {
                        var listData = dao.GetListAllAsync().Result;
                        var delete = daoOff.DeleteAllAsync().Result;
                        delete = daoOff.InsertAsync(listData).Result;
                    }
                }
                using (var dao = new FormaPagamentoDao(false))
                {
                    using (var daoOff = new ForcaDeVendas.Dominio.PDVMobile.Dao.FormaPagamentoDao())
                    {
                        var listData = dao.GetListAsync().Result;
                        var delete = daoOff.DeleteAllAsync().Result;
                        delete = daoOff.InsertAsync(listData).Result;
                    }
                }

                using (var dao = new PlanoPagamentoDao(false))
                {
                    using (var daoOff = new ForcaDeVendas.Dominio.PDVMobile.Dao.PlanoPagamentoDao())
                    {
                        var listData = dao.GetListAllAsync().Result;
                        var delete = daoOff.DeleteAllAsync().Result;
                        delete = daoOff.InsertAsync(listData).Result;
                    }
                }

                using (var dao = new ClienteFormaPagamentoDao(false))
                {
                    using (var daoOff = new ForcaDeVendas.Dominio.PDVMobile.Dao.ClienteFormaPagamentoDao())
                    {
                        var listData = dao.GetListAllAsync().Result;
                        var delete = daoOff.DeleteAllAsync().Result;
                        delete = daoOff.InsertAsync(listData).Result;
                    }
                }

                using (var dao = new PrazosItemDao(false))
                {
                    using (var daoOff = new ForcaDeVendas.Dominio.PDVMobile.Dao.PrazosItemDao())
                    {
                        var listData = dao.GetListAsync().Result;
                        var delete = daoOff.DeleteAllAsync().Result;
                        delete = daoOff.InsertAsync(listData).Result;
                    }
                }
                #endregion

                return 1;
            }
            catch (Exception ex)
            {
                // Only the outer message is kept. Because of the blocking Result calls, this is
                // usually the AggregateException's text rather than the underlying cause.
                error = ex.Message;
                return 0;
            }
        }
        private void ko(object sender, DialogClickEventArgs e)
        {
            // Requests cancellation the same way the dialog button's handler does.
            Cancel(true);
        }

        protected override void OnPostExecute(int result)
        {
            // The action name is fixed, unlike ClientesTask. dataSet is null here if the failure
            // happened before companies were fetched.
            var intent = new Intent("EMPRESA");
            intent.PutExtra("result", JsonConvert.SerializeObject(dataSet));
            Android.Support.V4.Content.LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);

            if (!string.IsNullOrEmpty(error))
                AlertDialogUtil.error(context, error);
            progressdialog.Dismiss();
        }
    }
}
