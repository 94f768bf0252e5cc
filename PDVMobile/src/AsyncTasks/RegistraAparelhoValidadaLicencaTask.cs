/*
 * Registers this device for a license, stores the license locally, then fetches customer details
 * and the customer's logo. RunInBackground builds a Licenca from the Android id, the device model
 * and the given CNPJ/CPF. It posts that to record the device, requests the license and saves it
 * through LicencaDao, setting Configuracoes.licenca when the save succeeds. It then requests
 * ClienteApi data and starts an asynchronous logo download whose callback writes the file and
 * replaces the stored ClienteApi. In progress mode, OnPostExecute reports the outcome and opens
 * CadastroConexaoActivity; otherwise it acts only on failure.
 */
using System;
using System.IO;
using System.Net;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Views;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Activitys;
using PDVMobile.Utils;

namespace PDVMobile.AsyncTasks
{
    class RegistraAparelhoValidadaLicencaTask : AsyncTask<int, int, ResultApi>
    {
        readonly Context context;
        readonly string cnpjCpf;
        ProgressDialog progressdialog;
        /// <summary>
        /// When true the task is interactive, with a spinner and messages. When false it stays
        /// quiet and reacts only to a failed result.
        /// </summary>
        public bool progress { get;  }

        Licenca licenca;
        ClienteApi clienteApi;


        public RegistraAparelhoValidadaLicencaTask(bool progress, Context context, string cnpjCpf)
        {
            this.progress = progress;
            this.context = context;
            this.cnpjCpf = cnpjCpf;
        }

        protected override void OnPreExecute()
        {
            if (progress)
            {
                progressdialog = new ProgressDialog(context);
                progressdialog.SetCancelable(false);
                progressdialog.Max = 100;
                progressdialog.SetMessage("Valida licença...");
                progressdialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                progressdialog.Show();
            }


            base.OnPreExecute();
        }

