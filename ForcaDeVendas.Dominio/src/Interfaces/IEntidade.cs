namespace ForcaDeVendas.Dominio.Interfaces
{
    /// <summary>
    /// Marker for the entity classes.
    /// </summary>
    public interface IEntidade
    {
    }
}
