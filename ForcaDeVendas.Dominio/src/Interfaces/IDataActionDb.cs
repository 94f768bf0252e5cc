/*
 * Disposable async CRUD contract per entity type, adding a capped list query.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.Interfaces
{
    public interface IDataActionDb<T> : IDisposable
    {

        Task<T> InsertAsync(T r);
        Task<bool> UpdateAsync(T r);
        Task<bool> DeleteAsync(T r);

        Task<T> GetAsync(int id);
        Task<List<T>> GetListAsync();

        Task<List<T>> GetListMaxAsync(int id, int max);

        /// <summary>
        /// The default body returns a completed task, so implementers may leave save out.
        /// </summary>
        Task save() => Task.CompletedTask;
    }
}
