/*
 * Reads product promotions from the PDVMobile or the PDVErp DAO according to the originDb flag set
 * at construction, with true meaning PDVMobile. Each method opens a fresh inner DAO, awaits the
 * query inside its using block and lets the DAO be disposed afterwards, and errors are rethrown.
 * Callers can fetch every promotion, only the promotions of one store, or a store's promotions
 * that match a search value.
 */
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao {

  public class ProdutoPromocaoDao : IDisposable {
    private readonly bool originDb;

    public ProdutoPromocaoDao(bool originDb) {
      this.originDb = originDb;
    }

    #region Metodos Publicos

    /// <summary>
    /// The unfiltered list uses GetListAsync on the mobile side but GetListAllAsync on the ERP
    /// side.
    /// </summary>
    public async Task<List<ProdutoPromocao>> GetListAllAsync() {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutoPromocaoDao dao = new PDVMobile.Dao.ProdutoPromocaoDao()) {
            return await dao.GetListAsync();
          }
        } else {
          using (PDVErp.Dao.ProdutoPromocaoDao dao = new PDVErp.Dao.ProdutoPromocaoDao()) {
            return await dao.GetListAllAsync();
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// This overload limits the list to one store through each side's GetListAllForLojaAsync.
    /// </summary>
    public async Task<List<ProdutoPromocao>> GetListAllAsync(int codigoLoja) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutoPromocaoDao dao = new PDVMobile.Dao.ProdutoPromocaoDao()) {
            return await dao.GetListAllForLojaAsync(codigoLoja);
          }
        } else {
          using (PDVErp.Dao.ProdutoPromocaoDao dao = new PDVErp.Dao.ProdutoPromocaoDao()) {
            return await dao.GetListAllForLojaAsync(codigoLoja);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// The search text valor is passed through untouched, so how it is matched is decided by the
    /// inner DAO.
    /// </summary>
    public async Task<List<ProdutoPromocao>> GetListSearchAsync(int codigoLoja, string valor) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutoPromocaoDao dao = new PDVMobile.Dao.ProdutoPromocaoDao()) {
            return await dao.GetListSearchAsync(codigoLoja, valor);
          }
        } else {
          using (PDVErp.Dao.ProdutoPromocaoDao dao = new PDVErp.Dao.ProdutoPromocaoDao()) {
            return await dao.GetListSearchAsync(codigoLoja, valor);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    #endregion Metodos Publicos

    public void Dispose() {
      GC.SuppressFinalize(this);
    }
  }
}
