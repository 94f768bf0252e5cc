/*
 * Most methods serve payment plans from either the PDVMobile or the PDVErp DAO, picked by the
 * originDb flag fixed at construction, with true selecting PDVMobile. Each call builds its own
 * inner DAO inside a using block and awaits the query there, so the inner DAO is disposed only
 * after the result arrives. The whole-list query maps to differently named inner methods:
 * GetListAsync on the mobile side and GetListAllAsync on the ERP side. Errors are rethrown to the
 * caller.
 */
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao {
  public class PlanoPagamentoDao : IDisposable {
    private readonly bool originDb;

    public PlanoPagamentoDao(bool originDb) {
      this.originDb = originDb;
    }

    #region Metodos Publicos

    public async Task<List<PlanoPagamento>> GetListAllAsync() {
      try {
        if (originDb) {
          using (PDVMobile.Dao.PlanoPagamentoDao dao = new PDVMobile.Dao.PlanoPagamentoDao()) {
            return await dao.GetListAsync();
          }
        } else {
          using (PDVErp.Dao.PlanoPagamentoDao dao = new PDVErp.Dao.PlanoPagamentoDao()) {
            return await dao.GetListAllAsync();
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Forwards the same store and client codes to whichever store the flag selects, and both sides
    /// expose a method named GetForClienteAsync.
    /// </summary>
    public async Task<List<PlanoPagamento>> GetForClienteAsync(int codigoLoja, int codigoCliente) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.PlanoPagamentoDao dao = new PDVMobile.Dao.PlanoPagamentoDao()) {
            return await dao.GetForClienteAsync(codigoLoja, codigoCliente);
          }
        } else {
          using (PDVErp.Dao.PlanoPagamentoDao dao = new PDVErp.Dao.PlanoPagamentoDao()) {
            return await dao.GetForClienteAsync(codigoLoja, codigoCliente);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }

    #endregion Metodos Publicos

    /// <summary>
    /// Only suppresses finalization, since the instance holds nothing but the flag and each inner
    /// DAO is already disposed within its own call.
    /// </summary>
    public void Dispose() {
      GC.SuppressFinalize(this);
    }

    public async Task<List<PlanoPagamento>> GetListAsync(int codigoLoja, bool modoOffLine) {
      try {
        if (originDb) {
          using (PDVMobile.Dao.PlanoPagamentoDao dao = new PDVMobile.Dao.PlanoPagamentoDao()) {
            return await dao.GetListAsync(codigoLoja, modoOffLine);
          }
        } else {
          using (PDVMobile.Dao.PlanoPagamentoDao dao = new PDVMobile.Dao.PlanoPagamentoDao()) {
            return await dao.GetListAsync(codigoLoja, modoOffLine);
          }
        }
      } catch (Exception ex) {
        throw ex;
      }
    }
  }
}
