using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;

namespace ForcaDeVendas.Dominio.Helpers
{
    /// <summary>
    /// Nesta classe funcionalidades ao validar a rotação do usuario
    /// </summary>
    public class SolnonexValidadores
    {
        /// <summary>
        /// Process-wide cache. Once it is set, later calls return it without contacting the API or
        /// the database.
        /// </summary>
        static SolnonexValidador solnonexValidador;

        /// <summary>
        /// Responsalve por varificar e obter as informações contidas em SolnonexValidador
        /// </summary>
        /// <returns>O SolnonexValidador obtido da API ou do banco local; caso nenhum seja encontrado, um SolnonexValidador vazio</returns>
        public static SolnonexValidador SolnonexValidador() {
            try {
                try //primeira opção, verifica se existe dados na APIWEB, caso contrario pega do BD local
                {
                    if (solnonexValidador != null) {
                        return solnonexValidador;
                    }

                    var cloudApi = new CloudApiData();

                    // The API result goes to UpdateAsync before its senha is checked.
                    solnonexValidador = cloudApi.RetornaCloudApiFind<SolnonexValidador>(null, CloudApiData.ROTA_FORCA_VENDA, "api/solnonexValidador");

                    using (var validador = new SolnonexValidadorDao()) {
                        var retorno = validador.UpdateAsync(solnonexValidador).Result;
                    }

                    // The API result is accepted only when senha is non-null. Otherwise the local
                    // record with code 1 is tried.
                    if (solnonexValidador != null && solnonexValidador.senha != null)
                        return solnonexValidador;
                }
                catch (System.Exception e) {
                    // Each source logs its failure to the console and lets the next step run.
                    System.Console.WriteLine(e.Message);
                }

                try //segunda opção
                {
                    using (var validador = new SolnonexValidadorDao()) {
                        // This fallback result is also stored in the static cache.
                        solnonexValidador = validador.GetAsync(1).Result;

                        if (solnonexValidador != null)
                            return solnonexValidador;
                    }
                }
                catch (System.Exception e) {
                    System.Console.WriteLine(e.Message);
                }


            }
            catch (System.Exception e) {
                throw e;
            }

            // This result is not cached, so the next call tries the API again.
            return new SolnonexValidador();
        }
    }
}
