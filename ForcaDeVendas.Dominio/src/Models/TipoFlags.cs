namespace ForcaDeVendas.Dominio.Models
{
    /// <summary>
    /// Parameter flags read through Configuracoes.obterParametroPorFlagTipo; each value is the
    /// settings table (Parametro.tipoTabela) that holds the flag.
    /// </summary>
    public enum TipoFlags
    {
        VALIDA_LIMITE_CREDITO = 2
    }
}
