/*
 * Gives access to orders through two backing DAOs, and each call creates a fresh inner DAO that is
 * disposed when the call is done. Routing is fixed per method rather than set by the flag. The
 * lookups by code and by store plus ERP order number, both list queries and both updates go to the
 * PDVMobile DAO, while GetErpAsync(Pedido) and EditarPedidoErp go to the PDVErp DAO. Exceptions
 * from creating, calling or disposing the inner DAO are rethrown to the caller.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao {

  public class PedidoDao : IDisposable {

    private readonly bool originDb;

    public PedidoDao(bool originDb) {
      this.originDb = originDb;
    }

    #region Metodos Publicos

    public async Task<Pedido> GetAsync(int codigo) {
      try {
        using (PDVMobile.Dao.PedidoDao dao = new PDVMobile.Dao.PedidoDao()) {
          return await dao.GetAsync(codigo);
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Looks the order up in the PDVMobile store by store code plus the order's ERP number, unlike
    /// the Pedido overload below, which queries the PDVErp DAO.
    /// </summary>
    public async Task<Pedido> GetErpAsync(int codigoLoja, int codigoPedidoErp) {
      try {
        using (PDVMobile.Dao.PedidoDao dao = new PDVMobile.Dao.PedidoDao()) {
          return await dao.GetAsync(codigoLoja, codigoPedidoErp);
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    public async Task<Pedido> GetErpAsync(Pedido pedido) {
      try {
        using (PDVErp.Dao.PedidoDao dao = new PDVErp.Dao.PedidoDao()) {
          return await dao.GetAsync(pedido);
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Passes the store code, ERP order number and new status to the PDVErp DAO and returns its
    /// success flag.
    /// </summary>
    public async Task<bool> EditarPedidoErp(int codigoLoja, int codigoPedidoErp, int status) {
      try {
        using (PDVErp.Dao.PedidoDao dao = new PDVErp.Dao.PedidoDao()) {
          return await dao.EditarPedidoErp(codigoLoja, codigoPedidoErp, status);
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Filters the PDVMobile orders by company code and cnpjCpf, while the parameterless overload
    /// below returns the unfiltered list.
    /// </summary>
    public async Task<List<Pedido>> GetListAsync(int codigoEmpresa, string cnpjCpf) {
      try {
        using (PDVMobile.Dao.PedidoDao dao = new PDVMobile.Dao.PedidoDao()) {
          return await dao.GetListAsync(codigoEmpresa, cnpjCpf);
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    public async Task<List<Pedido>> GetListAsync() {
      try {
        using (PDVMobile.Dao.PedidoDao dao = new PDVMobile.Dao.PedidoDao()) {
          return await dao.GetListAsync();
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    public async Task<bool> UpdateAsync(Pedido r) {
      try {
        using (PDVMobile.Dao.PedidoDao dao = new PDVMobile.Dao.PedidoDao()) {
          return await dao.UpdateAsync(r);
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    public async Task<bool> UpdateAllPedidoAsync(Pedido dataSet) {
      try {
        using (PDVMobile.Dao.PedidoDao dao = new PDVMobile.Dao.PedidoDao()) {
          return dao.UpdateAllPedidoAsync(dataSet).Result;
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
