/*
 * Maps a title row of the SQLite table Titulos, with client identification, totalDebito, an int
 * ativo flag and nullable vencimento, pagamento and emissao dates.
 */
using System;
using ForcaDeVendas.Dominio.Annotations;
using SQLite;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [SQLite.Table("Titulos")]
    public class Titulo : EntidadeBase
    {
        public int codigo { get; set; }

        public int codigoCliente { get; set; }
        public int codigoLoja { get; set; }
        public string origem { get; set; }
        public string nomeCliente { get; set; }
        public string cnpjCpf { get; set; }
        public string observacao { get; set; }
        public double totalDebito { get; set; }
        public int ativo { get; set; }
        public DateTime? vencimento { get; set; }
        /// <summary>
        /// Excluded by both the SQLite mapping and the project's own annotations, so colorHex is
        /// never stored and holds only what is set in memory.
        /// </summary>
        [SQLite.Ignore]
        [Annotations.Ignore]
        public string colorHex { get; set; }
        public DateTime? pagamento { get; set; }
        public DateTime? emissao { get; set; }
        public string urlImagem { get; set; }
    }
}
