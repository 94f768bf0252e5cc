/*
 * Validates an order and sends it for synchronization off the UI thread, then reports the outcome
 * through a local broadcast on the action passed in. RunInBackground refuses to run without a
 * network connection or when the order is closed and billed. It reloads the order's items,
 * installments and floor entries from local DAOs, then checks installments, items, customer and
 * credit limit. It copies some fields from the stored order, passes the order to VendaSincroniza
 * and writes each returned order back with PedidoDao. OnPostExecute shows a toast, may offer
 * printing, clears Configuracoes.pedido on success and broadcasts PEDIDO_SINC.
 */
using System;
using System.Collections.Generic;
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
using PDVMobile.AlertDialogs;
using PDVMobile.Utils;
using ClientesDao = ForcaDeVendas.Dominio.GenericDao.ClientesDao;

namespace PDVMobile.AsyncTasks
{
    public class SincVendaTask : AsyncTask<int, int, bool>
    {
        private ProgressDialog progressdialog;

        /// <summary>
        /// This value serves as the broadcast action in OnPostExecute. It also marks a cancellation
        /// request when it equals "CANCELAR_PEDIDO".
        /// </summary>
        private readonly string aciton;
        Context context;


        private Pedido pedido;

        /// <summary>
        /// When true, a successful sync may open the print prompt, depending on the
        /// ORCAMENTO_IMP_AGORA parameter.
        /// </summary>
        private readonly bool verificaImpressao;
        /// <summary>
        /// Set on the UI thread in OnPreExecute and read in RunInBackground. Without a connection
        /// no spinner is shown and the background step stops at once with a message.
        /// </summary>
        private bool internet;
        protected override void OnPreExecute()
        {

            internet = CheckInternet.isNetworkConnected(context);
            if (internet)
            {
                progressdialog = new ProgressDialog(context);
                progressdialog.SetCancelable(false);
                progressdialog.Max = 100;
                progressdialog.SetMessage("Sincronizado...");
                progressdialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                progressdialog.SetButton("Cancelar", (sender, e) =>
                {
                    Cancel(true);
                });
                progressdialog.Show();
            }
            
            base.OnPreExecute();
        }
        private string error = string.Empty;

        public SincVendaTask(string aciton, Context context, Pedido pedido, bool verificaImpressao)
        {
            this.aciton = aciton;
            this.context = context;
            this.pedido = pedido;
            this.verificaImpressao = verificaImpressao;
        }