        protected override ResultApi RunInBackground(params int[] @params)
        {
            try
            {
                licenca = new Licenca();
                // The upper-cased Android id is used as the device identifier sent to the service.
                licenca.idDispositivo = Settings.Secure.GetString(context.ApplicationContext.ContentResolver, Settings.Secure.AndroidId).ToUpper();
                licenca.cnpjCpfCliente = cnpjCpf;
                licenca.modelo = string.Format("{0} - {1}", Build.Model, Build.Board).ToUpper();
                licenca.tokenAplicacao = "YOUR_APP_TOKEN";
                licenca.sistemaOperacional = "Android";

                var cloudApi = new CloudApiData();

                // In homologation mode the license is also posted to the force-sales route with
                // item code 26. That code also goes with the following gravaDispositivo request
                // and is replaced from its response on success.
                if (Configuracoes.modoHomologacao)
                {
                    licenca.codigoItemLicenciamento = 26;
                    var homologa = cloudApi.RetornaCloudApiFind<ResultController<Licenca>>(licenca, CloudApiData.ROTA_FORCA_VENDA, "api/v2/dispositivoLicenciadoPortal", RestSharp.Method.POST);
                }

                var result = cloudApi.RetornaCloudApiFind<ResultApi>(licenca, CloudApiData.AMBIENTE_SERVICO, "licenciamentoSoftware/gravaDispositivo", RestSharp.Method.POST);
                using (var licencaDao = new LicencaDao())
                {
                    // A failed registration is returned as is, so no license is saved and no
                    // customer data is fetched.
                    if (result.status)
                    {
                        licenca.codigoItemLicenciamento = result.data.codigoItemLicenciamento;
                        licenca.chave = result.data.chave;

                        // This second call reuses licenca, which now carries the item code and key
                        // taken from the registration response.
                        result = cloudApi.RetornaCloudApiFind<ResultApi>(licenca, CloudApiData.AMBIENTE_SERVICO, "licenciamentoSoftware/getLicenca", RestSharp.Method.POST);
                        // In homologation mode the result is forced to success with a one-year
                        // expiry. If the service did return licensing data, the next block still
                        // overrides that status and expiry.
                        if (Configuracoes.modoHomologacao)
                        {
                            result.status = true;
                            licenca.status = true;
                            licenca.dataVencimento = DateTime.Now.AddYears(1);
                        }
                        if (result.data != null && result.data.licenciamento != null)
                        {
                            licenca.status = result.data.licenciamento.status;
                            licenca.dataVencimento = result.data.licenciamento.validade;
                        }

                        // The global license is replaced only when this save reports success.
                        // Otherwise Configuracoes.licenca keeps its earlier value, and that is
                        // what OnPostExecute checks.
                        var addLicenca = licencaDao.InserUpdateForChaveAsync(licenca).Result;

                        if (addLicenca)
                        {
                            Configuracoes.licenca = licenca;
                        }
                    }
                    else
                    {
                        return result;
                    }
                }
                using (var dao = new ClienteApiDao())
                {
                    clienteApi = cloudApi.RetornaCloudApiFind<ClienteApi>(licenca, CloudApiData.AMBIENTE_SERVICO, "licenciamentoSoftware/getInforCliente", RestSharp.Method.POST);
                    WebClient client = new WebClient();
                    // This callback runs when the download finishes, possibly after
                    // RunInBackground has returned. Both branches replace the stored ClienteApi,
                    // but imagemPath is set only when the file was written. It can also dismiss
                    // the spinner before OnPostExecute does.
                    client.DownloadDataCompleted += (s, e) =>
                    {
                        try
                        {
                            byte[] imagemBytes = e.Result;
                            var caminho = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
                            // The logo is written to the public Downloads directory under a fixed
                            // name, replacing any earlier copy.
                            var caminhoImg = Path.Combine(caminho.AbsolutePath, "logo_empresa.png");
                            File.WriteAllBytes(caminhoImg, imagemBytes);
                            var exists = File.Exists(caminhoImg);
                            if (progressdialog != null)
                            {
                                progressdialog.Dismiss();
                            }
                            clienteApi.imagemPath = caminhoImg;
                            dao.DeleteAsync<ClienteApi>();
                            dao.InsertAsync(clienteApi);
                        }
                        catch (Exception ex)
                        {
                            dao.DeleteAsync<ClienteApi>();
                            dao.InsertAsync(clienteApi);
                            Log.Error("Error Donwload img", ex.Message);
                        }

                    };
                    var uri = new Uri(clienteApi.imagem.Replace("https", "http"));
                    // The download only starts here; RunInBackground returns without waiting for
                    // it.
                    client.DownloadDataAsync(uri);
                }
                // Returns the getLicenca result, so OnPostExecute reports its status and msg.
                return result;
            }
            catch (Exception e)
            {
                // Any exception becomes a failed ResultApi carrying its message, so OnPostExecute
                // handles it like a service failure.
                return new ResultApi()
                {
                    msg = e.Message,
                    status = false
                };
            }
        }
        protected override void OnPostExecute(ResultApi result)
        {
            base.OnPostExecute(result);
            if (progress)
            {
                // Success needs both a successful result and a stored license whose status is
                // true; otherwise the user is told the app must be activated. On success, the
                // CNPJ/CPF and the expiry (formatted dd/MM/yyyy HH:mm:ss) are saved to preferences
                // before the connection setup screen opens.
                if (result.status)
                {
                    if(Configuracoes.licenca != null && Configuracoes.licenca.status)
                    {
                        ToastAlert.success(context, result.msg);
                        PreferenceUtils.PutCnpjCpf(context, Configuracoes.licenca.cnpjCpfCliente);
                        PreferenceUtils.PutVencimentoLicenca(context, Configuracoes.licenca.dataVencimento.ToString("dd/MM/yyyy HH:mm:ss"));
                        context.StartActivity(new Intent(context, typeof(CadastroConexaoActivity)));
                    } else
                    {
                        AlertDialogUtil.warning(context, "Aplicativo precisa ser ativado no portal licenciamento.example área cliente");
                    }

                }
                else
                {
                    AlertDialogUtil.Infor(context, result.msg); 
                }
                progressdialog.Dismiss();
            }
            else
            {
                // In quiet mode a success does nothing. A failure opens the license screen in edit
                // mode and passes it the service message.
                if (!result.status)
                {
                    Intent intent = new Intent(context, typeof(CadastroLicencaActivity));
                    intent.PutExtra("mensagem", result.msg);
                    intent.PutExtra("EDITAR", true);
                    context.StartActivity(intent);
                    
                }
            }
        }
    }
}
