/*
 * Reads NFC-e records for sales from NVENDA2_NFCE and maps each row onto Nfce. Each row is joined
 * to its store (EMPRESA), to its sale header (NVENDA2) and, where one exists, to the customer
 * (CLIENTES). Every lookup appends a WHERE and/or ORDER BY clause to the shared sqlTable select
 * and runs it through the inherited Query. The list is built synchronously, and the result is
 * returned as an already completed task. Dispose calls the base save before suppressing
 * finalization.
 */
using System;
using Dapper;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.Helpers;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class NfceDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// The column aliases are what Dapper matches to Nfce property names, so renaming an alias
        /// breaks the mapping for that field. The inner joins drop any NFC-e row whose store or
        /// sale is missing, or whose sale belongs to another store. The left join keeps sales
        /// without a registered customer, leaving the C.* fields null. NOLOCK lets these reads see
        /// uncommitted rows.
        /// </summary>
        string sqlTable = @"SELECT NFCE.CHAVE ChaveNfce, NFCE.QRCODE_NFCE_TO QrCodeNfceTo, NFCE.QRCODE_NFCE QrCodeNfce,NFCE.MOTIVO_CANCELAMENTO MotivoCancelamentoNfce
                            ,NFCE.RETORNO_CANCELAMENTO RetornoCancelamentoNfce, NFCE.PROTOCOLO_AUTORIZACAO ProtocoloAutorizacaoNfce, NFCE.CODLOJA codigoLoja,
                            CONTIGENCIA ContigenciaNfce,TIPO_AMBIENTE TipoAmbienteNfce, NFCE.DATA_AUTORIZACAO DataAutorizacaoNfce,
                            E.NOME NomeEmpresa, E.RAZAO RazaoEmpresa, E.ENDERECO EnderecoEmpresa, E.BAIRRO BairroEmpresa, E.TOKEN_API_MOBILE tokenLoja,
                            E.CIDADE CidadeEmpresa, E.ESTADO UfEmpresa, E.NUMERO_END NumeroEnderecoEmpresa, E.INSC IncricaoEstadualEmpresa, E.CGC CnpjEmpresa, E.FONE FoneEmpresa,
                            C.NOME NomeCliente, C.ENDERECO EnderecoCliente, C.NUMERO_END NumemeroCliente,
                            C.BAIRRO BairroCliente, C.CIDADE CidadeCliente, C.ESTADO UfCliente,
                            N.CODCLIENTE CodigoCliente, N.NOMECLI NomeClienteVenda, N.CGCCPF CnpjCpfCliente,
                            NFCE.CODIGOVENDA CodigoPedidoErp, NFCE.NUMERO_NFCE numeroNfce , NFCE.SERIE_NFCE serieNfce, NFCE.STATUS statusNfce,
                            NFCE.RETORNO_AUTORIZACAO retornoAutorizacaoNfce, NFCE.DATA_AUTORIZACAO dataAutorizacaoNfce
                            FROM NVENDA2_NFCE NFCE WITH(NOLOCK) INNER JOIN
                            EMPRESA E WITH(NOLOCK) ON (NFCE.CODLOJA=E.CODIGO)
                            INNER JOIN NVENDA2 N WITH(NOLOCK) ON (NFCE.CODIGOVENDA=N.CODIGOVENDA)
                            AND (N.CODLOJA=E.CODIGO)
                            LEFT JOIN CLIENTES C WITH(NOLOCK) ON (N.CODCLIENTE=C.CODIGO) ";

        public NfceDao()
        {
        }

        public async Task<Nfce> GetAsync(int CodigoVenda)
        {
            try
            {
                // sqlTable already ends with a space, so the appended WHERE starts cleanly after
                // the join text.
                string sql = string.Format(@"{0} WHERE NFCE.CODIGOVENDA = {1}", sqlTable, CodigoVenda);
                var troca = Query<Nfce>(sql).ToList();
                // Returns null when the sale has no NFC-e row. If a sale has several rows, the one
                // returned is whichever comes first, since no ORDER BY is given.
                return await Task.FromResult(troca.FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<Nfce> FirstAsync(int CodigoLoja, int CodigoVenda, int NumeroNfce, int SerieNfce)
        {
            try
            {
                // Narrows the match to one store, NFC-e number and series, in addition to the sale
                // code.
                string sql = $"{sqlTable} WHERE NFCE.CODIGOVENDA = {CodigoVenda} AND NFCE.CODLOJA={CodigoLoja} AND NFCE.NUMERO_NFCE = {NumeroNfce} AND NFCE.SERIE_NFCE = {SerieNfce}";
                var entity = Query<Nfce>(sql).ToList();
                return await Task.FromResult(entity.FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Nfce>> GetListAsync()
        {
            try
            {
                // Lists every NFC-e of every store, sorted by sale code.
                var troca = Query<Nfce>($"{sqlTable} ORDER BY NFCE.CODIGOVENDA").ToList();
                return await Task.FromResult(troca);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Nfce>> GetListAsync(int codigoLoja)
        {
            try
            {
                // Same as the parameterless overload but limited to one store.
                var troca = Query<Nfce>($"{sqlTable} WHERE NFCE.CODLOJA ={codigoLoja} ORDER BY NFCE.CODIGOVENDA").ToList();
                return await Task.FromResult(troca);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            save();
            GC.SuppressFinalize(this);

        }

    }
}
