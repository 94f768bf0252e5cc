/*
 * Runs the sale-closing screen for the order held in Configuracoes.pedido: the user picks a
 * payment plan, an entry amount and an installment count, and the fragment builds the order's
 * installment list from the plan's term rows and CalcHelper formulas. OnCreateView loads terms,
 * payment forms and plans and wires the spinner and text handlers. OnStart and RefreshDados then
 * reload any saved installments and recompute when their sum no longer matches the sale total.
 * Every change of plan, count or entry goes through parcelamento, which rewrites
 * pedido.parcelamentoPedidoList and rebinds the list view. Dialogs for editing an installment,
 * discounts, authorization and saving report back through LocalBroadcastManager to
 * FecharVendaReceiver, which reaches the fragment only through static fields.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Model;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Activitys;
using PDVMobile.Adapters;
using PDVMobile.AlertDialogs;
using PDVMobile.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDVMobile.Fragments
{
    /// <summary>
    /// Keeps little order data of its own: the order, its totals and its installments live in
    /// Configuracoes.pedido, and this fragment reads the screen fields and writes the computed
    /// installments back there.
    /// </summary>
    public class FragmentFecharVenda : FragmentBase
    {
        /// <summary>
        /// Static, like the other widgets, the adapter, the receiver and _context, so these are
        /// shared by every instance; the nested FecharVendaReceiver has no fragment reference and
        /// reaches adapter, receiver and _context through these statics.
        /// </summary>
        private static ListView listView;
        /// <summary>
        /// Most recently created receiver. Each dialog opening creates a new one and registers it
        /// for that dialog's action, and it unregisters itself on its first broadcast.
        /// </summary>
        private static FecharVendaReceiver receiver;
        /// <summary>
        /// Recreated on load and on each recalculation over
        /// Configuracoes.pedido.parcelamentoPedidoList; the code calls NotifyDataSetChanged on it
        /// after changing that list.
        /// </summary>
        private static Adapters.ParcelamentoPedidoAdapter adapter;
        private EditText txtParcelas;
        private EditText txtEntrada;
        /// <summary>
        /// Activity captured in OnCreateView; the discount and authorization dialogs and the
        /// receiver use it, since the receiver has no fragment of its own.
        /// </summary>
        private static Activity _context;
        private static TextView txtRValorBruto, txtRValorLiquido, txtRValorlDescontoAcrescimo, txtDescontoAcrescimo, txtIntervaloDias, txtTaxaJuros;
        /// <summary>
        /// Payment forms of the company; here they only decide, together with the plans, whether
        /// any payment setup exists at all.
        /// </summary>
        List<FormaPagamento> listFormaPagamento = new List<FormaPagamento>();
        /// <summary>
        /// Plans for the order's client, or the company's plans when the client has none; spinner
        /// positions index this list directly.
        /// </summary>
        List<PlanoPagamento> listPlanoPagamento = new List<PlanoPagamento>();
        /// <summary>
        /// Every term row of every plan, loaded once in atualizaView; parcelamento filters them by
        /// plan code.
        /// </summary>
        List<PrazosItem> listPrazosItens = new List<PrazosItem>();
        /// <summary>
        /// Plan currently chosen in the spinner; parcelamento does nothing while it is null, and
        /// validaSalvarPedido reads its tipoOperEntrada.
        /// </summary>
        private PlanoPagamento planoPagamento;
        Spinner spinnerListPlanoPagamento;
        /// <summary>
        /// Day of the month chosen for fixed-day plans; 0 means not chosen yet, which makes
        /// parcelamento ask for it.
        /// </summary>
        int diaFixo;
        /// <summary>
        /// True after saved installments are loaded. While set, the spinner handler keeps them
        /// instead of resetting count and entry, and parcelamento skips the entry and fixed-day
        /// prompts.
        /// </summary>
        bool editarOrcamento = false;
        /// <summary>
        /// True while the fixed-day prompt is showing.
        /// </summary>
        bool AlertDiasFixosOpen;

        public static FragmentFecharVenda NewInstance()
        {
            var fragPush = new FragmentFecharVenda();
            return fragPush;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view;
            // Stored statically before anything else so the dialogs and FecharVendaReceiver can
            // use this activity later.
            _context = this.Activity;
            HasOptionsMenu = true;
            view = inflater.Inflate(Resource.Layout.FragmentFecharVenda, null);
            this.spinnerListPlanoPagamento = view.FindViewById<Spinner>(Resource.Id.spPlanoPagamento);
            listView = (ListView)view.FindViewById(Resource.Id.listViewParcelas);
            txtParcelas = (EditText)view.FindViewById(Resource.Id.txtParcelas);
            txtEntrada = (EditText)view.FindViewById(Resource.Id.txtEntrada);
            // Formats the entry field as money with two decimal places while the user types.
            txtEntrada.AddTextChangedListener(new MoneyMask(txtEntrada, 2));
            txtIntervaloDias = (EditText)view.FindViewById(Resource.Id.edtxDias);
            txtTaxaJuros = (EditText)view.FindViewById(Resource.Id.txtTaxaJuros);
            txtRValorlDescontoAcrescimo = (TextView)view.FindViewById(Resource.Id.txtRValorlDescontoAcrescimo);
            txtRValorBruto = (TextView)view.FindViewById(Resource.Id.ltxtRValorBruto);
            txtRValorLiquido = (TextView)view.FindViewById(Resource.Id.txtRValorLiquido);
            txtDescontoAcrescimo = (TextView)view.FindViewById(Resource.Id.txtDescontoAcrescimo);
            // Loads reference data and attaches the handlers before the view is returned; OnStart
            // later runs AtualizaPopulaDados and atualizaValores on top of this.
            atualizaView();
            return view;
        }

        /// <summary>
        /// Shows the order's gross, net and discount-or-surcharge totals, and recalculates
        /// installments when their sum no longer matches the net total. An empty count field makes
        /// Convert.ToInt32 throw, and the catch only logs it.
        /// </summary>
        public void atualizaValores()
        {
            try
            {
                if (Configuracoes.pedido != null)
                {
                    // Only one of surcharge and discount is shown: a positive surcharge wins;
                    // otherwise the discount is shown, even when it is zero.
                    if (Configuracoes.pedido.acrescimo > 0)
                    {
                        txtDescontoAcrescimo.Text = "Acrésc. R$";
                        txtRValorlDescontoAcrescimo.Text = FormataString.CasasDecimais(Configuracoes.pedido.acrescimo.ToString(), 2);
                    }
                    else
                    {
                        txtDescontoAcrescimo.Text = "Desc. R$";
                        txtRValorlDescontoAcrescimo.Text = FormataString.CasasDecimais(Configuracoes.pedido.desconto.ToString(), 2);
                    }
                    txtRValorBruto.Text = FormataString.CasasDecimais(Configuracoes.pedido.valorTotalProduto.ToString(), 2);
                    txtRValorLiquido.Text = FormataString.CasasDecimais(Configuracoes.pedido.valorTotalVenda.ToString(), 2);

                    // Both sides are rounded to two places before comparing. A sum of 99.99
                    // against a total of 100.00 triggers parcelamento with the current entry and
                    // count, while 100.004 against 100.00 rounds to equal values and does not.
                    double valorParcela = Math.Round(Configuracoes.pedido.parcelamentoPedidoList.Sum(p => p.valorTotal), 2);
                    double valorTotalVenda = Math.Round(Convert.ToDouble(Configuracoes.pedido.valorTotalVenda), 2);
                    if (!valorParcela.Equals(valorTotalVenda))
                    {
                        parcelamento(Configuracoes.pedido, Converters.ToDouble(txtEntrada.Text), Convert.ToInt32(txtParcelas.Text));
                    }
                }
            }
            catch (System.Exception e)
            {
                Android.Util.Log.Error("AtualizaPopulaDados", e.Message);
            }
        }

        /// <summary>
        /// Outside refresh: reloads plans and saved installments, re-checks the totals, refreshes
        /// FragmentCapa's address and writes the whole order as JSON to the console output.
        /// </summary>
        public override void RefreshDados()
        {
            base.RefreshDados();
            AtualizaPopulaDados();
            atualizaValores();
            FragmentCapa.atualizaInsereEdereco();
            Console.WriteLine(JsonConvert.SerializeObject(Configuracoes.pedido));
        }

        /// <summary>
        /// Runs after OnCreateView each time the fragment starts, so saved installments are
        /// reloaded on top of the handlers atualizaView attached.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            AtualizaPopulaDados();
            atualizaValores();
        }

        /// <summary>
        /// Reloads the plan spinner. When the order already has saved installments, it also puts
        /// their plan, entry and count back on screen. Handlers are detached during this so that
        /// setting the fields does not call parcelamento and overwrite the saved installments.
        /// editarOrcamento stays true afterwards, for the spinner selection event that may still
        /// follow.
        /// </summary>
        private void AtualizaPopulaDados()
        {
            try
            {
                using (PlanoPagamentoDao daoPlano = new PlanoPagamentoDao())
                {
                    // Client-specific plans come first; the company-wide list for the current
                    // online or offline mode is only a fallback when the client has none.
                    listPlanoPagamento = daoPlano.GetForClienteAsync(Configuracoes.pedido.codigoCliente, Convert.ToInt32(Configuracoes.empresa.codigo)).Result;
                    if (listPlanoPagamento.Count == 0)
                        listPlanoPagamento = daoPlano.GetListAsync(Convert.ToInt32(Configuracoes.empresa.codigo), Configuracoes.modoOffLine).Result;
                    List<string> listPagamento = new List<string>();
                    listPlanoPagamento.ForEach(r => listPagamento.Add(r.nome));
                    Android.Widget.ArrayAdapter adaptCentroEstoque = new Android.Widget.ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, listPagamento);
                    this.spinnerListPlanoPagamento.Adapter = adaptCentroEstoque;
                }

                using (ParcelamentoPedidoDao daoParcelamentoPedido = new ParcelamentoPedidoDao())
                {
                    // Saved installments of this order replace whatever list the order held in
                    // memory.
                    Configuracoes.pedido.parcelamentoPedidoList = daoParcelamentoPedido.GetListAsync(Configuracoes.pedido.codigo).Result;
                    if (Configuracoes.pedido.parcelamentoPedidoList.Count > 0)
                    {
                        this.spinnerListPlanoPagamento.ItemSelected -= spinnerPlanoPagamentoItemSelecteEvent;
                        this.txtParcelas.TextChanged -= txtParcelasEvento;
                        this.txtEntrada.TextChanged -= txtEntradaEvento;

                        editarOrcamento = true;
                        int index = listPlanoPagamento.FindIndex(r => r.codigoPrazo == Configuracoes.pedido.codigoPlano);
                        this.spinnerListPlanoPagamento.SetSelection(index);
                        // The entry is stored on every installment; here it is read from the one
                        // numbered 1. Without such an installment First throws, and the catch only
                        // logs it.
                        var valorEntrada = Configuracoes.pedido.parcelamentoPedidoList.First(r => r.parcela == 1).entrada;
                        this.txtEntrada.Text = FormataString.CasasDecimais(valorEntrada.ToString(), 2);
                        // The count shown is the number of saved rows, not the plan's default
                        // count.
                        this.txtParcelas.Text = Configuracoes.pedido.parcelamentoPedidoList.Count.ToString();

                        adapter = new ParcelamentoPedidoAdapter(this.Activity, Configuracoes.pedido.parcelamentoPedidoList);
                        listView.Adapter = adapter;
                        adapter.NotifyDataSetChanged();

                        this.spinnerListPlanoPagamento.ItemSelected += spinnerPlanoPagamentoItemSelecteEvent;
                        this.txtParcelas.TextChanged += txtParcelasEvento;
                        this.txtEntrada.TextChanged += txtEntradaEvento;
                    }
                    else if (listPlanoPagamento.Count > 0)
                        this.spinnerListPlanoPagamento.SetSelection(0);
                }
            }
            catch (System.Exception e)
            {
                Android.Util.Log.Error("AtualizaPopulaDados", e.Message);
            }
        }

        /// <summary>
        /// Loads the reference data used by later calculations and wires the screen's handlers,
        /// once per created view. If there is neither a payment form nor a plan, the user is told
        /// to enable plans in the desktop ERP and both lists are emptied, leaving the spinner
        /// empty.
        /// </summary>
        private void atualizaView()
        {
            try
            {
                using (PrazosItemDao daoPrazosItem = new PrazosItemDao())
                {
                    listPrazosItens = daoPrazosItem.GetListAsync().Result;
                }

                using (FormaPagamentoDao daoForma = new FormaPagamentoDao())
                {
                    listFormaPagamento = daoForma.GetListAsync(Convert.ToInt32(Configuracoes.empresa.codigo)).Result;
                }

                using (PlanoPagamentoDao daoPlano = new PlanoPagamentoDao())
                {
                    // Same client-first plan lookup as AtualizaPopulaDados.
                    listPlanoPagamento = daoPlano.GetForClienteAsync(Configuracoes.pedido.codigoCliente, Convert.ToInt32(Configuracoes.empresa.codigo)).Result;
                    if (listPlanoPagamento.Count == 0)
                        listPlanoPagamento = daoPlano.GetListAsync(Convert.ToInt32(Configuracoes.empresa.codigo), Configuracoes.modoOffLine).Result;
                }

                if (listFormaPagamento.Count == 0 && listPlanoPagamento.Count == 0)
                {
                    AlertDialogUtil.Infor(Activity, "Não há planos de parcelamento liberada para o Balcão PDV Mobile, por favor libere no ERP descktop.");
                    listPlanoPagamento.Clear();
                    listFormaPagamento.Clear();
                }

                List<string> listPagamento = new List<string>();
                listPlanoPagamento.ForEach(r => listPagamento.Add(r.nome));
                Android.Widget.ArrayAdapter adaptCentroEstoque = new Android.Widget.ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, listPagamento);
                this.spinnerListPlanoPagamento.Adapter = adaptCentroEstoque;

                // Handlers are attached here; AtualizaPopulaDados detaches and reattaches them
                // around its own field updates.
                this.spinnerListPlanoPagamento.ItemSelected += spinnerPlanoPagamentoItemSelecteEvent;
                this.txtParcelas.TextChanged += txtParcelasEvento;
                this.txtEntrada.TextChanged += txtEntradaEvento;

                // Tapping a row opens DialogParcelamento for that installment; the position
                // indexes the order's installment list directly. The edited installment comes back
                // through FecharVendaReceiver on FECHAR_VENDA.
                listView.ItemClick += (object o, AdapterView.ItemClickEventArgs e) =>
                {
                    // A new receiver is created per click and stored in the shared static field.
                    receiver = new FecharVendaReceiver();
                    if (Configuracoes.pedido.parcelamentoPedidoList.Count > 0)
                    {
                        ParcelamentoPedido parcelamento = Configuracoes.pedido.parcelamentoPedidoList[e.Position];
                        LocalBroadcastManager.GetInstance(this.Context).RegisterReceiver(receiver, new IntentFilter("FECHAR_VENDA"));
                        new DialogParcelamento(this.Activity, "FECHAR_VENDA").Show(parcelamento);
                    }
                };
            }
            catch (System.Exception e)
            {
                AlertDialogUtil.error(this.Activity, "Error: " + e.Message);
            }
        }

        /// <summary>
        /// Recalculates with the typed count and the current entry, then puts the cursor at the end
        /// of the field. Clearing the field does nothing, so the last computed installments stay.
        /// </summary>
        private void txtParcelasEvento(object o, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Text.ToString()))
            {
                parcelamento(Configuracoes.pedido, Converters.ToDouble(txtEntrada.Text), Convert.ToInt32(e.Text.ToString()));
                txtParcelas.SetSelection(txtParcelas.Text.Count());
            }
        }

        /// <summary>
        /// Same as txtParcelasEvento, but for the entry value, with the count read from its own
        /// field.
        /// </summary>
        private void txtEntradaEvento(object o, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Text.ToString()))
            {
                parcelamento(Configuracoes.pedido, Converters.ToDouble(e.Text.ToString()), Converters.ToInt32(txtParcelas.Text));
                txtEntrada.SetSelection(txtEntrada.Text.Count());
            }
        }

        /// <summary>
        /// Reacts to a plan choice by showing the plan's interest rate. Unless saved installments
        /// are being kept, it resets the count to the plan's default and clears the entry. Setting
        /// txtParcelas.Text raises txtParcelasEvento, which recalculates with the new plan; the
        /// cleared entry is ignored by txtEntradaEvento because it is empty.
        /// </summary>
        private void spinnerPlanoPagamentoItemSelecteEvent(object o, AdapterView.ItemSelectedEventArgs e)
        {
            planoPagamento = listPlanoPagamento[e.Position];
            txtTaxaJuros.Text = planoPagamento.juros.ToString();

            // Choosing a plan other than the saved one ends edit mode. For a fixed-day plan, the
            // day of the last saved due date is reused as diaFixo: a last installment due on the
            // 15th gives 15.
            if (!Configuracoes.pedido.codigoPlano.Equals(planoPagamento.codigoPrazo) && editarOrcamento)
            {
                if (planoPagamento.diasFixosPrazo)
                    diaFixo = Configuracoes.pedido.parcelamentoPedidoList.Last().vencimento.Day;
                editarOrcamento = false;
            }

            if (!editarOrcamento)
            {
                txtParcelas.Text = planoPagamento.quantidadeParcela.ToString();
                txtEntrada.Text = string.Empty;
            }

            // diaFixo is cleared on every plan selection, so a later recalculation of a fixed-day
            // plan outside edit mode asks for the day again.
            diaFixo = 0;
        }

        /// <summary>
        /// Menu actions: discard only consumes the click, close sale validates and saves, refresh
        /// recalculates from the current fields, and discount opens the discount flow.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_descartar:
                    return true;
                case Resource.Id.action_fecharVenda:
                    validaSalvarPedido();
                    return true;
                case Resource.Id.action_atualizar_fecharPedido:
                    parcelamento(Configuracoes.pedido, Converters.ToDouble(txtEntrada.Text), Converters.ToInt32(txtParcelas.Text));
                    return true;
                case Resource.Id.action_desconto:
                    descontoAcrescimoTotalVenda();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Discount on the whole sale. Each path registers a fresh receiver for the action its
        /// dialog will broadcast.
        /// </summary>
        private void descontoAcrescimoTotalVenda()
        {
            receiver = new FecharVendaReceiver();
            var parametro = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "PARAM16" && r.tipoTabela == (int)EOrcamentoVenda.Venda);
            // When parameter PARAM16 for sales is missing or its value is anything but "0", the
            // user must first request authorization; the receiver then opens the discount dialog
            // on LIBERACAO. With "0" the discount dialog opens directly. More than one matching
            // parameter makes SingleOrDefault throw.
            bool hasParam = parametro == null || parametro.valor != "0";
            if (hasParam)
            {
                LocalBroadcastManager.GetInstance(_context).RegisterReceiver(receiver, new IntentFilter("LIBERACAO"));
                new DialogSolicitarLiberacao(_context).SolicitarLiberacaoShowAsync(FragmentCapa._cliente, "LIBERACAO", "Solicitação de desconto no total da venda.", "Desconto no total da venda.");
            }
            else
            {
                LocalBroadcastManager.GetInstance(_context).RegisterReceiver(receiver, new IntentFilter("DESCONTO_VENDA"));
                new DialogDescontoAcrescimoPedido("DESCONTO_VENDA", _context, Configuracoes.pedido, false).Show();
            }
        }

        /// <summary>
        /// Checks the order in a fixed sequence and stops at the first problem: no order, no plans
        /// or forms, no items, no installments, a plan requiring an entry with none given, an entry
        /// with only one installment, or an entry above the total. Only then are the installments
        /// compared with the order total and the save dialog opened.
        /// </summary>
        private void validaSalvarPedido()
        {
            if (Configuracoes.pedido == null)
            {
                ToastAlert.Infor(this.Activity, "Não há pedido aberto ou selecionado.", GravityFlags.Bottom, ToastLength.Long);
            }
            else
            {
                if (listFormaPagamento.Count == 0 && listPlanoPagamento.Count == 0)
                {
                    AlertDialogUtil.Infor(Activity, "Não há planos de parcelamento liberada para o Balcão PDV Mobile, por favor libere no ERP desktop.");
                    return;
                }
                else if (Configuracoes.pedido.itensPedido == null || Configuracoes.pedido.itensPedido.Count == 0)
                {
                    ToastAlert.Infor(Activity, "Pedido não contém itens.", GravityFlags.Bottom, ToastLength.Long);
                    return;
                }
                else if (Configuracoes.pedido.parcelamentoPedidoList == null || Configuracoes.pedido.parcelamentoPedidoList.Count == 0)
                {
                    ToastAlert.warning(Activity, "Pedido não contém planos de parcelamento.", GravityFlags.Bottom, ToastLength.Long);
                }
                else if (planoPagamento.tipoOperEntrada == (int)eTipoOperacao.Ignorar && Converters.ToDouble(txtEntrada.Text) == 0)
                {
                    AlertDialogUtil.warning(Context, "Este tipo de pagamento exige a ditação de um valor para o campo *Entrada.");
                    return;
                }
                else if (Converters.ToDouble(txtEntrada.Text) > 0 && Configuracoes.pedido.parcelamentoPedidoList.Count == 1)
                {
                    ToastAlert.warning(Activity, "Informe a quantidade de parcelas.", GravityFlags.Bottom, ToastLength.Long);
                    return;
                }
                else
                {
                    // Both values are rounded to two places, as in atualizaValores.
                    double valorParcela = Math.Round(Configuracoes.pedido.parcelamentoPedidoList.Sum(p => p.valorTotal), 2);
                    double valorTotalVenda = Math.Round(Convert.ToDouble(Configuracoes.pedido.valorTotalVenda), 2);

                    if (Converters.ToDouble(txtEntrada.Text) > valorTotalVenda)
                    {
                        AlertDialogUtil.warning(Activity, "Valor da entrada não pode ser maior que o valor total do pedido.");
                        return;
                    }

                    // A sum at or above the total is accepted and becomes the new sale total, so
                    // interest included in the installments is saved with the order: a total of
                    // 100.00 with installments summing 103.50 is saved as 103.50. A sum below the
                    // total is rejected.
                    if (valorParcela >= valorTotalVenda)
                    {
                        Configuracoes.pedido.valorTotalVenda = valorParcela;
                        receiver = new FecharVendaReceiver();
                        // The save dialog's result arrives on FECHAR_VENDA and is handled by
                        // FecharVendaReceiver.
                        LocalBroadcastManager.GetInstance(this.Context).RegisterReceiver(receiver, new IntentFilter("FECHAR_VENDA"));
                        new DialogSalvarPedido("FECHAR_VENDA", Activity, Configuracoes.pedido).Show();
                    }
                    else
                    {
                        AlertDialogUtil.error(Activity, "Valor total das parcelas não pode ser menor que o valor total do pedido.");
                        return;
                    }
                    // Runs after the save dialog is opened and edits the same pedido object passed
                    // to it. For orders with a client code, a document number without a dot is
                    // replaced by the one of the client held in FragmentCapa.
                    if (!Configuracoes.pedido.cnpjCpf.Contains(".") && Configuracoes.pedido.codigoCliente != 0)
                        Configuracoes.pedido.cnpjCpf = FragmentCapa._cliente.cnpjCpf;
                }
            }
        }

        /// <summary>
        /// Rebuilds the order's installments from the chosen plan, entry value and count, and
        /// writes them into pedido.parcelamentoPedidoList. It may stop early to warn or to ask for
        /// a fixed day, leaving the previous list in place. Errors are shown in an error dialog. It
        /// awaits only when the order items must be loaded; the code before that await runs
        /// synchronously inside the calling handler.
        /// </summary>
        private async void parcelamento(Pedido pedido, double valorEntrada, int quantParcelas)
        {
            try
            {
                if (pedido == null || planoPagamento == null)
                    return;
                // Plans of type Ignorar require an entry; saved installments kept in edit mode are
                // exempt.
                if (planoPagamento.tipoOperEntrada == (int)eTipoOperacao.Ignorar && valorEntrada.Equals(double.Parse("0")) && !editarOrcamento)
                {
                    AlertDialogUtil.Infor(Context, "Este tipo de pagamento exige a ditação de um valor para o campo *Entrada.");
                    return;
                }
                // The chosen plan is written to the order before any check below can return, so an
                // early exit still leaves the new plan code on the order.
                pedido.codigoPlano = (double)planoPagamento.codigoPrazo;
                if (pedido.itensPedido == null)
                    using (ItensPedidoDao dao = new ItensPedidoDao()) { pedido.itensPedido = await dao.GetIdPedidoAsync(pedido.codigo); }

                // Term rows of this plan, ordered by installment number; they supply each
                // installment's payment form and due days.
                var listPrazos = listPrazosItens.Where(r => r.codigPrazoItem == Convert.ToInt32(pedido.codigoPlano)).OrderBy(r => r.parcela).ToList();
                // For orders without a client code, a term row whose codigoLiberar is above 1
                // blocks the plan. The warning names the payment form, the installments are
                // cleared, and the entry and count fields are disabled. The loop re-enables the
                // fields only as it passes term rows that do not block.
                if (Configuracoes.pedido != null && Configuracoes.pedido.codigoCliente == 0)
                {
                    foreach (PrazosItem item in listPrazos)
                    {
                        if (item.codigoLiberar > 1)
                        {
                            AlertDialogUtil.warning(Context, $"{item.formaPagamentoNome} {item.codigoFormaPagamento}-{item.descricaoLiberar}");
                            Configuracoes.pedido.parcelamentoPedidoList.Clear();
                            if(adapter != null)
                                adapter.NotifyDataSetChanged();
                            txtEntrada.Text = string.Empty;
                            txtEntrada.Enabled = false;
                            txtParcelas.Text = string.Empty;
                            txtParcelas.Enabled = false;
                            return;
                        }
                        txtEntrada.Enabled = true;
                        txtParcelas.Enabled = true;
                    }
                }

                List<PrazosItem> listPrazosNovo = new List<PrazosItem>();
                listPrazosNovo.Clear();
                // Fixed-day plans need a day first. AlertDiasFixos asks for it, and its OK button
                // calls parcelamento again.
                if (planoPagamento.diasFixosPrazo && diaFixo == 0 && !editarOrcamento)
                {
                    AlertDiasFixos();
                    return;
                }
                // With enough term rows, the first quantParcelas are used: a plan with 3 rows and
                // a count of 2 uses rows 1 and 2.
                if (quantParcelas <= listPrazos.Count)
                {
                    for (int i = 0; i < quantParcelas; i++)
                        listPrazosNovo.Add(listPrazos[i]);
                }
                else
                {
                    // With fewer rows than requested, each missing installment copies the last
                    // row's payment form, is numbered on from it and is due 30 days times its own
                    // number. Rows 1 to 3 with a count of 5 add installment 4 at 120 days and 5 at
                    // 150 days. A plan with no rows makes Last throw, which ends in the error
                    // dialog.
                    listPrazos.ForEach(r => listPrazosNovo.Add(r));
                    var quantParc = quantParcelas - listPrazos.Count;
                    var dadosUltimaParcela = listPrazosNovo.Last();
                    var parcela = dadosUltimaParcela.parcela;
                    for (int i = 0; i < quantParc; i++)
                    {
                        PrazosItem item = new PrazosItem();
                        item.dias = (30 * (parcela + 1));
                        item.codigoFormaPagamento = dadosUltimaParcela.codigoFormaPagamento;
                        item.codigoPedido = dadosUltimaParcela.codigoPedido;
                        item.codigPrazoItem = dadosUltimaParcela.codigPrazoItem;
                        item.parcela = parcela + 1;
                        item.formaPagamentoNome = dadosUltimaParcela.formaPagamentoNome;
                        listPrazosNovo.Add(item);
                        parcela++;
                    }
                }
                quantParcelas = quantParcelas.Equals(0) ? listPrazosNovo.Count : quantParcelas;

                bool retornoErro = false;
                int casasDecimais = Configuracoes.casasDecimais;
                DateTime emissao = DateTime.Now;
                double valorTotal = double.Parse("0");
                double valorParcelaPrimaria = double.Parse("0");
                double valorParcela = double.Parse("0");
                double valorUltimaParcela = double.Parse("0");

                // The entry field is enabled for every plan type; only Porcentagem disables it
                // again below.
                txtEntrada.TextChanged -= txtEntradaEvento;
                txtEntrada.Enabled = true;
                txtEntrada.TextChanged += txtEntradaEvento;

                // Computes the first installment, the middle installments and the last one, plus
                // the total where the formula needs it. Any other tipoOperEntrada leaves all of
                // them at zero, so every installment is built with value 0.
                switch (planoPagamento.tipoOperEntrada)
                {
                    case (int)eTipoOperacao.Soma://0
                        valorParcela = CalcHelper.RetornaParcelaCalculoTipoEntrada_0(Converters.ToDouble(pedido.valorTotalVenda), valorEntrada, planoPagamento.juros, quantParcelas, casasDecimais, retornoErro);
                        valorTotal = CalcHelper.ValorTotalVenda(Converters.ToDouble(pedido.valorTotalVenda), valorEntrada, planoPagamento.juros, quantParcelas, casasDecimais, retornoErro);

                        // A non-zero entry becomes the first installment, and the last one is
                        // derived over the remaining quantParcelas - 1 installments. Without an
                        // entry, the first installment is a regular one.
                        if (!valorEntrada.Equals(double.Parse("0")))
                        {
                            valorParcelaPrimaria = valorEntrada;
                            valorUltimaParcela = CalcHelper.ValorUltimaParcela(valorTotal, quantParcelas - 1);
                        }
                        else
                        {
                            valorParcelaPrimaria = valorParcela;
                            valorUltimaParcela = CalcHelper.ValorUltimaParcela(valorTotal, quantParcelas);
                        }
                        break;
                    case (int)eTipoOperacao.Multiplica://1
                        valorParcela = CalcHelper.RetornaParcelaCalculoTipoEntrada_1(Converters.ToDouble(pedido.valorTotalVenda), planoPagamento.juros, quantParcelas, casasDecimais, retornoErro);
                        // Multiplica and Porcentagem derive the total from the per-installment
                        // value and split it again with CalcHelper, without using the entry.
                        valorTotal = valorParcela * quantParcelas;
                        valorParcelaPrimaria = CalcHelper.ValorParcela(valorTotal, quantParcelas);
                        valorParcela = CalcHelper.ValorParcela(valorTotal, quantParcelas);
                        valorUltimaParcela = CalcHelper.ValorUltimaParcela(valorTotal, quantParcelas);
                        break;
                    case (int)eTipoOperacao.Porcentagem://2
                        valorParcela = CalcHelper.RetornaParcelaCalculoTipoEntrada_2(Converters.ToDouble(pedido.valorTotalVenda), planoPagamento.juros, quantParcelas, casasDecimais, retornoErro);
                        valorTotal = valorParcela * quantParcelas;
                        valorParcelaPrimaria = CalcHelper.ValorParcela(valorTotal, quantParcelas);
                        valorParcela = CalcHelper.ValorParcela(valorTotal, quantParcelas);
                        valorUltimaParcela = CalcHelper.ValorUltimaParcela(valorTotal, quantParcelas);

                        // Porcentagem ignores the entry, so the field is disabled for it.
                        txtEntrada.TextChanged -= txtEntradaEvento;
                        txtEntrada.Enabled = false;
                        txtEntrada.TextChanged += txtEntradaEvento;
                        break;
                    case (int)eTipoOperacao.Ignorar://3
                        valorParcela = CalcHelper.RetornaParcelaCalculoTipoEntrada_3(Converters.ToDouble(pedido.valorTotalVenda), valorEntrada, planoPagamento.juros, quantParcelas, casasDecimais, retornoErro);
                        // Ignorar uses the entry as the first installment; the others come from
                        // the total built on RetornaParcelaCalculoTipoEntrada_3.
                        valorParcelaPrimaria = valorEntrada;
                        valorTotal = valorParcela * quantParcelas;
                        valorParcela = CalcHelper.ValorParcela(valorTotal, quantParcelas);
                        valorUltimaParcela = CalcHelper.ValorUltimaParcela(valorTotal, quantParcelas);
                        break;
                }
                if (pedido.parcelamentoPedidoList == null)
                    pedido.parcelamentoPedidoList = new List<ParcelamentoPedido>();
                // The list is cleared in place rather than replaced. The adapter is rebound over
                // it before the loop and notified again at the end.
                pedido.parcelamentoPedidoList.Clear();
                adapter = new ParcelamentoPedidoAdapter(this.Activity, pedido.parcelamentoPedidoList);
                listView.Adapter = adapter;
                adapter.NotifyDataSetChanged();
                for (int i = 0; i < listPrazosNovo.Count(); i++)
                {
                    var item = listPrazosNovo[i];
                    ParcelamentoPedido parcelamentoPedido = new ParcelamentoPedido();
                    parcelamentoPedido.pedidoCodigo = pedido.codigo;
                    parcelamentoPedido.formaPagamentoNome = item.formaPagamentoNome;
                    parcelamentoPedido.emissao = emissao;
                    parcelamentoPedido.parcela = item.parcela;
                    parcelamentoPedido.entrada = valorEntrada;
                    // Due dates count from the moment of calculation (DateTime.Now), not from any
                    // date on the order: 30 days means 30 days from now.
                    parcelamentoPedido.vencimento = emissao.AddDays(Convert.ToDouble(item.dias));
                    parcelamentoPedido.codigoFormaPagamento = item.codigoFormaPagamento;
                    parcelamentoPedido.codigPrazoItem = item.codigPrazoItem;
                    // The fixed day applies from the second installment on; the first keeps its
                    // computed date. The day replaces only the day part, keeping year, month and
                    // time. A day the month lacks is moved to the month's last day.
                    if (planoPagamento.diasFixosPrazo && diaFixo > 0 && i > 0)
                        parcelamentoPedido.vencimento = new DateTime(parcelamentoPedido.vencimento.Year, parcelamentoPedido.vencimento.Month, Math.Min(diaFixo, DateTime.DaysInMonth(parcelamentoPedido.vencimento.Year, parcelamentoPedido.vencimento.Month)), parcelamentoPedido.vencimento.Hour, parcelamentoPedido.vencimento.Minute, parcelamentoPedido.vencimento.Second);
                    // Value by position: the first installment gets the primary value, the last
                    // gets the last-installment value, and those between get the regular value. A
                    // single installment takes the primary value, since index 0 is checked first.
                    // With 3 installments the values are primary, regular, last.
                    if (i.Equals(0))//1 PARCELA
                        parcelamentoPedido.valorTotal = valorParcelaPrimaria;
                    else if (i < listPrazosNovo.Count() - 1)//entre
                        parcelamentoPedido.valorTotal = valorParcela;
                    else //ultima parcela
                        parcelamentoPedido.valorTotal = valorUltimaParcela;

                    // Gross equals net for each installment. The net total label below sums these
                    // values, so it shows the installment total, which can differ from the order
                    // total.
                    parcelamentoPedido.valorBruto = parcelamentoPedido.valorTotal;
                    pedido.parcelamentoPedidoList.Add(parcelamentoPedido);
                }
                // The order keeps the count passed in and the interval typed in the days field;
                // the due dates above do not use that interval.
                pedido.parcela = quantParcelas;
                pedido.dias = Converters.ToInt32(txtIntervaloDias.Text);
                txtRValorLiquido.Text = FormataString.CasasDecimais(pedido.parcelamentoPedidoList.Sum(r => r.valorBruto).ToString(), 2);
                adapter.NotifyDataSetChanged();
            }
            catch (System.Exception all)
            {
                AlertDialogUtil.error(Activity, "Error: " + all.Message);
            }
        }

        /// <summary>
        /// Prompts for the fixed due day, proposing today's day. Entries above 31 are cut back to
        /// 31 while typing. OK stores the day, or today's day when the field is empty, and
        /// recalculates with the current entry and count.
        /// </summary>
        private void AlertDiasFixos()
        {
            // The flag prevents several prompts from stacking while text changes keep calling
            // parcelamento. It is cleared when the prompt closes.
            if (AlertDiasFixosOpen)
                return;
            LayoutInflater layoutInflater = LayoutInflater.From(Context);
            AlertDialog.Builder alertBuilder = new AlertDialog.Builder(Context);
            alertBuilder.SetTitle("Informe o dia de vencimento da parcela.");
            View view = layoutInflater.Inflate(Resource.Layout.DialogDiasPlanoPagamento, null);
            EditText txtDias = view.FindViewById<EditText>(Resource.Id.txtDias);
            txtDias.Text = DateTime.Now.Day.ToString();
            txtDias.SetSelection(txtDias.Text.Count());
            txtDias.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()) && (Convert.ToInt32(e.Text.ToString()) > 31))
                {
                    txtDias.Text = "31";
                    txtDias.SetSelection(txtDias.Text.Count());
                }
            };
            alertBuilder.SetView(view);
            alertBuilder.SetPositiveButton("OK", (senderAlert, args) =>
            {
                if (!string.IsNullOrEmpty(txtDias.Text))
                    diaFixo = Convert.ToInt32(txtDias.Text);
                else
                    diaFixo = DateTime.Now.Day;
                parcelamento(Configuracoes.pedido, Converters.ToDouble(txtEntrada.Text), Converters.ToInt32(txtParcelas.Text));
                AlertDiasFixosOpen = false;
            });
            AlertDialog dialogDias = alertBuilder.Show();
            // Closing the dialog in any way clears the flag, so a later recalculation can prompt
            // again.
            dialogDias.DismissEvent += (s, ev) => AlertDiasFixosOpen = false;
            AlertDiasFixosOpen = true;
        }

        /// <summary>
        /// The menu is cleared first, so only the fecharvenda items show while this fragment
        /// supplies the menu.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            menu.Clear();
            inflater.Inflate(Resource.Menu.fecharvenda, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        /// <summary>
        /// Receives results from the dialogs opened here. Each instance is registered through
        /// LocalBroadcastManager for one action, and the extras in the intent decide what is done.
        /// When one intent carries several extras, all of them are handled in the order below.
        /// </summary>
        [BroadcastReceiver(Enabled = true, Exported = false), IntentFilter(new[] { "FECHAR_VENDA", "DESCONTO_VENDA", "LIBERACAO" })]
        public class FecharVendaReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // The receiver unregisters itself first. This way each registration handles
                // exactly one broadcast.
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(this);
                // An edited installment arrives as JSON and replaces the installment with the same
                // number. If none matches, the list is left unchanged and only refreshed.
                if (intent.GetStringExtra("ParcelamentoPedido") != null)
                {
                    var parcelamentoP = JsonConvert.DeserializeObject<ParcelamentoPedido>(intent.GetStringExtra("ParcelamentoPedido"));
                    int indexParcela = Configuracoes.pedido.parcelamentoPedidoList.FindIndex(r => r.parcela.Equals(parcelamentoP.parcela));
                    if (indexParcela >= 0)
                        Configuracoes.pedido.parcelamentoPedidoList[indexParcela] = parcelamentoP;
                    adapter.NotifyDataSetChanged();
                }
                // After a save, the order is dropped from Configuracoes and the pager returns to
                // its first page.
                if (intent.GetBooleanExtra("PEDIDO_SALVO", false))
                {
                    ToastAlert.success(context, "Pedido salvo com sucesso.", GravityFlags.Bottom, ToastLength.Long);
                    Configuracoes.pedido = null;
                    OrcamentoActivity.mViewPager.SetCurrentItem(0, true);
                }
                // A sync result is handled like a save: the order is dropped and the pager returns
                // to its first page.
                if (intent.GetBooleanExtra("PEDIDO_SINC", false))
                {
                    adapter.NotifyDataSetChanged();
                    Configuracoes.pedido = null;
                    OrcamentoActivity.mViewPager.SetCurrentItem(0, true);
                    ToastAlert.success(context, "Pedido sincronizado com sucesso.", GravityFlags.Bottom, ToastLength.Long);
                }
                if (intent.GetBooleanExtra("DESCONTO_VENDA", false))
                {
                    OrcamentoActivity.RefreshView(2);
                    ToastAlert.success(context, "Pedido atualizada com sucesso.", GravityFlags.Bottom, ToastLength.Long);
                }
                // An authorization came through: a new receiver is registered for DESCONTO_VENDA,
                // and the discount dialog opens with true as its last argument, unlike the direct
                // path in descontoAcrescimoTotalVenda.
                if (intent.GetBooleanExtra("LIBERACAO", false))
                {
                    receiver = new FecharVendaReceiver();
                    LocalBroadcastManager.GetInstance(_context).RegisterReceiver(receiver, new IntentFilter("DESCONTO_VENDA"));
                    new DialogDescontoAcrescimoPedido("DESCONTO_VENDA", _context, Configuracoes.pedido, true).Show();
                }
                if (!string.IsNullOrEmpty(intent.GetStringExtra("MENSAGEM")))
                    ToastAlert.warning(context, intent.GetStringExtra("MENSAGEM"), GravityFlags.Bottom, ToastLength.Long);

                // Clearing the static field unregisters nothing. A receiver registered in the
                // LIBERACAO branch above stays registered until its own broadcast arrives.
                receiver = null;
            }
        }
    }
}
