/*
 * Reads the items of product promotions from the PDVMobile DAO when originDb is true, or from the
 * PDVErp DAO when it is false, calling methods with matching names on both sides. Each call
 * creates its inner DAO in a using block and awaits inside it, so the DAO is disposed only after
 * the query completes. The queries narrow step by step: all items of a store, then the items of
 * one promotion in that store, then the items of that promotion that match a search value. Errors
 * are rethrown to the caller.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao {

  public class ProdutoPromocaoItemDao : IDisposable {
    private readonly bool originDb;

    public ProdutoPromocaoItemDao(bool originDb) {
      this.originDb = originDb;
    }

    #region Metodos Publicos

    public async Task<List<ProdutoPromocaoItem>> GetListAllAsync(int codigoLoja) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutoPromocaoItemDao dao = new PDVMobile.Dao.ProdutoPromocaoItemDao()) {
            return await dao.GetListAllForLojaAsync(codigoLoja);
          }
        } else {
          using (PDVErp.Dao.ProdutoPromocaoItemDao dao = new PDVErp.Dao.ProdutoPromocaoItemDao()) {
            return await dao.GetListAllForLojaAsync(codigoLoja);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Adds codigoPromocao to the store filter, and both sides expose this query as an overload of
    /// GetListAllForLojaAsync.
    /// </summary>
    public async Task<List<ProdutoPromocaoItem>> GetListAllAsync(int codigoLoja, int codigoPromocao) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutoPromocaoItemDao dao = new PDVMobile.Dao.ProdutoPromocaoItemDao()) {
            return await dao.GetListAllForLojaAsync(codigoLoja, codigoPromocao);
          }
        } else {
          using (PDVErp.Dao.ProdutoPromocaoItemDao dao = new PDVErp.Dao.ProdutoPromocaoItemDao()) {
            return await dao.GetListAllForLojaAsync(codigoLoja, codigoPromocao);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Passes the store code, the promotion code and the search value valor through unchanged to
    /// the selected inner DAO.
    /// </summary>
    public async Task<List<ProdutoPromocaoItem>> GetListSearchAsync(int codigoLoja, int codigoPromocao, string valor) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutoPromocaoItemDao dao = new PDVMobile.Dao.ProdutoPromocaoItemDao()) {
            return await dao.GetListSearchAsync(codigoLoja, codigoPromocao, valor);
          }
        } else {
          using (PDVErp.Dao.ProdutoPromocaoItemDao dao = new PDVErp.Dao.ProdutoPromocaoItemDao()) {
            return await dao.GetListSearchAsync(codigoLoja, codigoPromocao, valor);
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
