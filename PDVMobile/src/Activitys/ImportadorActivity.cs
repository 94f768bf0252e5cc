using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Adapters;
using PDVMobile.Utils;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// Makes a new quote from an order: one given as JSON (the list's "new quote", with PEDIDO_ID
    /// and PEDIDO_NOVO_ORCAMENTO), or one read from a workbook (the intent's data, or a file picked
    /// with btnArquivo; CreateDocumentExcel.OpenReader). btnImportar stores the copy and opens it
    /// in the order editor.
    /// </summary>
    [Activity(Label = "Importar pedido", Icon = "@drawable/Icon")]
    public class ImportadorActivity : AppCompatActivity
    {
        const int ARQUIVO = 1;
        Pedido origem;
        TextView txtCliente;
        ListView listView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_importador);
            txtCliente = FindViewById<TextView>(Resource.Id.txtCliente);
            listView = FindViewById<ListView>(Resource.Id.listView);
            FindViewById<Button>(Resource.Id.btnArquivo).Click += (s, e) =>
            {
                var intent = new Intent(Intent.ActionGetContent);
                intent.SetType("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                StartActivityForResult(intent, ARQUIVO);
            };
            FindViewById<Button>(Resource.Id.btnImportar).Click += (s, e) => Importa();

            var json = Intent.GetStringExtra("JSON");
            if (json != null)
            {
                var pedido = JsonConvert.DeserializeObject<Pedido>(json);
                using (var dao = new ItensPedidoDao()) pedido.itensPedido = dao.GetIdPedidoAsync(Intent.GetIntExtra("PEDIDO_ID", pedido.codigo)).Result;
                using (var dao = new PedidoEnderecoDao()) pedido.pedidoEndereco = dao.GetForPedidoAsync(pedido.codigo).Result;
                Mostra(pedido);
            }
            else if (Intent.Data != null) Le(Intent.Data);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == ARQUIVO && resultCode == Result.Ok && data?.Data != null) Le(data.Data);
        }

        void Le(Android.Net.Uri uri)
        {
            try
            {
                // The workbook holds no prices: the store's prices are taken here.
                var pedido = AtualizaPedido.InsetPedidoImportado(Configuracoes.modoOffLine, CreateDocumentExcel.OpenReader(this, uri), Configuracoes.empresa, Configuracoes.usuario);
                // The workbook names the client by code only: the rest comes from the phone's clients.
                using (var dao = new ClientesDao())
                {
                    var cliente = dao.GetListAsync().Result.FirstOrDefault(c => c.codigo == pedido.codigoCliente);
                    pedido.nomeCliente = cliente?.nome;
                    pedido.cnpjCpf = cliente?.cnpjCpf;
                }
                Mostra(pedido);
            }
            catch (Exception ex)
            {
                ToastAlert.error(this, "Planilha inválida: " + ex.Message);
            }
        }

        void Mostra(Pedido pedido)
        {
            origem = pedido;
            txtCliente.Text = $"Cliente: {pedido.codigoCliente} - {pedido.nomeCliente}";
            listView.Adapter = new ItensPedido2Adapter(this, pedido.itensPedido ?? new List<ItensPedido>());
        }

        /// <summary>Stores a new open quote with the client, address and items of the origin, not yet synced.</summary>
        void Importa()
        {
            if (origem == null || origem.itensPedido == null || origem.itensPedido.Count == 0)
            {
                ToastAlert.warning(this, "Nenhum item para importar.");
                return;
            }
            var novo = JsonConvert.DeserializeObject<Pedido>(JsonConvert.SerializeObject(origem));
            using (var dao = new PedidoDao()) novo.codigo = dao.GetListAsync().Result.Select(p => p.codigo).DefaultIfEmpty(0).Max() + 1;
            novo.codigoPedidoApi = 0;
            novo.codigoPedidoErp = 0;
            novo.sincronizadoErp = false;
            novo.pedidoFechado = false;
            novo.pedidoVerificado = false;
            novo.cancelado = "N";
            novo.status = 0;
            novo.dataCadastro = DateTime.Now;
            novo.emissao = DateTime.Now.Date;
            novo.codigoLoja = Configuracoes.empresa.codigo;
            novo.itensPedido.ForEach(i => i.valorTotal = i.quantidade * i.valorUnitario);
            novo.valorTotalProduto = novo.itensPedido.Sum(i => i.valorTotal);
            novo.valorTotalVenda = novo.valorTotalProduto - novo.desconto + novo.acrescimo;
            using (var dao = new PedidoDao()) novo = dao.InsertAsync(novo).Result;
            using (var dao = new ItensPedidoDao())
                foreach (var item in novo.itensPedido)
                {
                    item.codigo = 0;
                    item.pedidoCodigo = novo.codigo;
                    dao.InsertAsync(item).Wait();
                }
            if (novo.pedidoEndereco != null)
                using (var dao = new PedidoEnderecoDao())
                {
                    novo.pedidoEndereco.codigo = 0;
                    novo.pedidoEndereco.pedidoCodigo = novo.codigo;
                    dao.InsertAsync(novo.pedidoEndereco).Wait();
                }
            Configuracoes.pedido = novo;
            ToastAlert.success(this, $"Orçamento {novo.codigo} criado.");
            var intent = new Intent(this, typeof(OrcamentoActivity));
            intent.PutExtra("PEDIDO_ID", novo.codigo);
            intent.PutExtra("PEDIDO_ATUALIZAR", true);
            StartActivity(intent);
            Finish();
        }
    }
}
