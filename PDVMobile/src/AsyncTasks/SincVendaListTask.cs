/*
 * Checks local sales orders against the web API and the store ERP database, then syncs them, as an
 * Android AsyncTask. It refuses orders whose status marks them invoiced, being edited elsewhere or
 * already stored in the ERP. RunInBackground walks dataSetPedidos and loads each order's items,
 * installments, floor info, reference point and address from local DAOs. It verifies remotely
 * known orders through verificaPedidoErpWebAsync and its two helpers. For tipoAcao 0 or 3 it sends
 * the order through VendaSincroniza and saves the returned orders. All steps share error and
 * mensagem: checks write error, setProgres builds mensagem and publishes a percent, and
 * OnPostExecute broadcasts the outcome on aciton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.SincronizaErp;
using Newtonsoft.Json;
using PDVMobile.Utils;
using RestSharp;

namespace PDVMobile.AsyncTasks
{
    public class SincVendaListTask : AsyncTask<int, int, bool>
    {
        /// <summary>
        /// The single-order constructor adds to this initial list, while the list constructor
        /// replaces it.
        /// </summary>
        private List<Pedido> dataSetPedidos = new List<Pedido>();
        private ProgressDialog progressdialog;
        private readonly string aciton;
        private string error = string.Empty;
        private string mensagem = string.Empty;
        /// <summary>
        /// Starts at 1 so the first setProgres call already reports one share. With 4 orders, the
        /// first call publishes 25.
        /// </summary>
        private int progresso = 1;
        private Context context;
        /// <summary>
        /// Stays 0 when the list constructor is used. Values 0 and 3 run the sync, while other
        /// values only verify the order. Any value above 0 makes OnPostExecute add the order JSON
        /// and extra flags to the intent.
        /// </summary>
        private readonly int tipoAcao;
        private readonly bool verificaImpressao;
        /// <summary>
        /// Refreshed by verificaPedidoErpWebAsync before each remote check. verificaApiPedidoAsync
        /// refuses to call the API when it is false.
        /// </summary>
        private bool internet;
        /// <summary>
        /// Set to the order count before the loop. setProgres divides by it, and setProgres is only
        /// reached from inside the loop, so it is never zero there.
        /// </summary>
        private int tamanho;

        /// <summary>
        /// Sincronização de pedidos
        /// </summary>
        /// <param name="aciton">Acão</param>
        /// <param name="context">Contexto</param>
        /// <param name="dataSetPedidos">Dados dos pedidos</param>
        /// <param name="verificaImpressao">Verifica impressão</param>
        public SincVendaListTask(string aciton, Context context, List<Pedido> dataSetPedidos, bool verificaImpressao)
        {
            this.aciton = aciton;
            this.context = context;
            this.dataSetPedidos = dataSetPedidos;
            this.verificaImpressao = verificaImpressao;
        }

        //Atualizar ou excluir pedido
        public SincVendaListTask(string aciton, Context context, Pedido dataSetPedido, int tipoAcao, bool verificaImpressao)
        {
            this.aciton = aciton;
            this.context = context;
            this.tipoAcao = tipoAcao;
            this.dataSetPedidos.Add(dataSetPedido);
            this.verificaImpressao = verificaImpressao;
        }

        protected override void OnPreExecute()
        {
            internet = CheckInternet.isNetworkConnected(context);

            progressdialog = new ProgressDialog(context);
            progressdialog.SetCancelable(false); // set cancelable to false
            this.progressdialog.Max = 100;
            this.progressdialog.SetTitle("Aguarde atualizando vendas...");
            this.progressdialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
            this.progressdialog.SetMessage(mensagem);
            this.progressdialog.SetButton("Cancelar", async delegate
            {
                // IsCancelled is read only once, at the start of RunInBackground, so pressing
                // Cancel mid-run does not stop the loop.
                this.Cancel(true);
            });
            progressdialog.Show();

            base.OnPreExecute();
        }

        protected override bool RunInBackground(params int[] @params)
        {
            try
            {
                if (IsCancelled)
                    return false;

                tamanho = dataSetPedidos.Count;
                foreach (Pedido pedido in dataSetPedidos)
                {
                    setProgres(pedido);

                    if (pedido.pedidoFechado && pedido.status == PedidoSendStatus.FATURADO)
                    {
                        error = "Pedido já foi faturado, não pode ser alterado ou removido.";
                        setProgres(pedido);
                        continue;
                    }

                    using (ItensPedidoDao dbItensPedido = new ItensPedidoDao())
                    {
                        pedido.itensPedido = dbItensPedido.GetIdPedidoAsync(pedido.codigo).Result;
                    }

                    using (ParcelamentoPedidoDao dbPagamento = new ParcelamentoPedidoDao())
                    {
                        pedido.parcelamentoPedidoList = dbPagamento.GetListAsync(pedido.codigo).Result;
                    }

                    using (PedidoInforPisosDao dbInfoPiso = new PedidoInforPisosDao())
                    {
                        pedido.pedidoInforPisosList = dbInfoPiso.GetListAsync(pedido.codigo).Result;
                    }

                    // For tipoAcao 0 an order needs at least one installment and one item.
                    // Otherwise error is set and the order is skipped.
                    if (pedido.parcelamentoPedidoList.Count == 0 && tipoAcao == 0)
                    {
                        error = $"Ação não pode ser realizada, pedido não contém plano de parcelamento.";
                        continue;
                    }

                    if (pedido.itensPedido.Count == 0 && tipoAcao == 0)
                    {
                        error = $"Ação não poode ser realizada, pedido não contém itens.";
                        continue;
                    }

                    pedido.pontoReferencia = GetPontoReferencia(pedido);
                    pedido.pedidoEndereco = GetPedidoEndereco(pedido);

                    Pedido pedidoVerificado = new Pedido();
                    // An order with an API or ERP code is verified remotely. Only the status, ERP
                    // flag and verified flag are copied back from the result; the rest of the
                    // local order, including its loaded lists, is kept.
                    if (pedido.codigoPedidoApi > 0 || pedido.codigoPedidoErp > 0)
                    {
                        pedidoVerificado = verificaPedidoErpWebAsync(pedido);
                        pedido.status = pedidoVerificado.status;
                        pedido.sincronizadoErp = pedidoVerificado.sincronizadoErp;
                        pedido.pedidoVerificado = pedidoVerificado.pedidoVerificado;
                    }
                    else
                    {
                        // A purely local order counts as verified. It goes on only for tipoAcao 0
                        // or 3; for any other action it is skipped.
                        pedido.pedidoVerificado = true;
                        pedidoVerificado = pedido;
                        if (tipoAcao != 0 && tipoAcao != 3)
                        {
                            continue;
                        }
                    }

                    using (PedidoDao pedidoDao = new PedidoDao())
                    {
                        // Checks the remote copy again, because verification may have found it
                        // invoiced even when the local flags were not.
                        if (pedidoVerificado.pedidoFechado && pedidoVerificado.status == PedidoSendStatus.FATURADO)
                        {
                            error = "Pedido já foi faturado, não pode ser alterado ou removido.";
                            continue;
                        }

                        // Orders the ERP already holds are not resent. pedidoVerificado is cleared
                        // so the single-order broadcast carries the unverified state.
                        if (pedido.sincronizadoErp)
                        {
                            error = "Pedido gravado no banco ERP loja entre em contato com a loja para liberar.";
                            pedido.pedidoVerificado = false;
                            continue;
                        }

                        // Skips orders the helpers left unverified, which can happen without an
                        // error, for example a status other than 10 on an order not flagged as
                        // synced to the ERP.
                        if (!pedido.pedidoVerificado)
                        {
                            continue;
                        }

                        if (tipoAcao == 0 || tipoAcao == 3)
                        {
                            VendaSincroniza objSincronizar = new VendaSincroniza(Configuracoes.grupoEmpresa, pedido, Configuracoes.modoOffLine);
                            // salva can return several orders. Each one is written back locally so
                            // the stored copies carry the synced status.
                            List<Pedido> listPedidos = objSincronizar.salva();

                            //atualiza pedido com status de sinronizado com o erp
                            foreach (Pedido item in listPedidos)
                            {
                                bool ok = pedidoDao.UpdateAsync(item).Result;
                            }
                        }
                    }
                }

                // Returns true even when some orders were skipped. Those cases are reported only
                // through error.
                return true;
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept here. A failure thrown through a .Result call arrives
                // wrapped in an AggregateException.
                error = ex.Message;
                return false;
            }
        }

        private PontoReferencia GetPontoReferencia(Pedido pedido)
        {
            using (PontoReferenciaDao dbPontoReferenciaDao = new PontoReferenciaDao())
            {
                return dbPontoReferenciaDao.GetForPedidoAsync(pedido.codigo).Result;
            }
        }

        private PedidoEndereco GetPedidoEndereco(Pedido pedido)
        {
            using (PedidoEnderecoDao db = new PedidoEnderecoDao())
            {
                return db.GetForPedidoAsync(pedido.codigo).Result;
            }
        }

        /// <summary>
        /// Returns the order to use after remote checks. That is a refreshed API or ERP copy when
        /// the order is flagged as synced to the ERP and found there; otherwise it is the input
        /// order. pedidoVerificado starts false and becomes true only for a status of 10, either
        /// locally or on the refreshed copy.
        /// </summary>
        private Pedido verificaPedidoErpWebAsync(Pedido pedido)
        {
            try
            {
                pedido.pedidoVerificado = false;
                internet = CheckInternet.isNetworkConnected(context);

                if (pedido.pedidoFechado && pedido.status == PedidoSendStatus.FATURADO)
                {
                    error = "Pedido já foi faturado, não pode ser alterado ou excluído.";
                    setProgres(pedido);
                    return pedido;
                }

                // Status 10 marks the local order verified, and 12 stops with the invoiced error.
                // Any other status leaves it unverified unless the ERP branch below replaces it.
                switch (pedido.status)
                {
                    //Ok pedido esta aberto
                    case 10:
                        pedido.pedidoVerificado = true;
                        break;
                    case 12:
                        error = "Pedido já foi faturado, não pode ser alterado ou excluído.";
                        setProgres(pedido);
                        return pedido;
                }

                // Only orders flagged as synced to the ERP are looked up remotely. Others return
                // below with just the local status check applied.
                using (ForcaDeVendas.Dominio.GenericDao.PedidoDao pedidoDao = new ForcaDeVendas.Dominio.GenericDao.PedidoDao(Configuracoes.modoOffLine))
                {
                    //verifica se foi sincronizado com o ERp caso positivo bloqueia na WebApi or DBERP 
                    if (pedido.sincronizadoErp)
                    {
                        pedido.pedidoVerificado = false;
                        Pedido pedidoValidado = null;
                        // Offline mode with an API code asks the API. Otherwise an ERP code asks
                        // the ERP database. Otherwise an API code asks the API, and when online
                        // with an ERP code in the reply, also asks the ERP database. With neither
                        // code, pedidoValidado stays null and the order is reported not found.
                        if (Configuracoes.modoOffLine && pedido.codigoPedidoApi > 0)
                            pedidoValidado = verificaApiPedidoAsync(pedidoDao, pedido);
                        else if (pedido.codigoPedidoErp > 0)
                            pedidoValidado = verificaDbErpPedidoAsync(pedidoDao, pedido);
                        else if (pedido.codigoPedidoApi > 0)
                        {
                            pedidoValidado = verificaApiPedidoAsync(pedidoDao, pedido);

                            if (!Configuracoes.modoOffLine && pedidoValidado.codigoPedidoErp > 0)
                                pedidoValidado = verificaDbErpPedidoAsync(pedidoDao, pedidoValidado);
                        }

                        // The refreshed copy is stored locally whatever its status, and it
                        // replaces the input order for the caller.
                        if (pedidoValidado != null)
                        {
                            switch (pedidoValidado.status)
                            {
                                //Ok pedido esta aberto
                                case 10:
                                    pedidoValidado.pedidoVerificado = true;
                                    break;
                                case 12:
                                    error = "Pedido já foi faturado, não pode ser alterado ou excluído.";
                                    setProgres(pedidoValidado);
                                    break;
                            }

                            pedidoDao.UpdateAllPedidoAsync(pedidoValidado);
                            return pedidoValidado;
                        }

                        error = $"Pedido não encontrado.";
                        setProgres(pedido);
                    }
                }

                return pedido;
            }
            catch (Exception)
            {
                pedido.pedidoVerificado = false;
                throw;
            }
        }

        /// <summary>
        /// Reads the order from the ERP database and returns that copy, not the input. Status 10
        /// marks the input verified and calls EditarPedidoErp with 11, so a later check of the same
        /// order hits case 11 and its editing error. Statuses 11 and 12 set their matching error.
        /// </summary>
        private Pedido verificaDbErpPedidoAsync(ForcaDeVendas.Dominio.GenericDao.PedidoDao pedidoDao, Pedido pedido)
        {
            try
            {
                Pedido resultPedidoErp = pedidoDao.GetErpAsync(pedido).Result;

                switch (resultPedidoErp.status)
                {
                    //Ok pedido esta aberto
                    case 10:
                        pedido.pedidoVerificado = true;
                        bool okPedidoErp = pedidoDao.EditarPedidoErp(pedido.codigoLoja, pedido.codigoPedidoErp, 11).Result;
                        resultPedidoErp.status = 10;
                        break;
                    //Ainda possui um sincronização aberta não fechada bloqueia edição
                    case 11:
                        error = "Pedido está em modo de edição em outro terminal, não pode ser alterado ou excluído.";
                        setProgres(pedido);
                        break;
                    //Pedido fechado bloqueia sendo alterado
                    case 12:
                        error = "Pedido já foi faturado, não pode ser alterado ou excluído.";
                        setProgres(pedido);
                        break;
                }

                return resultPedidoErp;
            }
            catch (Exception)
            {
                pedido.pedidoVerificado = false;
                throw;
            }
        }

        /// <summary>
        /// Fetches the order from the web API by codigoPedidoApi and returns the API copy, not the
        /// caller's object. Without internet it returns the input with an error. Status 11 or 12
        /// stores the copy locally and returns it with an error. A copy already synced to the ERP
        /// returns unverified. Status 0 or 10 is posted back as 11, and the POST reply is returned
        /// verified with status 10.
        /// </summary>
        private Pedido verificaApiPedidoAsync(ForcaDeVendas.Dominio.GenericDao.PedidoDao pedidoDao, Pedido pedido)
        {
            try
            {
                if (!internet)
                {
                    error = "Para alterado ou excluído esse pedido, precisa de conexão com a internet.";
                    setProgres(pedido);
                    return pedido;
                }

                CloudApiData cloudApi = new CloudApiData();
                cloudApi.tokenGrupo = Configuracoes.grupoEmpresa.token;
                pedido = cloudApi.RetornaCloudApiFindAsync<Pedido>(null, CloudApiData.ROTA_FORCA_VENDA, $"api/pedido/{pedido.codigoPedidoApi.ToString()}", Method.GET).Result;

                switch (pedido.status)
                {
                    //Ainda possui um sincronização aberta não fechada bloqueia edição
                    case 11:
                        error = "Pedido está em modo de edição, não pode ser alterado ou excluído.";
                        setProgres(pedido);
                        pedidoDao.UpdateAllPedidoAsync(pedido);
                        return pedido;
                    //Pedido fechado bloqueia sendo alterado
                    case 12:
                        error = "Pedido já foi faturado, não pode ser alterado ou excluído.";
                        setProgres(pedido);

                        pedido.pedidoFechado = pedido.status == PedidoSendStatus.FATURADO;
                        pedido.sincronizadoErp = pedido.status == PedidoSendStatus.FATURADO;
                        pedidoDao.UpdateAllPedidoAsync(pedido);
                        return pedido;
                }

                if (pedido.sincronizadoErp)
                {
                    pedido.pedidoVerificado = false;
                    return pedido;
                }

                switch (pedido.status)
                {
                    //Vai abrir um novo em edição
                    case 0:
                    case 10:
                        pedido.status = 11;//Coletado
                        // Posting status 11 is the same value the ERP path writes through
                        // EditarPedidoErp. Afterwards the returned copy is set back to 10, so the
                        // status switch in verificaPedidoErpWebAsync treats it as verified.
                        pedido = cloudApi.RetornaCloudApiFind<Pedido>(pedido, CloudApiData.ROTA_FORCA_VENDA, $"api/pedido", Method.POST);
                        pedido.pedidoVerificado = true;
                        pedido.status = 10;
                        break;
                }

                return pedido;
            }
            catch (Exception)
            {
                pedido.pedidoVerificado = false;
                throw;
            }
        }

        private Empresa GetEmpresa(Pedido pedido)
        {
            using (EmpresaDao empresaDao = new EmpresaDao())
            {
                return empresaDao.GetAsync(pedido.codigoLoja).Result;
            }
        }

        /// <summary>
        /// Broadcasts on aciton with PEDIDO_SINC carrying the result. For tipoAcao above 0 it also
        /// adds the first order's JSON, error, PEDIDO_ATUALIZAR_EXCLUIR and PEDIDO_VERIFICA, and
        /// overwrites PEDIDO_SINC with true.
        /// </summary>
        protected override void OnPostExecute(bool result)
        {
            Intent intent = new Intent(this.aciton);

            if (result)
            {
                ToastAlert.success(context, "Pedidos atualizado com sucesso", GravityFlags.Bottom, ToastLength.Long);
                intent.PutExtra("PEDIDO_SINC", true);
            }
            else
            {
                intent.PutExtra("PEDIDO_SINC", false);
            }

            if (tipoAcao > 0)
            {
                intent.PutExtra("JSON", JsonConvert.SerializeObject(dataSetPedidos.FirstOrDefault()));
                intent.PutExtra("ERROR", error);
                intent.PutExtra("PEDIDO_ATUALIZAR_EXCLUIR", true);
                intent.PutExtra("PEDIDO_SINC", true);
                intent.PutExtra("PEDIDO_VERIFICA", tipoAcao);
            }

            var broadcast = LocalBroadcastManager.GetInstance(context);
            broadcast.SendBroadcast(intent);

            if (this.progressdialog != null)
            {
                this.progressdialog.Dismiss();
            }
        }

        /// <summary>
        /// Runs on the UI thread after each PublishProgress. Unlike the backup task it does not
        /// null-check progressdialog, which OnPreExecute always creates here.
        /// </summary>
        protected override void OnProgressUpdate(params int[] values)
        {
            this.progressdialog.Progress = values[0];
            this.progressdialog.SetMessage(mensagem);
            base.OnProgressUpdate(values);
        }

        /// <summary>
        /// Builds mensagem from the ERP code when it is above 1, otherwise the local code, plus the
        /// client name and any error. error is never cleared, so once set it appears in every later
        /// message. Each call advances progresso, so the percent can pass 100. With 2 orders where
        /// the first hits the invoiced check, the calls publish 50, 100 and then 150.
        /// </summary>
        private void setProgres(Pedido pedido)
        {
            if (string.IsNullOrEmpty(error))
                mensagem = $"Pedido: {(pedido.codigoPedidoErp > 1 ? pedido.codigoPedidoErp : pedido.codigo)}, Cliente: {pedido.nomeCliente}";
            else
                mensagem = $"Pedido: {(pedido.codigoPedidoErp > 1 ? pedido.codigoPedidoErp : pedido.codigo)}, Cliente: {pedido.nomeCliente}, Mensagem: {error}";

            int calcProgress = (progresso++ * 100) / tamanho;
            PublishProgress(calcProgress);
        }
    }
}
