using System;

namespace ForcaDeVendas.Dominio.Annotations
{
    public class ColumnAttribute : Attribute
    {
        public ColumnAttribute() { }

        /// <summary>
        ///  Campo ficará à frente na tabela
        /// </summary>
        public int Order;
    }
}
