using System;

namespace ForcaDeVendas.Dominio.Annotations
{
    /// <summary>
    /// Deve ser utilizado apena: id..codigo...esta utilizado para atualizar o registros sem
    /// colocar o id no objeto. Neste momento sempre deve existir o key  na classe
    /// </summary>

    public class KeyAttribute : Attribute
    {
        /// <summary>
        /// A marker attribute; each class must carry it on exactly one id or code member for keyed
        /// updates to work.
        /// </summary>
        public KeyAttribute() { }
    }
}
