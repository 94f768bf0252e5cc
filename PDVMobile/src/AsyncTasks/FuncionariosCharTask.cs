/*
 * Runs a chat lookup off the UI thread and returns the result as a local broadcast. The
 * constructor used picks the mode: a search text lists colleagues, a sender code loads one
 * conversation, and a chat message plus sender code first saves that message and then loads the
 * conversation. OnPreExecute records connectivity and shows a blocking spinner, RunInBackground
 * fills dataSet and error, and OnPostExecute sends dataSet as JSON under the intentFilter action,
 * shows any error in a dialog and closes the spinner. The current user, company and offline mode
 * come from the static Configuracoes settings.
 */
namespace PDVMobile.AsyncTasks
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Support.V4.Content;
    using ForcaDeVendas.Dominio.GenericDao;
    using ForcaDeVendas.Dominio.Helpers;
    using ForcaDeVendas.Dominio.PDVMobile.Dao;
    using ForcaDeVendas.Dominio.PDVMobile.Models;
    using ForcaDeVendas.Dominio.SincronizaErp;
    using Newtonsoft.Json;
    using PDVMobile.Utils;
    using RestSharp;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FuncionarioDao = ForcaDeVendas.Dominio.GenericDao.FuncionarioDao;

    public class FuncionariosCharTask : AsyncTask<int, int, int>
    {
        private ProgressDialog progressdialog;

        /// <summary>
        /// Starts empty rather than null, so OnPostExecute always attaches a result array, and a
        /// failed run sends whatever entries were added before the failure.
        /// </summary>
        private List<BaseMessageChat> dataSet = new List<BaseMessageChat>();

        private Context context;

        private string pesquisa;

        /// <summary>
        /// Zero is the default when the search constructor is used, and it sends RunInBackground to
        /// the colleague search; any positive value loads the conversation with that colleague.
        /// </summary>
        private int codigoFuncionarioRemetente;

        private FuncionarioChat dataSetFuncionatioChat;

        public string intentFilter;

        private bool internet;

        private string error = string.Empty;

        protected override void OnPreExecute()
        {
            // Read here on the UI thread before the work starts; RunInBackground uses this cached
            // value and does not check the network again.
            internet = CheckInternet.isNetworkConnected(context);
            progressdialog = new ProgressDialog(context);
            progressdialog.SetCancelable(false);
            progressdialog.Max = 100;
            progressdialog.SetMessage("Aguarde...");
            progressdialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            progressdialog.Show();
            base.OnPreExecute();
        }

        public FuncionariosCharTask(string IntentFilter, Context context, string pesquisa)
        {
            this.intentFilter = IntentFilter;
            this.context = context;
            this.pesquisa = pesquisa;
        }

        public FuncionariosCharTask(string intentFilter, Context context, int codigoFuncionarioRemetente)
        {
            this.intentFilter = intentFilter;
            this.context = context;
            this.codigoFuncionarioRemetente = codigoFuncionarioRemetente;
        }

        public FuncionariosCharTask(Context context, string intentFilter, FuncionarioChat dataSetFuncionatioChat, int codigoFuncionarioRemetente)
        {
            this.context = context;
            this.intentFilter = intentFilter;
            this.dataSetFuncionatioChat = dataSetFuncionatioChat;
            this.codigoFuncionarioRemetente = codigoFuncionarioRemetente;
        }

        protected override int RunInBackground(params int[] @params)
        {
            try
            {
                // Without a connection the task stops early, unless modoOffLine is set and no message
                // is to be sent: offline listing reads only the phone's database.
                if (!internet && (!ForcaDeVendas.Dominio.Helpers.Configuracoes.modoOffLine || dataSetFuncionatioChat != null))
                {
                    error = "Não há conexão com a internet.";
                    return 0;
                }

                // The record returned by salva replaces the field; nothing later in this task
                // reads it.
                if (dataSetFuncionatioChat != null)
                    dataSetFuncionatioChat = new FuncionarioChatSincroniza(ForcaDeVendas.Dominio.Helpers.Configuracoes.grupoEmpresa, dataSetFuncionatioChat, ForcaDeVendas.Dominio.Helpers.Configuracoes.modoOffLine).salva();

                // The third constructor also sets a sender code, so saving a message is always
                // followed by loading that conversation.
                if (codigoFuncionarioRemetente > 0)
                    ForFuncionarioRecebedor();
                else
                    ForSeacher();

                return 1;
            }
            catch (Exception e)
            {
                // Failures from the blocking .Result calls arrive wrapped in an
                // AggregateException, so the inner message is shown when there is one.
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
                return 0;
            }
        }

        protected override void OnPostExecute(int result)
        {
            // The broadcast goes out on success and on failure alike; receivers tell them apart by
            // the sucesso extra.
            var intent = new Intent(intentFilter);
            if (dataSet != null)
            {
                intent.PutExtra("result", JsonConvert.SerializeObject(dataSet));
                intent.PutExtra("sucesso", true);
            }
            // This runs after the success block, so an error overwrites sucesso with false while
            // the result extra stays attached.
            if (!string.IsNullOrEmpty(error))
            {
                intent.PutExtra("sucesso", false);
                AlertDialogUtil.error(context, error);
            }
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            progressdialog.Dismiss();
        }

        private void ForFuncionarioRecebedor()
        {
            using (var dao = new FuncionarioCharDao(ForcaDeVendas.Dominio.Helpers.Configuracoes.modoOffLine))
            {
                // Blocks on the async DAO call, which is acceptable here because this method runs
                // on the background thread.
                var data = dao.GetListForFuncionarioAsync(ForcaDeVendas.Dominio.Helpers.Configuracoes.usuario.codigoFuncionario, codigoFuncionarioRemetente).Result;

                data.ForEach(r =>
                {
                    // Each row becomes a chat entry with no nome, in the order the DAO returned
                    // it; toCurrentUser is true when the row's codigoFuncionarioDe equals the
                    // logged-in user's code.
                    var BaseMessage = new BaseMessageChat()
                    {
                        id = r.codigo,
                        body = r.body,
                        dataCadastro = r.dataCadastro,
                        toCurrentUser = r.codigoFuncionarioDe == ForcaDeVendas.Dominio.Helpers.Configuracoes.usuario.codigoFuncionario
                    };
                    dataSet.Add(BaseMessage);
                });
            }
        }

        /// <summary>
        /// Builds the contact list: one entry for each colleague in the current store except the
        /// user, each carrying the latest message exchanged with them, with the newest
        /// conversations first.
        /// </summary>
        private void ForSeacher()
        {
            IList<Funcionario> funcionarios = new List<Funcionario>();
            using (FuncionarioDao daoFun = new FuncionarioDao(ForcaDeVendas.Dominio.Helpers.Configuracoes.modoOffLine))
            {
                // Only null lists everyone; an empty string still goes through the search call.
                if (pesquisa != null)
                    funcionarios = daoFun.GetListSearchAsync(pesquisa).Result;
                else
                    funcionarios = daoFun.GetListAll().Result;
            }

            using (var daoChat = new FuncionarioCharDao(ForcaDeVendas.Dominio.Helpers.Configuracoes.modoOffLine))
            {
                // All stored chat rows are loaded once and then filtered in memory for each
                // colleague.
                var listMensagem = daoChat.GetListAll().Result;
                // Keeps only employees whose tokenLoja matches the current company's token.
                funcionarios = funcionarios.Where(f => f.tokenLoja == ForcaDeVendas.Dominio.Helpers.Configuracoes.empresa.token)
                                 .ToList();

                foreach (Funcionario funcionario in funcionarios)
                {
                    if (ForcaDeVendas.Dominio.Helpers.Configuracoes.usuario.codigoFuncionario != funcionario.codigo)
                    {
                        var BaseMessage = new BaseMessageChat()
                        {
                            id = funcionario.codigo,
                            nome = funcionario.nome
                        };
                        // Keeps rows whose codigoFuncionarioChat is the current user's code and
                        // where the colleague is either codigoFuncionarioDe or
                        // codigoFuncionarioPara, then sorts them oldest first so the last element
                        // is the latest message.
                        List<FuncionarioChat> lastMessage = listMensagem.Where(f => f.codigoFuncionarioChat == ForcaDeVendas.Dominio.Helpers.Configuracoes.usuario.codigoFuncionario)
                                                                     .Where(f => f.codigoFuncionarioDe == funcionario.codigo || f.codigoFuncionarioPara == funcionario.codigo)
                                                                     .OrderBy(f => f.dataCadastro)
                                                                     .ToList();
                        if (lastMessage != null && lastMessage.Count > 0)
                        {
                            BaseMessage.body = lastMessage.LastOrDefault().body;
                            BaseMessage.dataCadastro = lastMessage.LastOrDefault().dataCadastro;
                            BaseMessage.toCurrentUser = lastMessage.LastOrDefault().codigoFuncionarioDe == ForcaDeVendas.Dominio.Helpers.Configuracoes.usuario.codigoFuncionario;
                        }
                        dataSet.Add(BaseMessage);
                    }
                }
                // Colleagues with no messages keep the default dataCadastro and sink to the
                // bottom. For example, entries dated yesterday, today and unset sort as today,
                // yesterday, unset. The sort is stable, so ties keep the search order.
                dataSet = dataSet.OrderByDescending(r => r.dataCadastro)
                   .ToList();
            }
        }
    }
}
