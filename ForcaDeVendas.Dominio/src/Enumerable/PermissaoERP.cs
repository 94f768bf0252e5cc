namespace ForcaDeVendas.Dominio.enumerable
{
    /// <summary>
    /// Retorna após o login sRetorno do WS, serão separador por (;) com ID e valar positivo(1)  negativo(0)
    /// </summary>
    public enum PermissaoERP
    {
        /**
         * @const PERMITIR_CADASTRAR Está constante é utilizada para verificar se o usuário
         * tem permissão de cadastrar um cliente
         */
        ClienteCadastar = 61,

        /**
         * @const PERMITIR_ALTERAR Está constante é utilizada para verificar se o usuário
         * tem permissão de Alterar um cliente
         */
        ClienteAlterar = 63,

        /**
         * @const PERMITIR_CONSULTAR Está constante é utilizada para verificar se o usuário
         * tem permissão de consultar um cliente
         */
        ClienteConsultar = 64,

        /**
         * @const PERMITIR_EXCLUIR Está constante é utilizada para verificar se o usuário
         * tem permissão de excluir um cliente
         */
        ClienteExcluir = 62,
        /**
         * @const Permitir alterar a data de emissão do Pedido
         */
        OrcamentoPermitirAlterDataEmissao = 300,

        /**
         * @const Permitir alterar o valor da parcela
         */
        OrcamentoPermitirAlterValorParcela = 301,

        /**
         * @const Permitir alterar a data de vencimento da parcela
         */
        OrcamentoPermitirAlterDataVencimento = 302,
        /**
         * @const Permitir inserir um desconto maior que o permitido na digitação da parcela do pedido
         */
        OrcamentoPermitirDescontoParcelaMaiorQPermitido = 303
    }
}
