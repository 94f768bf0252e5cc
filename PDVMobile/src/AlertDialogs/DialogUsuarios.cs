/*
 * Lets the user pick the active employee from Configuracoes.listFuncionario in a spinner inside an
 * alert dialog, then opens MainActivity. Each spinner selection writes that employee's codigo and
 * nome into Configuracoes.usuario immediately; the Ok button only starts the activity.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PDVMobile.Activitys;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;

namespace PDVMobile.AlertDialogs
{
    public class DialogUsuarios
    {
        private readonly Context context;
        public DialogUsuarios(Context context)
        {
            this.context = context;
        }
        public void Show()
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle("Selecione um funcionário");
            LinearLayout linearLayout = new LinearLayout(context);
            FrameLayout.LayoutParams layoutParams = new FrameLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            layoutParams.SetMargins(0, 0, 0, 0);
            linearLayout.LayoutParameters = layoutParams;
            Spinner spinner = new Spinner(context);
            spinner.LayoutParameters = layoutParams;
            linearLayout.AddView(spinner);
            List<string> listFuncionarios = new List<string>();
            // Without an employee list the spinner gets no adapter, so it stays empty and no
            // selection reaches the handler below.
            if (Configuracoes.listFuncionario != null)
            {
                Configuracoes.listFuncionario.ForEach(r => 
                {
                    listFuncionarios.Add(r.nome);
                });

                ArrayAdapter<string> adapterTipoPedidoLocal = new ArrayAdapter<string>(context, Android.Resource.Layout.SimpleSpinnerItem, listFuncionarios);
                spinner.Adapter = adapterTipoPedidoLocal;
            }

            alert.SetView(linearLayout);
            // The spinner position indexes listFuncionario directly, which works because the names
            // were added in list order. The employee codigo is written to both usuario.codigo and
            // usuario.codigoFuncionario.
            spinner.ItemSelected += (sender, e) =>
            {
                Funcionario funcionario = Configuracoes.listFuncionario[e.Position];
                Configuracoes.usuario.codigo = funcionario.codigo;
                Configuracoes.usuario.nome = funcionario.nome;
                Configuracoes.usuario.codigoFuncionario = funcionario.codigo;
            };

            // Cancelar only closes the dialog; a selection already written to
            // Configuracoes.usuario is kept.
            alert.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {

            });
            alert.SetPositiveButton("Ok", (senderAlert, args) =>
            {
                // The intent is built on Application.Context, but the activity is started through
                // the dialog's own context.
                context.StartActivity(new Intent(Application.Context, typeof(MainActivity)));
            });

            Dialog dialog = alert.Create();
            alert.Show();
        }
    }
}
