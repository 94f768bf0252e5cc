/*
 * Serves a fixed in-memory list of the 27 Brazilian federative units built in the constructor.
 * Nothing is read from or written to a database. Each unit carries a codigo from 0 to 26, a nome,
 * a sigla and a regiao, and the list is kept sorted by nome. Lookups by codigo and by part of the
 * name filter that list and wrap results in completed tasks, matching the asynchronous style of
 * the database DAOs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using ForcaDeVendas.Dominio.PDVMobile.Models;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class UfDao : IDisposable
    {

        /// <summary>
        /// Replaced by the sorted list at the end of the constructor. GetListAsync hands out this
        /// same instance, so a caller that changes the returned list changes what later calls see.
        /// </summary>
        private List<Uf> list = new List<Uf>();

        public UfDao()
        {

            // Codigo follows the order written here, not the sorted order. After sorting, Rio
            // Grande do Norte (codigo 20) comes before Rio Grande do Sul (codigo 19), so codigo
            // must not be used as a list index.
            List<Uf> listuf = new List<Uf>();
            listuf.Add(new Uf() { codigo = 0, nome = "Acre", sigla = "AC", regiao = "Norte" });
            listuf.Add(new Uf() { codigo = 1, nome = "Alagoas", sigla = "AL", regiao = "Nordeste" });
            listuf.Add(new Uf() { codigo = 2, nome = "Amapá", sigla = "AP", regiao = "Norte" });
            listuf.Add(new Uf() { codigo = 3, nome = "Amazonas", sigla = "AM", regiao = "Norte" });
            listuf.Add(new Uf() { codigo = 4, nome = "Bahia", sigla = "BA", regiao = "Nordeste" });
            listuf.Add(new Uf() { codigo = 5, nome = "Ceará", sigla = "CE", regiao = "Nordeste" });
            listuf.Add(new Uf() { codigo = 6, nome = "Distrito Federal", sigla = "DF", regiao = "Centro Oeste" });
            listuf.Add(new Uf() { codigo = 7, nome = "Espírito Santo", sigla = "ES", regiao = "Sudeste" });
            listuf.Add(new Uf() { codigo = 8, nome = "Goiás", sigla = "GO", regiao = "Centro Oeste" });
            listuf.Add(new Uf() { codigo = 9, nome = "Maranhão", sigla = "MA", regiao = "Nordeste" });
            listuf.Add(new Uf() { codigo = 10, nome = "Mato Grosso", sigla = "MT", regiao = "Centro Oeste" });
            listuf.Add(new Uf() { codigo = 11, nome = "Mato Grosso do Sul", sigla = "MS", regiao = "Centro Oeste" });
            listuf.Add(new Uf() { codigo = 12, nome = "Minas Gerais", sigla = "MG", regiao = "Sudeste" });
            listuf.Add(new Uf() { codigo = 13, nome = "Pará", sigla = "PA", regiao = "Norte" });
            listuf.Add(new Uf() { codigo = 14, nome = "Paraíba", sigla = "PB", regiao = "Nordeste" });
            listuf.Add(new Uf() { codigo = 15, nome = "Paraná", sigla = "PR", regiao = "Sul" });
            listuf.Add(new Uf() { codigo = 16, nome = "Pernambuco", sigla = "PE", regiao = "Nordeste" });
            listuf.Add(new Uf() { codigo = 17, nome = "Piauí", sigla = "PI", regiao = "Nordeste" });
            listuf.Add(new Uf() { codigo = 18, nome = "Rio de Janeiro", sigla = "RJ", regiao = "Sudeste" });
            listuf.Add(new Uf() { codigo = 19, nome = "Rio Grande do Sul", sigla = "RS", regiao = "Sul" });
            listuf.Add(new Uf() { codigo = 20, nome = "Rio Grande do Norte", sigla = "RN", regiao = "Nordeste" });
            listuf.Add(new Uf() { codigo = 21, nome = "Rondônia", sigla = "RO", regiao = "Norte" });
            listuf.Add(new Uf() { codigo = 22, nome = "Roraima", sigla = "RR", regiao = "Norte" });
            listuf.Add(new Uf() { codigo = 23, nome = "Santa Catarina", sigla = "SC", regiao = "Sul" });
            listuf.Add(new Uf() { codigo = 24, nome = "São Paulo", sigla = "SP", regiao = "Sudeste" });
            listuf.Add(new Uf() { codigo = 25, nome = "Sergipe", sigla = "SE", regiao = "Nordeste" });
            listuf.Add(new Uf() { codigo = 26, nome = "Tocantins", sigla = "TO", regiao = "Norte" });
            // Sorted by nome so GetListAsync returns units alphabetically.
            listuf = listuf.OrderBy(r => r.nome).ToList();
            list = listuf;
        }




        #region Metodos Assincrono

        public async Task<Uf> GetAsync(int id)
        {
            try
            {
                // A linear search. An unknown codigo such as 27 yields null.
                Uf r = list.FirstOrDefault(u => u.codigo == id);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Uf>> GetListAsync()
        {
            return await Task.FromResult(list);
        }



        public async Task<List<Uf>> GetNomeAsync(string nome)
        {
            // Contains is case- and accent-sensitive. "Rio" returns the three Rio states, while
            // "rio" returns none and "Sao" misses São Paulo. An empty string returns every unit,
            // and a null name throws.
            List<Uf> listRet = list.Where(r => r.nome.Contains(nome)).OrderBy(r => r.nome).ToList();
            return await Task.FromResult(listRet);
        }



        #endregion

        public void Dispose()
        {
            // No connection or other resource is held, so Dispose only suppresses finalization.
            GC.SuppressFinalize(this);
        }

    }
}
