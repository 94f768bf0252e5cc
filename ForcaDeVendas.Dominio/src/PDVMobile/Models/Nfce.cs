/*
 * An electronic invoice issued for an order. It holds the invoice number, series, status, key, QR
 * codes, and authorization and cancellation data, plus snapshots of the issuing company and the
 * client.
 */
using SQLite;
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class Nfce : EntidadeBase
    {
        /// <summary>
        /// The inherited int key is ignored and the GUID set by the EntidadeBase constructor
        /// becomes the primary key, so each new Nfce has its key before insert.
        /// </summary>
        [Ignore]
        public override int id { get; set; }

        [PrimaryKey]
        public override string idGuid { get; set; }

        public int pedidoCodigo { get; set; }

        public int codigoLoja { get; set; }

        public int CodigoPedidoErp { get; set; }

        public int NumeroNfce { get; set; }

        public int SerieNfce { get; set; }

        public int StatusNfce { get; set; }

        public string RetornoAutorizacaoNfce { get; set; }

        public string ChaveNfce { get; set; }

        public string QrCodeNfce { get; set; }

        public string QrCodeNfceTo { get; set; }

        public string MotivoCancelamentoNfce { get; set; }

        public string RetornoCancelamentoNfce { get; set; }

        public string ContigenciaNfce { get; set; }

        public string ProtocoloAutorizacaoNfce { get; set; }

        public int TipoAmbienteNfce { get; set; }

        public DateTime? DataAutorizacaoNfce { get; set; }


        /// <summary>
        /// The company fields are stored as text on the invoice row itself, apart from the Empresa
        /// record.
        /// </summary>
        public string NomeEmpresa { get; set; }

        public string RazaoEmpresa { get; set; }

        public string EnderecoEmpresa { get; set; }

        public string BairroEmpresa { get; set; }

        public string CidadeEmpresa { get; set; }

        public string UfEmpresa { get; set; }

        public string NumeroEnderecoEmpresa { get; set; }

        public string IncricaoEstadualEmpresa { get; set; }

        public string CnpjEmpresa { get; set; }

        public string FoneEmpresa { get; set; }

        public string NomeCliente { get; set; }

        public string EnderecoCliente { get; set; }

        public string NumemeroCliente { get; set; }

        public string BairroCliente { get; set; }

        public string CidadeCliente { get; set; }

        public string UfCliente { get; set; }

        /// <summary>
        /// CodigoCliente is a string here, unlike the int and double client codes elsewhere, so
        /// matching them needs a conversion.
        /// </summary>
        public string CodigoCliente { get; set; }

        public string NomeClienteVenda { get; set; }

        public string CnpjCpfCliente { get; set; }
    }
}
