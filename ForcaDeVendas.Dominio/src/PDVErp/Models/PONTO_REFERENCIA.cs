/*
 * Maps a PONTO_REFERENCIA row to JSON under different names, e.g. PONTOREF as pontoReferencia,
 * with CODIGOVENDA passed through IntergerConverter.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class PONTO_REFERENCIA
    {
		[JsonConverter(typeof(IntergerConverter))] [JsonProperty("codigoVenda")]
		public double CODIGOVENDA { get; set; }
		[JsonProperty("pontoReferencia")]
		public string PONTOREF { get; set; }
		[JsonProperty("obs")]
		public string OBS { get; set; }
	}
}
