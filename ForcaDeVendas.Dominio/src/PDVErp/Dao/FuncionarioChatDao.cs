/*
 * Reads and writes employee chat messages in the FUNCIONARIO_CHAT table through a ContextPdvErp
 * instance created with the DAO and kept for its lifetime. The four readers differ only in filter
 * and joined columns. Each builds a SELECT whose aliases name FuncionarioChat properties, passes
 * it to find, and hands the list back as an already completed task. The writers copy
 * FuncionarioChat objects into FUNCIONARIO_CHAT entities, choose update or insert for each row,
 * and then call save on that same context.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.PDVErp.Models;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using ForcaDeVendas.Dominio.Helpers;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class FuncionarioChatDao : IDisposable
    {
        /// <summary>
        /// Held by composition rather than inherited, unlike the other DAOs beside it; every query
        /// and write in this class goes through this one instance.
        /// </summary>
        private readonly ContextPdvErp context;
        public FuncionarioChatDao()
        {
            context = new ContextPdvErp();
        }
        /// <summary>
        /// Returns every message ordered by DATA_CAD, with no join. CODLOJA, ID, ATIVO and the
        /// store token are not selected, so this query leaves those properties unfilled. The query
        /// has already run by the time the method returns, so awaiting the result does no further
        /// work.
        /// </summary>
        public async Task<List<FuncionarioChat>> GetListAll()
        {
            try
            {
                string sqlQuery = $"SELECT CODIGO codigo,CODIGO_FUNCIONARIO_CHAT codigoFuncionarioChat, DEVISE devise,\r\n                                                CODIGO_FUNCIONARIO_DE codigoFuncionarioDe, CODIGO_FUNCIONARIO_PARA codigoFuncionarioPara,\r\n                                                BODY body, DATA_CAD dataCadastro FROM FUNCIONARIO_CHAT ORDER BY DATA_CAD";
                List<FuncionarioChat> listRet = context.find<FuncionarioChat>(sqlQuery);
                return await Task.FromResult(listRet);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<List<FuncionarioChat>> GetListAllAsync()
        {
            try
            {
                // The inner join with EMPRESA adds the store's TOKEN_API_MOBILE as tokenLoja, and
                // it drops any message whose CODLOJA has no EMPRESA row. WITH (NOLOCK) lets the
                // read go ahead without waiting on locks, so it can also see rows that are not yet
                // committed.
                string sqlQuery = $@"SELECT F.CODIGO codigo, F.CODLOJA codigoLoja,ID id, F.CODIGO_FUNCIONARIO_CHAT codigoFuncionarioChat, F.
                                                CODIGO_FUNCIONARIO_DE codigoFuncionarioDe, F.CODIGO_FUNCIONARIO_PARA codigoFuncionarioPara,
                                                BODY body, F.DEVISE devise, F.ATIVO ativo, F.DATA_CAD dataCadastro, E.TOKEN_API_MOBILE tokenLoja
                                                FROM FUNCIONARIO_CHAT F WITH (NOLOCK) 
                                                INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = F.CODLOJA 
                                                ORDER BY F.DATA_CAD";
                List<FuncionarioChat> listRet = context.find<FuncionarioChat>(sqlQuery);
                return await Task.FromResult(listRet);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Returns one employee's conversation with another: rows owned by codigoFuncionarioChat in
        /// which codigoFuncionarioConversa is either the sender or the receiver. With 5 and 9, a
        /// row with CHAT 5, DE 9, PARA 5 matches, and so does one with CHAT 5, DE 5, PARA 9. A row
        /// with CHAT 9 does not match.
        /// </summary>
        public async Task<List<FuncionarioChat>> GetListForFuncionarioAsync(int codigoFuncionarioChat, int codigoFuncionarioConversa)
        {
            try
            {
                string sqlQuery = $@"SELECT CODIGO codigo,CODIGO_FUNCIONARIO_CHAT codigoFuncionarioChat, DEVISE devise, 
                                                CODIGO_FUNCIONARIO_DE codigoFuncionarioDe, CODIGO_FUNCIONARIO_PARA codigoFuncionarioPara,
                                                BODY body, DATA_CAD dataCadastro FROM FUNCIONARIO_CHAT 
                                                WHERE CODIGO_FUNCIONARIO_CHAT = {codigoFuncionarioChat} AND (CODIGO_FUNCIONARIO_DE = {codigoFuncionarioConversa} OR CODIGO_FUNCIONARIO_PARA = {codigoFuncionarioConversa}) 
                                                ORDER BY DATA_CAD";
                List<FuncionarioChat> listRet = context.find<FuncionarioChat>(sqlQuery);
                return await Task.FromResult(listRet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns messages whose CODIGO is greater than codigo, so passing the highest code
        /// already held fetches only rows with higher codes. With 120, rows 121 and up come back.
        /// Passing 0 returns every message that has an EMPRESA match. Results are ordered by
        /// DATA_CAD, not by CODIGO.
        /// </summary>
        public async Task<List<FuncionarioChat>> GetListAsync(int codigo)
        {
            try
            {
                string sqlQuery = $@"SELECT F.CODIGO codigo, F.CODLOJA codigoLoja,ID id, F.CODIGO_FUNCIONARIO_CHAT codigoFuncionarioChat, F.
                                                CODIGO_FUNCIONARIO_DE codigoFuncionarioDe, F.CODIGO_FUNCIONARIO_PARA codigoFuncionarioPara,
                                                BODY body, F.DEVISE devise, F.ATIVO ativo, F.DATA_CAD dataCadastro, E.TOKEN_API_MOBILE tokenLoja
                                                FROM FUNCIONARIO_CHAT F WITH (NOLOCK) 
                                                INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = F.CODLOJA  
                                                WHERE F.CODIGO>{codigo} ORDER BY F.DATA_CAD";

                List<FuncionarioChat> listRet = context.find<FuncionarioChat>(sqlQuery);
                return await Task.FromResult(listRet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// This method runs synchronously and cannot be awaited; an exception thrown here reaches
        /// the caller directly. All rows go into a single save,
        /// so one failure stops the whole batch from being written.
        /// </summary>
        public void InsertOrUpdateAsync(List<FuncionarioChat> listDataset)
        {
            try
            {
                // Each FuncionarioChat is copied field by field into a FUNCIONARIO_CHAT entity,
                // CODIGO included, so an update targets the row with that key. A null list fails
                // here with a NullReferenceException, which the catch rethrows.
                listDataset.ForEach(r =>
                {
                    FUNCIONARIO_CHAT objectoSalve = new FUNCIONARIO_CHAT
                    {
                        CODIGO_FUNCIONARIO_DE = r.codigoFuncionarioDe,
                        CODIGO_FUNCIONARIO_PARA = r.codigoFuncionarioPara,
                        CODIGO_FUNCIONARIO_CHAT = r.codigoFuncionarioChat,
                        DEVISE = r.devise,
                        ID = r.id,
                        CODLOJA = r.codigoLoja,
                        BODY = r.body,
                        ATIVO = r.ativo,
                        DATA_CAD = r.dataCadastro,
                        CODIGO = r.codigo
                    };
                    // The choice is made per row, so a single list can mix new and existing
                    // messages. A code of 0 or a negative one sends the row to insert.
                    if (r.codigo > 0)
                    {
                        context.update(objectoSalve);
                    }
                    else
                    {
                        context.insert(objectoSalve);
                    }
                });
                // Called once after the loop, so the inserts and updates queued for every row are
                // written together. An empty list still reaches this call with nothing queued.
                context.save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The single-row form of the method above, with the same behaviour and the same
        /// rule that CODIGO must be positive for an update.
        /// </summary>
        public void InsertOrUpdateAsync(FuncionarioChat dataSet)
        {
            try
            {
                FUNCIONARIO_CHAT objectoSalve = new FUNCIONARIO_CHAT
                {
                    CODIGO_FUNCIONARIO_DE = dataSet.codigoFuncionarioDe,
                    CODIGO_FUNCIONARIO_PARA = dataSet.codigoFuncionarioPara,
                    CODIGO_FUNCIONARIO_CHAT = dataSet.codigoFuncionarioChat,
                    DEVISE = dataSet.devise,
                    ID = dataSet.id,
                    CODLOJA = dataSet.codigoLoja,
                    BODY = dataSet.body,
                    ATIVO = dataSet.ativo,
                    DATA_CAD = dataSet.dataCadastro,
                    CODIGO = dataSet.codigo
                };
                if (dataSet.codigo > 0)
                {
                    context.update(objectoSalve);
                }
                else
                {
                    context.insert(objectoSalve);
                }
                // Unlike the list form, save runs as soon as this one row is queued.
                context.save();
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
