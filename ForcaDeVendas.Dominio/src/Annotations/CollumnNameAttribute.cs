/*
 * Attribute holding one string, fixed by its constructor and exposed read-only as PropertyName.
 */
using System;

namespace ForcaDeVendas.Dominio.Annotations
{
    public class CollumnNameAttribute : Attribute
    {
        public string PropertyName { get; private set; }

        public CollumnNameAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }
    }
}
