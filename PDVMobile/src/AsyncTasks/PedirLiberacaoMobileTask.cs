/*
 * Asks a remote mobile device to approve a client and waits for the answer while showing a
 * countdown. RunInBackground builds an HTML summary of the client, its total debt and any failed
 * validations, posts it as a Messaging record to the cloud API, then polls that record once a
 * second until it is answered, the time limit passes, or the user cancels. The mensagem field is
 * shared between threads: the background loop rewrites it, and OnProgressUpdate and OnPostExecute
 * show it or broadcast it. The final result and message reach the caller through a local broadcast
 * on intentFlag.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Dialog = Android.App.Dialog;
using Fragment = Android.Support.V4.App.Fragment;
using AlertDialog = Android.App.AlertDialog;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using RestSharp;
using TitulosDao = ForcaDeVendas.Dominio.GenericDao.TitulosDao;

namespace PDVMobile.AsyncTasks
{
    public class PedirLiberacaoMobileTask : AsyncTask<int, int, bool>
    {
        private ProgressDialog progressdialog;
        /// <summary>
        /// Starts as the text sent to the device and is later replaced by the status or outcome
        /// that the dialog and the broadcast show.
        /// </summary>
        private string mensagem = string.Empty;
        private Context context;
        private readonly string intentFlag;
        private readonly Cliente cliente;
        private readonly string titulo;
        private readonly MobileDispositivo dispositivo;
        private Messaging messaging = new Messaging();
        private CloudApiData cloud = new CloudApiData();
        /// <summary>
        /// The progress bar counts seconds, so its maximum equals the number of loop iterations in
        /// RunInBackground.
        /// </summary>
        private string[] progressUpdateValues = new string[0];

        protected override void OnPreExecute()
        {
            progressdialog = new ProgressDialog(context);
            progressdialog.SetCancelable(false);
            progressdialog.Max = Configuracoes.tempoRemoto;
            progressdialog.SetTitle($"Aguarde a liberação via mobile, enviada para : {dispositivo.nome}");
            progressdialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
            progressdialog.SetMessage(mensagem);
            progressdialog.SetButton("Cancelar", delegate (object sender, DialogClickEventArgs e)
            {
                 // Only flags the task. The background loop sees IsCancelled after its next
                 // one-second sleep and leaves.
                 Cancel(true);
            });


            progressdialog.Show();
            base.OnPreExecute();
        }
        public PedirLiberacaoMobileTask(Context context, string intentFlag, Cliente cliente,
            string titulo, string mensagem, MobileDispositivo dispositivo)
        {
            this.context = context;
            this.intentFlag = intentFlag;
            this.cliente = cliente;
            this.titulo = titulo;
            this.mensagem = mensagem;
            this.dispositivo = dispositivo;
        }

        /// <summary>
        /// Returns true only when the device answers with response code 2. Every other answer, a
        /// timeout, a cancel, or an exception returns false and sets mensagem.
        /// </summary>
        protected override bool RunInBackground(params int[] @params)
        {
            try
            {
                double total = 0;
                // Titles already loaded on the client are reused. Otherwise they are fetched and
                // cached on the client so the debt sum can be computed.
                if (cliente.listTitulos == null)
                {
                    using (TitulosDao dao = new TitulosDao(Configuracoes.impressora))
                    {
                        cliente.listTitulos = dao.GetTituloPorClienteAsync(cliente.codigo).Result;
                        if (cliente.listTitulos != null)
                            total = cliente.listTitulos.Sum(r => r.totalDebito);
                    }
                }
                else
                    total = cliente.listTitulos.Sum(r => r.totalDebito);

                // Each item from validaDadosCliente becomes one extra line in the summary, after
                // the fixed client and seller lines.
                var invalido = Helpers.ValidacoesErp.validaDadosCliente(context, cliente);

                StringBuilder sb = new StringBuilder();
                sb.Append(htmlAddLi("Cliente: ", cliente.nome));
                sb.Append(htmlAddLi("Código: ", cliente.codigo.ToString()));
                sb.Append(htmlAddLi("Codigo loja: ", cliente.codigoloja.ToString()));
                sb.Append(htmlAddLi("Vendedor : ", Configuracoes.usuario.nome));
                sb.Append(htmlAddLi("Vendedor Codigo: ", Configuracoes.usuario.codigoFuncionario.ToString()));

                foreach (var i in invalido)
                {
                    sb.Append(htmlAddLi(i.nome, Convert.ToString(i.valor)));
                }
                sb.Append(htmlAddLi("Valor total do debito R$: ", FormataString.CasasDecimais(total.ToString(), 2)));

                using (MessagingDao dao = new MessagingDao())
                {

                    this.messaging = new Messaging
                    {
                        codigoLoja = Configuracoes.empresa.codigo,
                        titulo = titulo,
                        nomeConsumidor = cliente.nome,
                        mensagem = mensagem,
                        nomeLoja = Configuracoes.usuario.nome,
                        body = htmlFormater(sb.ToString()),
                        aguardarResposta = true,
                        tokenDevice = dispositivo.idDispositivo
                    };

                    // The POST reply replaces the local record, so its id can be used for polling.
                    this.messaging = cloud.RetornaCloudApiFind<Messaging>(this.messaging,
                        CloudApiData.ROTA_FORCA_VENDA, "api/messaging", Method.POST);

                    dao.UpdateAsync(this.messaging);


                    // j starts at 1 and counts iterations between polls. The first poll happens at
                    // i = 9, and since j resets to 1 and then becomes 2, later polls happen at i =
                    // 18, 27 and so on, which is about every nine seconds.
                    for (int i = 0, j = 1; i < Configuracoes.tempoRemoto; i++)
                    {
                        if (j.Equals(10))
                        {
                            try
                            {
                                this.messaging = cloud.RetornaCloudApiFind<Messaging>(null,
                                    CloudApiData.ROTA_FORCA_VENDA, "api/messaging/" + this.messaging.id.ToString(), Method.GET);
                                dao.UpdateAsync(this.messaging);
                            }
                            catch (Exception t)
                            {
                                // A failed poll is only logged. The loop goes on with the last
                                // record it received.
                                Log.Error("PedirLiberacaoMobileTask", t.Message);
                            }
                            if (this.messaging.respondido)
                            {
                                // Code 2 grants release. Codes 0, 1 and 3 and any unknown value
                                // end the wait with false and their own message.
                                switch (this.messaging.resposta)
                                {
                                    case 0:
                                        mensagem = "Sem resultado";
                                        return false;
                                    case 1:
                                        mensagem = "Cliente não liberado.";
                                        return false;
                                    case 2:
                                        mensagem = "Cliente liberado com sucesso.";
                                        return true;
                                    case 3:
                                        mensagem = "Pedido cancelado";
                                        return false;
                                    default:
                                        mensagem = "Sem resultado";
                                        return false;
                                }
                            }
                            else if (this.messaging.gravouDevice)
                            {
                                mensagem = "Mensagem chegou ao destino. Aguardando resposta...";
                            }




                            j = 1;
                        }
                        j += 1;
                        PublishProgress(i);
                        System.Threading.Thread.Sleep(1000);

                        // Checked after the sleep, so a cancel takes effect within about one
                        // second. A cancel also falls through to the timeout handling below.
                        if (IsCancelled) break;
                    }
                    dao.UpdateAsync(this.messaging);
                }
                // Reached on a timeout or a cancel. The record is posted back with code 3 so the
                // server sees the request as closed.
                mensagem = "Tempo limite excedido.";
                this.messaging.resposta = 3;
                this.messaging = cloud.RetornaCloudApiFind<Messaging>(this.messaging,
                         CloudApiData.ROTA_FORCA_VENDA, "api/messaging", Method.POST);
                return false;
            }
            catch (Exception e)
            {
                mensagem = e.Message;
                return false;
            }
        }

        protected override void OnProgressUpdate(params int[] values)
        {
            // Runs on the UI thread and shows the elapsed seconds and the latest mensagem.
            progressdialog.Progress = values[0];
            progressdialog.SetMessage(mensagem);
            base.OnProgressUpdate(values);
        }

        protected override void OnPostExecute(bool result)
        {
            Intent intent = new Intent(intentFlag);
            intent.PutExtra("RESULT", result);
            intent.PutExtra("MENSAGEM", mensagem);
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            progressdialog.Dismiss();
        }

        /// <summary>
        /// Android calls this instead of OnPostExecute after a cancel. Forwarding here keeps the
        /// broadcast and the dialog dismissal on that path too.
        /// </summary>
        protected override void OnCancelled()
        {
            OnPostExecute(false);
        }

        /// <summary>
        ///Generate the html to be sent to web
        /// </summary>
        /// <param name="valor"> Value to be set</param>
        /// <returns> Valor formated to HTML</returns>
        string htmlFormater(string valor)
        {
            // Wraps the list items in a Bootstrap card page. Because string.Format reads braces,
            // the template may contain only the one {0} placeholder.
            return string.Format("<!DOCTYPE html>" +
                "<html>" +
                  "<head>" +
                  "<link rel='stylesheet' href='https://stackpath.bootstrapcdn.com/bootstrap/4.1.3/css/bootstrap.min.css'>" +
                    "<title></title>" +
                  "</head>" +
                  "<body>" +
                  "<div class='card'>" +
                 "<ul class='list-group list-group-flush'>" +
                    "{0}" +
                  "</ul>" +
                  "</div>" +
                  "</body>" +
                 "<script src='https://code.jquery.com/jquery-3.3.1.slim.min.js'></script>" +
                    "<script src='https://cdnjs.cloudflare.com/ajax/libs/popper.js/1.14.3/umd/popper.min.js'></script>" +
                    "<script src='https://stackpath.bootstrapcdn.com/bootstrap/4.1.3/js/bootstrap.min.js'></script>" +
                "</html>", valor);
        }


        /// <summary>
        /// Builds one list item with a heading and a value. Both are HTML-encoded, so client data
        /// cannot change the markup.
        /// </summary>
        string htmlAddLi(string nome, string valor)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<li class='list-group-item'>");
            sb.Append(string.Format("<h6 class='card-title '>{0}</h6>", System.Net.WebUtility.HtmlEncode(nome)));
            sb.Append(string.Format("<p class='card-text text-info'>{0}</p>", System.Net.WebUtility.HtmlEncode(valor)));
            sb.Append("</li>");
            return sb.ToString();

        }
    }

}
