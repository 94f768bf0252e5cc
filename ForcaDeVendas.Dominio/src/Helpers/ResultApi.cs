/*
 * Response envelopes for JSON results: ResultApi wraps one Data licence record with a status flag
 * and message, ResultController<T> carries any payload type, and ResultCliente is a flat client
 * record whose web code and dates are nullable.
 */
namespace ForcaDeVendas.Dominio.Helpers
{
    public class ResultApi
    {
        public bool status { get; set; }

        public string msg { get; set; }

        public Data data { get; set; }
    }

    /// <summary>
    /// Generic counterpart of ResultApi whose text field is named message rather than msg.
    /// </summary>
    public class ResultController<T>
    {
        public bool status { get; set; }

        public string message { get; set; }

        public T data { get; set; }
    }

    public class ResultCliente
    {
        public int codigo { get; set; }
        public int? codigo_cliente_web { get; set; }
        public bool ativo { get; set; }
        public string bairro { get; set; }
        public string celular { get; set; }
        public string cep { get; set; }
        public string cnpjCpf { get; set; }
        public string contato { get; set; }
        public string email { get; set; }
        public string endereco { get; set; }
        public string fone { get; set; }
        public string infoAdicionais { get; set; }
        public string nome { get; set; }
        public string razao { get; set; }
        public string token { get; set; }
        public System.DateTime? data_atualizacao { get; set; }
        public System.DateTime? data_cad { get; set; }
        public System.DateTime? data_sincronizacao { get; set; }
    }
}
