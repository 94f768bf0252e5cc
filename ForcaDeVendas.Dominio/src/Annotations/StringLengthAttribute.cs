using System;

namespace ForcaDeVendas.Dominio.Annotations
{
    /// <summary>
    ///  Tamanho Correto da informacao a ser gravado
    /// </summary>
    public class StringLengthAttribute : Attribute
    {
        private int v;

        /// <summary>
        /// The length is stored privately with no getter, so only reflection over the field can
        /// read it.
        /// </summary>
        public StringLengthAttribute(int v)
        {
            this.v = v;
        }
    }
}
