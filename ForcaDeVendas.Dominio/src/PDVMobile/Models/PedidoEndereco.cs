/*
 * Stores the delivery and contact address of an order as one sqlite-net row, with an
 * auto-incremented codigo as its own key.
 */
using SQLite;
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class PedidoEndereco
    {
        [PrimaryKey, AutoIncrement]
        public int codigo { get; set; }
        /// <summary>
        /// [Unique] allows at most one address row per pedidoCodigo; inserting a second row with
        /// the same value fails on the constraint.
        /// </summary>
        [Unique]
        public int pedidoCodigo { get; set; }
        public string nome { get; set; }
        public string pessoa_fj { get; set; }
        public string fone { get; set; }
        public string email { get; set; }
        public string endereco { get; set; }
        public string cep { get; set; }
        public string bairro { get; set; }
        public string estado { get; set; }
        public string cidade { get; set; }
        public string observacao { get; set; }
        public int codigoCidade { get; set; }
        public string inscricaoRg { get; set; }
        public string cnpjCpf { get; set; }
        public DateTime? dataCadastro { get; set; }
        public string numeroEndereco { get; set; }
        public string contato { get; set; }
        public string razao { get; set; }
    }
}
