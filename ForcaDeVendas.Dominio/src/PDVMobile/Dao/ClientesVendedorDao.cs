/*
 * Reads and writes ClientesVendedor rows, which carry codigoCliente, codigoVendedor and
 * codigoLoja, through a ContextPdvMobile connection that the constructor opens and Dispose closes.
 * Queries filter by store, optionally narrowed to one client or one vendedor, or page through rows
 * by id. Each async method runs synchronously and returns an already completed task. UpdateAsync
 * is an upsert keyed on id.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ClientesVendedorDao :  IDisposable
    {
        /// <summary>
        /// Holds the connection shared by all methods until Dispose.
        /// </summary>
        private ContextPdvMobile context;

        public ClientesVendedorDao()
        {
            context = new ContextPdvMobile();

            
        }

        public ClientesVendedorDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);

        }

        public async Task<bool> DeleteAsync(ClientesVendedor r)
        {
            var codigo = context.db.Delete(r);

            // Only a single removed row counts as success; 0 means r matched nothing.
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAllAsync()
        {
            var codigo = context.db.DeleteAll<ClientesVendedor>();

            // A count of 0 from an already empty table is still success.
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        public async Task<ClientesVendedor> GetAsync(int id)
        {
            try
            {
                var r = context.db.Table<ClientesVendedor>().Where(r => r.id == id).FirstOrDefault();
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ClientesVendedor>> GetListAsync()
        {
            var list = context.db.Table<ClientesVendedor>().ToList();

             return await Task.FromResult(list);
        }

        /// <summary>
        /// Applies the same store filter as GetForLojaAsync, which differs only by wrapping the
        /// query in a try block.
        /// </summary>
        public async Task<List<ClientesVendedor>> GetListAsync(int codigoLoja)
        {
            var list = context.db.Table<ClientesVendedor>().Where(r => r.codigoLoja == codigoLoja).ToList();

            return await Task.FromResult(list);
        }

        public async Task<List<ClientesVendedor>> GetForClienteAsync(int codigoLoja, int codigoCliente)
        {
            // Both the client and the store must match. A client linked to several vendedores in
            // one store yields one row for each link.
            var list = context.db.Table<ClientesVendedor>().Where(r => r.codigoCliente == codigoCliente && r.codigoLoja == codigoLoja).ToList();

            return await Task.FromResult(list);
        }

        public async Task<List<ClientesVendedor>> GetForVendedorAsync(int codigoLoja, int codigoVendedor)
        {
            var list = context.db.Table<ClientesVendedor>().Where(r => r.codigoVendedor == codigoVendedor && r.codigoLoja == codigoLoja).ToList();

            return await Task.FromResult(list);
        }

        public async Task<List<ClientesVendedor>> GetListMaxAsync(int id, int max)
        {
            // This is key-set paging by id. Example: id 0 and max 200 yield the first 200 rows by
            // ascending id, and passing the last id received fetches the next page.
            var list = context.db.Table<ClientesVendedor>().Where(r => r.id > id).OrderBy(r => r.id).Take(max).ToList();

            return await Task.FromResult(list);
        }

        public async Task<ClientesVendedor> InsertAsync(ClientesVendedor r)
        {
            try
            {
                var id = context.db.Insert(r);

                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<bool> InsertAsync(List<ClientesVendedor> r)
        {
            try
            {
                var id = context.db.InsertAll(r);

                // Returns true only when the count from InsertAll equals the list size.
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> UpdateAsync(ClientesVendedor r)
        {
            try
            {
                // The upsert is keyed on id alone: a stored row with r.id is updated in place,
                // otherwise r is inserted. Assigning exit.id back leaves r.id unchanged, since the
                // two already agree.
                var exit = context.db.Table<ClientesVendedor>().Where(c => c.id == r.id).FirstOrDefault();
                if (exit != null)
                {
                    r.id = exit.id;
                    context.db.Update(r);
                }
                else
                    context.db.Insert(r);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ClientesVendedor>> GetForLojaAsync(int codigoLoja)
        {
            try
            {
                var r = context.db.Table<ClientesVendedor>().Where(r => r.codigoLoja == codigoLoja).ToList();
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            // Closes the connection this DAO opened, then disposes it.
            context.db.Close();
            context.db.Dispose();

            GC.SuppressFinalize(this);
        }
    }
}
