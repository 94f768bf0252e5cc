/*
 * Shows a floor-tile calculator for one product of an order and returns the result to the caller
 * through a local broadcast. Show prefills the fields from any saved PedidoInforPisos for the
 * order and product. It then chains TextChanged handlers: length, width or loss rewrite the metros
 * field, and a change to metros recomputes the boxes needed and the square metres those boxes
 * cover. Add copies every field into inforPisos and broadcasts it as JSON with a quantity, while
 * Cancel broadcasts a false flag and zero. The CALC_PISO_M2 parameter decides whether that
 * quantity is metres or boxes, and the plus and minus buttons step each field by whole units.
 */
using System;
using Android.Content;
using Android.Widget;
using PDVMobile.Utils;
using Android.App;
using ForcaDeVendas.Dominio.Helpers;
using Android.Views;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Android.Support.V4.Content;
using Newtonsoft.Json;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using System.Linq;
using Com.Sellevoprinter.Sdk;
using Org.Json;

namespace PDVMobile.AlertDialogs
{
    public class DialogItemProdutoCalcPiso
    {
        private readonly Context context;
        private TextView txtQtMetrosNecessarios, txtQtCaixaNecessaria, txtNome, txtQtMetrosCaixa;
        private EditText txtComprimento, txtLargura, txtPerda, txtMetros;
        /// <summary>
        /// Set on each Show from the CALC_PISO_M2 parameter; when true, Add sends metres instead of
        /// boxes as QUANTIDADE.
        /// </summary>
        private bool calcPisoMetros = false;

        /// <summary>
        /// Holds either the saved record for this order and product or a new one; Add writes into
        /// this same object, so a saved record's codigo is carried into the JSON.
        /// </summary>
        private PedidoInforPisos inforPisos;
        private Button btnComprimentoMais, btnLarguraMais, btnPerdaMais, btnMetrosMais, btnComprimentoMenos, btnLarguraMenos, btnPerdaMenos, btnMetrosMenos;

        /// <summary>
        /// Action for both broadcasts, so only receivers registered for this string get the result.
        /// </summary>
        private string intentFilter;

        public DialogItemProdutoCalcPiso(Context context, string intentFilter)
        {
            this.context = context;
            this.intentFilter = intentFilter;
        }

