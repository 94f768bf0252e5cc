/*
 * Sends a newly entered customer for synchronization off the UI thread. RunInBackground rejects a
 * customer whose CNPJ/CPF already exists locally, takes the store code from the current order when
 * one is open, reads a parameter flag and passes everything to ClienteSincroniza. OnPostExecute
 * shows a toast and broadcasts "CLIENTE_ADD" with the boolean outcome in CLIENTE_SINC.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.Models;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.SincronizaErp;
using PDVMobile.Utils;

namespace PDVMobile.AsyncTasks
{
    public class SincClienteTask : AsyncTask<int, int, bool>
    {
        private ProgressDialog progressdialog;
        Context context;

        private Cliente cliente;
        protected override void OnPreExecute()
        {
            // The spinner and its Cancel button appear only when there is a network connection.
            // Without one the task still runs, which is why later uses of progressdialog check for
            // null.
            var isNetwork = CheckInternet.isNetworkConnected(context);
            if (isNetwork)
            {
                progressdialog = new ProgressDialog(context);
                progressdialog.SetCancelable(false);
                progressdialog.Max = 100;
                progressdialog.SetMessage("Enviando...");
                progressdialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                progressdialog.SetButton("Cancelar", (sender, e) =>
                {
                    // Cancel(true) only flags the task; RunInBackground checks IsCancelled once,
                    // at its start.
                    Cancel(true);
                });
                progressdialog.Show();
            }
            
            base.OnPreExecute();
        }
        private string error = string.Empty;

        public SincClienteTask(Context context, Cliente cliente)
        {
            this.context = context;
            this.cliente = cliente;
        }

        protected override bool RunInBackground(params int[] @params)
        {
            try
            {
                if (IsCancelled)
                {
                    return false;
                }

                using (var clientesDao = new ClientesDao())
                {
                    var clienteList =  clientesDao.GetForCnpjCpfAsync(cliente.cnpjCpf).Result;
                    // Any non-null lookup result counts as an existing customer and stops the sync
                    // with a message.
                    if (clienteList != null)
                    {
                        error = "Cliente já existente na base de dados.";
                        return false;
                    }

                    if (Configuracoes.pedido != null)
                    {
                        cliente.codigoloja = Configuracoes.pedido.codigoLoja;
                    }
                    // The INC_CLI_VEND_DIN_CARTAO parameter of table type 2 is passed to
                    // ClienteSincroniza as a boolean. A missing parameter counts as false.
                    var parametro = Configuracoes.listParametro.FirstOrDefault(r => r.flags == "INC_CLI_VEND_DIN_CARTAO" && r.tipoTabela == 2);
                    var status = parametro != null && parametro.status;
                    // salva returns the customer that replaces the field; a null return is
                    // reported as an insert error.
                    cliente = new ClienteSincroniza(Configuracoes.grupoEmpresa, cliente, status, Configuracoes.modoOffLine).salva();
                    if (cliente is null)
                    {
                        error = "Erro na inserir cliente";
                        return false;
                    }
                    return true;
                }
            }
            catch (System.Exception e)
            {
                error = e.Message;
                return false;
            }
        }
        protected override void OnPostExecute(bool result)
        {
            if (result)
            {
                ToastAlert.success(context, "Cliente sincronizado com sucesso");
            }
            else
            {
                ToastAlert.error(context, error);
            }

            // The broadcast is sent for both outcomes, so the listening screen learns the result
            // either way.
            Intent intent = new Intent("CLIENTE_ADD");
            intent.PutExtra("CLIENTE_SINC", result);

            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            if (progressdialog != null)
            {
                progressdialog.Dismiss();
            }

        }
    }
}
