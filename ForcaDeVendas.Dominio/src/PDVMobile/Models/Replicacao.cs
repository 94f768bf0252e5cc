/*
 * Maps one row of the REPLICACAO table through the project's own annotations, with identificador
 * and codigoLoja both marked as keys. CollumnName names the database column for each property that
 * carries it. The operation's hour is held as a string next to the nullable dataOperacao date.
 */
using System;
using ForcaDeVendas.Dominio.Annotations;
using Newtonsoft.Json;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [Table("REPLICACAO")]
    public class Replicacao
    {
        [Key]
        public int identificador { get; set; }

        [Key]
        [CollumnName("codLoja")]
        public double codigoLoja { get; set; }
        public double chave { get; set; }
        public double chave2 { get; set; }

        [CollumnName("codloja_fisica")]
        public double codlojaFisica { get; set; }

        [CollumnName("codloja_fisica_bd")]
        public double codlojaFisicaBd { get; set; }
        public int codigoMaquina { get; set; }
        public string objeto { get; set; }
        public string comando { get; set; }

        [CollumnName("data_operacao")]
        public DateTime? dataOperacao { get; set; }

        [CollumnName("hora_operacao")]
        public string horaOperacao { get; set; }

        [CollumnName("campo_chave1")]
        public string campoChave1 { get; set; }

        [CollumnName("campo_chave2")]
        public string campoChave2 { get; set; }
    }
}
