namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    /// <summary>
    /// Pedido.status: 10 kept on the phone, 11 sent, 12 invoiced (checked) by the ERP.
    /// </summary>
    public static class PedidoSendStatus
    {
        public const int LOCALMENTE = 10;
        public const int ENVIADO = 11;
        public const int FATURADO = 12;
    }

    /// <summary>
    /// Parametro.tipoTabela of the NFC-e settings (PARAMETROS2).
    /// </summary>
    public static class TipoParametro
    {
        public const int NFCE = 2;
    }
}
