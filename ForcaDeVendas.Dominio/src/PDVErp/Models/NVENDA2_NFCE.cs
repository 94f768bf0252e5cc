namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    /// <summary>
    /// Has no members, so it serialises to an empty JSON object.
    /// </summary>
    public class NVENDA2_NFCE
    {
    }
}
