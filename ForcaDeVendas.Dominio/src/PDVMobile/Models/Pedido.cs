/*
 * Holds one sales order as a single sqlite-net row in a table named after the class, with its
 * header, totals, customer and NFC-e fields stored as columns. Items, instalments, floor
 * measurements, address, reference point, payment plan and the NFC-e object sit on properties
 * marked [Ignore]. sqlite-net neither creates columns for these nor fills them on a read, so code
 * that needs them must save, load and attach them itself. Newtonsoft.Json does not see [Ignore],
 * so it still writes those lists and objects into JSON.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using ForcaDeVendas.Dominio.Helpers;
using System.Dynamic;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class Pedido
    {
        /// <summary>
        /// codigo is the key but has no AutoIncrement, so sqlite-net inserts whatever value the
        /// property holds: the caller must set it before inserting, and a second insert with the
        /// same value fails on the key constraint.
        /// </summary>
        [PrimaryKey]
        public int codigo { get; set; }
        public int codigoPedidoErp { get; set; }
        public int grupoEmpresaId { get; set; }
        public string token { get; set; }
        /// <summary>
        /// The JSON property "id" maps to codigoPedidoApi, not to codigo, so the local key and the
        /// API's id are kept as separate values.
        /// </summary>
        [JsonProperty("id")]
        public int codigoPedidoApi { get; set; }
        public int davPrevenda { get; set; }
        public string tokenLoja { get; set; }
        public int codigoLoja { get; set; }
        public int sequencia { get; set; }
        public int status { get; set; }
        public int parcela { get; set; }
        public double? codigoPlano { get; set; }
        public double codigoDepartamento { get; set; }
        public string OrcamentoVenda { get; set; }
        public string especial { get; set; }
        /// <summary>
        /// emissao is a non-nullable DateTime, like dataCadastro, so a missing value reads back as
        /// DateTime.MinValue rather than null, unlike the nullable dates further down.
        /// </summary>
        public DateTime emissao { get; set; }
        public int codigoVendedor { get; set; }
        public int codigoCliente { get; set; }
        /// <summary>
        /// Discounts, surcharges and totals are nullable, so "no value" (null) and zero stay
        /// distinct both in the column and in JSON.
        /// </summary>
        public double? desconto { get; set; }        
        public double? acrescimo { get; set; }        
        public double? valorTotalProduto { get; set; }        
        public double? valorTotalVenda { get; set; }        
        public string nomeCliente { get; set; }
        public string nomeUsuario { get; set; }
        public string cnpjCpf { get; set; }
        public string cnpjEstabelecimento { get; set; }
        public string observacao { get; set; }
        public int varejoAtacado { get; set; }
        public double? frete { get; set; }
        public double? taixaJuros { get; set; }
        public double? dias { get; set; }
        public double? caixa { get; set; }
        public string hora { get; set; }        
        public DateTime? dataFaturamento { get; set; }        
        public DateTime? dataLancamentoFinal { get; set; }        
        public double? valorPago { get; set; }
        public bool sincronizadoErp { get; set; }
        public bool pedidoFechado { get; set; }
        public bool excluido { get; set; }
        public string cancelado { get; set; }
        public string tablePreco { get; set; }
        public int numeroNfce { get; set; }
        public int serieNfce { get; set; }
        public int statusNfce { get; set; }
        public string retornoAutorizacaoNfce { get; set; }
        public string chaveNfce { get; set; }
        public string qrCodeNfce { get; set; }
        public string qrCodeNfceTo { get; set; }
        public string motivoCancelamentoNfce { get; set; }
        public string retornoCancelamentoNfce { get; set; }
        public string contigenciaNfce { get; set; }
        public string protocoloAutorizacaoNfce { get; set; }
        public int tipoAmbienteNfce { get; set; }
        public DateTime? dataAutorizacaoNfce { get; set; }

        [Ignore]
        public virtual List<ItensPedido> itensPedido { get; set; }
        [Ignore]
        public virtual List<ParcelamentoPedido> parcelamentoPedidoList { get; set; }
        [Ignore]
        public virtual List<PedidoInforPisos> pedidoInforPisosList { get; set; }
        [Ignore]
        public virtual PedidoEndereco pedidoEndereco { get; set; }
        [Ignore]
        public virtual PontoReferencia pontoReferencia { get; set; }
        [Ignore]
        public virtual PlanoPagamento planoPagamento { get; set; }
        [Ignore]
        public virtual Nfce nfce { get; set; }
        public string tokenOnesignal { get; set; }
        public string tokenFirebase { get; set; }
        public string so { get; set; }
        public string idDevice { get; set; }
        public DateTime? dataAlteracao { get; set; }
        public DateTime dataCadastro { get; set; }
        /// <summary>
        /// pedidoVerificado is [Ignore], so it lives only in memory and in JSON; each read from the
        /// table leaves it false.
        /// </summary>
        [Ignore]
        public bool pedidoVerificado { get; set; }
        public string colorHex { get; set; }
        public int codigoEmpresa { get; set; }
        public int codigoTabelaPreco { get; set; }
        public double? totalPedido { get; set; }
        public double? descontoAplicado { get; set; }
    }
}
