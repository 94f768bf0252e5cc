namespace ForcaDeVendas.Dominio.HelpersValidacao.Enum
{
    /// <summary>
    /// Parametro.tipoTabela codes: the ERP's settings table each parameter came from
    /// (see PDVErp.Dao.ParametrosDao).
    /// </summary>
    public static class TipoTabela
    {
        /// <summary>PARAMETROS, the basic settings table.</summary>
        public const int BAS = 1;
    }
}
