/*
 * Asks the ERP for remote approval of a customer and waits for the answer while a cancelable
 * progress dialog counts down. It totals the customer's open debts, loading their titles first if
 * needed, joins the validation problems into a reason text, and inserts a REMOTO request row. The
 * row is then polled until it is answered, the time limit runs out or the user cancels, and it is
 * deleted in every case that reaches a delete call. The outcome and a message are broadcast with
 * the action "LIBERACAO_REMOTA".
 */
using Android.OS;
using Android.App;
using Android.Content;
using Android.Support.V4.Content;
using ForcaDeVendas.Dominio.GenericDao;
using System.Linq;
using ForcaDeVendas.Dominio.PDVErp.Models;
using System;
using ForcaDeVendas.Dominio.PDVErp.Dao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using TitulosDao = ForcaDeVendas.Dominio.GenericDao.TitulosDao;

namespace PDVMobile.AsyncTasks
{
    public class PedirLiberacaoRemota : AsyncTask<int, int, bool>
    {
        private string mensagem = string.Empty;
        ProgressDialog progressdialog;
        Context context;
        readonly Cliente cliente;
        /// <summary>
        /// Holds the request as returned by InsertAsync, which later GetAsync and Delete calls use.
        /// </summary>
        REMOTO remoto;

        protected override void OnPreExecute()
        {
            progressdialog = new ProgressDialog(context);
            progressdialog.SetCancelable(false);
            // The bar's maximum equals the loop count in RunInBackground, where each pass is about
            // one second, so it fills as the time limit runs out.
            progressdialog.Max = Configuracoes.tempoRemoto;
            progressdialog.SetMessage("Aguarde a liberação via rede.");
            progressdialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
            progressdialog.SetButton("Cancelar", (sender, e) =>
            {
                Cancel(true);
            });
            progressdialog.Show();
            base.OnPreExecute();
        }

        public PedirLiberacaoRemota(Context context, Cliente cliente)
        {
            this.context = context;
            this.cliente = cliente;
        }

        protected override bool RunInBackground(params int[] @params)
        {
            try
            {
                double debitos = 0;

                // Titles are loaded only when the customer has none cached, and the loaded list is
                // kept on the customer for later use.
                if (cliente.listTitulos == null)
                {
                    using (TitulosDao titulo = new TitulosDao(Configuracoes.impressora))
                    {
                        cliente.listTitulos = titulo.GetTituloPorClienteAsync(cliente.codigo).Result;
                        if (cliente.listTitulos != null)
                        {
                            debitos = cliente.listTitulos.Sum(r => r.totalDebito);
                        }
                    }
                }
                else
                {
                    debitos = cliente.listTitulos.Sum(r => r.totalDebito);
                }

                var listDetalhes = PDVMobile.Helpers.ValidacoesErp.validaDadosCliente(context, cliente);

                var motivo = string.Empty;
                foreach (var item in listDetalhes)
                {
                    // Each reason is followed by ", ", so the text ends with a trailing separator;
                    // with no reasons it stays empty.
                    motivo += string.Format("{0}, ", item.valor);
                }

                using (LiberacaoRemotaDao dao = new LiberacaoRemotaDao())
                {

                    this.remoto = new REMOTO
                    {
                        CODLOJA = Configuracoes.empresa.codigo,
                        CODIGOCLI = cliente.codigo,
                        NOMECLIENTE = cliente.nome,
                        USUARIOPDV = Configuracoes.usuario.nome,
                        FORMAPAGTO = "-",
                        MOTIVO = motivo,
                        LIMITE = cliente.limiteCredito,
                        DEBITO = debitos,
                        COMPRAS = 0,
                        PDV = "PDV BALCAO MOBILE",
                        FLAG = "NAO",
                        RESPONDIDO = "NAO",
                        DATASOLI = DateTime.Now.Date,
                        HORASOLI = DateTime.Now.ToString("HH:mm:ss"),
                        CODIGO_PERMISSAO_SF = 169,
                        CHECK_NET = "0",
                        CHECK_COD_REM = 0,
                        INFORMACAO = string.Format("ID Dispositivo: {0}", Android.Provider.Settings.Secure.GetString(context.ApplicationContext.ContentResolver, Android.Provider.Settings.Secure.AndroidId).ToUpper()),
                    };

                    // The row returned by the insert replaces the local one, so polling and
                    // deletion refer to the stored record.
                    this.remoto = dao.InsertAsync(this.remoto).Result;

                    // seg counts up each pass and the ERP is queried when it reaches 5; tracing
                    // from 1, queries happen at i = 4, 8, 12 and so on, about every four seconds.
                    var seg = 1;
                    for (int i = 0; i < Configuracoes.tempoRemoto; i++)
                    {
                        if (seg.Equals(5))
                        {
                            var responseERP = dao.GetAsync(this.remoto).Result;
                            // A null response means the request is still unanswered, so polling
                            // goes on.
                            if (responseERP != null)
                            {
                                // Only "SIM" counts as approval; any other answer is a refusal,
                                // and the request row is deleted in both cases.
                                if (responseERP.LIBERADO.Equals("SIM"))
                                {
                                    dao.Delete(this.remoto);
                                    mensagem = "Cliente liberado com sucesso.";
                                    return true;
                                }
                                else
                                {
                                    dao.Delete(this.remoto);
                                    mensagem = "Cliente não liberado.";
                                    return false;
                                }
                            }

                            seg = 1;
                        }

                        seg++;
                        OnProgressUpdate(i);

                        System.Threading.Thread.Sleep(1000);

                        // Cancellation is checked after each sleep, so the loop stops within about
                        // a second of the Cancel button.
                        if (IsCancelled)
                        {
                            break;
                        }
                    }
                    // Reached on timeout or cancellation; both end with the "Tempo limite
                    // excedido." message.
                    dao.Delete(this.remoto);
                }

                mensagem = "Tempo limite excedido.";
                return false;
            }
            catch (Exception ex)
            {
                mensagem = ex.Message;
                return false;
            }
        }

        protected override void OnProgressUpdate(params int[] values)
        {
            base.OnProgressUpdate(values);
            progressdialog.Progress = values[0];
        }

        protected override void OnPostExecute(bool result)
        {
            Intent intent = new Intent("LIBERACAO_REMOTA");
            intent.PutExtra("RESULT", result);
            intent.PutExtra("MENSAGEM", mensagem);
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            progressdialog.Dismiss();
        }

        /// <summary>
        /// A cancelled task does not get OnPostExecute from the framework, so it is called here to
        /// still broadcast a false result and close the dialog.
        /// </summary>
        protected override void OnCancelled()
        {
            OnPostExecute(false);
        }
    }
}
