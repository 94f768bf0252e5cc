/*
 * Same async CRUD contract as IDataActionDb, without IDisposable, GetListMaxAsync or save.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.Interfaces
{
    public interface IDataActionDbGeneric<T>
    {
        Task<T> InsertAsync(T r);
        Task<bool> UpdateAsync(T r);
        Task<bool> DeleteAsync(T r);

        Task<T> GetAsync(int id);
        Task<List<T>> GetListAsync();

    }
}
