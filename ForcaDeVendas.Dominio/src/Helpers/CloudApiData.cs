using Newtonsoft.Json;
using RestSharp;
using System;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.Helpers
{
    /// <summary>
    /// REST client of the cloud API. The two base addresses come from the settings PDV_CLOUD_URL
    /// and PDV_LICENCA_URL; the group token goes in the tokenGrupo header of every call.
    /// </summary>
    public class CloudApiData : IDisposable
    {
        public static readonly string ROTA_FORCA_VENDA =
            Environment.GetEnvironmentVariable("PDV_CLOUD_URL") ?? "http://127.0.0.1:5080/";

        public static readonly string AMBIENTE_SERVICO =
            Environment.GetEnvironmentVariable("PDV_LICENCA_URL") ?? ROTA_FORCA_VENDA;

        public string tokenGrupo { get; set; }

        /// <summary>
        /// Sends body as JSON (POST) to rota + resource and returns the answer read as T. An answer
        /// that is not a success throws with the server's message.
        /// </summary>
        public T RetornaCloudApiFind<T>(object body, string rota, string resource, Method method = Method.GET)
        {
            var client = new RestClient(rota);
            var request = new RestRequest(resource, method);
            request.AddHeader("tokenGrupo", tokenGrupo ?? Configuracoes.grupoEmpresa?.token ?? string.Empty);
            if (body != null && method != Method.GET)
            {
                request.AddParameter("application/json", JsonConvert.SerializeObject(body), ParameterType.RequestBody);
            }
            var response = client.Execute(request);
            if (!response.IsSuccessful)
            {
                throw new Exception(string.IsNullOrEmpty(response.Content)
                    ? response.ErrorMessage ?? response.StatusDescription
                    : response.Content);
            }
            return JsonConvert.DeserializeObject<T>(response.Content);
        }

        public Task<T> RetornaCloudApiFindAsync<T>(object body, string rota, string resource, Method method = Method.GET)
        {
            return Task.Run(() => RetornaCloudApiFind<T>(body, rota, resource, method));
        }

        public void Dispose()
        {
        }
    }
}
