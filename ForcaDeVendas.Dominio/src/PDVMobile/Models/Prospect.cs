/*
 * Describes a sales prospect mapped through the project's own Annotations attributes to the
 * FORCA_VENDA_PROSPECT table, with codigo and codigoLoja both marked [Key]. Only the Annotations
 * namespace is imported, so plain [Table], [Key] and [Ignore] here are those custom attributes.
 * The extra [SQLite.Ignore] is written with its namespace so that sqlite-net also skips urlImagem,
 * listSolnonexMedia and prospectEstagio.
 */
using ForcaDeVendas.Dominio.Annotations;
using System;
using System.Collections.Generic;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [Table("FORCA_VENDA_PROSPECT")]
    public class Prospect : EntidadeBaseNew
    {
        [Key]
        public int codigo { get; set; }
        /// <summary>
        /// codigoLoja is tagged CollumnName with "codLoja", a name different from the property's
        /// own.
        /// </summary>
        [Key]
        [CollumnName("codLoja")]
        public int codigoLoja { get; set; }
        public int prospectEstagioId { get; set; }
        public bool sincronizadoErp { get; set; }
        public string nome { get; set; }
        public string razao { get; set; }
        public string pessoaFj { get; set; }
        public string fone { get; set; }
        public string celular { get; set; }
        public string contato { get; set; }
        public string email { get; set; }
        public string endereco { get; set; }
        public string cep { get; set; }
        public string bairro { get; set; }
        public string cidade { get; set; }
        public int codigoCidade { get; set; }
        public int codigoVendedor { get; set; }
        public string estado { get; set; }
        public bool ativo { get; set; }
        public string inscricaoRg { get; set; }
        public string cnpjCpf { get; set; }
        public DateTime? dataNascimento { get; set; }
        public string ramoAtividade { get; set; }
        public string observacao { get; set; }
        public string infoAdicionais { get; set; }
        public string numeroEndereco { get; set; }
        public string sexo { get; set; }

        [Ignore]
        [SQLite.Ignore]
        public string urlImagem { get; set; }

        /// <summary>
        /// listSolnonexMedia and prospectEstagio are not stored with the prospect, so code that
        /// needs them fills them after reading.
        /// </summary>
        [Ignore]
        [SQLite.Ignore]
        public virtual List<SolnonexMedia> listSolnonexMedia { get; set; }

        [Ignore]
        [SQLite.Ignore]
        public virtual ProspectEstagio prospectEstagio { get; set; }

    }
}
