/*
 * Reads and writes rows of the CIDADEIBGE table, selected under aliases such as NomeUf,
 * NomeMunicipio and NomeDistrito. It follows the same pattern as CidadeDao: a shared SELECT prefix
 * with clauses appended, synchronous Query calls wrapped in completed Tasks, and Escape on quoted
 * text. Unlike CidadeDao, names are not passed through RemoveAccents or uppercased before
 * comparing, no EMPRESA join adds a store token, and Dispose does not call save.
 */
using System;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class CidadeIbgeDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// Aliases give each column its CidadeIbge member name, e.g. MUNIC as Municipio; the
        /// trailing space lets callers append WHERE or ORDER BY directly.
        /// </summary>
        private string sqlTable = "SELECT C.CODIGO codigo, C.UF Uf, C.NOMEUF NomeUf, C.MESO Meso, C.NOMEMESO NomeMeso,\r                            C.MICRO Micro, C.MUNIC Municipio, C.NOMEMUNIC NomeMunicipio, C.DISTR Distrito,\r                            C.NOMEDISTR NomeDistrito, C.SDISTR Sdistr, C.NOMESDISTR NomeSdistr \r                            FROM CIDADEIBGE C WITH (NOLOCK) ";

        /// <summary>
        /// Same quote doubling as CidadeDao.Escape: O'X becomes O''X, and null stays null.
        /// </summary>
        private static string Escape(string valor)
        {
            return valor?.Replace("'", "''");
        }

        public async Task<CidadeIbge> InsertAsync(CidadeIbge cidade)
        {
            try
            {
                int sequencia = (int)new GerarSequenciaErp().IncrementaSequenciaErp("CIDADEIBGE", "SEQUENCIA", cidade.codigo);
                // The object is inserted exactly as received; no fields are filled or normalized
                // here.
                insert(cidade);
                return await Task.FromResult(cidade);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<CidadeIbge> GetAsync(int id)
        {
            try
            {
                // Returns null when no row has that CODIGO.
                List<CidadeIbge> list = Query<CidadeIbge>($"{sqlTable} WHERE C.CODIGO = {id}").ToList();
                return await Task.FromResult(list.FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Lista a partir do código informado
        public async Task<List<CidadeIbge>> GetListMaiorQueAsync(int codigo)
        {
            try
            {
                List<CidadeIbge> list = new List<CidadeIbge>();
                // The lower bound is inclusive, and results run in ascending CODIGO order.
                list = Query<CidadeIbge>($"{sqlTable} WHERE C.CODIGO >= {codigo} ORDER BY C.CODIGO ASC").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Lista de cidades/estado a semelhança do nome
        public async Task<CidadeIbge> GetNomeAsync(string cidadeNome, string estado)
        {
            try
            {
                List<CidadeIbge> list = new List<CidadeIbge>();
                // NOMEMUNIC must equal cidadeNome as given, while UF matches any value containing
                // estado; the first row or null is returned.
                list = Query<CidadeIbge>($"{sqlTable} WHERE C.NOMEMUNIC = '{Escape(cidadeNome)}' AND C.UF LIKE '%{Escape(estado)}%' ORDER BY C.NOMEMUNIC").ToList();
                return await Task.FromResult(list.FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Lista de cidades/estado a semelhança do nome
        public async Task<List<CidadeIbge>> GetNomeAsync(string NomeMunicipio)
        {
            try
            {
                List<CidadeIbge> list = new List<CidadeIbge>();
                // Substring search on NOMEMUNIC with the name as given, sorted by name.
                list = Query<CidadeIbge>($"{sqlTable} WHERE C.NOMEMUNIC LIKE '%{Escape(NomeMunicipio)}%' ORDER BY C.NOMEMUNIC").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<CidadeIbge> GetCodigoMunicipioAsync(string Municipio)
        {
            try
            {
                // Looks up by the MUNIC column using the uppercased argument and returns the first
                // row or null; a null argument throws before querying.
                List<CidadeIbge> list = Query<CidadeIbge>($"{sqlTable} WHERE C.MUNIC = '{Escape(Municipio.ToUpper())}' ORDER BY C.MUNIC").ToList();
                return await Task.FromResult(list.FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Lista de todas as cidades/estado
        public async Task<List<CidadeIbge>> GetListAsync()
        {
            try
            {
                List<CidadeIbge> list = new List<CidadeIbge>();
                // Sorted by code, whereas CidadeDao.GetListAsync sorts by name.
                list = Query<CidadeIbge>($"{sqlTable} ORDER BY C.CODIGO").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            // Only suppresses finalization; nothing is saved here.
            GC.SuppressFinalize(this);
        }
    }
}
