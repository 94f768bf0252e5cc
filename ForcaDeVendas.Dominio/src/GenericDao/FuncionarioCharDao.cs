/*
 * Reads employee chat records from the mobile or ERP store according to the constructor flag. The
 * ERP DAO is reached through the plain namespace import of PDVErp.Dao, so the unqualified name
 * FuncionarioChatDao below is the ERP class. The mobile class needs the MobDao alias. Each call
 * creates, awaits and disposes its own inner DAO.
 */
using ForcaDeVendas.Dominio.PDVErp.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MobDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class FuncionarioCharDao : IDisposable
    {
        readonly bool originDb;
        public FuncionarioCharDao(bool originDb)
        {
            this.originDb = originDb;
        }


        /// <summary>
        /// The mobile side lists through GetListAsync, the ERP side through GetListAll.
        /// </summary>
        public async Task<List<FuncionarioChat>> GetListAll()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.FuncionarioChatDao dao = new MobDao.FuncionarioChatDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    // Unqualified, so this resolves to PDVErp.Dao.FuncionarioChatDao through the
                    // namespace import; importing PDVMobile.Dao the same way would make the name
                    // ambiguous.
                    using (FuncionarioChatDao dao = new FuncionarioChatDao())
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
        /// Chat records between two employees; both codes are passed in the same order to either
        /// DAO.
        /// </summary>
        public async Task<List<FuncionarioChat>> GetListForFuncionarioAsync(int codigoFuncionarioChat, int codigoFuncionarioConversa)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.FuncionarioChatDao dao = new MobDao.FuncionarioChatDao())
                    {
                        return await dao.GetListForFuncionarioAsync(codigoFuncionarioChat, codigoFuncionarioConversa);
                    }
                }
                else
                {
                    using (FuncionarioChatDao dao = new FuncionarioChatDao())
                    {
                        return await dao.GetListForFuncionarioAsync(codigoFuncionarioChat, codigoFuncionarioConversa);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

}
