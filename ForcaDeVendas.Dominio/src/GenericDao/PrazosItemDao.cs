/*
 * Returns the full list of PrazosItem rows from the PDVMobile DAO when originDb is true, or from
 * the PDVErp DAO when it is false. A new inner DAO is created and disposed for each call, and any
 * error is rethrown.
 */
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao {

  public class PrazosItemDao : IDisposable {
    private readonly bool originDb;

    public PrazosItemDao(bool originDb) {
      this.originDb = originDb;
    }

    #region Metodos Publicos

    public async Task<List<PrazosItem>> GetListAsync() {
      try {
        if (originDb) {
          using (PDVMobile.Dao.PrazosItemDao dao = new PDVMobile.Dao.PrazosItemDao()) {
            return await dao.GetListAsync();
          }
        } else {
          using (PDVErp.Dao.PrazosItemDao dao = new PDVErp.Dao.PrazosItemDao()) {
            return await dao.GetListAsync();
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    #endregion Metodos Publicos

    /// <summary>
    /// There is nothing to release beyond suppressing finalization, because the inner DAOs are
    /// disposed per call.
    /// </summary>
    public void Dispose() {
      GC.SuppressFinalize(this);
    }
  }
}
