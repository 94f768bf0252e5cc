/*
 * Edits one installment of an order. The dialog shows the installment's number, value, base value
 * and due date, and lets the user change the payment form and due date. On OK, the edited values
 * are written back into the passed object, and the whole object is broadcast as JSON on the action
 * given at construction. The payment-form choices come from the payment plans of the current
 * order's client, or from all of the company's plans when the client has none. A form is kept when
 * its code equals a plan code, and each form appears once. Cancel broadcasts the same action
 * without an extra. Setup errors become a toast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Fragments;
using PDVMobile.Utils;
using static Android.Widget.AdapterView;

namespace PDVMobile.AlertDialogs
{
    public class DialogParcelamento
    {
        /// <summary>
        /// Broadcast action used for both the OK result and the Cancel result.
        /// </summary>
        private readonly string aciton;
        private readonly Context context;

        public DialogParcelamento(Context context, string aciton)
        {
            this.context = context;
            this.aciton = aciton;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, and the dialog appears only after
        /// the payment forms load. The spinner, the date picker and the OK button all modify
        /// dataSet in place.
        /// </summary>
        public async void Show(ParcelamentoPedido dataSet)
        {
            try
            {
                LayoutInflater inflater = LayoutInflater.From(context);
                AlertDialog.Builder builder = new AlertDialog.Builder(context);
                builder.SetTitle(string.Format("Parcela: {0}", dataSet.parcela));

                var view = inflater.Inflate(Resource.Layout.dialog_parcelamento_pedido_venda, null);
                Spinner spinnerListFormaPagamento = view.FindViewById<Spinner>(Resource.Id.spinner_form_pgto);
                TextView txtParcela = view.FindViewById<TextView>(Resource.Id.txt_parcela);
                EditText txtValor = view.FindViewById<EditText>(Resource.Id.txt_valor);
                EditText txtVencimento = view.FindViewById<EditText>(Resource.Id.txt_vencimento);
                EditText txtValorBase = view.FindViewById<EditText>(Resource.Id.txt_valorbase);

                // The mask is attached before Text is set, so the initial value written below also
                // passes through it.
                txtValor.AddTextChangedListener(new Utils.MoneyMask(txtValor, 2));

                txtParcela.Text = dataSet.parcela.ToString();
                txtValor.Text = FormataString.CasasDecimais(dataSet.valorTotal.ToString(), 2);
                txtValorBase.Text = FormataString.CasasDecimais(dataSet.valorBruto.ToString(), 2);
                txtVencimento.Text = dataSet.vencimento.ToString("dd/MM/yyyy");

                List<FormaPagamento> listFormaPagamento = new List<FormaPagamento>();
                List<PlanoPagamento> listPlanoPagamento = new List<PlanoPagamento>();

                using (var planoPagamentoDao = new PlanoPagamentoDao())
                {
                    // Waits synchronously for the plans tied to the current order's client and the
                    // current company code.
                    listPlanoPagamento = planoPagamentoDao.GetForClienteAsync(Configuracoes.pedido.codigoCliente, Convert.ToInt32(Configuracoes.empresa.codigo)).Result;
                    if (listPlanoPagamento.Count == 0)
                    {
                        // The fallback loads every plan of the company and passes the offline-mode
                        // flag along.
                        listPlanoPagamento = planoPagamentoDao.GetListAsync(Convert.ToInt32(Configuracoes.empresa.codigo), Configuracoes.modoOffLine).Result;
                    }

                    using (var formaPagamentoDao = new FormaPagamentoDao())
                    {
                        var listFormaPagamentoTemp = await formaPagamentoDao.GetListAsync();
                        // Walks the plans in order and keeps each payment form whose codigo equals
                        // the plan's codigo. Contains skips a form that was already added, so two
                        // plans with codigo 3 give one form 3. SingleOrDefault throws if two forms
                        // share a code, and the catch below turns that into a toast.
                        listPlanoPagamento.ForEach(r =>
                        {
                            var formpgto = listFormaPagamentoTemp.SingleOrDefault(p => p.codigo == r.codigo);
                            if (formpgto != null && !listFormaPagamento.Contains(formpgto))
                            {
                                listFormaPagamento.Add(formpgto);
                            }
                        });
                    }
                }

                // Spinner labels follow the order of listFormaPagamento, so one spinner position
                // indexes both lists.
                List<string> listPagamento = new List<string>();
                listFormaPagamento.ForEach(r => { listPagamento.Add(r.nome); });
                ArrayAdapter<string> adapter = new ArrayAdapter<string>(context, Android.Resource.Layout.SimpleSpinnerItem, listPagamento);
                spinnerListFormaPagamento.Adapter = adapter;

                // Each selection overwrites the installment's payment-form code and name.
                spinnerListFormaPagamento.ItemSelected += (sender, e) =>
                {
                    dataSet.codigoFormaPagamento = listFormaPagamento[e.Position].codigo;
                    dataSet.formaPagamentoNome = listFormaPagamento[e.Position].nome;
                };

                // Preselects the installment's current form when its code is in the list. The name
                // is located with IndexOf, so if two forms share a name, the first one is
                // selected.
                FormaPagamento formaPagamento = listFormaPagamento.Find(r => r.codigo == dataSet.codigoFormaPagamento);
                if (formaPagamento != null)
                {
                    spinnerListFormaPagamento.SetSelection(listPagamento.IndexOf(formaPagamento.nome));
                }

                // The context must be a FragmentActivity. Any other context makes this cast throw,
                // and the catch shows the message as a toast.
                Android.Support.V4.App.FragmentManager fm = ((FragmentActivity)context).SupportFragmentManager;
                // The chosen date updates both the field and dataSet.vencimento immediately, so
                // the change stays on the object even if the dialog is later cancelled.
                txtVencimento.Click += (sender, e) =>
                {
                    DatePickerFragment datePicker = new DatePickerFragment(context, time =>
                    {
                        txtVencimento.Text = time.ToString("dd/MM/yyyy");
                        dataSet.vencimento = time;
                    });
                    datePicker.Show();
                };



                builder.SetView(view);
                builder.SetPositiveButton("Ok", (senderAlert, args) =>
                {
                    dataSet.valorTotal = Convert.ToDouble(txtValor.Text); ;
                    Intent intent = new Intent(aciton);
                    // The whole installment, including the form, date and value edited here,
                    // travels as JSON under "ParcelamentoPedido".
                    intent.PutExtra("ParcelamentoPedido", JsonConvert.SerializeObject(dataSet));
                    LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
                });

                builder.SetNegativeButton("Cancelar", (senderAlert, args) =>
                {
                    // Cancel sends the action with no extra, so receivers tell it apart from OK by
                    // the missing "ParcelamentoPedido" extra.
                    Intent intent = new Intent(aciton);
                    LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
                });
                builder.Show();
            }
            catch (Exception e)
            {
                ToastAlert.error(context, e.Message);
            }
        }
    }
}
