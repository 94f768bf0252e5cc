/*
 * Routes city lookups and inserts for CidadeIbge records to one of two stores, chosen once at
 * construction: PDVMobile.Dao when originDb is true, PDVErp.Dao otherwise. Each method builds a
 * fresh inner DAO, awaits its call inside a using block, and returns the result unchanged. Because
 * the task is awaited there, the DAO is disposed only after the task completes. The flag is the
 * only state shared between calls, and the methods can be called in any order. Inserting is the
 * one operation where the two paths take different steps.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ErpDao = ForcaDeVendas.Dominio.PDVErp.Dao;
using MobDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class CidadeIbgeDao : IDisposable
    {

        /// <summary>
        /// Fixed for the life of the object: true sends every call to PDVMobile.Dao, false to
        /// PDVErp.Dao.
        /// </summary>
        readonly bool originDb;
        public CidadeIbgeDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// Looks up a city by name within a state and returns one record; whatever the chosen DAO
        /// returns for no match is passed on as is.
        /// </summary>
        public async Task<CidadeIbge> GetNomeAsync(string cidadeNome, string estado)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.CidadeIbgeDao dao = new MobDao.CidadeIbgeDao())
                    {
                        return await dao.GetNomeAsync(cidadeNome, estado);
                    }
                }
                else
                {
                    using (ErpDao.CidadeIbgeDao dao = new ErpDao.CidadeIbgeDao())
                    {
                        return await dao.GetNomeAsync(cidadeNome, estado);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows the caught exception object, so callers receive the inner DAO's
                // exception type.
                throw ex;
            }
        }

        /// <summary>
        /// Overload without the state filter; it returns a list instead of one record, passed
        /// through from the chosen DAO.
        /// </summary>
        public async Task<List<CidadeIbge>> GetNomeAsync(string cidadeNome)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.CidadeIbgeDao dao = new MobDao.CidadeIbgeDao())
                    {
                        return await dao.GetNomeAsync(cidadeNome);
                    }
                }
                else
                {
                    using (ErpDao.CidadeIbgeDao dao = new ErpDao.CidadeIbgeDao())
                    {
                        return await dao.GetNomeAsync(cidadeNome);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Resolves a municipality from the string in Municipio; the matching rule is the inner
        /// DAO's.
        /// </summary>
        public async Task<CidadeIbge> GetCodigoMunicipioAsync(string Municipio)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.CidadeIbgeDao dao = new MobDao.CidadeIbgeDao())
                    {
                        return await dao.GetCodigoMunicipioAsync(Municipio);
                    }
                }
                else
                {
                    using (ErpDao.CidadeIbgeDao dao = new ErpDao.CidadeIbgeDao())
                    {
                        return await dao.GetCodigoMunicipioAsync(Municipio);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches one city by its integer codigo from the selected store.
        /// </summary>
        public async Task<CidadeIbge> GetAsync(int codigo)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.CidadeIbgeDao dao = new MobDao.CidadeIbgeDao())
                    {
                        return await dao.GetAsync(codigo);
                    }
                }
                else
                {
                    using (ErpDao.CidadeIbgeDao dao = new ErpDao.CidadeIbgeDao())
                    {
                        return await dao.GetAsync(codigo);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Returns the full city list of the selected store.
        /// </summary>
        public async Task<List<CidadeIbge>> GetListAsync()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.CidadeIbgeDao dao = new MobDao.CidadeIbgeDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    using (ErpDao.CidadeIbgeDao dao = new ErpDao.CidadeIbgeDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds a city and returns the record that the inner DAO gives back.
        /// </summary>
        public async Task<CidadeIbge> InsertAsync(CidadeIbge cidade)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.CidadeIbgeDao dao = new MobDao.CidadeIbgeDao())
                    {
                        return await dao.InsertAsync(cidade);
                    }
                }
                else
                {
                    using (ErpDao.CidadeIbgeDao dao = new ErpDao.CidadeIbgeDao())
                    {
                        var cidadeIbge = await dao.InsertAsync(cidade);
                        // On the ERP path the inserted record is taken first and save() is called
                        // afterwards, still inside the using block, so it runs before the DAO is
                        // disposed; the mobile path has no such call.
                        dao.save();
                        return cidadeIbge;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Releases nothing of its own, because each inner DAO lives only for one call and the
        /// class keeps no disposable field; it only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

}
