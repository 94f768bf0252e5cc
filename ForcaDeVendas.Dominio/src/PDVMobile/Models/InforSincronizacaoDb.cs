/*
 * A record of one synchronization run, with start, database and end dates, flags and an executable
 * version. Its DateTime fields are not nullable, so an unset date reads as DateTime.MinValue.
 */
using SQLite;
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class InforSincronizacaoDb : EntidadeBase
    {
        public int codigo { get; set; }

        public bool finalizado { get; set; }

        public bool atualizarAgora { get; set; }

        public DateTime dataInicioSincronizacao { get; set; }

        public DateTime dataBanco { get; set; }

        public DateTime dataFim { get; set; }

        public string versaoExe { get; set; }
    }
}
