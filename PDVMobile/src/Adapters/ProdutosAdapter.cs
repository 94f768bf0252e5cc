/*
 * Shows the product list. Each row takes its price and stock from the entry for the current
 * company's store, colours its background by stock, atacarejo and promotion status, and has a
 * popup menu that opens a details dialog. The constructor fills the shared promotion cache when it
 * is empty and reads row colours from Configuracoes.listParametro. filterShearc switches the
 * displayed list between search results and the full list. The produto field is shared by row
 * binding and the menu: the click handler resets it to the clicked row before the popup shows, so
 * OnMenuItemClick acts on that product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.AlertDialogs;
using PDVMobile.Helpers;

namespace PDVMobile.Adapters
{
    internal class ProdutosAdapter : BaseAdapter, PopupMenu.IOnMenuItemClickListener
    {
        private Context context;
        private Produto produto;
        /// <summary>
        /// dataSet is the list being displayed and dataSetTemp is the full list. The constructor
        /// points both at the caller's list, and filtering only reassigns dataSet, without changing
        /// either list.
        /// </summary>
        private List<Produto> dataSet = new List<Produto>();
        private List<Produto> dataSetTemp = new List<Produto>();
        private readonly ValidacaoTabelaPrecoProduto validacaoTabelaPreco;

        private Color colorAtacarejo;
        private Color colorProdutoPromocao;
        private Color colorEstoqueZero;
        private Color colorEstoqueMinimo;
        private Color colorProdutoAvencer;
        private Color colorTextDefault;

        public ProdutosAdapter(Context context, List<Produto> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
            this.dataSetTemp = dataSet;
            this.validacaoTabelaPreco = new ValidacaoTabelaPrecoProduto(context, null, null);
            // Must run before any GetView, because row colouring reads the colour fields and
            // Configuracoes.promocaoItems that it fills.
            IniciarValidacoes();
        }

        /*
         * CORES DE ACORDO COM PARAMETROS DO ERP 
         * 
         */
        private void IniciarValidacoes()
        {
            ///Iniciando validacoes de promocao
            if (Configuracoes.promocaoItems == null || Configuracoes.promocaoItems.Count == 0)
            {
                // The promotion list lives in static Configuracoes and is loaded only when it is
                // null or empty, so later adapters reuse it. .Result blocks the calling thread
                // until the load ends, and a failed load surfaces from the constructor as an
                // AggregateException.
                using (var dao = new ProdutoPromocaoItemDao(Configuracoes.modoOffLine))
                {
                    Configuracoes.promocaoItems = dao.GetListAllAsync(Configuracoes.empresa.codigo).Result;
                }
            }

            ///Cor Atarejo
            var cor = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "CORPRODUTOATACAREJO" && r.tipoTabela == 1);
            // SingleOrDefault throws if two parameters share the flag with tipoTabela 1. When none
            // exists or its valor is null, the colour field keeps its default value, and each
            // lookup below follows the same rule.
            if (cor != null && cor.valor != null)
            {
                colorAtacarejo = ColorConverter.GraphicsColor(cor.valor);
            }
            ///Cor Estoque Zero
            cor = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "CORESTZERO" && r.tipoTabela == 1);
            if (cor != null && cor.valor != null)
            {
                colorEstoqueZero = ColorConverter.GraphicsColor(cor.valor);
            }
            ///Cor Estoque Minimo
            cor = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "CORESTMINIMO" && r.tipoTabela == 1);
            if (cor != null && cor.valor != null)
            {
                colorEstoqueMinimo = ColorConverter.GraphicsColor(cor.valor);
            }
            ///Cor Promocao
            cor = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "CORESTPROMOC" && r.tipoTabela == 1);
            if (cor != null && cor.valor != null)
            {
                colorProdutoPromocao = ColorConverter.GraphicsColor(cor.valor);
            }
            ///Cor DisasVencer
            cor = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "CORCONTROLEDIASVENCER" && r.tipoTabela == 1);
            if (cor != null && cor.valor != null)
            {
                colorProdutoAvencer = ColorConverter.GraphicsColor(cor.valor);
            }
        }

        public Produto find(int position)
        {
            return dataSet[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            var holder = default(ProdutosAdapterViewHolder);
            // Sets the shared produto field, so after the list binds its rows it holds the last
            // row bound, not a clicked one.
            produto = dataSet[position];

            // holder is null here on every call, so each call inflates a new row and builds its
            // own popup menu and click handler instead of reusing convertView.
            if (holder == null)
            {
                holder = new ProdutosAdapterViewHolder();
                var vi = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = vi.Inflate(Resource.Layout.child_fragment_produtos, parent, false);
                holder.linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linear_container_produto);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txt_nome_produto);
                holder.txtCodigo = view.FindViewById<TextView>(Resource.Id.txt_codigo);
                holder.txtUnidade = view.FindViewById<TextView>(Resource.Id.txt_unidade);
                holder.txtPreco = view.FindViewById<TextView>(Resource.Id.txt_valor);
                holder.txtEstoque = view.FindViewById<TextView>(Resource.Id.txt_estoque);
                holder.imageViewMenu = view.FindViewById<ImageView>(Resource.Id.imageView_menu);

                holder.popup = new PopupMenu(context, holder.imageViewMenu);
                var menuInflater = holder.popup.MenuInflater;
                menuInflater.Inflate(Resource.Menu.popupmenu_produtos, holder.popup.Menu);
                // Captures this call's position and reloads produto from it at click time, since
                // by then produto holds whichever row GetView bound last.
                holder.imageViewMenu.Click += (o, e) => { produto = find(position); showMenu(holder.popup); };
                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as ProdutosAdapterViewHolder;
            }

            //Preenchendo dados
            holder.txtCodigo.Text = Convert.ToString(produto.codigo);
            holder.txtNome.Text = produto.nome;
            holder.txtUnidade.Text = produto.unidade;

            ///Recupera a lista de valores de matriz e filial
            var precoProduto = produto.listPrecoLojas.SingleOrDefault(r => r.tokenLoja == Configuracoes.empresa.token);
            // The store entry is the one whose tokenLoja matches the current company's token, and
            // a second match would make SingleOrDefault throw. With no entry the row turns red and
            // shows price 0 to two decimals, while the stock text stays as the layout has it.
            if (precoProduto != null)
            {
                holder.txtEstoque.Text = Convert.ToString(precoProduto.estoque_atual);
                var valor = validacaoTabelaPreco.SelecionaTabelaPreco(precoProduto);
                holder.txtPreco.Text = FormataString.CasasDecimais(valor.ToString(), 2);
                SelectColorBackgroundColor(holder, precoProduto);
            }
            else
            {
                holder.linearLayout.SetBackgroundResource(Resource.Color.holo_red_light);
                holder.txtPreco.Text = FormataString.CasasDecimais("0", 2);
            }
            return view;
        }

        /// <summary>
        /// Applies the first matching rule in this order: zero or negative stock, then atacarejo,
        /// then an active promotion, else the default background. For example, a product with
        /// estoque_atual 0 that is also on promotion is shown red, because the stock check returns
        /// first.
        /// </summary>
        private void SelectColorBackgroundColor(ProdutosAdapterViewHolder holder, PrecoProduto precoProduto)
        {
            if (precoProduto.estoque_atual <= 0)
            {
                //colocar vermelho
                holder.linearLayout.SetBackgroundResource(Resource.Color.holo_red_light);
                // Only the stock rule changes the name's text colour; the other rules change the
                // background alone.
                holder.txtNome.SetTextColor(colorEstoqueZero);
                return;
            }
            if (validacaoTabelaPreco.IsAtacarejo(precoProduto))
            {
                holder.linearLayout.SetBackgroundColor(colorAtacarejo);
                return;
            }
            // Uses the first active promotion item with this product's code.
            var promoProduto = Configuracoes.promocaoItems.FirstOrDefault(r => r.codigoProduto == produto.codigo && r.ativo == "S");
            if (promoProduto != null)
            {
                holder.linearLayout.SetBackgroundColor(colorProdutoPromocao);
                return;
            }
            ///colocar cor padrao
            holder.linearLayout.SetBackgroundResource(Resource.Color.btn_obnebex_branco_normal);
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override int Count
        {
            get
            {
                return dataSet.Count();
            }
        }

        private void showMenu(PopupMenu popup)
        {
            // The listener is set to this adapter each time the menu is shown, so the choice
            // reaches OnMenuItemClick with produto already set by the click handler.
            popup.SetOnMenuItemClickListener(this);
            popup.Show();
        }

        /// <summary>
        /// Always filters from dataSetTemp, the full list, so each search starts over instead of
        /// narrowing the previous result.
        /// </summary>
        public void filterShearc(string filter)
        {
            try
            {
                List<Produto> listFilter = new List<Produto>();

                int codigo = filter.ToInt32();

                // Text that converts to a positive number matches only the exact product code. Any
                // other text is matched, ignoring case, as a substring of the name, the three
                // barcodes, original, alternativo or alternativoAdicional. For example, "12" finds
                // codigo 12 but not a product whose name contains 12.
                if (codigo > 0)
                {
                    listFilter = dataSetTemp.Where(r => r.codigo == codigo).ToList();
                }
                else
                {
                    listFilter = dataSetTemp.Where(r =>
                                                r.nome != null && r.nome.ToUpper().Contains(filter.ToUpper()) ||
                                                r.codigoBarra != null && r.codigoBarra.ToUpper().Contains(filter.ToUpper()) ||
                                                r.codigoBarra2 != null && r.codigoBarra2.ToUpper().Contains(filter.ToUpper()) ||
                                                r.codigoBarra3 != null && r.codigoBarra3.ToUpper().Contains(filter.ToUpper()) ||
                                                r.original != null && r.original.ToUpper().Contains(filter.ToUpper()) ||
                                                r.alternativoAdicional != null && r.alternativoAdicional.ToUpper().Contains(filter.ToUpper()) ||
                                                r.alternativo != null && r.alternativo.ToUpper().Contains(filter.ToUpper())).ToList();
                }

                // A search with no hits restores the full list, so it looks the same as clearing
                // the filter.
                if (listFilter.Count == 0)
                {
                    dataSet = dataSetTemp;
                }
                else
                {
                    dataSet = listFilter;
                }

                NotifyDataSetChanged();
            }
            catch (Exception e)
            {
                // Any exception is only written to the console, and the caller gets no error.
                System.Console.WriteLine(e.Message);
            }
        }

        //Ação implementada pela interface PopupMenu.OnMenuItemClickListener
        public bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // action_details opens the details dialog for produto and returns true to mark the
                // click as handled. Any other item returns false.
                case Resource.Id.action_details:
                    new DialogMasterDetalhes(context).Show(produto);
                    return true;
                default:
                    return false;
            }
        }
    }
}
