/*
 * Attribute holding one string, set only through its constructor and read back through
 * PropertyName, whose setter is private.
 */
using System;

namespace ForcaDeVendas.Dominio.Annotations
{
    /// <summary>
    ///  TABLE nome da tabela
    /// </summary>

    public class TableAttribute : Attribute
    {
        public string PropertyName { get; private set; }

        public TableAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }
    }
}
