/*
 * Reads employees from the mobile or ERP store, chosen by the constructor flag. The read goes
 * through a per-call inner DAO that is disposed after the awaited result.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ErpDao = ForcaDeVendas.Dominio.PDVErp.Dao;
using MobDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class FuncionarioDao : IDisposable
    {
        readonly bool originDb;
        public FuncionarioDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// The mobile side uses GetListAsync, the ERP side GetListAll; the list is returned as
        /// received.
        /// </summary>
        public async Task<List<Funcionario>> GetListAll()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.FuncionarioDao dao = new MobDao.FuncionarioDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    using (ErpDao.FuncionarioDao dao = new ErpDao.FuncionarioDao())
                    {
                        return await dao.GetListAll();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The search text goes to the inner DAO unchanged, so the matching rules and the result
        /// for an empty string are decided there.
        /// </summary>
        public async Task<List<Funcionario>> GetListSearchAsync(string search)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.FuncionarioDao dao = new MobDao.FuncionarioDao())
                    {
                        return await dao.GetListSearchAsync(search);
                    }
                }
                else
                {
                    using (ErpDao.FuncionarioDao dao = new ErpDao.FuncionarioDao())
                    {
                        return await dao.GetListSearchAsync(search);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Nothing is held between calls, so disposal only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

}
