using System;

namespace ForcaDeVendas.Dominio.Annotations
{
    /// <summary>
    /// SQLite ignore this field, not create column in table.
    /// </summary>
    public class IgnoreAttribute : Attribute
    {
        /// <summary>
        /// A marker attribute with no data; only its presence on a member matters.
        /// </summary>
        public IgnoreAttribute() { }
    }
}
