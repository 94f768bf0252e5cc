/*
 * Reads and writes employees in FUNCIONARIO by inheriting ContextPdvErp, so Query, find, insert,
 * update and save are called on the DAO itself. The shared sql prefix joins each employee to its
 * store in EMPRESA, and each reader adds its own WHERE and ORDER BY to it. InsertOrUpdateAsync
 * uses the same prefix to look the employee up and pick insert or update. Before an insert it
 * takes new codes from the store's counters.
 */
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVErp.Models;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class FuncionarioDao : ContextPdvErp, IDisposable
    {

        /// <summary>
        /// ativo is computed in SQL: it is 1 while DEMISSAO is null and 0 once a dismissal date
        /// exists. The inner join leaves out employees whose CODLOJA has no EMPRESA row.
        /// </summary>
        private string sql = $@"SELECT F.CODIGO codigo, E.TOKEN_API_MOBILE tokenLoja, F.CODLOJA codigoLoja, F.SEQUENCIA sequencia, F.NOME nome 
                    ,CASE WHEN DEMISSAO  IS NULL THEN 1 ELSE 0 END AS ativo
                    ,APELIDO apelido ,CPF cpf, F.RG rg , F.ENDERECO endereco, F.BAIRRO bairro 
                    ,F.CIDADE cidade, F.ESTADO estado,TELEFONE telefone, F.ADMISSAO admissao,DEMISSAO demissao
                    ,CARGO cargo,COMISSAO comissao, F.SALARIO salario,FOTO foto, F.NASCIMENTO nascimento 
                    ,INFOADICIONAIS inforAdicionais, F.PROMOCOES promossoes ,ALT_SALARIO altSalarial
                    ,MOTIVO_DEMIS motivoAdmissao ,ULTIMO_CARGO ultimoCargo, F.ULTIMO_SALAR ultimoSalario
                    ,HIST_FINAL historicoFinal, F.VEND_EXT vend_externo
                    ,PARTICIPA_METAS_VENDAS participaMetasVenda 
                    FROM FUNCIONARIO F WITH (NOLOCK)
                    INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = F.CODLOJA ";
        public FuncionarioDao()
        {
        }
        public async Task<List<Funcionario>> GetListAll()
        {
            try
            {
                // Only employees with no dismissal date are listed, sorted by name.
                string sqlQuery = $"{sql} WHERE F.DEMISSAO IS NULL  Order by F.NOME";
                var listRet = Query<Funcionario>(sqlQuery);
                return await Task.FromResult(listRet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<Funcionario>> GetListSearchAsync(string search)
        {

            try
            {
                // Single quotes are doubled so the term stays inside its SQL literal: O'Neil
                // becomes O''Neil. A null search interpolates as empty text, which gives the
                // patterns '%%' and '%' and so returns every active employee.
                string termo = search?.Replace("'", "''");
                // NOME matches the term anywhere in the name, while APELIDO and CODIGO match only
                // when they start with it.
                string sqlQuery = $"{sql} WHERE F.DEMISSAO IS NULL AND (F.NOME like '%{termo}%' OR F.APELIDO like '{termo}%' OR F.CODIGO like '{termo}%')  Order by F.NOME";

                var listRet = Query<Funcionario>(sqlQuery);

                return await Task.FromResult(listRet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<Funcionario> InsertOrUpdateAsync(Funcionario r)
        {
            try
            {
                // The lookup matches on both code and store, so the same code in another store
                // counts as a new employee. SingleOrDefault throws if more than one row matches.
                Funcionario exit = find<Funcionario>($"{sql} WHERE F.CODIGO={r.codigo} AND F.CODLOJA={r.codigoloja}").SingleOrDefault();
                if (exit == null)
                {
                    GerarSequenciaErp geraSequencia = new GerarSequenciaErp();
                    // A new employee gets a CODIGO and then a SEQUENCIA from the store's ERP
                    // counters, and these replace any code the caller sent.
                    r.codigo = (int)geraSequencia.IncrementaSequenciaErp("FUNCIONARIO", "CODIGO", r.codigoloja);
                    r.sequencia = geraSequencia.IncrementaSequenciaErp("FUNCIONARIO", "SEQUENCIA", r.codigoloja);
                    insert(r);
                }
                else
                {
                    r.codigo = exit.codigo;
                    // The stored code is kept, and dataAlteracao is stamped with local time before
                    // the update.
                    r.dataAlteracao = DateTime.Now;
                    update(r);
                }
                save();
                // Returns the caller's object, now carrying the code used for the save.
                return await Task.FromResult(r);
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
