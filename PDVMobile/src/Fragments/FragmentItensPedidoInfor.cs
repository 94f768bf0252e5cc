/*
 * Read-only summary of one order: the company data from Configuracoes.empresa, the customer and
 * address from the order, the order number and date, and the order items in a list. OnCreateView
 * inflates the layout, caches the views in static fields, takes the order from
 * PedidoInformacoes._dataSet and binds its itensPedido to an ItensPedido2Adapter before filling
 * the labels. Because the views and the order are static, atualizaValores can be called from
 * elsewhere, but only after OnCreateView has run, since the fields are null until then.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using PDVMobile.Adapters;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Fragment = Android.Support.V4.App.Fragment;

namespace PDVMobile.Fragments
{
    public class FragmentItensPedidoInfor : FragmentBase
    {
        public static ListView listView;
        private static ItensPedido2Adapter adapter;
        private static TextView txtEmpresaEndereco;
        private static TextView txtEmpresaNome;
        private static TextView txtEmpresaTelefone;
        private static TextView txtEmpresaCnpjCpf;
        private static TextView txtOrcamentoNumero;
        private static TextView txtNomeCliente;
        private static TextView txtClienteCnpjCpf;
        private static TextView txtClienteCidadeEstado;
        private static TextView txtClienteEndereco;
        private static Pedido _pedido;
        private static Context context;
        public static LinearLayout linearLayout;

        public static FragmentItensPedidoInfor NewInstance()
        {
            return new FragmentItensPedidoInfor();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            context = Context;
            this.HasOptionsMenu = true;

            View view = inflater.Inflate(Resource.Layout.modal_itens_pedido_infor, null);
            linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout);
            listView = view.FindViewById<ListView>(Resource.Id.listViewItensPedido);

            txtEmpresaTelefone = view.FindViewById<TextView>(Resource.Id.txtEmpresaTelefone);
            txtEmpresaCnpjCpf =  view.FindViewById<TextView>(Resource.Id.txtEmpresaCnpjCpf);
            txtEmpresaEndereco = view.FindViewById<TextView>(Resource.Id.txtEmpresaEndereco);
            txtEmpresaNome = view.FindViewById<TextView>(Resource.Id.txtEmpresaNome);
            txtOrcamentoNumero = view.FindViewById<TextView>(Resource.Id.txtOrcamentoNumero);
            txtNomeCliente = view.FindViewById<TextView>(Resource.Id.textView4);
            txtClienteEndereco = view.FindViewById<TextView>(Resource.Id.ClienteEndereco);
            txtClienteCidadeEstado = view.FindViewById<TextView>(Resource.Id.ClienteCidadeEstado);
            txtClienteCnpjCpf = view.FindViewById<TextView>(Resource.Id.ClienteCnpjCpf);
            txtNomeCliente = view.FindViewById<TextView>(Resource.Id.textView4);
            txtNomeCliente = view.FindViewById<TextView>(Resource.Id.textView4);


            // The order is read from the activity's static field, so PedidoInformacoes must have
            // set it before this view is created.
            _pedido = PDVMobile.Activitys.PedidoInformacoes._dataSet;

            adapter = new Adapters.ItensPedido2Adapter(Context, _pedido.itensPedido); 
            listView.Adapter = adapter;

            atualizaValores();

            return view;
        }

        public static void atualizaValores()
        {
            // Company labels come from the global Configuracoes.empresa, which must be loaded
            // before the screen opens.
            txtEmpresaNome.Text = "Empresa: " + Configuracoes.empresa.nome;
            txtEmpresaTelefone.Text = "Tel.: " + Configuracoes.empresa.fone;
            txtEmpresaCnpjCpf.Text = "Cnpj/Cpf: " + Configuracoes.empresa.cnpjCpf;
            txtEmpresaEndereco.Text = "End.: " + Configuracoes.empresa.endereco;
            txtNomeCliente.Text = "Cliente: " + _pedido.nomeCliente;
            // Requires the order to carry a pedidoEndereco.
            txtClienteEndereco.Text = "End.: " + _pedido.pedidoEndereco.endereco;
            txtClienteCidadeEstado.Text = "Cidade: " + _pedido.pedidoEndereco.cidade + " - " + _pedido.pedidoEndereco.estado;
            txtClienteCnpjCpf.Text = "Cnpj/Cpf: " +_pedido.cnpjCpf;
            // Shows the ERP code when it is positive, otherwise the local code; e.g.
            // codigoPedidoErp 0 and codigo 15 shows 15. The registration date is converted with
            // Convert.ToDateTime and printed as day/month/year with 24-hour time.
            txtOrcamentoNumero.Text = "Orçam.: " + (_pedido.codigoPedidoErp > 0 ? _pedido.codigoPedidoErp : _pedido.codigo) + " - Data: " + Convert.ToDateTime(_pedido.dataCadastro).ToString("dd/MM/yyyy HH:mm:ss");
        }

        
    }

}
