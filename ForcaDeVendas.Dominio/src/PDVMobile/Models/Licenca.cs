/*
 * A licence row for one device, keyed by an auto-increment codigo, with status, client tax id,
 * key, application token, OS and model.
 */
using SQLite;
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class Licenca
    {
        [PrimaryKey, AutoIncrement]
        public int codigo { get; set; }

        public int codigoItemLicenciamento { get; set; }

        public string idDispositivo { get; set; }

        public bool status { get; set; }

        public string cnpjCpfCliente { get; set; }

        public string chave { get; set; }

        public string tokenAplicacao { get; set; }

        public string sistemaOperacional { get; set; }

        public string modelo { get; set; }

        /// <summary>
        /// Both dates are non-nullable, so an unset one reads as DateTime.MinValue.
        /// </summary>
        public DateTime dataVencimento { get; set; }

        public DateTime dataAtual { get; set; }
    }
}
