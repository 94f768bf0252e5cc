/*
 * A client record stored by SQLite in the Clientes table, with its row key, GUID, store token and
 * timestamps inherited from EntidadeBase. Most members are plain columns. The two marked Ignore
 * live only in memory and are not written to or read back from the table.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    /// <summary>
    /// The explicit table name replaces the class name, so renaming the class does not move the
    /// stored data.
    /// </summary>
    [Table("Clientes")]
    public class Cliente : EntidadeBase
    {
        public int codigoloja { get; set; }

        public int codigo { get; set; }

        public bool sincronizadoErp { get; set; }

        public int codigoClienteApi { get; set; }

        public string nome { get; set; }

        public string razao { get; set; }

        public string pessoa_fj { get; set; }

        public string fone { get; set; }

        public string fone2 { get; set; }

        public string fone3 { get; set; }

        public string celular { get; set; }

        public string fax { get; set; }

        public string contato { get; set; }

        public string email { get; set; }

        public string endereco { get; set; }

        public string cep { get; set; }

        public string bairro { get; set; }

        public string cidade { get; set; }

        public string fixovar { get; set; }

        public int codigoCidade { get; set; }

        public int codigoVendedor { get; set; }

        public int codigoRota { get; set; }

        public string estado { get; set; }

        /// <summary>
        /// ativo is an int here but a bool in ClienteApi, so moving a value between the two needs
        /// an explicit conversion.
        /// </summary>
        public int ativo { get; set; }

        public string motivo { get; set; }

        public string inscricaoRg { get; set; }

        public string cnpjCpf { get; set; }

        public DateTime? dataNascimento { get; set; }

        public double? profissao { get; set; }

        public double? salario { get; set; }

        public double? vlr_alug { get; set; }

        public double? vlr_oren { get; set; }

        public double? n_depend { get; set; }

        public double? prof_conjun { get; set; }

        public string estadoCivil { get; set; }

        public double limiteCredito { get; set; }

        public DateTime? ultimaMovimentacao { get; set; }

        public string ramoAtividade { get; set; }

        public string observacao { get; set; }

        public int? tipoCliente { get; set; }

        public string infoAdicionais { get; set; }

        public int codigoBairro { get; set; }

        public string numeroEndereco { get; set; }

        public int? diaParaVisita { get; set; }

        public string sexo { get; set; }

        public string tipoInscricao { get; set; }

        public string urlImagem { get; set; }

        /// <summary>
        /// Excluded from both the SQLite mapping and the project's Annotations mapping, so a value
        /// set here is lost on save and reload.
        /// </summary>
        [Ignore]
        [Annotations.Ignore]
        public string colorHex { get; set; }

        /// <summary>
        /// Not a column, so after a load this list stays null unless other code fills it.
        /// </summary>
        [Ignore]
        public virtual List<Titulo> listTitulos { get; set; }
    }
}
