/*
 * An employee record with two mappings: SQLite maps it to the Funcionarios table, and the
 * project's Annotations mapping maps it to FUNCIONARIO. In the Annotations mapping, CollumnName
 * attributes give column names that differ from the property names. JSON input for the code fields
 * goes through IntergerConverter.
 */
using ForcaDeVendas.Dominio.Annotations;
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [SQLite.Table("Funcionarios")]
    [Annotations.Table("FUNCIONARIO")]
    public class Funcionario : EntidadeBase
    {
        /// <summary>
        /// SQLite is not imported here, so this Ignore is not SQLite's attribute. The overrides
        /// only attach it, so the Annotations mapping skips every member inherited from
        /// EntidadeBase; their get and set work as before.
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

        [JsonConverter(typeof(IntergerConverter))]
        public int codigo { get; set; }

        [JsonConverter(typeof(IntergerConverter))]
        [CollumnName("CODLOJA")]
        public int codigoloja { get; set; }

        [CollumnName("SEQUENCIA")]
        public double sequencia { get; set; }

        public string nome { get; set; }

        public string apelido { get; set; }

        public string cpf { get; set; }

        public string rg { get; set; }

        public string endereco { get; set; }

        public string bairro { get; set; }

        public string cidade { get; set; }

        public string estado { get; set; }

        public string telefone { get; set; }

        public DateTime? admissao { get; set; }

        public DateTime? demissao { get; set; }

        public string cargo { get; set; }

        public double? comissao { get; set; }

        public double? salario { get; set; }

        public string foto { get; set; }

        public DateTime? nascimento { get; set; }

        [CollumnName("INFOADICIONAIS")]
        public string inforAdicionais { get; set; }

        [CollumnName("PROMOCOES")]
        public string promossoes { get; set; }

        [CollumnName("ALT_SALARIO")]
        public string altSalarial { get; set; }

        /// <summary>
        /// The column is MOTIVO_DEMIS while the property is motivoAdmissao, so search by the column
        /// name when tracing this field.
        /// </summary>
        [CollumnName("MOTIVO_DEMIS")]
        public string motivoAdmissao { get; set; }

        [CollumnName("ULTIMO_CARGO")]
        public string ultimoCargo { get; set; }

        [CollumnName("ULTIMO_SALAR")]
        public double? ultimoSalario { get; set; }

        [CollumnName("HIST_FINAL")]
        public string historicoFinal { get; set; }

        /// <summary>
        /// CollumnName is needed wherever the property spelling differs from the column, as with
        /// VEND_EXT.
        /// </summary>
        [CollumnName("VEND_EXT")]
        public string vend_externo { get; set; }

        [CollumnName("PARTICIPA_METAS_VENDAS")]
        public string participaMetasVenda { get; set; }

        /// <summary>
        /// Marked to be skipped by the Annotations mapping, like the inherited members.
        /// </summary>
        [Ignore]
        public bool ativo { get; set; }
    }
}
