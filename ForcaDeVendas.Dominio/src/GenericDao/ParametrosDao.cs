/*
 * Fetches the full parameter list from one of two stores chosen once at construction. When
 * originDb is true, the call goes to GetListAsync on the PDVMobile DAO; when false, it goes to
 * GetLisParametrosAllAsyn on the PDVErp DAO. Both return PDVMobile Parametro models.
 */
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao {
  public class ParametrosDao : IDisposable {
    private readonly bool originDb;

    public ParametrosDao(bool originDb) {
      this.originDb = originDb;
    }

    #region Metodos Publicos

    public async Task<List<Parametro>> GetLisParametrosAllAsyn() {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ParametrosDao dao = new PDVMobile.Dao.ParametrosDao()) {
            // The await sits inside the using block, so the inner DAO is disposed only after the
            // query finishes.
            return await dao.GetListAsync();
          }
        } else {
          using (PDVErp.Dao.ParametrosDao dao = new PDVErp.Dao.ParametrosDao()) {
            return await dao.GetLisParametrosAllAsyn();
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    #endregion

    public void Dispose() {
      GC.SuppressFinalize(this);
    }
  }
}
