/*
 * Shows a non-cancelable dialog where an order-wide discount or surcharge is entered as a
 * percentage or as an amount. It previews the resulting totals, and on Aplicar it passes a
 * percentage to AtualizaPedido and broadcasts the caller's action string. Show reads the seller
 * and fiscal maximum-discount parameters and splits the order into discountable and promotion
 * totals through VerificaProdutoPromocao. It then wires handlers that all write the shared
 * descPercentual field. The ceiling, the release button and the receiver are static so the nested
 * receiver can raise the ceiling to the fiscal maximum when DialogSolicitarLiberacao broadcasts
 * LIBERACAO back.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Adapters;
using PDVMobile.Utils;

namespace PDVMobile.AlertDialogs
{
    public class DialogDescontoAcrescimoPedido
    {
        /// <summary>
        /// Only one receiver is kept across all instances, and a new release request unregisters
        /// the previous one before registering its own.
        /// </summary>
        static LiberacaoRemotaReceiver receiver;
        readonly string aciton;
        readonly Activity context;
        Pedido pedido;
        private EditText txtPercentual, txtValor;
        /// <summary>
        /// The button is static so the nested receiver can hide or show it once a release answer
        /// arrives.
        /// </summary>
        static Button btnLiberarSenha;
        /// <summary>
        /// This is the percentage that Aplicar sends. Both text fields write it, and emptying a
        /// field resets it to 0.
        /// </summary>
        double descPercentual = 0;
        /// <summary>
        /// These are static because LiberacaoRemotaReceiver replaces descontoMaximoVendedor with
        /// descontoMaximoFiscal when a release is granted.
        /// </summary>
        static double descontoMaximoVendedor = 0, descontoMaximoFiscal = 0;
        static bool _liberado;
        /// <summary>
        /// This is the sum of the discountable and promotion totals, and it is shown as the gross
        /// value.
        /// </summary>
        private double valorTotalBruto;
        private double valorTotalProdutoPromocao;
        private double valorTotalProduto;
        private bool permitirDescProdutoPromocao;
        TextView lblTotalBruto,lblValorLiquido,lblValorAcrescimo,lblValorDesconto,lblValorPromocao;
        Button btnPercentualMais, btnPercentualMenos;
        /// <summary>
        /// The handler references are kept so the plus/minus buttons can be unbound before they are
        /// rebound to the other input field.
        /// </summary>
        EventHandler percentualMaisHandler, percentualMenosHandler;
        /// <summary>
        /// When liberado is true, Show uses the fiscal maximum as the ceiling from the start.
        /// Because _liberado is static, each new instance overwrites it.
        /// </summary>
        public DialogDescontoAcrescimoPedido(string aciton, Activity context, Pedido pedido, bool liberado = false)
        {
            this.aciton = aciton;
            this.context = context;
            this.pedido = pedido;
            _liberado = liberado;
        }

        public void Show()
        {
            LayoutInflater layoutInflater = context.LayoutInflater;
            AlertDialog.Builder alerBuilder = new AlertDialog.Builder(context);
            alerBuilder.SetTitle("Desconto/Acréscimo");
            alerBuilder.SetCancelable(false);
            var view = layoutInflater.Inflate(Resource.Layout.fragment_dialog_desconto_pedido, null);

            var rButtonDesconto = view.FindViewById<RadioButton>(Resource.Id.r_button_desconto);
            var rButtonAcrescimo = view.FindViewById<RadioButton>(Resource.Id.r_button_acrescimo);
            var rDescontoPercentual = view.FindViewById<RadioButton>(Resource.Id.r_desconto_percentual);
            var rDescontoValor = view.FindViewById<RadioButton>(Resource.Id.r_desconto_valor);
            btnLiberarSenha = view.FindViewById<Button>(Resource.Id.btn_liberar_senha);
            btnPercentualMais = view.FindViewById<Button>(Resource.Id.btnPercentualMais);
            btnPercentualMenos = view.FindViewById<Button>(Resource.Id.btnPercentualMenos);
            txtPercentual = view.FindViewById<EditText>(Resource.Id.txtPercentual);
            txtValor = view.FindViewById<EditText>(Resource.Id.txt_desconto_valor);
            lblTotalBruto = view.FindViewById<TextView>(Resource.Id.lbl_valor_bruto);
            lblValorDesconto = view.FindViewById<TextView>(Resource.Id.lbl_valor_desconto);
            lblValorAcrescimo = view.FindViewById<TextView>(Resource.Id.lbl_valor_acrescimo);
            lblValorLiquido = view.FindViewById<TextView>(Resource.Id.lbl_valor_liquido);
            lblValorPromocao = view.FindViewById<TextView>(Resource.Id.lbl_valor_promocao);
            txtValor.AddTextChangedListener(new Utils.MoneyMask(txtValor, 2));
            txtPercentual.AddTextChangedListener(new Utils.MoneyMask(txtPercentual, 2));
            //Verifica o desconto permitido pelo vendedor
            Parametro descMax = Configuracoes.listParametro.SingleOrDefault(r => r.tipoTabela == 1 && r.flags == "DESCMAXIMO");
            // A missing parameter gives a ceiling of 0, so any positive discount is clamped back
            // in the text handlers. The SingleOrDefault lookups throw if more than one parameter
            // matches.
            descontoMaximoVendedor = descMax == null ? 0 : descMax.valor.ToDouble();
            //Verifica o desconto permitido máximo do Supervisor
            Parametro descMaxFiscal = Configuracoes.listParametro.SingleOrDefault(r => r.tipoTabela == 1 && r.flags == "DESCMAXIMO_FISCAL");
            descontoMaximoFiscal = descMaxFiscal == null ? 0 : descMaxFiscal.valor.ToDouble();

            ConfiguracaoErp permitPromocao = Configuracoes.listConfiguracoes.SingleOrDefault(r => r.flags == "PROMO_PERMITIR_DESCONTO");
            // A missing or false PROMO_PERMITIR_DESCONTO keeps promotion items out of the discount
            // base.
            permitirDescProdutoPromocao = permitPromocao != null && permitPromocao.valor.TOBoolean();

            if (_liberado)
            {
                // Inside this branch the expression always takes descontoMaximoFiscal, so an
                // already-released dialog starts at the fiscal ceiling.
                descontoMaximoVendedor = !_liberado ? descontoMaximoVendedor : descontoMaximoFiscal;
                btnLiberarSenha.Visibility = ViewStates.Gone;
            }
            else
            {
                // The release button is offered only when a release would raise the ceiling. For
                // example, a seller maximum of 5 with a fiscal maximum of 10 shows it, while 10
                // with 10 hides it.
                btnLiberarSenha.Visibility = descontoMaximoFiscal > descontoMaximoVendedor ? ViewStates.Visible : ViewStates.Gone;
            }
            // This must run before the gross total is computed, because it fills valorTotalProduto
            // and valorTotalProdutoPromocao by adding to their starting zeros.
            VerificaProdutoPromocao();
            valorTotalBruto = valorTotalProduto + valorTotalProdutoPromocao;
            lblTotalBruto.Text = FormataString.CasasDecimais(valorTotalBruto, 2);
            // The plus/minus buttons start bound to the percentage field, matching its default
            // visibility.
            EnventoBtnDesconto(txtPercentual);

            // The receiver is registered before the release dialog opens. The "LIBERACAO" flag
            // handed to DialogSolicitarLiberacao is the action it broadcasts on success, so the
            // answer reaches this receiver.
            btnLiberarSenha.Click += (sender, e) =>
            {
                if (receiver != null)
                    LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                receiver = new LiberacaoRemotaReceiver();
                LocalBroadcastManager.GetInstance(context).RegisterReceiver(receiver,
                   new IntentFilter("LIBERACAO"));
                var mensagem = "Liberação de desconto e acréscimo no total do pedido.";
                new DialogSolicitarLiberacao(context).SolicitarLiberacaoShowAsync(PDVMobile.Fragments.FragmentCapa._cliente, "LIBERACAO",
                        "Solicitação alteração desconto/acréscimo máximo permitido.", mensagem
                    );

            };

            // Switching between discount and surcharge clears the inputs and the preview labels,
            // so values computed in the other mode are not carried over.
            rButtonDesconto.Click += (o, e) =>
            {
                txtPercentual.Text = string.Empty;
                txtValor.Text = string.Empty;
                lblValorAcrescimo.Text = "0,00";
                lblValorDesconto.Text = "0,00";
                lblValorLiquido.Text = "0,00";
            };
            rButtonAcrescimo.Click += (o, e) =>
            {
                txtPercentual.Text = string.Empty;
                txtValor.Text = string.Empty;
                lblValorAcrescimo.Text = "0,00";
                lblValorDesconto.Text = "0,00";
                lblValorLiquido.Text = "0,00";
            };

            // Switching the input type shows one field, hides the other and rebinds the plus/minus
            // buttons to the visible field.
            rDescontoPercentual.Click += (o, e) =>
            {

                txtPercentual.Visibility = ViewStates.Visible;
                txtPercentual.Text = string.Empty;
                txtValor.Visibility = ViewStates.Gone;
                EnventoBtnDesconto(txtPercentual);
            };

            rDescontoValor.Click += (o, e) =>
            {

                txtValor.Visibility = ViewStates.Visible;
                txtValor.Text = string.Empty;
                txtPercentual.Visibility = ViewStates.Gone;
                EnventoBtnDesconto(txtValor);
            };

            // A surcharge is applied to discountable plus promotion totals with no ceiling, while
            // a discount applies only to valorTotalProduto. For example, with 100 discountable and
            // 50 in promotion, 10% as a surcharge gives 15,00 and a net of 165,00. The same 10% as
            // a discount gives 10,00 and a net of 140,00.
            txtPercentual.TextChanged += (o, e) =>
            {
                if (!string.IsNullOrEmpty(txtPercentual.Text))
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(e.Text.ToString()))
                        {
                            descPercentual = Convert.ToDouble(e.Text.ToString());
                            if (rButtonAcrescimo.Checked)
                            {
                                var totalComProdPromocao = (valorTotalProduto + valorTotalProdutoPromocao);
                                var valorDesc = totalComProdPromocao * descPercentual / 100;
                                var valorDescArredondado = Math.Round(valorDesc, 2);
                                lblValorLiquido.Text = FormataString.CasasDecimais(Convert.ToString(totalComProdPromocao + valorDescArredondado),2);
                                lblValorAcrescimo.Text = FormataString.CasasDecimais(valorDescArredondado,2);
                            }
                            else
                            {
                                if (descontoMaximoVendedor >= descPercentual)
                                {
                                    var valorDesconto = valorTotalProduto * descPercentual / 100;
                                    var valorDescontoArredondado = Math.Round(valorDesconto, 2);
                                    var totalComProdPromocao = valorTotalProduto + valorTotalProdutoPromocao;

                                    lblValorLiquido.Text = FormataString.CasasDecimais(Convert.ToString(totalComProdPromocao - valorDescontoArredondado),2);
                                    lblValorDesconto.Text = FormataString.CasasDecimais(valorDescontoArredondado,2);
                                }
                                else
                                {
                                    // Writing the ceiling back into the field fires this handler
                                    // again with the maximum, which then passes the check and
                                    // refreshes the labels.
                                    txtPercentual.Text = FormataString.CasasDecimais(descontoMaximoVendedor, 2);
                                    ToastAlert.Infor(context, String.Format("Desconto máximo de {0}%", descontoMaximoVendedor), GravityFlags.Bottom, ToastLength.Short);
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(txtPercentual.Text))
                        {
                            lblValorAcrescimo.Text = "0,00";
                            lblValorDesconto.Text = "0,00";
                            lblValorLiquido.Text = "0,00";
                        }
                        // The text may have been rewritten above, so the caret is moved back to
                        // the end.
                        txtPercentual.SetSelection(txtPercentual.Text.Count());
                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Info("txtDesconto: ", ex.Message);

                    }
                }
                else
                {
                    // An empty field sends a zero percentage on Aplicar, but the preview labels
                    // keep their last values.
                    descPercentual = 0;
                }
            };
            txtValor.TextChanged += (o, e) =>
            {
                if (!string.IsNullOrEmpty(txtValor.Text))
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(e.Text.ToString()))
                        {
                            // A discount amount is turned into a percentage of the local
                            // valorTotalProduto, a surcharge amount into a percentage of
                            // pedido.valorTotalProduto. From here on the same percentage
                            // path as the percent field is used, and descPercentual is what
                            // Aplicar sends.
                            descPercentual = CalcHelper.RetornaPorcentagem(rButtonAcrescimo.Checked ? pedido.valorTotalProduto.TODouble() : valorTotalProduto, Convert.ToDouble(e.Text.ToString()));

                            // From here on, the logic mirrors the percentage handler and uses the
                            // derived descPercentual.
                            if (rButtonAcrescimo.Checked)
                            {
                                var totalComProdPromocao = (valorTotalProduto + valorTotalProdutoPromocao);
                                var valorDesc = totalComProdPromocao * descPercentual / 100;
                                var valorDescArredondado = Math.Round(valorDesc, 2);
                                lblValorLiquido.Text = FormataString.CasasDecimais(Convert.ToString(totalComProdPromocao + valorDescArredondado),2);
                                lblValorAcrescimo.Text = FormataString.CasasDecimais(valorDescArredondado,2);
                            }
                            else
                            {
                                if (descontoMaximoVendedor >= descPercentual)
                                {
                                    var valorDesconto = valorTotalProduto * descPercentual / 100;
                                    var valorDescontoArredondado = Math.Round(valorDesconto, 2);
                                    var totalComProdPromocao = valorTotalProduto + valorTotalProdutoPromocao;

                                    lblValorLiquido.Text = FormataString.CasasDecimais(Convert.ToString(totalComProdPromocao - valorDescontoArredondado),2);
                                    lblValorDesconto.Text = FormataString.CasasDecimais(valorDescontoArredondado,2);
                                }
                                else
                                {
                                    // The seller's maximum percentage is turned back into an
                                    // amount of valorTotalProduto. That amount is written into the
                                    // field, which re-enters this handler, and it is also shown in
                                    // the toast.
                                    var valorDesconto = CalcHelper.RetornaValorPorcentagem(valorTotalProduto, descontoMaximoVendedor);
                                    txtValor.Text = FormataString.CasasDecimais(valorDesconto,2);
                                    ToastAlert.Infor(context, String.Format("Desconto máximo de R$ {0}.", txtValor.Text), GravityFlags.Bottom, ToastLength.Short);
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(txtValor.Text))
                        {
                            lblValorAcrescimo.Text = "0,00";
                            lblValorDesconto.Text = "0,00";
                            lblValorLiquido.Text = "0,00";
                        }
                        txtValor.SetSelection(txtValor.Text.Count());
                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Info("txtDesconto: ", ex.Message);
                    }
                }
                else
                {
                    descPercentual = 0;
                }
            };

            alerBuilder.SetView(view);
            // Cancelar broadcasts the caller's action without DESCONTO_VENDA, so a listener can
            // tell a cancel from an applied change.
            alerBuilder.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {
                Intent intent = new Intent(aciton);
                LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            });
            alerBuilder.SetPositiveButton("Aplicar", (c, e) =>
            {

                try
                {
                    // rButtonDesconto.Checked selects discount or surcharge, and descPercentual is
                    // the percentage whichever field produced it. If this throws, only a toast is
                    // shown and no broadcast is sent.
                    AtualizaPedido.AtualizaPedidoAllItensDescAcrescimo(pedido, Configuracoes.promocaoItems, Configuracoes.usuario, permitirDescProdutoPromocao, rButtonDesconto.Checked, descPercentual);
                    Intent intent = new Intent(aciton);
                    intent.PutExtra("DESCONTO_VENDA", true);
                    LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);

                }
                catch (Exception ex)
                {
                    ToastAlert.error(context, "Error: " + ex.Message, GravityFlags.Bottom, ToastLength.Long);
                }
            });
            AlertDialog alert = alerBuilder.Show();
            
        }
        /// <summary>
        /// Items whose codigoProduto appears in Configuracoes.promocaoItems go to the promotion
        /// total unless promotion discounts are allowed; otherwise, they go to the discountable
        /// total. For example, a promotion item of 100 and a normal item of 50 give a promotion
        /// total of 100 and a discountable total of 50. When promotion discounts are allowed, all
        /// 150 is discountable and lblValorPromocao is not written.
        /// </summary>
        private void VerificaProdutoPromocao()
        {
            pedido.itensPedido.ForEach(r =>
            {
                var prodPromocao = Configuracoes.promocaoItems.FirstOrDefault(p => p.codigoProduto == r.codigoProduto);
                //Verifica se permite dar desconto em produto que está em promoção
                if (prodPromocao != null && !permitirDescProdutoPromocao)
                {
                    valorTotalProdutoPromocao = Convert.ToDouble(valorTotalProdutoPromocao) + Convert.ToDouble(r.valorTotalOriginal);
                    lblValorPromocao.Text = FormataString.CasasDecimais(valorTotalProdutoPromocao, 2);
                }
                else
                {
                    valorTotalProduto = Convert.ToDouble(valorTotalProduto) + Convert.ToDouble(r.valorTotalOriginal);
                }
            });
        }
        /// <summary>
        /// Previous handlers are removed first, so the plus/minus buttons only ever step the field
        /// passed in the most recent call.
        /// </summary>
        private void EnventoBtnDesconto(EditText text)
        {
            if (percentualMaisHandler != null)
                btnPercentualMais.Click -= percentualMaisHandler;
            if (percentualMenosHandler != null)
                btnPercentualMenos.Click -= percentualMenosHandler;
            percentualMaisHandler = (object sender, EventArgs e) => 
            {
                if (!String.IsNullOrEmpty(text.Text))
                {

                    try
                    {
                        // Only the integer part before the comma is stepped, and the cents are
                        // reset. For example, "12,50" becomes "13,00". Setting the text fires
                        // TextChanged, so the preview and ceiling check run again.
                        int resultado = Convert.ToInt32(text.Text.Split(',')[0]) + 1;
                        text.Text = $"{resultado},00";
                    }
                    catch (Exception ex)
                    {

                        // Text that does not parse as an integer restarts at 1,00.
                        text.Text = "1,00";
                    }

                }
                else
                {
                    text.Text = "1,00";
                }
            };
            btnPercentualMais.Click += percentualMaisHandler;
            percentualMenosHandler = (object sender, EventArgs e) => 
            {
                if (!String.IsNullOrEmpty(text.Text))
                {

                    try
                    {
                        // The value never goes below 1. For example, "1,00" steps to 0, which is
                        // replaced by "1,00".
                        int resultado = Convert.ToInt32(text.Text.Split(',')[0]) - 1;

                        if(resultado <= 0)
                        {
                            text.Text = "1,00";
                            return;
                        }

                        text.Text = $"{resultado},00";

                    }
                    catch (Exception ex)
                    {
                        text.Text = "1,00";
                    }

                }
                else
                {
                    text.Text = "1,00";
                }
            };
            btnPercentualMenos.Click += percentualMenosHandler;
        }

        /// <summary>
        /// The receiver unregisters itself through the static field and reads the LIBERACAO extra.
        /// A true value raises the seller ceiling to the fiscal one and hides the release button. A
        /// false value keeps the ceiling and shows the button again. A value already typed is not
        /// rechecked until the field changes.
        /// </summary>
        [IntentFilter(new[] { "LIBERACAO" }), BroadcastReceiver(Enabled = true, Exported = false)]
        public class LiberacaoRemotaReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                receiver.ClearAbortBroadcast();
                _liberado = intent.GetBooleanExtra("LIBERACAO", false);
                descontoMaximoVendedor = !_liberado ? descontoMaximoVendedor : descontoMaximoFiscal;
                btnLiberarSenha.Visibility = !_liberado ? ViewStates.Visible : ViewStates.Gone;
            }
        }
    }
}
