/*
 * Checks supervisor credentials on a background thread while a spinner dialog blocks the screen,
 * then broadcasts the outcome with the action "LOGIN" and extras "RESULT" and "MENSAGEM". The
 * lookup uses the current company's token; success needs a matching user whose efiscal flag is
 * set, and then the login is saved in preferences as the last logged-in supervisor.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;

namespace PDVMobile.AsyncTasks
{
    public class LoginSupervisorTask : AsyncTask<int, int, bool>
    {
        private string mensagem;
        readonly string login;
        readonly string senha;
        ProgressDialog progressdialog;
        Context context;
        readonly string flagItent;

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

        public LoginSupervisorTask(Context context, string flagItent, string login, string senha)
        {
            this.context = context;
            this.flagItent = flagItent;
            this.login = login;
            this.senha = senha;
        }

        protected override bool RunInBackground(params int[] @params)
        {
            try
            {
                using (UsuariosDao dao = new UsuariosDao(Configuracoes.modoOffLine))
                {
                    // A null result means no user matched this login and password under the
                    // company token.
                    var result = dao.GetSupervisorAsync(Configuracoes.empresa.token, login, senha).Result;
                    if (result != null)
                    {
                        // A valid user who is not a cash supervisor is rejected with its own
                        // message, so receivers can tell that case from bad credentials.
                        if (result.efiscal)
                        {
                            PDVMobile.Utils.PreferenceUtils.PutUltimoUsuarioSupervisorLogadoNome(context, login);
                            mensagem = "Cliente liberado com sucesso.";
                            return true;
                        }
                        else
                        {
                            mensagem = "Usuário não é fiscal de caixa.";
                            return false;
                        }
                    }

                    mensagem = "Login ou senha incorreto.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; their message goes to receivers as MENSAGEM with a
                // false RESULT.
                mensagem = ex.Message;
                return false;
            }
        }

        protected override void OnPostExecute(bool result)
        {
            Intent intent = new Intent("LOGIN");
            intent.PutExtra("RESULT", result);
            intent.PutExtra("MENSAGEM", mensagem);
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            progressdialog.Dismiss();
        }
    }
}
