/*
 * Reads, saves and deletes SolnonexMedia records through either the PDVMobile or the PDVErp DAO,
 * chosen by the originDb flag passed to the constructor, with true choosing PDVMobile. Each method
 * creates its own inner DAO in a using block, and the instance keeps no state apart from the flag.
 * Records can be fetched by integer code, by GUID string, by idGuidTabela, or by table name plus a
 * code within that table, and they can also be listed in full. Saving returns a SolnonexMedia
 * record rather than a success flag.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao {

  public class SolnonexMediaDao : IDisposable {

    private bool originDb;

    public SolnonexMediaDao(bool originDb) {
      this.originDb = originDb;
    }

    #region Metodos Publicos

    public Task<bool> DeleteAsync(SolnonexMedia r) {
      if (originDb) {
        using (PDVMobile.Dao.SolnonexMediaDao dao = new PDVMobile.Dao.SolnonexMediaDao()) {
          return dao.DeleteAsync(r);
        }
      } else {
        using (PDVErp.Dao.SolnonexMediaDao dao = new PDVErp.Dao.SolnonexMediaDao()) {
          return dao.DeleteAsync(r);
        }
      }
    }

    /// <summary>
    /// Looks a record up by its integer code, while the string overload below looks it up by GUID
    /// text.
    /// </summary>
    public async Task<SolnonexMedia> GetAsync(int codigo) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.SolnonexMediaDao dao = new PDVMobile.Dao.SolnonexMediaDao()) {
            return await dao.GetAsync(codigo);
          }
        } else {
          using (PDVErp.Dao.SolnonexMediaDao dao = new PDVErp.Dao.SolnonexMediaDao()) {
            return await dao.GetAsync(codigo);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    public async Task<SolnonexMedia> GetAsync(String idGuid) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.SolnonexMediaDao dao = new PDVMobile.Dao.SolnonexMediaDao()) {
            return await dao.GetAsync(idGuid);
          }
        } else {
          using (PDVErp.Dao.SolnonexMediaDao dao = new PDVErp.Dao.SolnonexMediaDao()) {
            return await dao.GetAsync(idGuid);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Maps to GetListAsync on the mobile side and to GetListAll on the ERP side, and GetListAll
    /// below uses the same mapping.
    /// </summary>
    public Task<List<SolnonexMedia>> GetListAsync() {
      try {
        if (originDb) {
          using (PDVMobile.Dao.SolnonexMediaDao dao = new PDVMobile.Dao.SolnonexMediaDao()) {
            return dao.GetListAsync();
          }
        } else {
          using (PDVErp.Dao.SolnonexMediaDao dao = new PDVErp.Dao.SolnonexMediaDao()) {
            return dao.GetListAll();
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Lists the media whose idGuidTabela matches, using a method of the same name on whichever
    /// side the flag selects.
    /// </summary>
    public async Task<List<SolnonexMedia>> GetListIdGuidTabela(string idGuidTabela) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.SolnonexMediaDao dao = new PDVMobile.Dao.SolnonexMediaDao()) {
            return await dao.GetListIdGuidTabela(idGuidTabela);
          }
        } else {
          using (PDVErp.Dao.SolnonexMediaDao dao = new PDVErp.Dao.SolnonexMediaDao()) {
            return await dao.GetListIdGuidTabela(idGuidTabela);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Takes a table name and a code within that table, and both values go through unchanged to
    /// GetListTabela on the chosen side.
    /// </summary>
    public async Task<List<SolnonexMedia>> GetListTabela(string tabela, int codigoTabela) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.SolnonexMediaDao dao = new PDVMobile.Dao.SolnonexMediaDao()) {
            return await dao.GetListTabela(tabela, codigoTabela);
          }
        } else {
          using (PDVErp.Dao.SolnonexMediaDao dao = new PDVErp.Dao.SolnonexMediaDao()) {
            return await dao.GetListTabela(tabela, codigoTabela);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Awaiting version of the full-list query, with the same inner mapping as GetListAsync.
    /// </summary>
    public async Task<List<SolnonexMedia>> GetListAll() {
      try {
        if (originDb) {
          using (PDVMobile.Dao.SolnonexMediaDao dao = new PDVMobile.Dao.SolnonexMediaDao()) {
            return await dao.GetListAsync();
          }
        } else {
          using (PDVErp.Dao.SolnonexMediaDao dao = new PDVErp.Dao.SolnonexMediaDao()) {
            return await dao.GetListAll();
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// This method has no try/catch, but the other methods only rethrow, so failures reach the
    /// caller the same way. The awaited result is the SolnonexMedia returned by the inner
    /// InsertOrUpdateAsync.
    /// </summary>
    public async Task<SolnonexMedia> InsertOrUpdateAsync(SolnonexMedia r) {
      if (originDb) {
        using (PDVMobile.Dao.SolnonexMediaDao dao = new PDVMobile.Dao.SolnonexMediaDao()) {
          return await dao.InsertOrUpdateAsync(r);
        }
      } else {
        using (PDVErp.Dao.SolnonexMediaDao dao = new PDVErp.Dao.SolnonexMediaDao()) {
          return await dao.InsertOrUpdateAsync(r);
        }
      }
    }
    #endregion

    public void Dispose() {
      GC.SuppressFinalize(this);
    }
  }
}
