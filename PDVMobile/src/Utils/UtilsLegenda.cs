/*
 * Builds the color legend for one screen type and binds it to a GridView through LegendaAdapter.
 * The type passed to the constructor picks the list in selectLegenda. Product entries take their
 * colors from the configured parameters, while the order, client and receivable lists use fixed
 * color resources. Each entry is a BtnHome with a label and either a hex color or a color resource
 * id.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using PDVMobile.Adapters;
using PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using ForcaDeVendas.Dominio.Helpers;

namespace PDVMobile.Utils
{
    public class UtilsLegenda : IDisposable
    {
        private readonly Context context;
        private readonly int tipo;

        /// <summary>
        /// These values match the cases in selectLegenda. PROSPECT_LEG (5) has no case, so it falls
        /// to the default branch and gets a null list.
        /// </summary>
        public static int PRODUTO_LEG = 1;
        public static int PEDIDO_LEG = 2;
        public static int CLIENTE_LEG = 3;
        public static int TITULOS_LEG = 4;
        public static int PROSPECT_LEG = 5;

        public UtilsLegenda(Context context, int tipo)
        {
            this.context = context;
            this.tipo = tipo;
        }

        public void Show(GridView gridView)
        {
            // Creates a new adapter on every call, replacing any existing one. For an unknown
            // type, the adapter receives null.
            gridView.Adapter = new LegendaAdapter(context, selectLegenda());
        }

        public void Dispose()
        {
            // The class holds no resources to release, so Dispose only suppresses finalization.
            GC.SuppressFinalize(this);
        }

        private List<BtnHome> selectLegenda()
        {

            switch (this.tipo)
            {
                case 1:
                    return produtoLeg();
                case 2:
                    return pedidoLeg();
                case 3:
                    return clienteLeg();
                case 4:
                    return tituLosLeg();
                default:
                    return null;
            }
        }

        private List<BtnHome> produtoLeg()
        {
            var lista = new List<BtnHome>();
            var map = new Dictionary<string, string>();
            map.Add("CORPRODUTOATACAREJO", "Produto atacarejo");
            map.Add("CORESTMINIMO", "Produto c/ estoque mínimo");
            map.Add("CORESTZERO", "Produto s/ estoque");
            map.Add("CORCONTROLEDIASVENCER", "Produto próximo vencimento");
            map.Add("CORESTPROMOC", "Produto em promoção");

            map.ToList().ForEach(c =>
            {
                // SingleOrDefault throws InvalidOperationException if more than one parameter has
                // the same flag with the product table type. When nothing matches, it gives null
                // and the entry is skipped.
                var flag = Configuracoes.listParametro.SingleOrDefault(r => r.flags == c.Key && r.tipoTabela == (int)Configuracoes.eTipoColor.Produto);

                // Entries with no parameter or no value are left out, so the product legend has
                // from zero to five items, in the dictionary's enumeration order.
                if (flag != null && flag.valor != null) lista.Add(new BtnHome { nome = c.Value, colorHex = flag.valor });
            });

            return lista;
        }

        private List<BtnHome> pedidoLeg()
        {
            var lista = new List<BtnHome>();
            // Unlike the product legend, these entries set color to a resource id instead of
            // colorHex.
            lista.Add(new BtnHome() { nome = "Sincronizado", color = Resource.Color.verdePDVMobile });
            lista.Add(new BtnHome() { nome = "Não sincronizado", color = Resource.Color.redPDVMobile });
            lista.Add(new BtnHome() { nome = "Faturado", color = Resource.Color.amarelo });
            lista.Add(new BtnHome() { nome = "Cancelado", color = Resource.Color.laranja });
            lista.Add(new BtnHome() { nome = "Edição", color = Resource.Color.cyanAzul });

            return lista;
        }

        private List<BtnHome> clienteLeg()
        {
            var lista = new List<BtnHome>();
            lista.Add(new BtnHome() { nome = "Cliente c/ débitos", color = Resource.Color.redPDVMobile });
            lista.Add(new BtnHome() { nome = "Cliente s/ débitos", color = Resource.Color.verdePDVMobile });
            lista.Add(new BtnHome() { nome = "Cliente inativo", color = Resource.Color.cyanAzul });

            return lista;
        }

        private List<BtnHome> tituLosLeg()
        {
            var lista = new List<BtnHome>();
            lista.Add(new BtnHome() { nome = "Vencido", color = Resource.Color.redPDVMobile });
            lista.Add(new BtnHome() { nome = "Pago", color = Resource.Color.verdePDVMobile });
            lista.Add(new BtnHome() { nome = "À vencer", color = Resource.Color.cyanAzul });

            return lista;
        }
    }
}
