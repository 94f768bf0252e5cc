/*
 * A company record with identity, tax, contact and address columns, stored with the key, GUID and
 * timestamps from EntidadeBase.
 */
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class Empresa : EntidadeBase
    {
        public int codigo { get; set; }

        public string nome { get; set; }

        public string razao { get; set; }

        public string inscricaoMunicipal { get; set; }

        public string tipoCnpjCpf { get; set; }

        public string cnpjCpf { get; set; }

        public string token { get; set; }

        public string fone { get; set; }

        public string fax { get; set; }

        public string endereco { get; set; }

        public string bairro { get; set; }

        /// <summary>
        /// cidade and codigoCidade are set separately, so changing one does not change the other.
        /// </summary>
        public string cidade { get; set; }

        public string estado { get; set; }

        public string cep { get; set; }

        public string email { get; set; }

        public string site { get; set; }

        /// <summary>
        /// ramo holds text and codigoRamo holds a code. Nothing here keeps them in step, so an
        /// update must set both.
        /// </summary>
        public string ramo { get; set; }

        public int codigoRamo { get; set; }

        public int codigoCidade { get; set; }

        public string numeroEndereco { get; set; }

        public DateTime? data { get; set; }

        public bool sincronizar { get; set; }
    }
}
