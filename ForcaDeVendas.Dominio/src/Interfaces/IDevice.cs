/*
 * Disposable contract for reading device identifier, operating system and model.
 */
using System;

namespace ForcaDeVendas.Dominio.Interfaces
{
    public interface IDevice : IDisposable
    {
        string GetIdentifier();
        string GetSO();
        string Modelo();
    }
}
