/*
 * Holds one city record with store, route, state, IBGE code and country fields. It derives from
 * EntidadeBase but overrides the inherited id, dates, store token and guid only to mark them with
 * Ignore, and marks its own sincronizadoErp the same way.
 */
using System;
using ForcaDeVendas.Dominio.Annotations;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class Cidade : EntidadeBase
    {
        /// <summary>
        /// Codigo nao sera utilizado
        /// </summary>
        [Ignore]
        public override int id { get; set; }
        [Ignore]
        public override DateTime? dataAlteracao { get; set; }
        [Ignore]
        public override DateTime? dataCadastro { get; set; }
        [Ignore]
        public override DateTime? dataSincronizacao { get; set; }
        [Ignore]
        public override string tokenLoja { get; set; }
        [Ignore]
        public override string idGuid { get; set; }
        [Ignore]
        public bool sincronizadoErp { get; set; }

        /// <summary>
        /// codigoLoja is the only property given an explicit column name, CODLOJA. The others carry
        /// no name attribute.
        /// </summary>
        [CollumnName("CODLOJA")]
        public int codigoLoja { get; set; }
        public int codigo { get; set; }
        public string nome { get; set; }
        public int codrota { get; set; }
        public string estado { get; set; }
        public int sequencia { get; set; }
        public int cod_cidade_ibge_fk { get; set; }
        public int codigo_pais { get; set; }
        public string nome_pais { get; set; }
    }
}
