/*
 * Runs an update check against a cloud API in the background and reports the outcome in a toast.
 * RunInBackground builds a GrupoEmpresa from the stored cnpjCpf and, when needed, completes it by
 * posting that value with the catalog of local connection record 1 to the
 * api/grupo/cnpjCpfAndDatabaseName route. It then hands the group to InitBackUpApiSinc.Inicia,
 * whose boolean becomes the task result. OnPostExecute shows a success toast for true and an error
 * toast when an exception was caught; a false result without an exception shows nothing.
 */
namespace PDVMobile.AsyncTasks
{
    using Android.Content;
    using Android.OS;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using ForcaDeVendas.Dominio.BackupDb;
    using ForcaDeVendas.Dominio.Helpers;
    using ForcaDeVendas.Dominio.PDVMobile.Dao;
    using ForcaDeVendas.Dominio.PDVMobile.Models;
    using ForcaDeVendas.Dominio.SincronizaErp;
    using PDVMobile.Utils;
    using RestSharp;
    using System;

    public class SincInforApiTask : AsyncTask<int, int, bool>
    {
        private Context context;

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
        }

        private string error = string.Empty;

        private SincInforApiTask(Context context)
        {
            this.context = context;
        }

        protected override bool RunInBackground(params int[] @params)
        {
            try
            {
                using (var initBackUpApi = new InitBackUpApiSinc())
                {
                    var grupoEmpresa = new GrupoEmpresa();

                    // The cnpjCpf comes from the app's stored preferences and is the only value
                    // taken from this first object.
                    grupoEmpresa.cnpjCpf = PreferenceUtils.cnpjCpf(context);
                    if (grupoEmpresa.catalog == null || string.IsNullOrEmpty(grupoEmpresa.token))
                    {
                        using (var CloudApi = new CloudApiData())
                        {
                            using (var dao = new ConexaoDao())
                            {
                                // A fresh object is built so that only cnpjCpf and the catalog of
                                // connection record 1 are sent; GetAsync blocks here on the
                                // background thread.
                                grupoEmpresa = new GrupoEmpresa
                                {
                                    cnpjCpf = grupoEmpresa.cnpjCpf,
                                    catalog = dao.GetAsync(1).Result.catalog
                                };
                            }

                            // The API response replaces grupoEmpresa entirely, so Inicia receives
                            // whatever the server returned for that pair.
                            grupoEmpresa = CloudApi.RetornaCloudApiFind<GrupoEmpresa>(grupoEmpresa,
                                                                                      CloudApiData.ROTA_FORCA_VENDA,
                                                                                      $"api/grupo/cnpjCpfAndDatabaseName",
                                                                                      Method.POST);
                        }
                    }
                    Log.Info("JSON", $"Inicia busca por novas atualizações");
                    var retorno = initBackUpApi.Inicia(grupoEmpresa);
                    Log.Info("JSON", $"Finaliza busca por novas atualizações");
                    return retorno;
                }
            }
            catch (Exception e)
            {
                // Only the outer message is kept; any inner exception detail is dropped.
                error = e.Message;
                return false;
            }
        }

        protected override void OnPostExecute(bool result)
        {
            // The success toast and the error toast cannot both appear, because a caught exception
            // always makes the result false.
            if (result)
            {
                ToastAlert.success(context, "Base de dados atualizada com sucesso.", GravityFlags.Bottom, ToastLength.Long);
            }
            if (!string.IsNullOrEmpty(error))
            {
                ToastAlert.error(context, error, GravityFlags.Bottom, ToastLength.Long);
            }
        }
    }
}
