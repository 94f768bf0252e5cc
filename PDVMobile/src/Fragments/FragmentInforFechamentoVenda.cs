/*
 * Shows an order's gross, net and discount-or-surcharge totals and builds its installment schedule
 * from a chosen payment plan. OnCreateView caches the views, takes the order from
 * PedidoInformacoes._dataSet and calls atualizaView, which loads term items, payment forms and
 * payment plans and fills the plan spinner. OnStart and RefreshDados then reload stored
 * installments with AtualizaPopulaDados and refresh the totals with atualizaValores. Choosing a
 * plan for an order whose codigoCliente is 0 calls parcelamento, which rebuilds
 * pedido.parcelamentoPedidoList and the list view's adapter. The views and the order sit in static
 * fields that other code can reach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Utils;
using Configuracoes = ForcaDeVendas.Dominio.Helpers.Configuracoes;
using Fragment = Android.Support.V4.App.Fragment;

namespace PDVMobile.Fragments
{
    public class FragmentInforFechamentoVenda : FragmentBase
    {
        /// <summary>
        /// These static view fields are reassigned on every OnCreateView, so they point at the most
        /// recently created view.
        /// </summary>
        public static ListView listView;
        private static PDVMobile.Adapters.ParcelamentoPedidoAdapter adapter;
        private EditText txtParcelas;
        private EditText txtEntrada;
        private static Context _context;

        public static TextView txtRValorBruto;
        public static TextView txtRValorLiquido;
        public static TextView txtRValorlDescontoAcrescimo;
        public static TextView txtDescontoAcrescimo;
        public static TextView txtIntervaloDias;
        public static TextView txtDocumentoSemValor;

        /// <summary>
        /// Loaded by atualizaView; positions in listPlanoPagamento match spinner positions, which
        /// the item-selected handler relies on.
        /// </summary>
        List<FormaPagamento> listFormaPagamento = new List<FormaPagamento>();
        List<PlanoPagamento> listPlanoPagamento = new List<PlanoPagamento>();
        /// <summary>
        /// Holds every term item; parcelamento filters them per plan.
        /// </summary>
        List<PrazosItem> listPrazosItens = new List<PrazosItem>();

        /// <summary>
        /// The order on screen; parcelamento and AtualizaPopulaDados replace its installment list
        /// in place.
        /// </summary>
        private static Pedido _pedido;
        private PlanoPagamento planoPagamento;
        private FormaPagamento formaPagamento;
        private Spinner spinnerListPlanoPagamento;

        public static LinearLayout linearLayout;

        public static View view;

        private bool editarOrcamento;

        public  static FragmentInforFechamentoVenda NewInstance()
        {
            FragmentInforFechamentoVenda fragmentFechamentoVenda = new FragmentInforFechamentoVenda();
            return fragmentFechamentoVenda;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            _context = Context;
            this.HasOptionsMenu = true;
            view = inflater.Inflate(Resource.Layout.modal_infor_venda, null);
          
            linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout);
            spinnerListPlanoPagamento = view.FindViewById<Spinner>(Resource.Id.spinner_ListPlanoPagamento);
            
            listView  = view.FindViewById<ListView>(Resource.Id.listViewParcelamento);
            txtParcelas = view.FindViewById<EditText>(Resource.Id.et_txtParcelas);
            txtEntrada = view.FindViewById<EditText>(Resource.Id.et_txtEntrada);
            txtEntrada.AddTextChangedListener(new Utils.MoneyMask(txtEntrada, 2));
            txtIntervaloDias = view.FindViewById<EditText>(Resource.Id.et_txtIntervaloDias);
            //TextViewResult
            txtRValorlDescontoAcrescimo = view.FindViewById<TextView>(Resource.Id.valorDescontoAcrescimo);
            //TextViewBruto
            txtRValorBruto = view.FindViewById<TextView>(Resource.Id.txt_ValorBruto);
            //TextViewliquido
            txtRValorLiquido = view.FindViewById<TextView>(Resource.Id.txt_ValorLiquido);
            //TextViewdesconto
            txtDescontoAcrescimo =  view.FindViewById<TextView>(Resource.Id.txt_et_Desconto);
            txtDocumentoSemValor = view.FindViewById<TextView>(Resource.Id.textViewDocumenoSemValor);

            // Down payment, installment count and plan choice start disabled; their values are set
            // in code, from the chosen plan or from stored installments.
            txtEntrada.Enabled = false;
            txtParcelas.Enabled = false;
            spinnerListPlanoPagamento.Enabled = false;


            // PedidoInformacoes must have set _dataSet before this view is created; atualizaView
            // and the later refreshes all work on this order.
            _pedido = Activitys.PedidoInformacoes._dataSet;

            // Fills the spinner before OnStart runs AtualizaPopulaDados, which looks up the stored
            // plan's position in listPlanoPagamento.
            atualizaView();

            return view;
        }

      
        
        /// <summary>
        /// Shows either the surcharge or the discount: a positive acrescimo wins, otherwise
        /// desconto is shown even when it is zero. It does nothing when no order is set, and any
        /// exception is only logged.
        /// </summary>
        public void atualizaValores()
        {
            try
            {


                if (_pedido != null)
                {
                    
                    if (_pedido.acrescimo > 0)
                    {
                        //Id do Desconto do Acrescimo
                        txtDescontoAcrescimo.Text = "Acrésc. R$";
                        txtRValorlDescontoAcrescimo.Text = ForcaDeVendas.Dominio.Helpers.FormataString.CasasDecimais(_pedido.acrescimo.ToString());
                    }
                    else
                    {
                        //Id do Desconto do Acrescimo
                        txtDescontoAcrescimo.Text = "Desc. R$";
                        txtRValorlDescontoAcrescimo.Text = ForcaDeVendas.Dominio.Helpers.FormataString.CasasDecimais(_pedido.desconto.ToString());
                    }
                    //TextViewBruto
                    txtRValorBruto.Text = ForcaDeVendas.Dominio.Helpers.FormataString.CasasDecimais(_pedido.valorTotalProduto.ToString());
                    //TextViewliquido
                    txtRValorLiquido.Text = ForcaDeVendas.Dominio.Helpers.FormataString.CasasDecimais(_pedido.valorTotalVenda.ToString());
                    double total = Math.Round(_pedido.parcelamentoPedidoList.Sum(p => p.valorTotal), 2);
                    double totalOrcamento = Math.Round(Convert.ToDouble(_pedido.valorTotalVenda), 2);
                }
            }
            catch (Exception e)
            {
                Log.Error("AtualizaPopulaDados", e.Message);
            }
        }

        /// <summary>
        /// Reloads the stored installments before the total labels are refreshed.
        /// </summary>
        public override void RefreshDados()
        {
            base.RefreshDados();

            AtualizaPopulaDados();
            atualizaValores();
        }
        /// <summary>
        /// Runs the same reload as RefreshDados each time the fragment starts, after OnCreateView
        /// has filled the spinner.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            AtualizaPopulaDados();
            atualizaValores();
        }

        /// <summary>
        /// Replaces the order's installment list with the rows stored for its codigo, blocking on
        /// the DAO task through Result. When rows exist, the spinner, entry, count and list show
        /// them; when none exist and plans are loaded, the first plan is selected. Errors are only
        /// logged.
        /// </summary>
        private void AtualizaPopulaDados()
        {
            // Spinner - Plano Pamamento
            try
            {
               
                using (ParcelamentoPedidoDao dao = new ParcelamentoPedidoDao())
                {
                    _pedido.parcelamentoPedidoList = dao.GetListAsync(_pedido.codigo).Result;

                    if (_pedido.parcelamentoPedidoList.Count > 0)
                    {
                        // The item-selected handler is removed while the stored plan's position is
                        // restored and added back once the stored installments are bound.
                        spinnerListPlanoPagamento.ItemSelected -= spinnerPlanoPagamentoItemSelecteEvent;
                        editarOrcamento = true;

                        // Finds the spinner position of the order's stored plan by codigoPrazo;
                        // FindIndex returns -1 when no loaded plan matches.
                        int spinner_position = listPlanoPagamento.FindIndex(r => r.codigoPrazo == _pedido.codigoPlano);

                        spinnerListPlanoPagamento.SetSelection(spinner_position);

                        // The down payment is read from installment 1; First throws when no row
                        // has parcela 1, and the catch logs it.
                        double entrada = _pedido.parcelamentoPedidoList.First(r => r.parcela == 1).entrada;
                        txtEntrada.Text = ForcaDeVendas.Dominio.Helpers.FormataString.CasasDecimais(entrada.ToString());
                        // The installment count is the number of stored rows, e.g. 3 rows shows 3.
                        txtParcelas.Text = _pedido.parcelamentoPedidoList.Count.ToString();
                       
                        adapter = new Adapters.ParcelamentoPedidoAdapter(Activity, _pedido.parcelamentoPedidoList);
                        listView.Adapter = adapter;

                        adapter.NotifyDataSetChanged();
                        spinnerListPlanoPagamento.ItemSelected += spinnerPlanoPagamentoItemSelecteEvent;
                    }
                    else
                    {
                        if (listPlanoPagamento.Count > 0)
                        {
                            spinnerListPlanoPagamento.SetSelection(0);
                        }
                       
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("AtualizaPopulaDados", e.Message);
            }
           }

        /// <summary>
        /// Loads all term items, then the payment forms and payment plans for the company in
        /// Configuracoes.empresa, each through a DAO that is disposed after its blocking Result
        /// call. The spinner lists plan names in the order of listPlanoPagamento, so a spinner
        /// position indexes that list directly. Any failure shows an error dialog.
        /// </summary>
        private void atualizaView()
        {
            try
            {
                using (PrazosItemDao dao = new PrazosItemDao())
                {
                    listPrazosItens = dao.GetListAsync().Result;

                }
                using (FormaPagamentoDao formaPagamentoDao = new FormaPagamentoDao())
                {
                    listFormaPagamento = formaPagamentoDao.GetListAsync(Convert.ToInt32(Configuracoes.empresa.codigo)).Result;
                }

                using (PlanoPagamentoDao planoPagamentoDao = new PlanoPagamentoDao())
                {
                    listPlanoPagamento = planoPagamentoDao.GetListAsync(Convert.ToInt32(Configuracoes.empresa.codigo), false).Result; ;
                }

                // When there are neither forms nor plans, an information alert is shown and the
                // spinner gets an empty adapter.
                if (listFormaPagamento.Count == 0 && listPlanoPagamento.Count == 0)
                {
                    AlertDialogUtil.Infor(Activity, "Não há planos de parcelamento liberada para o Balcão PDV Mobile, por favor libere no ERP descktop.");
                    listPlanoPagamento.Clear();
                    listFormaPagamento.Clear();
                }

                List<string> listPagamento = new List<string>();
                listPlanoPagamento.ForEach(r =>
                {
                    listPagamento.Add(r.nome);
                });

                ArrayAdapter<string> arrayAdapterPlanoPagamento = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, listPagamento);
                spinnerListPlanoPagamento.Adapter = arrayAdapterPlanoPagamento;


                // Subscribed once here; AtualizaPopulaDados removes it and adds it back while
                // restoring a stored plan.
                spinnerListPlanoPagamento.ItemSelected += spinnerPlanoPagamentoItemSelecteEvent;
            }
            catch (Exception erro)
            {
                AlertDialogUtil.error(Activity, "Error: " + erro.Message);
            }
        }

        /// <summary>
        /// Maps the spinner position to its plan and takes the payment form whose codigo equals the
        /// plan's codigo, or null when none matches. Only for an order with codigoCliente 0 does it
        /// reset the entry to zero, set the count from the plan's quantidadeParcela and rebuild the
        /// schedule; other orders keep their installments.
        /// </summary>
        private void spinnerPlanoPagamentoItemSelecteEvent(object o, AdapterView.ItemSelectedEventArgs e)
        {
            planoPagamento = listPlanoPagamento[e.Position];
            formaPagamento = listFormaPagamento.FirstOrDefault(r => r.codigo == planoPagamento.codigo);

            if (_pedido != null && _pedido.codigoCliente == 0)
            {
                txtParcelas.Text = planoPagamento.quantidadeParcela.ToString();
                txtEntrada.Text = "0,00";
                // Passes the parsed field values, so the call sees an entry of 0 and the plan's
                // installment count.
                parcelamento(_pedido, Converters.ToDouble(txtEntrada.Text), Convert.ToInt32(txtParcelas.Text));
            }
        }

        /// <summary>
        /// Builds the installment schedule for pedido from the selected plan, the entry value and
        /// the installment count, replaces pedido.parcelamentoPedidoList and rebinds the list view.
        /// It returns with no change when the order or plan is null, loads missing order items
        /// through ItensPedidoDao, and shows any exception in an error dialog. Because it is async
        /// void, callers do not wait for it.
        /// </summary>
        private async void parcelamento(Pedido pedido, Double valorEntrada, int parcela)
        {
            try
            {
                if (pedido == null || planoPagamento == null)
                {
                    return;
                }
                // The plan is written to the order before the term filter below, so the filter
                // uses the newly chosen plan.
                pedido.codigoPlano = planoPagamento.codigoPrazo;
                
                if (pedido.itensPedido == null)
                {
                    using (ItensPedidoDao dao = new ItensPedidoDao())
                    {
                        pedido.itensPedido = await dao.GetIdPedidoAsync(pedido.codigo);
                    }
                }

                // Term items for the plan, sorted by installment number; later code treats index 0
                // as installment 1.
                List<PrazosItem> listItensParcelas = listPrazosItens
                    .Where(r => r.codigPrazoItem == Convert.ToInt32(pedido.codigoPlano))
                    .OrderBy(r => r.parcela)
                    .ToList();

                var totalParcela = 1;
                // A count of 0 keeps the plan's own term items and uses their highest parcela as
                // the count; e.g. items 1 to 4 give 4.
                if (parcela == 0)
                {
                    totalParcela = Convert.ToInt32(listItensParcelas.Max(r => r.parcela));
                }
                else
                {
                    // Any other count replaces the plan's items with that many generated ones, 30
                    // days apart, copying the payment form and codes from the first item; e.g. a
                    // count of 3 gives days 30, 60 and 90.
                    totalParcela = parcela;

                    PrazosItem prazosItem = listItensParcelas[0];
                    listItensParcelas.Clear();

                    for (int i = 0; i < totalParcela; i++)
                    {
                        PrazosItem prazosItemBase = new PrazosItem();
                        prazosItemBase.dias = 30 * (i + 1);
                        prazosItemBase.codigoFormaPagamento = prazosItem.codigoFormaPagamento;
                        prazosItemBase.codigoPedido = prazosItem.codigoPedido;
                        prazosItemBase.codigPrazoItem = prazosItem.codigPrazoItem;
                        prazosItemBase.parcela = i + 1;
                        prazosItemBase.formaPagamentoNome = prazosItem.formaPagamentoNome;
                        listItensParcelas.Add(prazosItemBase);
                    }
                }

                var dataCompra = DateTime.Now;
                double totalVenda = Math.Round(Convert.ToDouble(pedido.valorTotalVenda), 2);
                double valorParcela1 = Double.Parse("0");
                double valorParcela2 = Double.Parse("0");
                double valorParcela3 = Double.Parse("0");

                // With a non-zero entry and more than one installment, the entry becomes
                // installment 1 and the rest of the total is split over the others; e.g. a total
                // of 100, an entry of 40 and a count of 3 split 60 over 2 installments through
                // CalcHelper.
                if (!valorEntrada.Equals(Double.Parse("0")) && totalParcela != 1)
                {
                    valorParcela1 = valorEntrada;
                    double valorTotalSemEntrada = totalVenda - valorEntrada;
                    valorParcela2 = CalcHelper.ValorParcela(valorTotalSemEntrada, totalParcela - 1);
                    valorParcela3 = CalcHelper.ValorUltimaParcela(valorTotalSemEntrada, totalParcela - 1);

                    // With an entry, installment 1 falls due today and each later one 30 days per
                    // step after it; e.g. parcela 3 gets 60 days.
                    listItensParcelas.ForEach(r =>
                    {
                        var itemParcela = r.parcela;

                        if (itemParcela == 1)
                        {
                            r.dias = 0;
                        }
                        else
                        {
                            r.dias = 30 * (r.parcela - 1);
                        }
                    });
                }
                else
                {
                    // Otherwise the whole total is split over all installments, and the last value
                    // comes from ValorUltimaParcela.
                    valorParcela1 = CalcHelper.ValorParcela(totalVenda, totalParcela);
                    valorParcela2 = CalcHelper.ValorParcela(totalVenda, totalParcela);
                    valorParcela3 = CalcHelper.ValorUltimaParcela(totalVenda, totalParcela);
                }
                
                if (pedido.parcelamentoPedidoList == null)
                {
                    pedido.parcelamentoPedidoList = new List<ParcelamentoPedido>();
                }

                // The list is cleared and bound to a new adapter before it is refilled, and the
                // adapter is notified again at the end.
                pedido.parcelamentoPedidoList.Clear();
                
                adapter = new PDVMobile.Adapters.ParcelamentoPedidoAdapter(Activity, pedido.parcelamentoPedidoList);
                listView.Adapter = adapter;
                adapter.NotifyDataSetChanged();

                for (int i = 0; i < listItensParcelas.Count(); i++)
                {
                    PrazosItem prazosItem = listItensParcelas[i];

                    ParcelamentoPedido parcelamentoPedido = new ParcelamentoPedido();
                    parcelamentoPedido.pedidoCodigo = pedido.codigo;
                    parcelamentoPedido.formaPagamentoNome = prazosItem.formaPagamentoNome;
                    parcelamentoPedido.emissao = dataCompra;
                    parcelamentoPedido.parcela = prazosItem.parcela;
                    // Every row carries the same entry value, which AtualizaPopulaDados later
                    // reads back from installment 1.
                    parcelamentoPedido.entrada = valorEntrada;
                    // The due date is the creation time plus the item's days.
                    parcelamentoPedido.vencimento = dataCompra.AddDays(Convert.ToDouble(prazosItem.dias));
                    parcelamentoPedido.codigoFormaPagamento = prazosItem.codigoFormaPagamento;

                    // Index 0 gets the first value, the last index gets the final-installment
                    // value and every index between gets the regular value; a single installment
                    // gets valorParcela1.
                    if (i.Equals(0))
                    {
                        parcelamentoPedido.valorTotal = valorParcela1;
                    }
                    else if (i < listItensParcelas.Count() - 1)
                    {
                        parcelamentoPedido.valorTotal = valorParcela2;
                    }
                    else
                    {
                        parcelamentoPedido.valorTotal = valorParcela3;
                    }

                    parcelamentoPedido.valorBruto = parcelamentoPedido.valorTotal;

                    pedido.parcelamentoPedidoList.Add(parcelamentoPedido);
                }

                // The order keeps the installment count and the day interval typed in
                // txtIntervaloDias, converted through Converters.ToInt32.
                pedido.parcela = totalParcela;
                pedido.dias = Convert.ToDouble(ForcaDeVendas.Dominio.Helpers.Converters.ToInt32(txtIntervaloDias.Text));

                adapter.NotifyDataSetChanged();
            }
            catch (Exception e)
            {
                AlertDialogUtil.error(Activity, "Error: " + e.Message);
            }
        }
    }
}
