/*
 * Lists the mobile devices in MOBILE_DISPOSITIVOS whose STATUS is 'S', with each column aliased to
 * a MobileDispositivo property. The query runs synchronously, and its list is handed back as a
 * completed task.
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
    public class LiberacaoMobileDao : ContextPdvErp, IDisposable
    {
        public LiberacaoMobileDao()
        {
        }
        public async Task<List<MobileDispositivo>> GetListAsync()
        {
            try
            {
                List<MobileDispositivo> list = new List<MobileDispositivo>();
                // Any status other than 'S', null included, is left out. No store filter is
                // applied, so devices from every CODLOJA come back.
                string sqlQuery = $"SELECT CODIGO codigo, NOME nome, IDDISPOSITIVO idDispositivo, CODLOJA codigoLoja, NOMEDISPOSITIVO nomeDispositivo, STATUS status, SEQUENCIA sequencia  FROM MOBILE_DISPOSITIVOS WHERE STATUS = 'S'";
                list = Query<MobileDispositivo>(sqlQuery).ToList();

                return await Task.FromResult(list);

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