        public void Show(Pedido pedido, Produto produto)
        {
            // SingleOrDefault throws if more than one parameter has this flag and table type 2;
            // with no match, calcPisoMetros stays false.
            var parametro = Configuracoes.listParametro.Where(r => r.flags == "CALC_PISO_M2" && r.tipoTabela == 2).SingleOrDefault();

            calcPisoMetros = (parametro != null) && parametro.status;
            var layoutInflater = LayoutInflater.From(context);
            var alertDialog = new AlertDialog.Builder(context);
            alertDialog.SetTitle("Cálculo de caixa de piso");
            alertDialog.SetCancelable(false);

            var view = layoutInflater.Inflate(Resource.Layout.item_pedido_calc_piso, null);

            txtComprimento = view.FindViewById<EditText>(Resource.Id.comprimento);
            txtLargura = view.FindViewById<EditText>(Resource.Id.largura);
            txtPerda = view.FindViewById<EditText>(Resource.Id.perda);
            txtMetros = view.FindViewById<EditText>(Resource.Id.metros);
            txtNome = view.FindViewById<TextView>(Resource.Id.nome);
            txtQtMetrosNecessarios = view.FindViewById<TextView>(Resource.Id.qtMetrosNecessarios);
            txtQtCaixaNecessaria = view.FindViewById<TextView>(Resource.Id.qtCaixaNecessaria);
            txtQtMetrosCaixa = view.FindViewById<TextView>(Resource.Id.qtMetrosCaixa);

            txtComprimento.AddTextChangedListener(new MoneyMask(txtComprimento, 2));
            txtLargura.AddTextChangedListener(new MoneyMask(txtLargura, 2));
            txtPerda.AddTextChangedListener(new MoneyMask(txtPerda, 2));
            txtMetros.AddTextChangedListener(new MoneyMask(txtMetros, 2));

            btnComprimentoMenos = view.FindViewById<Button>(Resource.Id.btnComprimentoMenos);
            btnComprimentoMais = view.FindViewById<Button>(Resource.Id.btnComprimentoMais);

            btnLarguraMenos = view.FindViewById<Button>(Resource.Id.btnLarguraMenos);
            btnLarguraMais = view.FindViewById<Button>(Resource.Id.btnLarguraMais);

            btnPerdaMenos = view.FindViewById<Button>(Resource.Id.btnPerdaMenos);
            btnPerdaMais = view.FindViewById<Button>(Resource.Id.btnPerdaMais);

            btnMetrosMenos = view.FindViewById<Button>(Resource.Id.btnMetrosMenos);
            btnMetrosMais = view.FindViewById<Button>(Resource.Id.btnMetrosMais);

            txtNome.Text = produto.nome;
            // Shows the product's box factor first; a saved record overwrites this text below.
            txtQtMetrosCaixa.Text = FormataString.CasasDecimais(produto.fatorCaixaMetros, 2);

            using (var pedidoInforPisosDao = new PedidoInforPisosDao())
            {
                // .Result blocks the calling thread until the DAO query completes.
                inforPisos = pedidoInforPisosDao.GetForProdutoAsync(pedido.codigo, produto.codigo).Result;

                // A record counts as saved only if its codigo is positive; otherwise a fresh
                // record is used and the inputs stay empty.
                if (inforPisos != null && inforPisos.codigo > 0)
                {
                    txtComprimento.Text = FormataString.CasasDecimais(inforPisos.valorComprimento, 2);
                    txtLargura.Text = FormataString.CasasDecimais(inforPisos.valorLargura, 2);
                    txtPerda.Text = FormataString.CasasDecimais(inforPisos.perPerda, 2);
                    txtMetros.Text = FormataString.CasasDecimais(inforPisos.valorMetros, 2);
                    // These fields are filled before the TextChanged handlers are attached further
                    // down, so the saved results are shown as stored and not recomputed.
                    txtQtMetrosNecessarios.Text = FormataString.CasasDecimais(inforPisos.quantidadeMetros, 2);
                    txtQtCaixaNecessaria.Text = FormataString.CasasDecimais(inforPisos.quantidadaCaixa, 2);
                    txtQtMetrosCaixa.Text = FormataString.CasasDecimais(inforPisos.fatorCaixa, 2);
                    // The text shows the saved factor, while the record itself takes the product's
                    // current factor; Add sets it from the product again in any case.
                    inforPisos.fatorCaixa = produto.fatorCaixaMetros;
                }
                else
                {
                    inforPisos = new PedidoInforPisos();
                }
            }

            alertDialog.SetView(view);

            alertDialog.SetPositiveButton("Adicionar", (c, e) =>
            {
                try
                {
                    // Boxes and metres are read back from the computed text views, not recomputed
                    // here.
                    var qtCaixas = Converters.ToDouble(txtQtCaixaNecessaria.Text);
                    var qtMetros = Converters.ToDouble(txtQtMetrosNecessarios.Text);

                    inforPisos.quantidadaCaixa = qtCaixas;
                    inforPisos.quantidadeMetros = qtMetros;
                    inforPisos.valorComprimento = Converters.ToDouble(txtComprimento.Text);
                    inforPisos.valorLargura = Converters.ToDouble(txtLargura.Text);
                    inforPisos.perPerda = Converters.ToDouble(txtPerda.Text);
                    inforPisos.valorMetros = Converters.ToDouble(txtMetros.Text);
                    inforPisos.fatorCaixa = produto.fatorCaixaMetros;

                    // Both values must be positive. For example, an empty metros field leaves the
                    // boxes at 0, which shows the info toast and sends no broadcast.
                    if (qtCaixas > 0 && qtMetros > 0)
                    {
                        Intent intent = new Intent(intentFilter);
                        intent.PutExtra("CALC_PISOS", true);
                        // On Add, QUANTIDADE is sent as a double.
                        intent.PutExtra("QUANTIDADE", calcPisoMetros ? qtMetros : qtCaixas);
                        intent.PutExtra("JSON", JsonConvert.SerializeObject(inforPisos));
                        LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
                    }
                    else
                    {
                        ToastAlert.Infor(context, "Campo quantidade de metros, não informado.", Android.Views.GravityFlags.Bottom, ToastLength.Short);
                    }
                }
                catch (Exception ex)
                {
                    ToastAlert.error(context, ex.Message, Android.Views.GravityFlags.Bottom, ToastLength.Short);
                }
            });

            alertDialog.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {
                Intent intent = new Intent(intentFilter);
                // CALC_PISOS false marks the cancel case; QUANTIDADE is an int 0 here, versus a
                // double on Add, and no JSON is sent.
                intent.PutExtra("CALC_PISOS", false);
                intent.PutExtra("QUANTIDADE", 0);
                LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            });

            // The button and text listeners are attached after the dialog is shown; the views
            // already exist because they were inflated above.
            alertDialog.Show();

            EventoClickMais(btnComprimentoMais, txtComprimento);
            EventoClickMais(btnLarguraMais, txtLargura);
            EventoClickMais(btnPerdaMais, txtPerda);
            EventoClickMais(btnMetrosMais, txtMetros);

            EventoClickMenos(btnComprimentoMenos, txtComprimento);
            EventoClickMenos(btnLarguraMenos, txtLargura);
            EventoClickMenos(btnPerdaMenos, txtPerda);
            EventoClickMenos(btnMetrosMenos, txtMetros);

