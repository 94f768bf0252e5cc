/*
 * Maps one row of the REPLICACAO_MAQUINA table through the project's own annotations, keyed by the
 * pair codigoMaquina and codigoLoja. CollumnName names the column for each property that carries
 * it, and most of the state is held as strings.
 */
using System;
using ForcaDeVendas.Dominio.Annotations;
using Newtonsoft.Json;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [Table("REPLICACAO_MAQUINA")]
    public class ReplicacaoMaquina
    {
        [Key]
        public int codigoMaquina { get; set; }

        [Key]
        [CollumnName("codLoja")]
        public int codigoLoja { get; set; }

        public string nome { get; set; }

        public string status { get; set; }

        /// <summary>
        /// Non-nullable, so an instance where this was never set holds DateTime.MinValue.
        /// </summary>
        [CollumnName("data_status")]
        public DateTime dataStatus { get; set; }

        [CollumnName("motivo_status")]
        public string motivoStatus { get; set; }

        public string usuario { get; set; }

        [CollumnName("pdv_aberto")]
        public string pdvAberto { get; set; }

        [CollumnName("data_status")]
        public string data_ultima_conexao { get; set; }

        [CollumnName("hora_ultima_conexao")]
        public string horaUltimaConexao { get; set; }

        public string ip { get; set; }
        public string observacao { get; set; }

        [CollumnName("nome_computador")]
        public string nomeComputador { get; set; }

        [CollumnName("data_status")]
        public string pdvDisponivel { get; set; }

        [CollumnName("codserie_nfce")]
        public string codserieNfce { get; set; }

        [CollumnName("serie_nfce")]
        public string serieNfce { get; set; }

        public bool contiGencia { get; set; }
    }
}
