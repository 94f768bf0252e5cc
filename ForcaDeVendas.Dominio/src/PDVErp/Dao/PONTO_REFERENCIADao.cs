/*
 * Creates a ContextPdvErp when constructed and keeps it in a field; Dispose only suppresses
 * finalization.
 */
using System;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class PONTO_REFERENCIADao : IDisposable
    {
        private readonly ContextPdvErp context;

        public PONTO_REFERENCIADao()
        {
            context = new ContextPdvErp();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
