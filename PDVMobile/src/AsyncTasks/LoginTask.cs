/*
 * Signs a user in against stored user records and loads session settings into the static
 * Configuracoes before reporting the outcome. RunInBackground looks up the user by the current
 * company token plus login and password. It then takes the server date, falling back to the device
 * clock, and resolves the company group through a chain of fallbacks whose failures are only
 * logged. Only when a user was found does it load employees, parameters and configuration for the
 * company and derive decimal places and remote time. Configuracoes.empresa must already be set.
 * OnPostExecute greets the user or shows an error, broadcasts the boolean under "LOGIN" and closes
 * the spinner.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using PDVMobile.Utils;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Linq;

namespace PDVMobile.AsyncTasks
{
    public class LoginTask : AsyncTask<int, int, bool>
    {
        private ProgressDialog progressdialog;
        private Context context;
        /// <summary>
        /// Stays null unless an exception reaches the outer catch. In that case the interpolated
        /// failure message simply shows nothing after the fixed text.
        /// </summary>
        private string error;
        private readonly string login;
        private readonly string senha;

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

        public LoginTask(Context context, string login, string senha)
        {
            this.context = context;
            this.login = login;
            this.senha = senha;
        }

        protected override bool RunInBackground(params int[] @params)
        {
            try
            {
                #region credenciais compartilhadas
                using (var daoOffline = new UsuariosDao())
                {
                    // This overwrites any previous session user. A null result means no match and
                    // later decides the false outcome.
                    Configuracoes.usuario = daoOffline.GetAsync(Configuracoes.empresa.token, login, senha).Result;
                }
                #endregion

                #region DataNaApi
                // Wrapped on its own so an unreachable date route does not block login, and the
                // device clock is used instead.
                try
                {
                    using (CloudApiData cloudApiData = new CloudApiData())
                    {
                        // A GET with no body. The response is parsed as a DateTime.
                        Configuracoes.dataDeHojeBanco = cloudApiData
                            .RetornaCloudApiFind<DateTime>(null, CloudApiData.ROTA_FORCA_VENDA, "api/configuracaoErp/dataAtual", RestSharp.Method.GET);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("configuracaoErp/dataAtual", ex.Message);
                    Configuracoes.dataDeHojeBanco = DateTime.Now;
                }
                #endregion

                #region Grupo Empresa
                // Any exception while resolving the group is only logged, so login continues with
                // whatever group value was left in place.
                try
                {
                    using (CloudApiData cloudApiData = new CloudApiData())
                    {
                        // Without a loaded licence this whole lookup is skipped and only the
                        // stored-group fallback further down can set the group.
                        if (Configuracoes.licenca != null)
                        {
                            // The group is rebuilt when it is missing or lacks its catalog or
                            // token.
                            if (Configuracoes.grupoEmpresa == null || Configuracoes.grupoEmpresa.catalog == null || Configuracoes.grupoEmpresa.token == null)
                            {
                                var cnpjCpf = PreferenceUtils.cnpjCpf(context);
                                using (var conexaoDao = new ConexaoDao())
                                {
                                    // Seeds the POST body with the document number from
                                    // preferences and the catalog of the first connection record.
                                    // If no such record exists, reading catalog throws and the
                                    // outer catch only logs it.
                                    Configuracoes.grupoEmpresa = new GrupoEmpresa()
                                    {
                                        cnpjCpf = cnpjCpf,
                                        catalog = conexaoDao.FirstOrDefault().Result.catalog,
                                    };
                                }

                                try
                                {
                                    // On success the seed is replaced by the object the server
                                    // returns.
                                    Configuracoes.grupoEmpresa = cloudApiData
                                        .RetornaCloudApiFind<GrupoEmpresa>(Configuracoes.grupoEmpresa, CloudApiData.ROTA_FORCA_VENDA,
                                            "api/grupo/cnpjCpfAndDatabaseName", RestSharp.Method.POST);

                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine(ex.Message);
                                    using (var clienteApiDao = new ClienteApiDao())
                                    {
                                        // SingleOrDefault throws if more than one record exists,
                                        // and that exception ends up in the outer catch.
                                        var clienteLicenca = clienteApiDao.GetListAsync().Result.SingleOrDefault();
                                        // Keeps the seeded catalog but takes the document number
                                        // from the licence, and the name from the single licence
                                        // client record if there is one.
                                        Configuracoes.grupoEmpresa.cnpjCpf = Configuracoes.licenca.cnpjCpfCliente;
                                        if (clienteLicenca != null)
                                        {
                                            Configuracoes.grupoEmpresa.descricao = clienteLicenca.nome;
                                        }


                                        if (Configuracoes.grupoEmpresa == null)
                                            Configuracoes.grupoEmpresa = cloudApiData
                                        .RetornaCloudApiFind<GrupoEmpresa>(Configuracoes.grupoEmpresa, CloudApiData.ROTA_FORCA_VENDA,
                                            "api/grupo", RestSharp.Method.POST);
                                    }


                                }
                            }
                        }

                        // Last fallback: the stored group with id 1. This runs whether or not a
                        // licence was loaded.
                        if (Configuracoes.grupoEmpresa == null)
                        {
                            using (var grupoEmpresaDao = new GrupoEmpresaDao())
                            {
                                Configuracoes.grupoEmpresa = grupoEmpresaDao.GetAsync(1).Result;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("cadastrar grupo empresa", ex.Message);
                }
                #endregion

                #region RESTO DO MUNDO
                // Session data is loaded only for a matched user, and any exception from here on
                // turns the result into false.
                if (Configuracoes.usuario != null)
                {
                    using (var daoOffline = new FuncionarioDao())
                    {
                        // Employees, parameters and configuration are all filtered by the current
                        // company's token.
                        Configuracoes.listFuncionario = daoOffline.GetLojaAsync(Configuracoes.empresa.token).Result;
                    }

                    #region paramentos
                    using (var paramentosDao = new ParametrosDao())
                    {
                        Configuracoes.listParametro = paramentosDao.GetLisParametrosAsyn(Configuracoes.empresa.token).Result;
                    }


                    using (var ConfiguracoesDao = new ConfiguracaoDao())
                    {
                        Configuracoes.listConfiguracoes = ConfiguracoesDao.GetForLojaAsync(Configuracoes.empresa.token).Result;

                        // Flags are matched by exact string. A missing flag gives null, which
                        // selects the defaults below.
                        var decimalPlace = Configuracoes.listConfiguracoes.FirstOrDefault(r => r.flags == "CASAS_DECIMAIS");
                        var tempo = Configuracoes.listConfiguracoes.FirstOrDefault(r => r.flags == "TEMPO_VENPDV");
                        // Defaults are 2 decimal places and 60 for the remote time. A
                        // CASAS_DECIMAIS value of "3" gives 3 decimal places.
                        Configuracoes.casasDecimais = decimalPlace == null ? 2 : Converters.ToInt32(decimalPlace.valor);
                        Configuracoes.tempoRemoto = tempo == null ? (60) : Converters.ToInt32(tempo.valor);
                    }
                    #endregion
                    return true;
                }
                #endregion

                // No matching user: error is still null, so the alert shows only the credentials
                // message.
                return false;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        protected override void OnPostExecute(bool result)
        {
            if (result)
            {
                // Remembers the user's name in preferences before the welcome toast.
                PreferenceUtils.PutUltimoUsuarioLogadoNome(context, Configuracoes.usuario.nome);
                ToastAlert.success(context, $"Seja bem vindo {Configuracoes.usuario.nome}", GravityFlags.Bottom, ToastLength.Long);
            }
            else
            {
                AlertDialogUtil.error(context, $"Confira seu usuário e senha.  {error}");
            }

            var intent = new Intent("LOGIN");
            // The extra is a plain boolean, not JSON like the other tasks' results.
            intent.PutExtra("result", result);
            Android.Support.V4.Content.LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            progressdialog.Dismiss();
        }
    }
}