            // The length, width and loss handlers share one formula: metros equals length times
            // width, plus the loss percent of that. For example, 4,00 × 3,00 = 12,00, and a loss
            // of 10 gives 12 + 1,2 = 13,20.
            txtComprimento.TextChanged += (o, e) =>
            {
                // Cleared text skips the recalculation and leaves the previous results in place.
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    try
                    {
                        var res = Converters.ToDouble(txtComprimento.Text) * Converters.ToDouble(txtLargura.Text);
                        // Writing txtMetros fires its own TextChanged handler, so the box count is
                        // recomputed after each of the two writes.
                        txtMetros.Text = FormataString.CasasDecimais(res, 2);

                        // Reads back the rounded area just written, so the loss applies to the
                        // two-decimal value.
                        res = Converters.ToDouble(txtMetros.Text) + (Converters.ToDouble(txtMetros.Text) * Converters.ToDouble(txtPerda.Text) / 100);
                        txtMetros.Text = FormataString.CasasDecimais(res, 2);
                    }
                    catch (Exception ex)
                    {
                        ToastAlert.error(context, ex.Message, Android.Views.GravityFlags.Bottom, ToastLength.Short);
                    }
                }
            };

            txtLargura.TextChanged += (o, e) =>
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    try
                    {
                        var res = Converters.ToDouble(txtComprimento.Text) * Converters.ToDouble(txtLargura.Text);
                        txtMetros.Text = FormataString.CasasDecimais(res, 2);

                        res = Converters.ToDouble(txtMetros.Text) + (Converters.ToDouble(txtMetros.Text) * Converters.ToDouble(txtPerda.Text) / 100);
                        txtMetros.Text = FormataString.CasasDecimais(res, 2);
                    }
                    catch (Exception ex)
                    {
                        ToastAlert.error(context, ex.Message, Android.Views.GravityFlags.Bottom, ToastLength.Short);
                    }
                }
            };

            txtPerda.TextChanged += (o, e) =>
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    try
                    {
                        var res = Converters.ToDouble(txtComprimento.Text) * Converters.ToDouble(txtLargura.Text);
                        txtMetros.Text = FormataString.CasasDecimais(res, 2);

                        res = Converters.ToDouble(txtMetros.Text) + (Converters.ToDouble(txtMetros.Text) * Converters.ToDouble(txtPerda.Text) / 100);
                        txtMetros.Text = FormataString.CasasDecimais(res, 2);
                    }
                    catch (Exception ex)
                    {
                        ToastAlert.error(context, ex.Message, Android.Views.GravityFlags.Bottom, ToastLength.Short);
                    }
                }
            };

            txtMetros.TextChanged += (o, e) =>
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    try
                    {
                        // Boxes are the ceiling of metros divided by the product factor. For
                        // example, 13,20 m² at 1,50 per box gives 8,8, rounded up to 9 boxes.
                        var res = Math.Ceiling(Converters.ToDouble(txtMetros.Text) / produto.fatorCaixaMetros);

                        txtQtCaixaNecessaria.Text = FormataString.CasasDecimais(res, 2);
                        // Re-reads the box text so the covered area matches the displayed count: 9
                        // × 1,50 = 13,50.
                        txtQtMetrosNecessarios.Text = FormataString.CasasDecimais(Math.Round(Converters.ToDouble(txtQtCaixaNecessaria.Text) * produto.fatorCaixaMetros, 2), 2);
                    }
                    catch (Exception ex)
                    {
                        ToastAlert.error(context, ex.Message, Android.Views.GravityFlags.Bottom, ToastLength.Short);
                    }
                }
            };
        }

        /// <summary>
        /// Plus takes the part before the comma, adds one and drops the decimals, so "3,75" becomes
        /// "4,00". Text that fails to parse is reset to "0".
        /// </summary>
        private void EventoClickMais(Button button, EditText editText)
        {
            button.Click += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(editText.Text))
                {
                    try
                    {
                        var valor = Convert.ToInt32(editText.Text.Split(',')[0]) + 1;
                        editText.Text = string.Format("{0},00", valor);
                    }
                    catch (Exception)
                    {
                        editText.Text = "0";
                    }
                }
                else
                {
                    // An empty field becomes "0", not "1,00"; a second press then gives "1,00".
                    editText.Text = "0";
                }
            };
        }

        /// <summary>
        /// Minus takes the integer part, subtracts one and floors the result at "0,00". For
        /// example, "2,75" becomes "1,00" and "0,50" becomes "0,00"; text that fails to parse
        /// becomes "0".
        /// </summary>
        private void EventoClickMenos(Button button, EditText editText)
        {
            button.Click += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(editText.Text))
                {
                    try
                    {
                        var valor = Convert.ToInt32(editText.Text.Split(',')[0]) - 1;
                        editText.Text = valor <= 0 ? "0,00" : string.Format("{0},00", valor);
                    }
                    catch (Exception)
                    {
                        editText.Text = "0";
                    }
                }
                else
                {
                    editText.Text = "0";
                }
            };
        }
    }
}
