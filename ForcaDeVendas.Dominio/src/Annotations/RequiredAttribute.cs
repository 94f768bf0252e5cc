using System;

namespace ForcaDeVendas.Dominio.Annotations
{
    /// <summary>
    ///  NOT NUL, Não pode ser nulo
    /// </summary>
    public class RequiredAttribute : Attribute
    {
        /// <summary>
        /// A marker attribute with no data; it marks a column that must not be null.
        /// </summary>
        public RequiredAttribute() { }
    }
}
