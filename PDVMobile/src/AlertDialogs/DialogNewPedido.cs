/*
 * Asks whether to start a new order. Sim fills the given Pedido with the current user, company and
 * time from Configuracoes, inserts it, makes the inserted order the global current one and
 * broadcasts the action with PEDIDO_NOVO set to true. Cancelar broadcasts the same action without
 * that extra, so the receiver tells the two outcomes apart by the extra.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.Content;
using Android.Views;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Utils;
using System;

namespace PDVMobile.AlertDialogs
{
    public class DialogNewPedido
    {
        private readonly string aciton;

        private readonly Activity context;

        /// <summary>
        /// Replaced by the object InsertAsync returns, and that object becomes
        /// Configuracoes.pedido.
        /// </summary>
        private Pedido pedido;

        public DialogNewPedido(string aciton, Activity context, Pedido pedido)
        {
            this.aciton = aciton;
            this.context = context;
            this.pedido = pedido;
        }

        public void Show()
        {
            LayoutInflater factory = context.LayoutInflater;
            AlertDialog.Builder alert = new AlertDialog.Builder(context);

            alert.SetTitle("Iniciar um novo pedido?");

            alert.SetNegativeButton("Cancelar", delegate (object senderAlert, DialogClickEventArgs args)
            {
                Intent TabIntent = new Intent(aciton);
                LocalBroadcastManager.GetInstance(context).SendBroadcast(TabIntent);
            });

            alert.SetPositiveButton("Sim", delegate (object c, DialogClickEventArgs e)
            {
                try
                {
                    pedido.OrcamentoVenda = "1";
                    pedido.emissao = DateTime.Now.Date;
                    pedido.codigoVendedor = Configuracoes.usuario.codigoFuncionario;
                    pedido.nomeUsuario = Configuracoes.usuario.nome;
                    // emissao is today's date at midnight and hora is 24-hour text, for example
                    // 14:05:09.
                    pedido.hora = DateTime.Now.ToString("HH:mm:ss");
                    // Convert.ToInt32 throws FormatException for a non-numeric company code; the
                    // catch turns that into a toast.
                    pedido.codigoLoja = Convert.ToInt32(Configuracoes.empresa.codigo);
                    pedido.varejoAtacado = Configuracoes.lojaVarejo();
                    pedido.cnpjEstabelecimento = Configuracoes.empresa.cnpjCpf;
                    pedido.pedidoFechado = false;
                    pedido.caixa = 1;

                    using (ForcaDeVendas.Dominio.PDVMobile.Dao.PedidoDao dao = new ForcaDeVendas.Dominio.PDVMobile.Dao.PedidoDao())
                    {
                        // Blocks on Result, so failures arrive wrapped in an AggregateException.
                        pedido = dao.InsertAsync(pedido).Result;
                        Configuracoes.pedido = pedido;

                        ToastAlert.success(context, "Pedido iniciado com sucesso.");
                        Intent TabIntent = new Intent(aciton);
                        TabIntent.PutExtra("PEDIDO_NOVO", true);
                        LocalBroadcastManager.GetInstance(context).SendBroadcast(TabIntent);
                    }
                }
                catch (Exception err)
                {
                    // On any failure only the error toast is shown and nothing is broadcast, so
                    // listeners for the action are not told.
                    ToastAlert.error(context, "Error: " + err.Message);
                }
            });

            Dialog dialog = alert.Show();
        }
    }
}
