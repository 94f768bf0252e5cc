using System;
namespace ForcaDeVendas.Dominio.Attributes {

    /// <summary>
    /// This class is for Xamarin and has no impact on standard .NET.
    /// 
    /// It is used to instruct the Mono linker to keep the entire structure
    /// and hierarchy of the class to which this attribute is applied.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class PreserveAttribute : Attribute
    {
        /// <summary>
        /// AllMembers and Conditional are public fields, so they are set with named arguments in
        /// the attribute usage.
        /// </summary>
        public PreserveAttribute() { }

        public bool AllMembers;
        public bool Conditional;
    }
}