        protected override bool RunInBackground(params int[] @params)
        {
            try
            {
                if (IsCancelled)
                {
                    return false;
                }

                if(!internet)
                {
                    error = "Não há conexão com a internet.";
                    return false;
                }

                // This check uses the order as passed in; the same check runs again later on the
                // stored copy.
                if (pedido.pedidoFechado && pedido.status == PedidoSendStatus.FATURADO)
                {

                    error = "Pedido já foi faturado, não pode ser alterado ou removido.";
                    return false;
                }

                using(var itensPedidoDao = new ItensPedidoDao())
                {
                    // The child collections are reloaded from local storage, so the synced order
                    // carries the stored items, installments and floor entries rather than what
                    // the caller held.
                    pedido.itensPedido = itensPedidoDao.GetIdPedidoAsync(pedido.codigo).Result;
                }

                using(var parcelamentoPedidoDao = new ParcelamentoPedidoDao())
                {
                    pedido.parcelamentoPedidoList = parcelamentoPedidoDao.GetListAsync(pedido.codigo).Result;
                }

                using(var pedidoInforPisosDao = new PedidoInforPisosDao())
                {
                    pedido.pedidoInforPisosList = pedidoInforPisosDao.GetListAsync(pedido.codigo).Result;
                }

                // An order with no installments is rejected unless its codigoEmpresa is 596.
                if (pedido.parcelamentoPedidoList.Count == 0 && pedido.codigoEmpresa != 596)
                {
                    error = "Ação não pode ser realizada, pedido não contém plano de parcelamento.";
                    return false;
                }

                // An order with no items is rejected after the installment check, so an order
                // missing both reports the installment message.
                if(pedido.itensPedido.Count == 0)
                {
                    error = "Ação não poode ser realizada, pedido não contém itens.";
                    return false;
                }
                // When codigoCliente is positive, the customer is looked up by the order's
                // CNPJ/CPF. Otherwise the globally selected customer is used and its code is
                // written onto the order.
                var cliente = Configuracoes.cliente;
                if (pedido.codigoCliente > 0)
                {
                    using (var clientesDao = new ClientesDao(Configuracoes.modoOffLine))
                    {
                        cliente = clientesDao.GetForCnpjCpfAsync(pedido.cnpjCpf).Result;
                    }
                } else
                {
                    pedido.codigoCliente = cliente.codigo;
                }
                

                if (cliente is null)
                {
                    error = "Cliente não encontrado.";
                    return false;
                }
                else
                {
                    // The credit check runs only when VALIDA_LIMITE_CREDITO is on and the customer
                    // has a positive limit, so a limit of 0 skips it. Any validator message fails
                    // the sync, and the messages become the error text.
                    var validaLimite = Configuracoes.obterParametroPorFlagTipo(TipoFlags.VALIDA_LIMITE_CREDITO);
                    if (validaLimite.status)
                    {
                        if (cliente.limiteCredito > 0)
                        {
                            var validaResult = VendaValidator.validaLimiteCredito(pedido, cliente);
                            if (validaResult.Listmensagem.Count() > 0)
                            {
                                error = validaResult.ToString();
                                return false;
                            }
                        }
                    }
                }

                // The reference point and delivery address stored for this order code are attached
                // before sending.
                pedido.pontoReferencia = GetPontoReferencia(pedido);
                
                pedido.pedidoEndereco = GetPedidoEndereco(pedido);

                using (var pedidoDao = new PedidoDao())
                {
                    // The stored order supplies the registration date, price table, company, total
                    // and discount. These override the values on the order that was passed in.
                    var pedidoForEdit = pedidoDao.GetAsync(pedido.codigo).Result;
                    if(pedidoForEdit.pedidoFechado && pedidoForEdit.status == PedidoSendStatus.FATURADO)
                    {
                        error = "Pedido já foi faturado, não pode ser alterado ou removido.";
                        return false;
                    }
                    if (pedidoForEdit != null)
                    {
                        // A cancel request against a billed stored order is refused.
                        if(pedidoForEdit.status == PedidoSendStatus.FATURADO && aciton == "CANCELAR_PEDIDO")
                        {
                            error = "Pedido já foi conferido, não pode ser cancelado.";
                            return false;
                        }
                        pedido.dataCadastro = pedidoForEdit.dataCadastro;
                        pedido.codigoTabelaPreco = pedidoForEdit.codigoTabelaPreco;
                        pedido.codigoEmpresa = pedidoForEdit.codigoEmpresa;
                        pedido.totalPedido = pedidoForEdit.totalPedido;
                        pedido.descontoAplicado = pedidoForEdit.descontoAplicado;
                    }
                    // salva returns the orders to persist; a null or empty list counts as failure.
                    // Each returned order is then written back to local storage.
                    List<Pedido> pedidoList = new VendaSincroniza(Configuracoes.grupoEmpresa, pedido, Configuracoes.modoOffLine).salva();
                    if(pedidoList is null || pedidoList.Count == 0)
                    {
                        error = "Erro na inserir pedido";
                        return false;
                    }
                    foreach (var pedidoadd in pedidoList)
                    {
                        var result = pedidoDao.UpdateAsync(pedidoadd).Result;
                    }
                }


                return true;
            }
            catch (System.Exception e)
            {
                error = e.Message;
                return false;
            }
        }

        private  PontoReferencia GetPontoReferencia(Pedido pedido)
        {
            using (var pontoReferenciaDao = new PontoReferenciaDao())
            {
                return pontoReferenciaDao.GetForPedidoAsync(pedido.codigo).Result;
            }
        }
        private PedidoEndereco GetPedidoEndereco(Pedido pedido)
        {
            using (var pedidoEnderecoDao = new PedidoEnderecoDao())
            {
                return pedidoEnderecoDao.GetForPedidoAsync(pedido.codigo).Result;
            }
        }
        private Empresa GetEmpresa(Pedido pedido )
        {
            using (var empresaDao = new EmpresaDao())
            {
                // Reads the company by the order's store code.
                return empresaDao.GetAsync(pedido.codigoLoja).Result;
            }
        }

        protected override void OnPostExecute(bool result)
        {
            Intent intent = new Intent(aciton);
            if (result)
            {
                ToastAlert.success(context, "Pedido sincronizado com sucesso");
                // Printing is offered only when ORCAMENTO_IMP_AGORA of table type 2 is on and the
                // caller asked for it. The dialog gets Configuracoes.pedido, and that global is
                // cleared right after.
                var parametro = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "ORCAMENTO_IMP_AGORA" && r.tipoTabela == 2);
                var status = parametro != null && parametro.status;
                if(status && verificaImpressao)
                {
                    new DialogConfirme(context).ImprimirPedido(Configuracoes.pedido);
                }
                Configuracoes.pedido = null;
                intent.PutExtra("PEDIDO_SINC", true);
            }
            else
            {
                ToastAlert.error(context, error);
                intent.PutExtra("PEDIDO_SINC", false);
            }
            // The broadcast is sent for both outcomes, with PEDIDO_SINC true or false and aciton
            // as the action name.
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            if(progressdialog != null)
            {
                progressdialog.Dismiss();
            }
            

        }
    }
}
