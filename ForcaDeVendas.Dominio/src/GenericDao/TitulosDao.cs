/*
 * Routes Titulo queries to the PDVMobile or PDVErp TitulosDao according to the constructor flag:
 * titles for one client id, for a list of codes, for a string value, and for all records. Each
 * method creates, awaits and disposes its own inner dao, so instances carry only the flag.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class TitulosDao : IDisposable
    {
        /// <summary>
        /// Fixed at construction; true selects PDVMobile and false selects PDVErp.
        /// </summary>
        private readonly bool originDb;

        public TitulosDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// Titles for one client by integer id, returned as the inner dao gives them.
        /// </summary>
        public async Task<List<Titulo>> GetTituloPorClienteAsync(int idCliente)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.TitulosDao dao = new PDVMobile.Dao.TitulosDao())
                    {
                        return await dao.GetTituloPorClienteAsync(idCliente);
                    }
                }
                else
                {
                    using (PDVErp.Dao.TitulosDao dao = new PDVErp.Dao.TitulosDao())
                    {
                    return await dao.GetTituloPorClienteAsync(idCliente);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Batch variant: forwards the whole codigoList in a single inner call instead of looping
        /// per code, so an empty list is handled however the inner dao handles it.
        /// </summary>
        public async Task<List<Titulo>> GetTituloPorClienteAsync(List<int> codigoList)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.TitulosDao dao = new PDVMobile.Dao.TitulosDao())
                    {
                        return await dao.GetTituloPorClienteAsync(codigoList);
                    }
                }
                else
                {
                    using (PDVErp.Dao.TitulosDao dao = new PDVErp.Dao.TitulosDao())
                    {
                        return await dao.GetTituloPorClienteAsync(codigoList);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// For the full list, the mobile dao's method is GetListAsync and the ERP dao's is
        /// GetListAllAsync.
        /// </summary>
        public async Task<List<Titulo>> GetListAllAsync()
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.TitulosDao dao = new PDVMobile.Dao.TitulosDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    using (PDVErp.Dao.TitulosDao dao = new PDVErp.Dao.TitulosDao())
                    {
                        return await dao.GetListAllAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Named GetListForClienteAllAsync here, but on both branches it forwards to the inner
        /// GetTituloPorClienteAsync overload that takes a string.
        /// </summary>
        public async Task<List<Titulo>> GetListForClienteAllAsync(string value)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.TitulosDao dao = new PDVMobile.Dao.TitulosDao())
                    {
                        return await dao.GetTituloPorClienteAsync(value);
                    }
                    
                }
                else
                {
                    using(PDVErp.Dao.TitulosDao dao = new PDVErp.Dao.TitulosDao())
                    {
                        return await dao.GetTituloPorClienteAsync(value);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
