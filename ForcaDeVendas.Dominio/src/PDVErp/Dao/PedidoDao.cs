/*
 * Reads ERP sales from NVENDA2 into Pedido objects and fills in their child data. Each read adds a
 * WHERE clause to the shared script, runs it through the inherited Query, maps OrcamentoVenda onto
 * status, and passes the order to getInfors. getInfors loads items, reference point, installments,
 * floor details, address and NFCe through their own DAOs and stamps them with the order's local
 * codigo. The status mapping must run first, because getInfors derives pedidoFechado and
 * sincronizadoErp from status. EditarPedidoErp is the one method here that writes, changing
 * FLAG_DAV.
 */
using ForcaDeVendas.Dominio.Attributes;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class PedidoDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// Aliases must match Pedido property names for the mapper. EMPRESA is inner joined, so a
        /// sale whose CODLOJA has no company row is never returned. NVENDA2_NFCE is left joined, so
        /// sales without an NFCe row still come back with null NFCe columns. FLAG_DAV is read into
        /// status, which callers below may override. NFCe number and series are read twice:
        /// numeroNfce2/serieNfce2 from NVENDA2_NFCE and numeroNfce/serieNfce from NVENDA2.
        /// </summary>
        string script = @"SELECT N.CODLOJA codigoLoja, N.CODIGOVENDA codigoPedidoErp, N.EMISSAO emissao, O_V OrcamentoVenda,
                        CODVENDEDOR codigoVendedor, N.CODPLANO codigoPlano, N.HORA hora, N.NOMECLI nomeCliente, N.CODCLIENTE codigoCliente,
                        N.CGCCPF cnpjCpf, N.CNPJ_ESTABELECIMENTO cnpjEstabelecimento, N.NOMEUSUARIO nomeUsuario,
                        VAREJOATACADO varejoAtacado, N.NUMPARCELA parcela, N.NUMDIAS dias, N.FLAG_DAV status,
                        DESCONTO desconto, N.ACRESCIMO acrescimo, N.TOTALVENDA valorTotalVenda, N.VALORPROD valorTotalProduto, N.ESPECIAL especial, N.CANCELADO cancelado,
                        E.TOKEN_API_MOBILE tokenLoja, N.DATA_FATURAMENTO dataFaturamento, N.CAIXA caixa, N.TXJUROS taixaJuros, N.FRETE frete, N.SEQUENCIA sequencia,
                        F.STATUS statusNfce ,F.RETORNO_AUTORIZACAO retornoAutorizacaoNfce ,F.CHAVE chaveNfce, 
                        F.QRCODE_NFCE_TO qrCodeNfceTo,F.QRCODE_NFCE qrCodeNfce,F.MOTIVO_CANCELAMENTO motivoCancelamentoNfce
                        ,F.RETORNO_CANCELAMENTO retornoCancelamentoNfce,F.PROTOCOLO_AUTORIZACAO protocoloAutorizacaoNfce,
                        CONTIGENCIA contigenciaNfce,TIPO_AMBIENTE tipoAmbienteNfce ,F.DATA_AUTORIZACAO dataAutorizacaoNfce,
                        F.NUMERO_NFCE numeroNfce2 ,F.SERIE_NFCE serieNfce2, N.NUMERO_NFCE numeroNfce, N.SERIE_NFCE serieNfce
                        FROM NVENDA2 N WITH (NOLOCK)
                        INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = N.CODLOJA
                        LEFT JOIN NVENDA2_NFCE F WITH (NOLOCK) ON N.CODIGOVENDA = F.CODIGOVENDA  ";

        public PedidoDao()
        {
        }

        /// <summary>
        /// recupera
        /// </summary>
        public async Task<Pedido> GetAsync(Pedido pedido)
        {
            try
            {
                // Looks the sale up by the incoming pedido's ERP code and store. A missing row
                // throws, unlike GetAsync(codigoLoja, codigoPedidoErp), which returns null.
                string sqlQuery = string.Format(script + " WHERE N.CODIGOVENDA = {0} AND N.CODLOJA={1}", pedido.codigoPedidoErp, pedido.codigoLoja);
                Pedido pedidoRet = new Pedido();
                pedidoRet = Query<Pedido>(sqlQuery).FirstOrDefault();

                if (pedidoRet == null)
                {
                    throw new Exception(@"Pedido não encontrado no banco do ERP, pedido foi gravado na API e ainda não foi baixado. 
                                        Caso tenha mudado de modo ON para OFF-LINE, aguarde a venda se gravada no banco ou entre em 
                                        contato com a loja e solicite para baixar as venda.");
                }
                // The ERP row carries no local, API or device data, so these fields are copied
                // from the argument onto the freshly read object.
                pedidoRet.codigo = pedido.codigo;
                pedidoRet.codigoPedidoApi = pedido.codigoPedidoApi;
                pedidoRet.tokenOnesignal = pedido.tokenOnesignal;
                pedidoRet.idDevice = pedido.idDevice;
                pedidoRet.so = pedido.so;
                pedidoRet.dataCadastro = pedido.dataCadastro;
                pedidoRet.dataAlteracao = pedido.dataAlteracao;

                // OrcamentoVenda "2" forces FATURADO, and "1" turns a FATURADO FLAG_DAV into
                // LOCALMENTE; any other combination keeps the status read from FLAG_DAV. Example:
                // O_V "1" with status FATURADO ends as LOCALMENTE, so getInfors then sets
                // pedidoFechado to false.
                if (pedidoRet.OrcamentoVenda.Equals("2"))
                {
                    pedidoRet.status = PedidoSendStatus.FATURADO;
                }
                else if (pedidoRet.OrcamentoVenda.Equals("1") && pedidoRet.status == PedidoSendStatus.FATURADO)
                {
                    pedidoRet.status = PedidoSendStatus.LOCALMENTE;
                }

                pedidoRet = await getInfors(pedidoRet);

                return await Task.FromResult(pedidoRet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public async Task<List<Pedido>> GetListAsync(int codigoLoja, DateTime dateTime)
        {
            try
            {
                // Keeps the store's sales marked ESPECIAL='M' that were emitted or billed on or
                // after the given day. The date is written as yyyy-MM-dd, so the time part of
                // dateTime plays no role.
                string sqlQuery = string.Format(script + " WHERE N.ESPECIAL='M' AND N.CODLOJA={0} AND (N.EMISSAO>='{1}' OR N.DATA_FATURAMENTO>='{1}')", codigoLoja, dateTime.ToString("yyyy-MM-dd"));
                List<Pedido> pedidos = new List<Pedido>();
                pedidos = Query<Pedido>(sqlQuery).ToList();

                if (pedidos != null)
                {
                    foreach (Pedido pedido in pedidos)
                    {
                        if (pedido.OrcamentoVenda.Equals("2"))
                        {
                            pedido.status = PedidoSendStatus.FATURADO;
                            // getInfors sets pedidoFechado again from status, which is FATURADO
                            // here, so the value stays true.
                            pedido.pedidoFechado = true;
                        }
                        else if (pedido.OrcamentoVenda.Equals("1") && pedido.status == PedidoSendStatus.FATURADO)
                        {
                            pedido.status = PedidoSendStatus.LOCALMENTE;
                        }

                        // The return value can be ignored because getInfors fills and returns the
                        // same Pedido instance.
                        await getInfors(pedido);
                    }
                }

                return await Task.FromResult(pedidos);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Pedido>> GetListAsync(int codigoLoja)
        {
            try
            {
                // Unlike the dated overload, this one does no OrcamentoVenda mapping, so status,
                // and the flags getInfors derives from it, come straight from FLAG_DAV.
                string sqlQuery = string.Format(script + " WHERE N.ESPECIAL='M' AND N.CODLOJA={0}", codigoLoja);
                List<Pedido> pedidos = new List<Pedido>();
                pedidos = Query<Pedido>(sqlQuery).ToList();

                if (pedidos != null)
                {
                    foreach (Pedido pedido in pedidos)
                    {
                        await getInfors(pedido);
                    }
                }

                return await Task.FromResult(pedidos);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fills the order's child data in place and returns the same instance. Each child DAO is
        /// created and disposed around its single call. Every child is re-keyed to pedido.codigo so
        /// it links to the local order, and items also get the store and the ERP code. Null results
        /// stay null.
        /// </summary>
        private async Task<Pedido> getInfors(Pedido pedido)
        {
            try
            {
                // Derived from the already mapped status: only FATURADO marks the order as closed
                // and synchronised with the ERP, and any value a caller set is overwritten.
                pedido.pedidoFechado = (pedido.status == PedidoSendStatus.FATURADO) ? true : false;
                pedido.sincronizadoErp = (pedido.status == PedidoSendStatus.FATURADO) ? true : false;

                using (ItensPedidoDao dao = new ItensPedidoDao())
                {
                    pedido.itensPedido = await dao.GetAsync(pedido.codigoPedidoErp);
                    if (pedido.itensPedido != null)
                    {
                        pedido.itensPedido.ForEach(r => { r.pedidoCodigo = pedido.codigo; r.codigoLoja = pedido.codigoLoja; r.codigoPedidoErp = pedido.codigoPedidoErp; });
                    }
                }

                using (PontoReferenciaDao dao = new PontoReferenciaDao())
                {
                    pedido.pontoReferencia = await dao.GetAsync(pedido.codigoPedidoErp);
                    if (pedido.pontoReferencia != null)
                    {
                        pedido.pontoReferencia.pedidoCodigo = pedido.codigo;
                    }
                }

                using (ParcelamentoPedidoDao dao = new ParcelamentoPedidoDao())
                {
                    pedido.parcelamentoPedidoList = await dao.GetAsync(pedido.codigoPedidoErp);
                    if (pedido.parcelamentoPedidoList != null)
                    {
                        pedido.parcelamentoPedidoList.ForEach(r => { r.pedidoCodigo = pedido.codigo; });
                    }
                }

                using (PedidoInforPisosDao dao = new PedidoInforPisosDao())
                {
                    pedido.pedidoInforPisosList = await dao.GetAsync(pedido.codigoPedidoErp);
                    if (pedido.pedidoInforPisosList != null)
                    {
                        pedido.pedidoInforPisosList.ForEach(r => { r.pedidoCodigo = pedido.codigo; });
                    }
                }

                using (PedidoEnderecoDao dao = new PedidoEnderecoDao())
                {
                    pedido.pedidoEndereco = await dao.GetAsync(pedido.codigoPedidoErp);
                    if (pedido.pedidoEndereco!=null)
                    {
                        pedido.pedidoEndereco.pedidoCodigo = pedido.codigo;
                    }
                }

                using (NfceDao dao = new NfceDao())
                {
                    // Uses the number and series from NVENDA2 (numeroNfce, serieNfce), not the
                    // NVENDA2_NFCE values held in numeroNfce2/serieNfce2.
                    pedido.nfce = await dao.FirstAsync(pedido.codigoLoja, pedido.codigoPedidoErp, pedido.numeroNfce, pedido.serieNfce);
                }

                return await Task.FromResult(pedido);
            }
            catch (Exception ex)
            {
                throw ex;

            }
        }

        /// <summary>
        /// Editar pedido para controle de operador de caixa
        /// </summary>
        public async Task<bool> EditarPedidoErp(int codigoLoja, int codigoPedidoErp, int status)
        {
            try
            {
                // Writes status into FLAG_DAV of the sale matching the store and ERP code, then
                // calls save. The result is true once both calls return without throwing.
                executSql(string.Format("UPDATE NVENDA2 SET FLAG_DAV={0} WHERE CODLOJA={1} AND CODIGOVENDA = {2}", status, codigoLoja, codigoPedidoErp));
                save();

                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// recupera
        /// </summary>
        public async Task<Pedido> GetAsync(int codigoLoja, int codigoPedidoErp)
        {
            try
            {
                // Same lookup as GetAsync(Pedido), but a missing sale yields null instead of an
                // exception. The local, API and device fields are not copied here and stay as the
                // mapper produced them.
                string sqlQuery = string.Format(script + " WHERE N.CODIGOVENDA = {0} AND N.CODLOJA={1}", codigoPedidoErp, codigoLoja);
                Pedido pedidoRet = new Pedido();
                pedidoRet = Query<Pedido>(sqlQuery).FirstOrDefault();

                if (pedidoRet == null)
                {
                    return await Task.FromResult((Pedido)null);
                }

                if (pedidoRet.OrcamentoVenda.Equals("2"))
                {
                    pedidoRet.status = PedidoSendStatus.FATURADO;
                    // Set here as well, although getInfors recomputes it from the same FATURADO
                    // status.
                    pedidoRet.pedidoFechado = true;
                }
                else if (pedidoRet.OrcamentoVenda.Equals("1") && pedidoRet.status == PedidoSendStatus.FATURADO)
                {
                    pedidoRet.status = PedidoSendStatus.LOCALMENTE;
                }

                pedidoRet = await getInfors(pedidoRet);


                return await Task.FromResult(pedidoRet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
