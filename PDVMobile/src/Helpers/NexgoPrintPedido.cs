/*
 * Declares a class built from an Android context and a Pedido, with a public async Imprimir method
 * and two private methods, modelo0 and modelo1.
 */
using Android.Content;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.PDVMobile.Models;

namespace PDVMobile.Helpers
{
    public class NexgoPrintPedido
    {
        public NexgoPrintPedido(Context activity, Pedido pedido)
        {
        }

        public async void Imprimir()
        {
        }

        private void modelo0()
        {
        }

        private void modelo1()
        {
        }
    }
}
