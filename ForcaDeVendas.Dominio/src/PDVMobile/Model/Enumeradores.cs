namespace ForcaDeVendas.Dominio.PDVMobile.Model
{
    /// <summary>
    /// How a payment plan (PlanoPagamento.tipoOperEntrada) treats the entry and the interest.
    /// </summary>
    public enum eTipoOperacao
    {
        Soma = 0,
        Multiplica = 1,
        Porcentagem = 2,
        Ignorar = 3
    }

    /// <summary>
    /// Quote or sale; the sale's settings are the PARAMETROS2 flags (tipoTabela 2).
    /// </summary>
    public enum EOrcamentoVenda
    {
        Orcamento = 1,
        Venda = 2
    }
}
