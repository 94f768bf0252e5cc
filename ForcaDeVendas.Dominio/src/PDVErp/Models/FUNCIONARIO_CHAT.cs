/*
 * Holds one chat row: the CODIGO_FUNCIONARIO_DE and CODIGO_FUNCIONARIO_PARA codes, a BODY text,
 * the DEVISE and ATIVO flags and a nullable creation date, with no JSON mapping or logic.
 */
using System;
using ForcaDeVendas.Dominio.Annotations;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class FUNCIONARIO_CHAT
    {
        /// <summary>
        /// Only CODIGO carries Key here; CODLOJA and ID are plain values, unlike CLIENTES, where
        /// CODLOJA is also marked Key.
        /// </summary>
        [Key]
        public double CODIGO { get; set; }
        public double CODLOJA { get; set; }
        public double ID { get; set; }
        public bool DEVISE { get; set; }
        public bool ATIVO { get; set; }
        public int CODIGO_FUNCIONARIO_CHAT { get; set; }
        public int CODIGO_FUNCIONARIO_DE { get; set; }
        public int CODIGO_FUNCIONARIO_PARA { get; set; }
        public string BODY { get; set; }
        public DateTime? DATA_CAD { get; set; }
    }
}
