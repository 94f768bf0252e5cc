/*
 * Shows the dialog that adds one product to the current order: it checks price and stock, builds
 * the form and keeps the line total in step as quantity, discount, surcharge or a released price
 * changes. The input fields drive one another through their TextChanged handlers. Code often
 * reassigns a field's own text just to re-run its handler, and the quantity handler re-prices the
 * item through the promotion and wholesale rules before totalling. Remote releases and the floor
 * calculator reply by local broadcast to the two nested receivers. Those receivers reach the open
 * dialog through static fields, so the static fields hold the views of the dialog shown last. On
 * confirm, the field texts and computed amounts go to AtualizaPedido.InsetPedido, and both dialog
 * buttons then broadcast ADD_UP_PEDIDO.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Fragments;
using PDVMobile.Helpers;
using PDVMobile.Utils;
using System;
using System.Linq;
using System.Text;
using static PDVMobile.AlertDialogs.DialogItemProdutoCalcPiso;

namespace PDVMobile.AlertDialogs
{
    /// <summary>
    /// Price, stock and table data (precoProduto, precoProdutoDefault,
    /// permitirVendaProdutoSemEstoq, the wholesale helpers) come from the base class, and this
    /// class only reads and overwrites them.
    /// </summary>
    public class DialogItemProduto : ValidacaoTabelaPrecoProduto
    {
        #region Variaveis
        /// <summary>
        /// Static so that the nested receiver classes, which hold no reference to the dialog, can
        /// unregister themselves. The price-release click and the floor calculator both store their
        /// receiver here.
        /// </summary>
        static LiberacaoRemotaReceiver receiver;
        static LiberacaoRemotaDescReceiver receiverDesc;

        private readonly Context context;
        private readonly bool sairTela;

        private TextView txtValorUnitario;
        private TextView txtTotal;
        private TextView txtNome;
        private TextView txtProdutoPromocao;
        private TextView txtValorOriginal;
        private TextView txtQuantidadeEstoque;
        /// <summary>
        /// The discount and surcharge fields hold percentages with a comma decimal and two places,
        /// as formatted by the buttons and the mask.
        /// </summary>
        private EditText txtDesconto;
        private EditText txtAcrescimo;
        private EditText txtPrecoProdutoZerado;

        /// <summary>
        /// Static because LiberacaoRemotaReceiver writes the calculator's quantity into it, which
        /// fires the quantity handler of the dialog shown last.
        /// </summary>
        private static EditText txtQuantidade;
        /// <summary>
        /// Floor calculation result passed to InsetPedido. It is reset in the constructor and on
        /// each ShowDialogVenda, so an earlier calculation is not carried into a new item.
        /// </summary>
        static PedidoInforPisos pedidoInforPisos;

        /// <summary>
        /// Money amounts, not percentages: each is the line total times the percentage over 100,
        /// rounded to two places. At most one is non-zero at a time, because setting one clears the
        /// other.
        /// </summary>
        private double valorPercentualDesconto;
        private double valorPercentualAcrescimo;
        /// <summary>
        /// Set only by ModuloAtacArejo, so for a product without wholesale pricing it keeps the
        /// field default of null when passed to InsetPedido.
        /// </summary>
        private string tabelPrecoDefalt;
        private ProdutoPromocaoItem promocaoItem;

        /// <summary>
        /// True after a remote price release; ProdutoPromocao then takes the unit price from the
        /// zero-price field instead of the wholesale rule.
        /// </summary>
        static bool liberado;
        /// <summary>
        /// Cap from the DESCMAXIMO_FISCAL parameter, which replaces descontoMaximo once a discount
        /// release is granted.
        /// </summary>
        static double descontoMaximoFiscal;
        /// <summary>
        /// Product's own discount cap, checked by the discount handler; LiberacaoRemotaDescReceiver
        /// may raise it for the rest of this dialog.
        /// </summary>
        static double descontoMaximo;
        static Button btnQuantidadeMenos, btnQuantidadeMais, btnAcrescimoMenos, btnAcrescimoMais, btnDescontoMenos,
            btnDescontoMais, btnPrecoProdutoZeradoMais, btnPrecoProdutoZeradoMenos, btnEditarPreco, btnLiberarSenha;

        static LinearLayout linearLayoutPrecoProdutoZerado;
        static LinearLayout linearLayoutProdutoPromocao;

        #endregion

        /// <summary>
        /// The current order from Configuracoes is handed to the base class together with the
        /// product, and sairTela is echoed back in the ADD_UP_PEDIDO broadcast.
        /// </summary>
        public DialogItemProduto(Context context, Produto produto, bool sairTela) : base(context, Configuracoes.pedido, produto)
        {
            this.context = context;
            this.sairTela = sairTela;
            pedidoInforPisos = null;
        }

        /// <summary>
        /// Starts the flow through the base class's table-price step rather than opening the item
        /// dialog directly.
        /// </summary>
        public void Show()
        {
            ShowTablePreco();
        }


        public override void ShowDialogVenda()
        {
            // The base call runs first, so precoProduto and precoProdutoDefault are already filled
            // when this method checks them below.
            base.ShowDialogVenda();

            // A missing FAZ_ORC_PROD_EST_ZERO parameter means selling without stock is blocked.
            // SingleOrDefault throws if two parameters match.
            var param = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "FAZ_ORC_PROD_EST_ZERO" && r.tipoTabela == 2);
            permitirVendaProdutoSemEstoq = param != null ? param.status : false;
            // Release state is static and so outlives a dialog; clearing it here keeps a price
            // release from carrying over to the next product.
            liberado = false;
            pedidoInforPisos = null;




            // The price check always applies. The stock check applies only when selling without
            // stock is blocked.
            if (precoProduto == null)
            {
                ToastAlert.Infor(context, "Produto sem preços", GravityFlags.Bottom, ToastLength.Short);
                return;
            }

            if (!permitirVendaProdutoSemEstoq)
            {
                if (precoProduto.estoque_atual <= 0)
                {
                    ToastAlert.Infor(context, "Produto sem estoque", GravityFlags.Bottom, ToastLength.Short);
                    return;
                }
            }

            // Only an active promotion ("S") for this product code counts, and the first match
            // wins. A null result sends ProdutoPromocao down the wholesale path.
            promocaoItem = Configuracoes.promocaoItems.FirstOrDefault(r => r.codigoProduto == produto.codigo && r.ativo == "S");

            var inflate = LayoutInflater.From(context);
            var alert = new AlertDialog.Builder(context);
            alert.SetTitle("Adicionar produto");
            alert.SetCancelable(false);

            var view = inflate.Inflate(Resource.Layout.AlertDialogAdicionarProduto, null);
            btnLiberarSenha = view.FindViewById<Button>(Resource.Id.btnLiberarSenha);
            txtQuantidade = view.FindViewById<EditText>(Resource.Id.txtAditionarProduto_Qtd);
            txtDesconto = view.FindViewById<EditText>(Resource.Id.txtAditionarProduto_DescontoPercentual);
            txtAcrescimo = view.FindViewById<EditText>(Resource.Id.txtAditionarProduto_AcrescimoPercentual);
            txtQuantidadeEstoque = view.FindViewById<TextView>(Resource.Id.txtQuantidade_estoque);
            txtProdutoPromocao = view.FindViewById<TextView>(Resource.Id.txtProdutoPromocao);
            txtNome = view.FindViewById<TextView>(Resource.Id.txtAditionarProduto_ProdutoNome);
            txtValorUnitario = view.FindViewById<TextView>(Resource.Id.txtAditionarProduto_ValorUnitario);
            txtTotal = view.FindViewById<TextView>(Resource.Id.txtAditionarProduto_Total);
            txtValorOriginal = view.FindViewById<TextView>(Resource.Id.txtValorOriginal);

            // Quantity is masked to three decimals and the percentage fields to two.
            txtQuantidade.AddTextChangedListener(new MoneyMask(txtQuantidade, 3));
            txtAcrescimo.AddTextChangedListener(new MoneyMask(txtAcrescimo, 2));
            txtDesconto.AddTextChangedListener(new MoneyMask(txtDesconto, 2));

            btnQuantidadeMenos = view.FindViewById<Button>(Resource.Id.btnAditionarProduto_QtdMenos);
            btnQuantidadeMais = view.FindViewById<Button>(Resource.Id.btnAditionarProduto_QtdMais);
            btnAcrescimoMais = view.FindViewById<Button>(Resource.Id.btnAditionarProduto_AcrescimoMais);
            btnAcrescimoMenos = view.FindViewById<Button>(Resource.Id.btnAditionarProduto_AcrescimoMenos);
            btnDescontoMais = view.FindViewById<Button>(Resource.Id.btnAditionarProduto_DescontoMais);
            btnDescontoMenos = view.FindViewById<Button>(Resource.Id.btnAditionarProduto_DescontoMenos);
            btnPrecoProdutoZeradoMenos = view.FindViewById<Button>(Resource.Id.btnAditionarProduto_DescontoMenos2);
            btnEditarPreco = view.FindViewById<Button>(Resource.Id.btnEditarPreco);
            btnPrecoProdutoZeradoMais = view.FindViewById<Button>(Resource.Id.btnAditionarProduto_DescontoMais2);
            linearLayoutPrecoProdutoZerado = view.FindViewById<LinearLayout>(Resource.Id.linearLayout_produto_zerado);
            linearLayoutProdutoPromocao = view.FindViewById<LinearLayout>(Resource.Id.linearProduroPromocao);
            txtPrecoProdutoZerado = view.FindViewById<EditText>(Resource.Id.txtProdutoPrecoZerado);

            // Each dialog starts from the product's own cap, even if a discount release raised it
            // for a product shown before.
            descontoMaximo = precoProduto.descontoMaximo;
            var paramFiscal = Configuracoes.listParametro.SingleOrDefault(r => r.tipoTabela == 1 && r.flags == "DESCMAXIMO_FISCAL");
            // Without the DESCMAXIMO_FISCAL parameter the fiscal cap is 0, so a granted discount
            // release would lower the cap to 0.
            descontoMaximoFiscal = paramFiscal != null ? paramFiscal.valor.ToDouble() : 0;

            txtPrecoProdutoZerado.AddTextChangedListener(new MoneyMask(txtPrecoProdutoZerado, 2));
            // The manual price row stays hidden until LiberacaoRemotaReceiver gets a granted
            // release.
            linearLayoutPrecoProdutoZerado.Visibility = ViewStates.Gone;


            var sb = new StringBuilder();

            // One line per store, for example two stores give two "Estoque loja" lines.
            foreach (var p in produto.listPrecoLojas)
            {
                sb.Append("Estoque loja ").Append(p.codigoLoja).Append(": ").Append(p.estoque_loja).AppendLine();
            }

            txtQuantidadeEstoque.Text = sb.ToString();

            // The banner is shown from the start for a promotion. For a wholesale product
            // ModuloAtacArejo makes it visible later, on the first quantity change.
            if (promocaoItem != null)
            {
                txtProdutoPromocao.Text = string.Format("Produto em promoção: {0}.", promocaoItem.promocao.tipoNome);
                txtValorOriginal.Text = Convert.ToString(promocaoItem.precoRemar).CasasDecimais(2);
                txtProdutoPromocao.Visibility = ViewStates.Visible;
                linearLayoutProdutoPromocao.Visibility = ViewStates.Visible;
            }

            txtPrecoProdutoZerado.TextChanged += (sender, e) =>
            {
                try
                {
                    // A typed price replaces the working unit price, and the label shows it with
                    // two decimals.
                    precoProdutoDefault = txtPrecoProdutoZerado.Text.ToDouble();
                    txtValorUnitario.Text = Convert.ToString(precoProdutoDefault).CasasDecimais(2);
                    // Reassigning the same text fires the quantity handler, which recomputes the
                    // total with the new price and reapplies any discount or surcharge.
                    txtQuantidade.Text = txtQuantidade.Text;
                }
                catch (Exception erro)
                {
                    Console.WriteLine(erro.Message);
                }
            };


            // The receiver is registered before the request is sent, so a reply arriving after the
            // request dialog closes is still caught. Each click first unregisters the receiver of an
            // earlier click.
            btnEditarPreco.Click += (sender, e) =>
            {
                if (receiver != null)
                    LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                receiver = new LiberacaoRemotaReceiver();
                LocalBroadcastManager.GetInstance(context)
                  .RegisterReceiver(receiver, new IntentFilter("LIBERACAO"));
                string msg = string.Format("Produto: {0}-{1}, está com preço zerado. Preciso informar um valor para esse produto.", produto.codigo, produto.nome);
                // The action name passed here is the same one the receiver above was registered
                // for.
                new DialogSolicitarLiberacao(context).SolicitarLiberacaoShowAsync(FragmentCapa._cliente, "LIBERACAO", "Solicitação alteração de preço.", msg);
            };


            btnLiberarSenha.Click += (sender, e) =>
            {
                if (receiverDesc != null)
                    LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiverDesc);
                // Same pattern as the price release, but with its own static field and action
                // name, so the two requests do not replace each other's receiver.
                receiverDesc = new LiberacaoRemotaDescReceiver();
                LocalBroadcastManager.GetInstance(context)
                  .RegisterReceiver(receiverDesc, new IntentFilter("LIBERACAO_DESCONTO"));
                string msg = "Liberação de desconto e acréscimo no total do pedido.";
                new DialogSolicitarLiberacao(context).SolicitarLiberacaoShowAsync(FragmentCapa._cliente, "LIBERACAO_DESCONTO", "Solicitação alteração desconto/acréscimo máximo permitido.", msg);
            };

            // The plus and minus buttons only rewrite field texts; all arithmetic happens in the
            // TextChanged handlers attached below.
            ButtonsMaisMenos();

            txtNome.Text = produto.nome;
            txtValorUnitario.Text = Convert.ToString(precoProdutoDefault).CasasDecimais(2);

            // Every quantity change re-runs the promotion and wholesale rules, since those prices
            // depend on quantity. Changing the quantity also reapplies an existing discount or
            // surcharge to the total.
            txtQuantidade.TextChanged += (o, e) =>
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    try
                    {
                        // For example, with a unit price of 10 and a typed quantity of 3 the total
                        // becomes 30,00 before any discount.
                        double quantidade = Convert.ToDouble(e.Text.ToString());

                        // A zero quantity is replaced by "1", which fires this handler again with
                        // 1. The return keeps the rest from running with 0.
                        if (quantidade == 0)
                        {
                            txtQuantidade.Text = "1";
                            return;
                        }

                        // Promotion and wholesale pricing run before the total is taken, because
                        // they may change precoProdutoDefault for this quantity.
                        ProdutoPromocao(quantidade, precoProduto.estoque_atual);

                        if (permitirVendaProdutoSemEstoq)
                        {
                            double total = precoProdutoDefault * quantidade;
                            txtTotal.Text = Convert.ToString(total).CasasDecimais(2);
                        }
                        else
                        {
                            // When the quantity is above stock, the toast is shown and txtTotal
                            // is cleared, so the item is not added.
                            if (Convert.ToDouble(e.Text.ToString()) <= precoProduto.estoque_atual)
                            {
                                double total = precoProdutoDefault * quantidade;
                                txtTotal.Text = Convert.ToString(total).CasasDecimais(2);
                            }
                            else
                            {
                                ToastAlert.Infor(context, string.Format("Estoque máximo de {0}", precoProduto.estoque_atual), GravityFlags.Bottom, ToastLength.Short);
                                txtTotal.Text = string.Empty;
                                return;
                            }
                        }

                        // Reassigning the discount text fires its handler so the percentage is
                        // applied to the new total. A surcharge is reapplied only when there is no
                        // discount.
                        if (!string.IsNullOrEmpty(txtDesconto.Text))
                            txtDesconto.Text = txtDesconto.Text;
                        else if (!string.IsNullOrEmpty(txtAcrescimo.Text))
                            txtAcrescimo.Text = txtAcrescimo.Text;
                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Info("Quantidade: ", ex.Message);
                    }
                }
                else
                {
                    // A cleared quantity also clears the total, which the Adicionar button then
                    // refuses.
                    txtTotal.Text = string.Empty;
                }
            };

            txtDesconto.TextChanged += (o, e) =>
            {
                if (!string.IsNullOrEmpty(txtQuantidade.Text))
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(e.Text.ToString()))
                        {
                            double percentualDesconto = Convert.ToDouble(e.Text.ToString());


                            // Above the cap, the field is rewritten with the cap, which fires this
                            // handler again and applies the maximum discount instead.
                            if (descontoMaximo >= percentualDesconto)
                            {

                                double quantidadeProduto = Convert.ToDouble(txtQuantidade.Text);
                                // A zero quantity is priced as 1 here so the discount is never
                                // taken from a zero total.
                                quantidadeProduto = quantidadeProduto <= 0 ? 1 : quantidadeProduto;

                                ProdutoPromocao(quantidadeProduto, precoProduto.estoque_atual);

                                double total = precoProdutoDefault * quantidadeProduto;
                                // Example: price 10, quantity 3 and 5% give total 30, a discount
                                // of 1,50 and a shown total of 28,50.
                                var calcPercentualDesconto = total * percentualDesconto / 100;
                                valorPercentualDesconto = Math.Round(calcPercentualDesconto, 2);
                                txtTotal.Text = Convert.ToString(total - valorPercentualDesconto).CasasDecimais(2);
                                // Clearing the surcharge fires its handler with empty text. That
                                // handler zeroes the surcharge amount but leaves this total alone,
                                // because the discount field is not empty.
                                txtAcrescimo.Text = string.Empty;
                                valorPercentualAcrescimo = 0.0;
                            }
                            else
                            {
                                txtDesconto.Text = descontoMaximo.ToString().CasasDecimais(2);
                                ToastAlert.Infor(context, string.Format("Desconto máximo de {0}%", descontoMaximo), GravityFlags.Bottom, ToastLength.Short);
                            }
                        }
                        else
                        {
                            // An emptied discount resets the total only when no surcharge is set;
                            // otherwise the surcharge total on screen stays.
                            valorPercentualDesconto = 0.0;
                            if (string.IsNullOrEmpty(txtAcrescimo.Text))
                            {
                                double total = precoProdutoDefault * Convert.ToDouble(txtQuantidade.Text);
                                txtTotal.Text = Convert.ToString(total).CasasDecimais(2);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Info("txtDesconto: ", ex.Message);
                    }
                }
                else
                {
                    // The discount is ignored until a quantity exists, because the total depends
                    // on it.
                    ToastAlert.Infor(context, string.Format("Informe a quantidade", descontoMaximo), GravityFlags.Bottom, ToastLength.Short);
                }
            };

            txtAcrescimo.TextChanged += (o, e) =>
            {
                if (!string.IsNullOrEmpty(txtQuantidade.Text))
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(e.Text.ToString()))
                        {

                            double percentualDesconto = Convert.ToDouble(e.Text.ToString());

                            // The surcharge cap comes straight from precoProduto and, unlike the
                            // discount cap, no release changes it.
                            if (precoProduto.acrescimoMaximo >= percentualDesconto)
                            {
                                double total = precoProdutoDefault * Convert.ToDouble(txtQuantidade.Text);
                                // Example: price 10, quantity 2 and 10% give total 20, a surcharge
                                // of 2,00 and a shown total of 22,00.
                                var calcPercentualDesconto = total * percentualDesconto / 100;
                                valorPercentualAcrescimo = Math.Round(calcPercentualDesconto, 2);
                                txtTotal.Text = (Convert.ToString(total + valorPercentualAcrescimo)).CasasDecimais(2);
                                // Clearing the discount zeroes its amount, and its handler skips
                                // the total because the surcharge field is still filled.
                                txtDesconto.Text = string.Empty;
                                valorPercentualDesconto = 0.0;
                            }
                            else
                            {
                                ToastAlert.Infor(context, string.Format("Acréscimo máximo de {0}%", precoProduto.acrescimoMaximo), GravityFlags.Bottom, ToastLength.Short);
                                // Rewriting the field with the cap fires this handler again, which
                                // then applies the maximum surcharge.
                                txtAcrescimo.Text = precoProduto.acrescimoMaximo.ToString().CasasDecimais(2);
                            }
                        }
                        else
                        {
                            // Same rule as the discount: with an empty surcharge the plain total
                            // returns only when no discount remains.
                            valorPercentualAcrescimo = 0.0;
                            if (string.IsNullOrEmpty(txtDesconto.Text))
                            {
                                double total = precoProdutoDefault * Convert.ToDouble(txtQuantidade.Text);
                                txtTotal.Text = (Convert.ToString(total)).CasasDecimais(2);
                            }
                        }


                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Info("txtAcrescimo: ", ex.Message);
                    }
                }
                else
                {
                    ToastAlert.Infor(context, "Informe a quantidade", GravityFlags.Bottom, ToastLength.Short);
                }
            };

            alert.SetView(view);
            alert.SetPositiveButton("Adicionar", (c, e) =>
            {
                try
                {
                    // txtTotal is empty when the quantity exceeds stock and shows 0,00 for a zero
                    // unit price.
                    var valor_Total = Converters.ToDouble(txtTotal.Text);

                    // Only a positive total is added to the order.
                    if (valor_Total > 0)
                    {
                        // The order is replaced with InsetPedido's return value, using the shown
                        // texts plus the stored amounts, floor data and price table.
                        Configuracoes.pedido = AtualizaPedido.InsetPedido(
                           Configuracoes.pedido,
                           Configuracoes.empresa,
                           produto,
                           Configuracoes.usuario,
                           pedidoInforPisos,
                           txtQuantidade.Text,
                           txtValorUnitario.Text,
                           txtAcrescimo.Text,
                           txtDesconto.Text,
                           txtTotal.Text,
                           valorPercentualAcrescimo,
                           valorPercentualDesconto,
                           tabelPrecoDefalt);

                        // The listener learns that the order changed and, through SAIR, whether
                        // the calling screen should close.
                        Intent intent = new Intent("ADD_UP_PEDIDO");
                        intent.PutExtra("SAIR", sairTela);
                        LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
                    }
                    else
                    {
                        ToastAlert.Infor(context, "Produto com valor zerado, ação não permitida.", GravityFlags.Bottom, ToastLength.Short);
                    }
                }
                catch (Exception ex)
                {
                    ToastAlert.error(context, ex.Message, GravityFlags.Bottom, ToastLength.Short);
                }
            });

            // Set after every handler is attached, so this first assignment runs the pricing and
            // fills the total.
            txtQuantidade.Text = "1";

            txtQuantidade.SetSelection(txtQuantidade.Text.Count());
            alert.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {
                // Cancel sends the same broadcast as Adicionar without changing the order, so the
                // listener runs in both cases.
                Intent intent = new Intent("ADD_UP_PEDIDO");
                intent.PutExtra("SAIR", sairTela);
                LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            });

            // For a product already in the order, the dialog opens with its quantity, shown with
            // three decimals. The assignment re-runs the quantity handler.
            var itemPED = Configuracoes.pedido.itensPedido.FirstOrDefault(r => r.codigoProduto == produto.codigo);

            if (itemPED != null)
            {
                txtQuantidade.Text = Convert.ToString(itemPED.quantidade).CasasDecimais(3); ;
            }

            alert.Show();
            // Runs after the item dialog is built, so a calculator reply can write into the
            // existing quantity field.
            VerificaCalculadoraPiso(produto);
        }


        private void VerificaCalculadoraPiso(Produto produto)
        {
            // The calculator opens only when CALCULO_QTD_CAIXAPISO is on and the product has a
            // box-to-area factor other than 0 or 1.
            var param = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "CALCULO_QTD_CAIXAPISO" && r.tipoTabela == 2);

            if (param != null && param.status)
            {

                if (produto.fatorCaixaMetros > 0 && produto.fatorCaixaMetros != 1)
                {
                    // The receiver is set up before the calculator opens, in the same static field
                    // the price release uses, so its reply can be caught.
                    receiver = new LiberacaoRemotaReceiver();
                    LocalBroadcastManager.GetInstance(context)
                      .RegisterReceiver(receiver, new IntentFilter("CALC_PISOS"));


                    new DialogItemProdutoCalcPiso(context, "CALC_PISOS").Show(Configuracoes.pedido, produto);
                }
            }

        }


        /// <summary>
        /// Handles both price-release replies and floor calculator replies; the extras in the
        /// intent tell them apart.
        /// </summary>
        [BroadcastReceiver(Enabled = true, Exported = false), IntentFilter(new[] { "LIBERACAO", "CALC_PISOS" })]
        public class LiberacaoRemotaReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // Unregisters at once, so each registration handles one reply.
                LocalBroadcastManager.GetInstance(context)
                   .UnregisterReceiver(receiver);

                receiver.ClearAbortBroadcast();

                // A reply without the LIBERACAO extra, such as a calculator result, reads as false
                // and so hides the manual price row.
                liberado = intent.GetBooleanExtra("LIBERACAO", false);
                linearLayoutPrecoProdutoZerado.Visibility = !liberado ? ViewStates.Gone : ViewStates.Visible;

                double quantidade = intent.GetDoubleExtra("QUANTIDADE", 0.0);

                var calcPiso = intent.GetBooleanExtra("CALC_PISOS", false);

                // The quantity is taken only from a calculator reply with a positive area result.
                // Setting the text fires the quantity handler, which reprices the item.
                if (calcPiso && quantidade > 0)
                {
                    txtQuantidade.Text = Convert.ToString(quantidade);
                    var JSON = intent.GetStringExtra("JSON");
                    // The calculator's JSON becomes the floor data that InsetPedido receives with
                    // the item.
                    pedidoInforPisos = JsonConvert.DeserializeObject<PedidoInforPisos>(JSON);
                }
            }
        }

        [BroadcastReceiver(Enabled = true, Exported = false), IntentFilter(new[] { "LIBERACAO_DESCONTO" })]
        public class LiberacaoRemotaDescReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                LocalBroadcastManager.GetInstance(context)
                   .UnregisterReceiver(receiverDesc);

                // This local variable shadows the static liberado, so a discount release never
                // changes the price-release state.
                var liberado = intent.GetBooleanExtra("LIBERACAO", false);

                // When granted, the release button is hidden and the discount cap becomes the
                // fiscal cap. When denied, both stay as they were.
                btnLiberarSenha.Visibility = !liberado ? ViewStates.Visible : ViewStates.Gone;
                descontoMaximo = !liberado ? descontoMaximo : descontoMaximoFiscal;
            }
        }

        #region Buttons Menos e mais
        /// <summary>
        /// Promotion and wholesale prices turn this off so that no discount can be stacked on a
        /// special price. The surcharge controls are left as they are.
        /// </summary>
        private void EnabledDescontoBtns(bool v)
        {
            txtDesconto.Enabled = v;
            btnDescontoMenos.Enabled = v;
            btnDescontoMais.Enabled = v;
        }

        private void ButtonsMaisMenos()
        {
            btnQuantidadeMais.Click += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(txtQuantidade.Text))
                {
                    try
                    {
                        // A fractional quantity such as "1,500" is parsed too, and one whole unit
                        // is added to it.
                        double valor = Convert.ToDouble(txtQuantidade.Text) + 1;
                        txtQuantidade.Text = valor.ToString();
                    }
                    catch (Exception ex)
                    {
                        txtQuantidade.Text = "1";
                    }
                }
                else
                {
                    txtQuantidade.Text = "1";
                }
            };

            btnQuantidadeMenos.Click += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(txtQuantidade.Text))
                {
                    try
                    {
                        // The floor is 1: "2" becomes "1", and "1" goes to 0 and is reset to "1".
                        // An unparsable text also falls back to "1".
                        double valor = Convert.ToDouble(txtQuantidade.Text) - 1;
                        valor = valor <= 0 ? 1 : valor;
                        txtQuantidade.Text = valor.ToString();
                    }
                    catch (Exception ex)
                    {
                        txtQuantidade.Text = "1";
                    }
                }
                else
                {
                    txtQuantidade.Text = "1";
                }
            };

            btnAcrescimoMais.Click += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(txtAcrescimo.Text))
                {
                    try
                    {
                        // Only the whole part before the comma counts, so "5,75" becomes "6,00". A
                        // result of 99 resets the field to "1,00".
                        int valor = Convert.ToInt32(txtAcrescimo.Text.Split(',')[0]) + 1;

                        if (valor == 99)
                        {
                            txtAcrescimo.Text = "1,00";
                        }
                        else
                        {
                            txtAcrescimo.Text = string.Format("{0},00", valor);
                        }
                    }
                    catch (Exception ex)
                    {
                        txtAcrescimo.Text = "1,00";
                    }
                }
                else
                {
                    txtAcrescimo.Text = "1,00";
                }
            };

            btnAcrescimoMenos.Click += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(txtAcrescimo.Text))
                {
                    try
                    {
                        // Going down from "1,00" gives 0, which is reset to "1,00", so this button
                        // never goes below 1. On an empty field it leaves the field empty.
                        int valor = Convert.ToInt32(txtAcrescimo.Text.Split(',')[0]) - 1;

                        if (valor <= 0)
                        {
                            txtAcrescimo.Text = "1,00";
                        }
                        else
                        {
                            txtAcrescimo.Text = string.Format("{0},00", valor);
                        }
                    }
                    catch (Exception ex)
                    {
                        txtAcrescimo.Text = "1,00";
                    }
                }
                else
                {
                    txtAcrescimo.Text = string.Empty;
                }
            };

            btnDescontoMais.Click += (sender, e) =>
            {

                if (!string.IsNullOrEmpty(txtDesconto.Text))
                {
                    try
                    {
                        // There is no upper limit here; the discount handler clamps the value to
                        // descontoMaximo.
                        int valor = Convert.ToInt32(txtDesconto.Text.Split(',')[0]) + 1;
                        txtDesconto.Text = string.Format("{0},00", valor);
                    }
                    catch (Exception ex)
                    {
                        txtDesconto.Text = "1,00";
                    }
                }
                else
                {
                    txtDesconto.Text = "1,00";
                }
            };

            btnDescontoMenos.Click += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(txtDesconto.Text))
                {
                    try
                    {
                        // Like the surcharge, a value of 0 or less becomes "1,00", so a discount
                        // can only be removed by clearing the field.
                        int valor = Convert.ToInt32(txtDesconto.Text.Split(',')[0]) - 1;

                        if (valor <= 0)
                        {
                            txtDesconto.Text = "1,00";
                        }
                        else
                        {
                            txtDesconto.Text = string.Format("{0},00", valor);
                        }
                    }
                    catch (Exception ex)
                    {
                        txtDesconto.Text = "1,00";
                    }
                }
                else
                {
                    txtDesconto.Text = "1,00";
                }
            };

            btnPrecoProdutoZeradoMais.Click += (sender, e) =>
            {

                if (!string.IsNullOrEmpty(txtPrecoProdutoZerado.Text))
                {
                    try
                    {
                        // Each new text fires the zero-price field's handler, which updates the
                        // unit price and the total.
                        int valor = Convert.ToInt32(txtPrecoProdutoZerado.Text.Split(',')[0]) + 1;
                        txtPrecoProdutoZerado.Text = string.Format("{0},00", valor);
                    }
                    catch (Exception ex)
                    {
                        txtPrecoProdutoZerado.Text = "1,00";
                    }
                }
                else
                {
                    txtPrecoProdutoZerado.Text = "1,00";
                }
            };

            btnPrecoProdutoZeradoMenos.Click += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(txtPrecoProdutoZerado.Text))
                {
                    try
                    {
                        // The manual price never goes below 1,00 through this button.
                        int valor = Convert.ToInt32(txtPrecoProdutoZerado.Text.Split(',')[0]) - 1;

                        if (valor <= 0)
                        {
                            txtPrecoProdutoZerado.Text = "1,00";
                        }
                        else
                        {
                            txtPrecoProdutoZerado.Text = string.Format("{0},00", valor);
                        }
                    }
                    catch (Exception ex)
                    {
                        txtPrecoProdutoZerado.Text = "1,00";
                    }
                }
                else
                {
                    txtPrecoProdutoZerado.Text = "1,00";
                }
            };
        }


        #endregion

        #region Promocao produto
        private void ProdutoPromocao(double quantidade, double quantidadeEstoque)
        {
            // A promotion takes precedence over a granted release and over wholesale pricing.
            if (promocaoItem != null)
            {
                // A promotion type other than these three changes neither the price nor the
                // discount controls.
                switch (promocaoItem.promocao.codigoTipo)
                {
                    case 11://Por período
                        precoProdutoDefault = PorPeriodo(promocaoItem);
                        txtValorUnitario.Text = Convert.ToString(precoProdutoDefault).CasasDecimais(2);
                        EnabledDescontoBtns(false);
                        break;
                    case 12://Por estoque   
                        // The stock passed in is precoProduto.estoque_atual, not the quantity
                        // being sold.
                        precoProdutoDefault = PorEstoque(promocaoItem, quantidadeEstoque);
                        txtValorUnitario.Text = Convert.ToString(precoProdutoDefault).CasasDecimais(2);
                        EnabledDescontoBtns(false);
                        break;
                    case 13://Por quantidade
                        precoProdutoDefault = PorQuantidade(promocaoItem, quantidade);
                        txtValorUnitario.Text = Convert.ToString(precoProdutoDefault).CasasDecimais(2);
                        EnabledDescontoBtns(false);
                        break;
                }
            }
            else
            {
                EnabledDescontoBtns(true);

                // A released price comes from the manual price field, whose own handler has
                // already updated the unit label.
                if (liberado)
                {
                    precoProdutoDefault = txtPrecoProdutoZerado.Text.ToDouble();
                }
                else
                {
                    if (IsAtacarejo(precoProduto))
                    {
                        // Wholesale pricing depends on quantity and disables the discount, as a
                        // promotion does.
                        precoProdutoDefault = ModuloAtacArejo(quantidade);
                        txtValorUnitario.Text = Convert.ToString(precoProdutoDefault).CasasDecimais(2);
                        EnabledDescontoBtns(false);
                    }
                    else
                    {
                        EnabledDescontoBtns(true);
                    }
                }
            }
        }

        private double ModuloAtacArejo(double quantidadeProduto)
        {
            // The regular price is shown as the original value so the wholesale price can be
            // compared with it.
            txtValorOriginal.Text = Convert.ToString(precoProduto.precoRemarcacao).CasasDecimais(2);

            txtProdutoPromocao.Visibility = ViewStates.Visible;
            linearLayoutProdutoPromocao.Visibility = ViewStates.Visible;


            // Example: a minimum of 12 with quantity 5 shows "adicione mais 7" and keeps the
            // regular price and price table. From 12 on, the wholesale table and its price are
            // used.
            if (quantidadeProduto >= precoProduto.qtd_minima_atacado)
            {
                txtProdutoPromocao.Text = "Produto atacarejo.";
                // The chosen table name goes to InsetPedido with the item.
                tabelPrecoDefalt = pTabelaAtacarejo.valor;
                return SelecionaTableAtacarejo();
            }
            else
            {
                var total = (precoProduto.qtd_minima_atacado - quantidadeProduto);
                txtProdutoPromocao.Text = string.Format("Produto atacarejo, adicione mais {0}.", total);
                tabelPrecoDefalt = tabelaPreco.descricaoSistema;
                return precoProduto.precoRemarcacao;
            }
        }

        private double PorPeriodo(ProdutoPromocaoItem promocaoItem)
        {
            try
            {
                txtProdutoPromocao.Text = string.Format("Produto em promoção: {0}.", promocaoItem.promocao.tipoNome);

                // Promotion end is dataFim plus horaFim, the date written year-month-day so that
                // every culture reads it alike. If parsing fails, the regular price is used.
                var datetime = Convert.ToDateTime(string.Concat(promocaoItem.promocao.dataFim.FormataDateTimer("yyyy-MM-dd"), " ", promocaoItem.promocao.horaFim));

                // The promotional price holds only until the end moment. From then on, the regular
                // price is used.
                if (datetime > DateTime.Now)
                {
                    return promocaoItem.precoPromocional;
                }

                return promocaoItem.precoRemar;
            }
            catch (Exception ex)
            {
                return promocaoItem.precoRemar;
            }
        }

        private double PorEstoque(ProdutoPromocaoItem promocaoItem, double quantidadeEstoque)
        {
            txtProdutoPromocao.Text = string.Format("Produto em promoção: {0}.", promocaoItem.promocao.tipoNome);

            // The promotional price holds while any stock is left. With zero or negative stock,
            // the regular price is used.
            if (quantidadeEstoque > 0)
            {
                return promocaoItem.precoPromocional;
            }

            return promocaoItem.precoRemar;
        }

        private double PorQuantidade(ProdutoPromocaoItem promocaoItem, double quantidadeProduto)
        {
            // Example: a promotional quantity of 6 with 4 in the order shows "adicione mais 2" at
            // the regular price, and from 6 on the promotional price applies.
            if (quantidadeProduto >= promocaoItem.quantidadePromocional)
            {
                txtProdutoPromocao.Text = "Produto entrou em promoção.";
                return promocaoItem.precoPromocional;
            }
            else
            {
                var total = (promocaoItem.quantidadePromocional - quantidadeProduto);
                txtProdutoPromocao.Text = string.Format("Produto em promoção, adicione mais {0}, para entrar na promoção.", total);
                return promocaoItem.precoRemar;
            }
        }

        #endregion
    }
}
