/*
 * Empty base class whose only role is to implement the IEntidade interface.
 */
using ForcaDeVendas.Dominio.Interfaces;
using System.ComponentModel.DataAnnotations;

namespace ForcaDeVendas.Dominio.Entidades
{
    public class EntidadeBase:IEntidade
    {
    }
}
