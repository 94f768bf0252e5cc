/*
 * Reads the links between clients and external sellers from CLIENTES_VENDEXT, joined to
 * FUNCIONARIO, for one client, one seller, one store or all stores. The three filtered methods add
 * a WHERE and ORDER BY clause to the shared base query and run it through the context's find.
 * GetListAll opens its own SqlConnection from the context's DatabasePath and runs the query
 * through Dapper. Every method runs its query synchronously and then wraps the finished list in a
 * completed task.
 */
using Dapper;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class ClientesVendedorDao : IDisposable
    {
        private readonly ContextPdvErp context;
        /// <summary>
        /// The text ends with a space so that clauses appended directly after it stay separate
        /// words. The inner join keeps only links whose CODVENDEXT matches a FUNCIONARIO code.
        /// </summary>
        private string sql = @"SELECT C.CODLOJA codigoLoja, C.CODIGOCLIENTE codigoCliente, C.CODVENDEXT codigoVendedor
                        FROM CLIENTES_VENDEXT C WITH (NOLOCK)
                        INNER JOIN FUNCIONARIO F WITH (NOLOCK) ON C.CODVENDEXT=F.CODIGO ";

        public ClientesVendedorDao()
        {
            context = new ContextPdvErp();
        }

        public async Task<List<ClientesVendedor>> GetForClienteAsync(int codigoLoja, int codigoCliente)
        {
            try
            {
                List<ClientesVendedor> list = new List<ClientesVendedor>();
                // Ordering by CODVENDEXT returns a client's sellers in ascending seller code.
                list = this.context.find<ClientesVendedor>($"{sql}WHERE C.CODLOJA={codigoLoja} AND C.CODIGOCLIENTE={codigoCliente} ORDER BY C.CODVENDEXT");
                // Task.FromResult only wraps the list, because the query has already run on the
                // calling thread.
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<ClientesVendedor>> GetForVendedorAsync(int codigoLoja, int codigoVendedor)
        {
            try
            {
                List<ClientesVendedor> list = new List<ClientesVendedor>();
                // Here the rows come back ordered by client code.
                list = this.context.find<ClientesVendedor>($"{sql}WHERE C.CODLOJA={codigoLoja} AND C.CODVENDEXT={codigoVendedor} ORDER BY C.CODIGOCLIENTE");
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ClientesVendedor>> GetForLojaAsync(int codigoLoja)
        {
            try
            {
                List<ClientesVendedor> list = new List<ClientesVendedor>();
                list = this.context.find<ClientesVendedor>($"{sql}WHERE C.CODLOJA={codigoLoja} ORDER BY C.CODIGOCLIENTE");
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ClientesVendedor>> GetListAll()
        {
            List<ClientesVendedor> result;
            // This local variable hides the field. No WHERE clause is added, so links from every
            // store are returned. Because of the join, F.CODIGO has the same value as
            // C.CODVENDEXT.
            string sql = this.sql + "ORDER BY F.CODIGO";
            // The using block disposes the connection even when the query throws. Dapper opens a
            // closed connection for the query and closes it again afterwards.
            using (SqlConnection sqlConn = new SqlConnection(this.context.DatabasePath))
            {
                try
                {
                    // The arguments are param, transaction, buffered=true, commandTimeout and
                    // commandType. Buffered means all rows are read into memory before ToList
                    // runs.
                    result = await Task.FromResult(sqlConn.Query<ClientesVendedor>(sql, null, null, true, null, null).ToList<ClientesVendedor>());
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return result;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
