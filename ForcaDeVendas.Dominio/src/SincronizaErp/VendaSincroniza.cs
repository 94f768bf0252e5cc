/*
 * Sends sales orders to the ERP by one of two routes, chosen by modeloEnvioWebOrDbErp. One route
 * POSTs each order to the web API through CloudApiData. The other writes rows straight into ERP
 * tables through the inherited insert, executSql and save: the header, items, installments,
 * delivery address, flooring details, reference point and one replication row per store machine.
 * salva returns the same list it was given, with each order updated in place with its ERP codes
 * and sync flag. An order that already has an ERP code has its old rows deleted first, so sending
 * it again rewrites it under the same code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVErp.Dao;
using ForcaDeVendas.Dominio.PDVErp.Models;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using RestSharp;

namespace ForcaDeVendas.Dominio.SincronizaErp
{
    public class VendaSincroniza : ContextPdvErp
    {
        /// <summary>
        /// Only read by enviarWebApi, for its token. The first two constructors leave it null.
        /// </summary>
        private GrupoEmpresa grupoEmpresa;
        private List<Pedido> listPedido;
        /// <summary>
        /// True sends orders to the web API, false inserts them into the ERP database. The
        /// constructors without this parameter leave it false, so salva takes the database route
        /// for them.
        /// </summary>
        private bool modeloEnvioWebOrDbErp;

        /// <summary>
        /// Wraps a single order in a new one-element list so the rest of the class only deals with
        /// lists.
        /// </summary>
        public VendaSincroniza (Pedido pedido)
        {
            var listPedidoSincroniza = new List<Pedido> ();
            listPedidoSincroniza.Add (pedido);
            listPedido = listPedidoSincroniza;
        }

        public VendaSincroniza (List<Pedido> listPedido)
        {
            this.listPedido = listPedido;
        }

        public VendaSincroniza (GrupoEmpresa grupoEmpresa, Pedido pedido, bool modeloEnvioWebOrDbErp)
        {
            listPedido = new List<Pedido> ();
            listPedido.Add (pedido);
            this.grupoEmpresa = grupoEmpresa;
            this.modeloEnvioWebOrDbErp = modeloEnvioWebOrDbErp;
        }

        public VendaSincroniza (GrupoEmpresa grupoEmpresa, List<Pedido> listPedido, bool modeloEnvioWebOrDbErp)
        {
            this.grupoEmpresa = grupoEmpresa;
            this.listPedido = listPedido;
            this.modeloEnvioWebOrDbErp = modeloEnvioWebOrDbErp;
        }

        /// <summary>
        /// The list returned is the same instance held by the object, not a copy of the results.
        /// Any exception from either route reaches the caller, and orders handled before the
        /// failure keep their updates.
        /// </summary>
        public List<Pedido> salva ()
        {
            if (modeloEnvioWebOrDbErp) {
                Console.WriteLine ("Enviar para api");
                enviarWebApi ();
            }
            else {
                Console.WriteLine ("Enviar para WI-FI");
                inserirBancoErpSql ();
            }

            return listPedido;
        }

        private void enviarWebApi ()
        {
            try {
                Console.WriteLine("Json: Pedido: " + JsonConvert.SerializeObject(listPedido));
                
                // The group token set here authenticates every POST made in the loop below.
                var cloud = new CloudApiData ();
                cloud.tokenGrupo = grupoEmpresa.token;
                //Envia os pedidos e recebe a sequencia do Erp e criar uma lista para retornar ao cliente
                listPedido.ForEach (r => {
                    // The flag is cleared before the call and set again only after it returns. If
                    // the POST throws, this order stays unsynced, ForEach stops, and the orders
                    // after it are left untouched.
                    r.sincronizadoErp = false;
                    var pedido = cloud.RetornaCloudApiFind<Pedido> (r, CloudApiData.ROTA_FORCA_VENDA, "api/pedido", Method.POST);
                    r.sincronizadoErp = true;
                    // Only these three fields are copied from the API response. The rest of the
                    // local order is kept.
                    r.grupoEmpresaId = pedido.grupoEmpresaId;
                    r.codigoPedidoApi = pedido.codigoPedidoApi;
                    r.codigoPedidoErp = pedido.codigoPedidoErp;
                });
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        private void inserirBancoErpSql ()
        {
            // Each order is built and saved on its own, with save called once per order after all
            // of its rows are queued. A failure stops the loop at that order.
            foreach (var pedido in listPedido) {
                try {
                    var nVenda = new NVENDA2();
    
                    //atualiza antes dos insert se o pedido ja existe com base no id que foi criado na loja e no cadastro
                    if (pedido.codigoPedidoErp > 0) {
                        nVenda.SEQUENCIA = pedido.sequencia;
                        nVenda.CODIGOVENDA = pedido.codigoPedidoErp;
                        DeletaPedidoErpDb (pedido.codigoPedidoErp);
                    }
                    //novo 
                    else {
                        // For a new order, InsertSequenciaNvenda inserts a sequence for the store
                        // and returns it. GeraCodigo then derives the sale code from that sequence
                        // and the store code. Each call uses a new GerarSequenciaErp instance.
                        nVenda.SEQUENCIA = new GerarSequenciaErp ().InsertSequenciaNvenda (pedido.codigoLoja).SEQUENCIA;
                        nVenda.CODIGOVENDA = new GerarSequenciaErp ().GeraCodigo (nVenda.SEQUENCIA, pedido.codigoLoja);
                    }
    
                    // The installment count comes from the list size, so parcelamentoPedidoList
                    // must not be null.
                    pedido.parcela = pedido.parcelamentoPedidoList.Count;

                    nVenda.CODLOJA = Convert.ToDouble (pedido.codigoLoja);
                    nVenda.CODCLIENTE = pedido.codigoCliente;
                    nVenda.EMISSAO = pedido.emissao.Date;
                    nVenda.CODVENDEDOR = pedido.codigoVendedor;
                    nVenda.CODPLANO = pedido.codigoPlano;
                    nVenda.HORA = pedido.hora;
                    nVenda.NOMECLI = FormataString.RemoverApartir (pedido.nomeCliente, 50);
                    nVenda.CGCCPF = FormataString.RemoveTodoEspaco (pedido.cnpjCpf);
                    // Stored as text. The slash in a .NET custom date format is replaced by the
                    // current culture's date separator, so the result depends on culture.
                    nVenda.MAPA = pedido.emissao.Date.ToString ("yyyy/MM/dd");
                    nVenda.CNPJ_ESTABELECIMENTO = pedido.cnpjEstabelecimento;
                    nVenda.SELECT_ATACADO = "0";
                    nVenda.GEROU_NF_ATACADO = "Nao";
                    nVenda.IMP_PED_ATACADO = "Nao";
                    nVenda.FPPDVBALCAO = "2";
                    nVenda.NOMEUSUARIO = FormataString.RemoverApartir (pedido.nomeUsuario, 20);
                    nVenda.INTEREXTER = 1;
                    nVenda.VAREJOATACADO = pedido.varejoAtacado;
                    nVenda.FRETE = 0.00;
                    nVenda.TXJUROS = 0.00;
                    nVenda.NUMPARCELA = pedido.parcela;
                    nVenda.NUMDIAS = pedido.dias;
                    nVenda.COMENTRADA = "N";
                    nVenda.ESPECIAL = "M";
                    nVenda.CAIXA = pedido.caixa;
                    nVenda.DATABAIXCOM = null;
                    // These three fields, and FPPDVBALCAO further down, overwrite the values
                    // assigned above. The row is therefore written with null in them.
                    nVenda.SELECT_ATACADO = null;
                    nVenda.GEROU_NF_ATACADO = null;
                    nVenda.IMP_PED_ATACADO = null;
                    nVenda.NUMERO_NF = -1;
                    nVenda.DATA_FATURAMENTO = null;
                    nVenda.LANCADO_FINA = "Nao";
                    nVenda.DAT_LAN_FIN = null;
                    nVenda.COM_IND = "1";
                    nVenda.CODIGODEP = 0;
                    nVenda.VALORPAGO = 0;
                    nVenda.TROCO = 0;
                    nVenda.CODIGOECFINFO = 0;
                    nVenda.FPPDVBALCAO = null;
                    nVenda.ECF_COO = 0;
                    nVenda.ORDEM_DESC_ACRES = null;
                    nVenda.TIPO_ARRED_TRUNC = null;
                    nVenda.ECF_FABRICACAO = null;
                    nVenda.DATA_IMP_CF = null;
                    nVenda.HORA_IMP_CF = null;
                    nVenda.EFD_IMP_VLLQITEM = "N";
                    nVenda.O_V = "1";
                    nVenda.DESOUAC = "0";
                    nVenda.DAV_TITULO = "DAV";
                    nVenda.DAV_SERIE = 0;
                    nVenda.PREVENDA_SERIE = 0;
                    nVenda.FLAG_DAV = pedido.status;
                    nVenda.CANCELADO = pedido.cancelado;
                    // A value of 1 records the order as a pre-sale, with PREVENDA_NUMERO set to
                    // the sale code and DAV_NUMERO set to 0. Any other value records a DAV, with
                    // the two numbers swapped.
                    if (pedido.davPrevenda == 1) {
                        nVenda.DAV_NUMERO = 0;
                        nVenda.TIPO_DOCUMENTO = "PRE";
                        nVenda.PREVENDA_NUMERO = nVenda.CODIGOVENDA;
                    }
                    else {
                        nVenda.DAV_NUMERO = nVenda.CODIGOVENDA;
                        nVenda.PREVENDA_NUMERO = 0;
                        nVenda.TIPO_DOCUMENTO = "DAV";
                    }
                    // Math.Round uses round-half-to-even by default. For example, a discount of
                    // 0.125 (exact in binary) becomes 0.12, not 0.13.
                    nVenda.DESCONTO = Math.Round (Convert.ToDouble (pedido.desconto), 2);
                    nVenda.ACRESCIMO = Math.Round (Convert.ToDouble (pedido.acrescimo), 2);
                    nVenda.VALORPROD = Math.Round (Convert.ToDouble (pedido.valorTotalProduto), 2);
                    nVenda.TOTALVENDA = Math.Round (Convert.ToDouble (pedido.valorTotalVenda), 2);


                    //Pedido Itens
                    var listNvendi2 = Nvendi2 (pedido.itensPedido, nVenda.CODIGOVENDA);
                    //Parcelas
                    var listParcelaOrcParc = OrcParc (nVenda.CODIGOVENDA, pedido.parcelamentoPedidoList);
                    
                    //Endereço de entrega
                    if (pedido.pedidoEndereco != null) {
                        // A delivery address replaces the customer name on the header. The
                        // document number is replaced only when the address has a non-empty one.
                        nVenda.NOMECLI = pedido.pedidoEndereco.nome;
                        if (!string.IsNullOrEmpty (pedido.pedidoEndereco.cnpjCpf)) {
                            nVenda.CGCCPF = FormataString.RemoveTodoEspaco (pedido.pedidoEndereco.cnpjCpf);
                        }
                        var pdvOrcEnd = new ORC_END () {
                            CIDADE = pedido.pedidoEndereco.cidade,
                            CODIGO_CIDADE = pedido.pedidoEndereco.codigoCidade,
                            BAIRRO = pedido.pedidoEndereco.bairro,
                            CODIGOVENDA = nVenda.CODIGOVENDA,
                            CEP = pedido.pedidoEndereco.cep,
                            EMAIL = pedido.pedidoEndereco.email,
                            ENDERECO = pedido.pedidoEndereco.endereco,
                            ESTADO = pedido.pedidoEndereco.estado,
                            INS_RG = pedido.pedidoEndereco.inscricaoRg,
                            JF = pedido.pedidoEndereco.pessoa_fj,
                            NUMERO_END = pedido.pedidoEndereco.numeroEndereco,
                            OBSERVACAO = pedido.pedidoEndereco.observacao,
                            TELEFONE = pedido.pedidoEndereco.fone
                        };
                        // The address row, like the flooring rows below, is queued before the
                        // NVENDA2 header it points to.
                        insert (pdvOrcEnd);
                    }

                    // inforPisos returns an empty list for a null input, so orders without
                    // flooring details insert nothing here.
                    var listInforPisos = inforPisos (pedido.pedidoInforPisosList, nVenda.CODIGOVENDA);
                    foreach (var item in listInforPisos) {
                        insert (item);
                    }

                    // Replication rows are queued just before the header and use its final sale
                    // code, emission date and time.
                    Replicacao (nVenda);
                    insert (nVenda);
                    insert (listNvendi2);
                    insert (listParcelaOrcParc);

                    // The ERP sale code is also written back into the order's own reference-point
                    // object. Convert.ToInt32 on a double rounds to the nearest integer.
                    if (pedido.pontoReferencia != null) {
                        pedido.pontoReferencia.pedidoCodigo = Convert.ToInt32 (nVenda.CODIGOVENDA);
                        var pdvPontoReferencia = new PONTO_REFERENCIA();   
                        pdvPontoReferencia.CODIGOVENDA = pedido.pontoReferencia.pedidoCodigo;
                        pdvPontoReferencia.PONTOREF = pedido.pontoReferencia.pontoReferencia;
                        pdvPontoReferencia.OBS = pedido.pontoReferencia.obs;
                        insert (pdvPontoReferencia);
                    }
                    

                    save ();

                    // The order is only updated after save returns, so if the inserts or save
                    // throw, the order keeps its previous values. Convert.ToInt32 rounds these
                    // doubles and throws OverflowException when a value is outside the int range.
                    pedido.sincronizadoErp = true;
                    pedido.sequencia = Convert.ToInt32 (nVenda.SEQUENCIA);
                    pedido.codigoPedidoErp = Convert.ToInt32 (nVenda.CODIGOVENDA);
                }
                catch (Exception ex) {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Cria o registro de replicação para garantir que vai ser enviado para o servidor da API do ERP
        /// </summary>
        /// <param name="nvenda">Nova linha criada de NVENDA2</param>
        private void Replicacao (NVENDA2 nvenda)
        {
            // Loads every ReplicacaoMaquina row and filters them in memory by the sale's store. It
            // then creates one insert-command row per machine. A store with no machines gets no
            // replication rows. The DAO is disposed when the using block ends.
            using (var replicacaoDao = new PDVErp.Dao.ReplicacaoMaquinaDao ()) {
                var replicacao = replicacaoDao.find<ReplicacaoMaquina> ();
                replicacao = replicacao.Where (r => r.codigoLoja == nvenda.CODLOJA).ToList ();
                foreach (var item in replicacao) {
                    var replic = new Replicacao () {
                        chave = nvenda.CODIGOVENDA,
                        chave2 = -1,
                        codigoLoja = item.codigoLoja,
                        codlojaFisica = item.codigoLoja,
                        codlojaFisicaBd = item.codigoLoja,
                        codigoMaquina = item.codigoMaquina,
                        objeto = "NVENDA2",
                        comando = "I",
                        dataOperacao = nvenda.EMISSAO,
                        horaOperacao = nvenda.HORA,
                    };
                    insert (replic);
                }
            }
        }

        /// <summary>
        /// Removes the order's rows from six tables. The code goes into TITULO for ORCPARC,
        /// NUMVENDA for NVENDI2, and CODIGOVENDA for the rest. Replicacao rows are not deleted, so
        /// each resend adds new ones. Nothing is saved here. Callers must call save.
        /// </summary>
        private void DeletaPedidoErpDb (int codigoPedidoErp)
        {
            executSql (String.Format ("DELETE FROM ORCPARC WHERE TITULO = {0};", codigoPedidoErp));
            executSql (String.Format ("DELETE FROM PONTO_REFERENCIA WHERE CODIGOVENDA = {0};", codigoPedidoErp));
            executSql (String.Format ("DELETE FROM ORC_END WHERE CODIGOVENDA = {0};", codigoPedidoErp));
            executSql (String.Format ("DELETE FROM NVENDI2 WHERE NUMVENDA = {0};", codigoPedidoErp));
            executSql (String.Format ("DELETE FROM NVENDA2 WHERE CODIGOVENDA = {0};", codigoPedidoErp));
            executSql (String.Format ("DELETE FROM NVENDI2_INFO_PISOS WHERE CODIGOVENDA = {0};", codigoPedidoErp));
        }

        /// <summary>
        /// Public entry point: deletes all rows of one ERP order and calls save straight away.
        /// </summary>
        public void DeletaPedidoErp (int codigoPedidoErp)
        {
            DeletaPedidoErpDb (codigoPedidoErp);
            save ();
        }

        /// <summary>
        /// Builds one ORCPARC row per installment, with TITULO linking it to the sale code. An
        /// empty list gives no rows. Emission and due dates are cut to midnight by formatting them
        /// as "yyyy-MM-dd 00:00:00" and parsing the text back with Converters.ToDateTime. VALOR,
        /// TOTBRUT and VALOR_PAGO all receive the installment total.
        /// </summary>
        private List<ORCPARC> OrcParc (double codigoVenda, List<ParcelamentoPedido> parcelamentoPedidoList)
        {
            var listOrceParc = new List<ORCPARC> ();
            foreach (var itens in parcelamentoPedidoList) {
                var orcParc = new ORCPARC () {
                    TITULO = codigoVenda,
                    EMISSAO = Converters.ToDateTime (itens.emissao.ToString ("yyyy-MM-dd 00:00:00")),
                    PARCELA = Convert.ToDouble (itens.parcela),
                    VENCIMENTO = Converters.ToDateTime (itens.vencimento.ToString ("yyyy-MM-dd 00:00:00")),
                    FORMPAGTO = itens.codigoFormaPagamento,
                    VALOR = itens.valorTotal,
                    TOTBRUT = itens.valorTotal,
                    VALOR_PAGO = itens.valorTotal,
                    LAN_BANCO = "N",
                    LAN_CAIXA = "N",
                    LAN_ADMINIST = "N",
                    C_SIT_CHEQUE = "Nao Informado",
                    F_TIPODC = "C",
                    PERDESC = null,
                    VALDESC = null,
                    PERACRE = null,
                    VALACRE = null,
                    CODADMINIST = 0,
                    CODLANCAIXA = 0,
                    C_NCONTA = null,
                    C_NCGCPF = null,
                    C_NCIDADE = null,
                    C_NEMITENTE = null,
                    C_NCHEQUE = null,
                    C_NBANCO = 0,
                    C_NAGENCIA = null,
                    F_CONTA = null,
                    F_CODHIS = 0,
                    F_CODPLANO = 0,
                    F_CODDES = 0,
                    F_CODIGOUTIL = 0,
                    F_CODCUS = 0,
                    F_DOCTO = null,
                    F_COMPLEMEM = null
                };
                listOrceParc.Add (orcParc);
            }
            return listOrceParc;
        }

        /// <summary>
        /// Builds one NVENDI2 row per item, using numVenda as both NUMVENDA and DAV_NUMERO, even
        /// for pre-sales. ITEM and MU_ITEM share the item number. UNITARIO1 and UNITARIO2 both hold
        /// the net unit price, and MU_QTE_MENORUN repeats the quantity. The item date is cut to
        /// midnight the same way as in OrcParc. A null item list throws in the foreach.
        /// </summary>
        private List<NVENDI2> Nvendi2 (List<ItensPedido> itensPedido, double numVenda)
        {
            var listItens = new List<NVENDI2> ();
            foreach (var itens in itensPedido) {
                var nVendi2 = new NVENDI2 () {
                    NUMVENDA = numVenda,
                    CODPRODUTO = itens.codigoProduto,
                    QUANTIDADE = itens.quantidade,
                    NVTOTAL = itens.valorTotal,
                    VALORORIGINAL = itens.valorUnitario,
                    MU_ITEM = itens.item,
                    O_V = "1",
                    UNITARIO1 = itens.valorUnitarioLiquido,
                    UNITARIO2 = itens.valorUnitarioLiquido,
                    NCOMPOSTO = null,
                    NPROMOCAO = "0",
                    DESCRICAO = FormataString.RemoverApartir (itens.produtoNome, 50),
                    DATA = Converters.ToDateTime (itens.data.ToString ("yyyy-MM-dd 00:00:00")),
                    CODCLIENTE = itens.codigoCliente,
                    CODDEVOLUCAO = 0,
                    DAV_NUMERO = numVenda,
                    CODVENDEDOR = itens.codigoVendedor,
                    ITEM = itens.item,
                    TOTALIZADOR_PARCIAL = null,
                    MU_UNIDADE = itens.unidade,
                    MU_QTE_MENORUN = itens.quantidade,
                    CANCELADO  = "N",
                    NPDESC = itens.desconto,
                    NPACRE = itens.acrescimo
                };

                listItens.Add (nVendi2);
            }
            return listItens;
        }

        /// <summary>
        /// Builds one NVENDI2_INFO_PISOS row per flooring entry, linked by CODIGOVENDA. Unlike the
        /// other builders, it accepts null and returns an empty list for it.
        /// </summary>
        private List<NVENDI2_INFO_PISOS> inforPisos (List<PedidoInforPisos> itens, double numVenda)
        {
            var listInforPisos = new List<NVENDI2_INFO_PISOS> ();
            if (itens == null) {
                return listInforPisos;
            }
            foreach (var ip in itens) {
                var nVendi2 = new NVENDI2_INFO_PISOS () {
                    CODIGOVENDA = numVenda,
                    CODIGOPRODUTO = ip.codigoProduto,
                    CODLOJA = ip.codigoLoja,
                    ITEM = ip.item,
                    VL_COMPRIMENTO = ip.valorComprimento,
                    VL_LARGURA = ip.valorLargura,
                    PER_PERDA = ip.perPerda,
                    VL_METROS = ip.valorMetros,
                    QTD_CAIXAS = ip.quantidadaCaixa,
                    FATOR_CAIXA = ip.fatorCaixa,
                    QTD_METROS = ip.quantidadeMetros,
                };
                listInforPisos.Add (nVendi2);
            }
            return listInforPisos;
        }
    }
}
