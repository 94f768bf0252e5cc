/*
 * Reads and writes rows of the CIDADE table, each joined to its EMPRESA row so results carry that
 * store's TOKEN_API_MOBILE as tokenLoja. Every read reuses the sqlTable prefix with a WHERE or
 * ORDER BY clause appended, runs it synchronously through the inherited Query, and wraps the
 * result in an already completed Task. Text arguments pass through Escape before being placed
 * inside quoted SQL literals. InsertAsync fills generated codes and fixed defaults before calling
 * insert, and Dispose is the only place in this class that calls the inherited save.
 */
using System;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class CidadeDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// Column aliases match the Cidade member names written in InsertAsync, such as codigoLoja
        /// and cod_cidade_ibge_fk; the trailing space lets callers append a clause directly.
        /// </summary>
        private string sqlTable = @"SELECT C.CODIGO codigo, C.NOME nome, C.ESTADO estado, C.CODROTA codrota,
                            CODLOJA codigoLoja, C.SEQUENCIA sequencia,
                            COD_CIDADE_IBGE_FK cod_cidade_ibge_fk, E.TOKEN_API_MOBILE tokenLoja,
                            CODIGO_PAIS codigo_pais, C.NOME_PAIS nome_pais 
                            FROM CIDADE C WITH (NOLOCK)
                            INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = C.CODLOJA ";

        /// <summary>
        /// Doubles each single quote so the value stays inside one SQL string literal, e.g. D'OESTE
        /// becomes D''OESTE; null stays null and interpolates as empty text.
        /// </summary>
        private static string Escape(string valor)
        {
            return valor?.Replace("'", "''");
        }

        public async Task<Cidade> InsertAsync(Cidade cidade)
        {
            try
            {
                // Both numbers come from the CIDADE sequences for this store and are assigned
                // before insert so the new row carries them; each result is cast to int.
                cidade.sequencia = (int)new GerarSequenciaErp().IncrementaSequenciaErp("CIDADE", "SEQUENCIA", cidade.codigoLoja);
                cidade.codigo = (int)new GerarSequenciaErp().IncrementaSequenciaErp("CIDADE", "CODIGO", cidade.codigoLoja);
                // Normalized the same way GetNomeAsync normalizes its input, so the exact NOME
                // comparison there can find names stored here.
                string nomeCidade = FormataString.RemoveAccents(cidade.nome).ToUpper();
                cidade.nome = nomeCidade;
                cidade.codigo_pais = 1058; // Brasil
                cidade.nome_pais = "BRASIL"; // Brasil
                // A zero IBGE link is stored as -1; any other value, e.g. 42, is kept unchanged.
                cidade.cod_cidade_ibge_fk = cidade.cod_cidade_ibge_fk == 0 ? -1 : cidade.cod_cidade_ibge_fk;
                cidade.codrota = 1;
                insert(cidade);
                return await Task.FromResult(cidade);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<Cidade> GetAsync(int id)
        {
            try
            {
                List<Cidade> list = new List<Cidade>();
                list = Query<Cidade>($"{sqlTable} WHERE C.CODIGO = {id}").ToList();
                // FirstOrDefault yields null when no CIDADE row has that code.
                return await Task.FromResult(list.FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Lista a partir do código informado
        public async Task<List<Cidade>> GetListMaiorQueAsync(int codigo)
        {
            try
            {
                List<Cidade> list = new List<Cidade>();
                // The bound is inclusive: codigo 10 returns rows 10, 11 and up, in ascending code
                // order.
                list = Query<Cidade>($"{sqlTable} WHERE C.CODIGO >= {codigo} ORDER BY C.CODIGO ASC").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Lista de cidades/estado a semelhança do nome
        public async Task<Cidade> GetNomeAsync(string cidadeNome, string estado)
        {
            try
            {
                cidadeNome = FormataString.RemoveAccents(cidadeNome).ToUpper();
                estado = FormataString.RemoveAccents(estado).ToUpper();
                List<Cidade> list = new List<Cidade>();
                // The name must match exactly, while estado is wrapped in % so any ESTADO
                // containing it matches; only the first row by name is returned, or null.
                list = Query<Cidade>($"{sqlTable} WHERE C.NOME = '{Escape(cidadeNome)}' AND C.ESTADO LIKE '%{Escape(estado)}%' ORDER BY C.NOME").ToList();
                return await Task.FromResult(list.FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cidade>> GetSingaUfAsync(string estado)
        {
            try
            {
                // Unlike the name searches, the state is only uppercased, not passed through
                // RemoveAccents; a null estado throws before the query runs.
                List<Cidade> list = Query<Cidade>($"{sqlTable} WHERE C.ESTADO = '{Escape(estado.ToUpper())}' ORDER BY C.NOME").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Lista de cidades/estado a semelhança do nome
        public async Task<List<Cidade>> GetNomeAsync(string nome)
        {
            try
            {
                nome = FormataString.RemoveAccents(nome).ToUpper();
                List<Cidade> list = new List<Cidade>();
                // Substring match: every NOME containing the normalized text, sorted
                // alphabetically.
                list = Query<Cidade>($"{sqlTable} WHERE C.NOME LIKE '%{Escape(nome)}%' ORDER BY C.NOME").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Lista de todas as cidades/estado
        public async Task<List<Cidade>> GetListAsync()
        {
            try
            {
                List<Cidade> list = new List<Cidade>();
                list = Query<Cidade>($"{sqlTable} ORDER BY C.NOME").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            // No other method in this class calls save, so an insert made by InsertAsync is
            // followed by save only when the DAO is disposed.
            save();
            GC.SuppressFinalize(this);
        }
    }
}
