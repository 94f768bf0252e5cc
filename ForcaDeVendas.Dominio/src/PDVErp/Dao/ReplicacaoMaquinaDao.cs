/*
 * Inherits everything from ContextPdvErp; the class adds only an empty constructor and no queries.
 */
using System;
using Dapper;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVErp.Models;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class ReplicacaoMaquinaDao : ContextPdvErp, IDisposable
    {
        public ReplicacaoMaquinaDao()
        {

        }
    }
}
