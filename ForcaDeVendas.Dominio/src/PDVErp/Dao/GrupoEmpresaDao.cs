/*
 * Keeps the company-group record in PDVMOBILERP_GRUPOEMPRESA as a single row. The reader expects
 * at most one row, and the writer updates that row when it exists instead of adding another.
 * deleteAll removes every row with a positive CODIGO and commits it through save. Reads use column
 * aliases that name GrupoEmpresa properties, while writes go through the PDVMOBILERP_GRUPOEMPRESA
 * entity.
 */
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVErp.Models;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class GrupoEmpresaDao : ContextPdvErp, IDisposable
    {
        public GrupoEmpresaDao()
        {

        }
        public async Task<GrupoEmpresa> SingleOrDefault()
        {
            try
            {
                GrupoEmpresa grupoEmpresa = new GrupoEmpresa();
                string sqlQuery = $@"SELECT CODIGO id, CNPJCPF cnpjCpf, TOKEN token, 
                                                DESCRICAO descricao, DATA_CAD dataCadastro FROM PDVMOBILERP_GRUPOEMPRESA";
                // Returns null when the table is empty and throws if the table holds more than one
                // row. The GrupoEmpresa created above is replaced either way.
                grupoEmpresa = Query<GrupoEmpresa>(sqlQuery).SingleOrDefault();
                return await Task.FromResult(grupoEmpresa);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs synchronously, so callers can catch its errors.
        /// </summary>
        public void deleteAll()
        {
            try
            {
                // Only rows with CODIGO above zero are removed.
                executSql("DELETE FROM PDVMOBILERP_GRUPOEMPRESA WHERE CODIGO>0");
                save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void InsertOrUpdateAsync(GrupoEmpresa dataset)
        {
            try
            {
                PDVMOBILERP_GRUPOEMPRESA objectoSalve = new PDVMOBILERP_GRUPOEMPRESA
                {
                    CNPJCPF = dataset.cnpjCpf,
                    TOKEN = dataset.token,
                    DESCRICAO = dataset.descricao,
                    DATA_CAD = dataset.dataCadastro

                };
                // Blocks on the reader. That task has already completed, so nothing waits here,
                // but a failure in the read arrives wrapped in an AggregateException.
                GrupoEmpresa empresa = SingleOrDefault().Result;
                if (empresa != null)
                {
                    // Reusing the stored id makes the update overwrite the existing row, so the
                    // table keeps a single record.
                    objectoSalve.CODIGO = empresa.id;
                    update(objectoSalve);
                }
                else
                {
                    insert(objectoSalve);
                }
                save();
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
