/*
 * Shows chat messages as list rows, one per BaseMessageChat, and reuses recycled row views through
 * the holder kept in each view's Tag. Each row shows the sender name, the message body and a
 * formatted date. The body's bubble background depends on whether the message is addressed to the
 * current user.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using BaseAdapter = Android.Widget.BaseAdapter;

namespace PDVMobile.Adapters
{
    class FuncionariosChatAdapter : BaseAdapter
    {
        private readonly List<BaseMessageChat> dataSet;
        Context context;

        public FuncionariosChatAdapter(Context context, List<BaseMessageChat> dataSet) : base()
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public BaseMessageChat find(int position)
        {
            return dataSet[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available
            FuncionariosChatAdapterViewHolder holder = null;
            var row = dataSet[position];

            // A recycled view gives back its holder from Tag. If there is none, or the Tag holds
            // another type, a new row is inflated below.
            if (view != null)
            {
                holder = view.Tag as FuncionariosChatAdapterViewHolder;
            }

            if (holder == null)
            {
                holder = new FuncionariosChatAdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = inflater.Inflate(Resource.Layout.row_item_chat, parent, false);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txtNome);
                holder.linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearTop);
                holder.message_body = view.FindViewById<TextView>(Resource.Id.message_body);
                holder.txtDataTime = view.FindViewById<TextView>(Resource.Id.txtDataTime);
                view.Tag = holder;
            }

            // Messages with toCurrentUser true get in_message_bg and all others get
            // out_message_bg. Both branches set a background, so a recycled view never keeps the
            // previous row's bubble.
            if (row.toCurrentUser)
                holder.message_body.SetBackgroundResource(Resource.Drawable.in_message_bg);
            else
                holder.message_body.SetBackgroundResource(Resource.Drawable.out_message_bg);


            // Every text is reassigned on each call because a recycled view still shows the
            // previous message.
            holder.message_body.Text = row.body;
            holder.txtNome.Text = row.nome;
            holder.txtDataTime.Text = FormataString.FormataDateTimer(row.dataCadastro, "dd/MM/yyy HH:mm");
            return view;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            throw new NotImplementedException();
        }

        public override int Count
        {
            get { return dataSet.Count(); }
        }
    }
}
