/*
 * Runs product queries against either the PDVMobile or the PDVErp DAO, switching on the originDb
 * flag fixed in the constructor, with true choosing PDVMobile. Every method builds a new inner DAO
 * and awaits its call inside the using block, so disposal waits for the result, and any error is
 * rethrown. The queries cover one product by product and store code, the full list, the products
 * for a list of stores, two kinds of text search scoped by store and codigoRamo, and the best
 * sellers for a client. Only the best-seller query reaches a different mobile class,
 * ProdutosMixDao.
 */
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao {
  public class ProdutosDao : IDisposable {
    private readonly bool originDb;

    public ProdutosDao(bool originDb) {
      this.originDb = originDb;
    }

    #region Metodos Publicos

    /// <summary>
    /// The product code comes first and the store code second, matching the argument order of the
    /// inner GetAsync on both sides.
    /// </summary>
    public async Task<Produto> GetAsync(int codigoProduto, int codigoLoja) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutosDao dao = new PDVMobile.Dao.ProdutosDao()) {
            return await dao.GetAsync(codigoProduto, codigoLoja);
          }
        } else {
          using (PDVErp.Dao.ProdutosDao dao = new PDVErp.Dao.ProdutosDao()) {
            return await dao.GetAsync(codigoProduto, codigoLoja);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    public async Task<List<Produto>> GetListAsync() {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutosDao dao = new PDVMobile.Dao.ProdutosDao()) {
            return await dao.GetListAsync();
          }
        } else {
          using (PDVErp.Dao.ProdutosDao dao = new PDVErp.Dao.ProdutosDao()) {
            return await dao.GetListAsync();
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Takes a list of store codes and forwards it whole to GetListForLojaAllAsync, so any
    /// filtering by those stores happens in the inner DAO.
    /// </summary>
    public async Task<List<Produto>> GetListAllAsync(List<int> codigoLojaList) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutosDao dao = new PDVMobile.Dao.ProdutosDao()) {
            return await dao.GetListForLojaAllAsync(codigoLojaList);
          }
        } else {
          using (PDVErp.Dao.ProdutosDao dao = new PDVErp.Dao.ProdutosDao()) {
            return await dao.GetListForLojaAllAsync(codigoLojaList);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    public async Task<List<Produto>> GetListSearchAsync(string serach, int codigoLoja, int codigoRamo) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutosDao dao = new PDVMobile.Dao.ProdutosDao()) {
            return await dao.GetListSearchAsync(serach, codigoLoja, codigoRamo);
          }
        } else {
          using (PDVErp.Dao.ProdutosDao dao = new PDVErp.Dao.ProdutosDao()) {
            return await dao.GetListSearchAsync(serach, codigoLoja, codigoRamo);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Takes the same arguments as GetListSearchAsync but is routed to the inner
    /// GetListSearchEqualsAsync, so the matching rule can differ from the plain search.
    /// </summary>
    public async Task<List<Produto>> GetListSearchEqualsAsync(string serach, int codigoLoja, int codigoRamo) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutosDao dao = new PDVMobile.Dao.ProdutosDao()) {
            return await dao.GetListSearchEqualsAsync(serach, codigoLoja, codigoRamo);
          }
        } else {
          using (PDVErp.Dao.ProdutosDao dao = new PDVErp.Dao.ProdutosDao()) {
            return await dao.GetListSearchEqualsAsync(serach, codigoLoja, codigoRamo);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Here codigoCliente is a long, while the store code and codigoRamo stay int. On the mobile
    /// side the query is answered by ProdutosMixDao, and on the ERP side by ProdutosDao.
    /// </summary>
    public async Task<List<Produto>> GetListMaisVendidoPorClienteAsync(long codigoCliente, int codigoLoja, int codigoRamo) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.ProdutosMixDao dao = new PDVMobile.Dao.ProdutosMixDao()) {
            return await dao.GetListMaisVendidoPorClienteAsync(codigoCliente, codigoLoja, codigoRamo);
          }
        } else {
          using (PDVErp.Dao.ProdutosDao dao = new PDVErp.Dao.ProdutosDao()) {
            return await dao.GetListMaisVendidoPorClienteAsync(codigoCliente, codigoLoja, codigoRamo);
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
