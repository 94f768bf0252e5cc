/*
 * Shows a read-only legend dialog that explains the icons used in one of three lists. The type
 * number given at construction picks a two-row set of label and icon pairs, which is bound to the
 * list in a shared detail-list layout. Show builds a new dialog on each call, and its OK button
 * only closes it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using PDVMobile.Adapters;
using PDVMobile.Models;

namespace PDVMobile.AlertDialogs
{
    public class DialogLegenda : IDisposable
    {
        private readonly Context context;
        /// <summary>
        /// Legend kind set at construction. selectLegenda compares it against the literals 1, 2 and
        /// 3, which currently match the three public constants below.
        /// </summary>
        private readonly int tipo;

        /// <summary>
        /// Values callers pass as tipo: 1 is product stock, 2 is order sync status and 3 is client
        /// debts.
        /// </summary>
        public static int PRODUTO_LEG = 1;
        public static int PEDIDO_LEG = 2;
        public static int CLIENTE_LEG = 3;

        public DialogLegenda(Context context, int tipo)
        {
            this.context = context;
            this.tipo = tipo;
        }

        /// <summary>
        /// Builds and shows a fresh dialog on every call, with titulo as its title. For example,
        /// new DialogLegenda(ctx, PEDIDO_LEG).Show(t) lists the two sync-status rows.
        /// </summary>
        public void Show(string titulo)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetTitle(titulo);
            var view = inflater.Inflate(Resource.Layout.dialog_list_detalhes_view, null);

            ListView listView = view.FindViewById<ListView>(Resource.Id.lv_clientes);
            // For a tipo outside 1 to 3, selectLegenda returns null, so the list shows no rows.
            listView.Adapter = selectLegenda(tipo); ;

            builder.SetView(view);

            // The handler adds nothing, because an AlertDialog button already dismisses the dialog
            // when tapped.
            builder.SetPositiveButton("OK", (senderAlert, args) =>
            {
                return;
            });

            builder.Show();
        }

        /// <summary>
        /// No resources are released here. The method only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Maps tipo to its legend builder. Each builder creates a new list and adapter on every
        /// call.
        /// </summary>
        private LegendaAdapter selectLegenda(int tipo)
        {
            switch (tipo)
            {
                case 1:
                    return produtoLeg();
                case 2:
                    return pedidoLeg();
                case 3:
                    return cliebteLeg();
                default:
                    return null;
            }

        }
        private LegendaAdapter produtoLeg()
        {
            List<BtnHome> dataset = new List<BtnHome>();

            // The color property receives a drawable resource id, not a color value.
            dataset.Add(new BtnHome { nome = "Produto sem estoque", color = Resource.Drawable.ic_close_blue });
            dataset.Add(new BtnHome { nome = "Produto com estoque", color = Resource.Drawable.ic_check_black });

            LegendaAdapter adapter = new LegendaAdapter(context, dataset);

            return adapter;
        }

        private LegendaAdapter pedidoLeg()
        {
            List<BtnHome> dataset = new List<BtnHome>();
            dataset.Add(new BtnHome { nome = "Sincronizado", color = Resource.Drawable.ic_check_blue });
            dataset.Add(new BtnHome { nome = "Não sincronizado", color = Resource.Drawable.ic_block_blue });

            LegendaAdapter adapter = new LegendaAdapter(context, dataset);

            return adapter;
        }

        private LegendaAdapter cliebteLeg()
        {
            List<BtnHome> dataset = new List<BtnHome>();
            dataset.Add(new BtnHome { nome = "Cliente com débitos", color = Resource.Drawable.ic_check_blue });
            dataset.Add(new BtnHome { nome = "Cliente sem débitos", color = Resource.Drawable.ic_block_blue });

            LegendaAdapter adapter = new LegendaAdapter(context, dataset);

            return adapter;
        }

    }
}
