/*
 * Binds a list of Detalhes records to list rows, each showing a name on a coloured background next
 * to a value. GetView reuses a recycled row when its Tag already holds a
 * ProdutoDetalhesAdapterViewHolder. Otherwise it inflates the detail layout and keeps the two
 * looked-up TextViews in a new holder stored as the row's Tag. Callers get a row's model through
 * find, since GetItem returns null and GetItemId is just the position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Java.Lang;
using PDVMobile.Helpers;

namespace PDVMobile.Adapters
{
    internal class DetalhesAdapter : BaseAdapter
    {
        private Context context;
        /// <summary>
        /// Held by reference, so Count and GetView read whatever the caller's list holds at the
        /// time they run.
        /// </summary>
        private readonly List<Detalhes> dataSet;

        public DetalhesAdapter(Context context, List<Detalhes> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public Detalhes find(int position)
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
            var holder = default(ProdutoDetalhesAdapterViewHolder);
            var _detalhe = dataSet[position];

            // The as-cast leaves holder null when the row is new or its Tag is of another type,
            // which routes control into the inflate branch below.
            if (view != null)
            {
                holder = view.Tag as ProdutoDetalhesAdapterViewHolder;
            }

            if (holder == null)
            {
                holder = new ProdutoDetalhesAdapterViewHolder();
                var vi = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = vi.Inflate(Resource.Layout.child_fragmentdetalhes_produtos, parent, false);

                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txt_nome);
                holder.txtValor = view.FindViewById<TextView>(Resource.Id.txt_valor);

                view.Tag = holder;
            }

            // Both branches set a background, so a row without colorHex gets the fixed grey
            // instead of keeping a colour from a recycled row.
            if (!string.IsNullOrEmpty(_detalhe.colorHex))
            {
                holder.txtNome.SetBackgroundColor(ColorConverter.GraphicsColor(_detalhe.colorHex));
            }
            else
            {
                holder.txtNome.SetBackgroundColor(ColorConverter.GraphicsColor("#b0b0b0"));
            }

            //Preenchendo dados
            holder.txtNome.Text = _detalhe.nome;
            holder.txtValor.Text = Convert.ToString(_detalhe.valor);

            if (_detalhe.Right)
                holder.txtValor.Gravity = GravityFlags.Right;

            return view;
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
    }

    internal class ProdutoDetalhesAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtNome { get; set; }
        public TextView txtValor { get; set; }
        public View viewColor { get; set; }
    }
}
