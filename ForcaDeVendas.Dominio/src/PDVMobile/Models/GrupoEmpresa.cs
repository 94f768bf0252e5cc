/*
 * A company group with a description, tax id, token and catalog, stored with the key from
 * EntidadeBase.
 */
using SQLite;
using System.Collections.Generic;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class GrupoEmpresa : EntidadeBase
    {
        /// <summary>
        /// These lists are not columns; they hold companies and clients only while in memory.
        /// </summary>
        [Ignore]
        public List<Empresa> empresaList { get; set; }

        [Ignore]
        public List<Cliente> clienteList { get; set; }

        public string descricao { get; set; }

        public string cnpjCpf { get; set; }

        public string token { get; set; }

        public string catalog { get; set; }

        public bool cliente { get; set; }
    }
}
