/*
 * The caller passes the client in the extras. The activity registers a receiver for FILTRO and
 * then starts TitulosTask with that code. The answer fills the list and the total line. Total is
 * also used by the list of all clients.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Adapters;
using PDVMobile.Utils;
using PDVMobile.AsyncTasks;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// One client's títulos (extras CODIGO_CLIENTE and NOME_CLIENTE) with their total.
    /// </summary>
    [Activity(Label = "Títulos do cliente", Icon = "@drawable/Icon")]
    public class TitulosDetalhesListAcitivity : AppCompatActivity
    {
        const string FILTRO = "TITULOS_CLIENTE";
        ListView listView;
        TextView txtTotalGeral;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_titulos_detalhes_list);
            // Without the extra, the activity label stays as the title.
            Title = Intent.GetStringExtra("NOME_CLIENTE") ?? Title;
            listView = FindViewById<ListView>(Resource.Id.listView);
            txtTotalGeral = FindViewById<TextView>(Resource.Id.txtTotalGeral);
            // Registered before the task starts, so its answer cannot come back unheard.
            TarefaReceiver.Registra(this, true, intent =>
            {
                var titulos = TarefaReceiver.Lista<Titulo>(intent);
                listView.Adapter = new TitulosDetalhesAdapter(this, titulos);
                txtTotalGeral.Text = Total(titulos);
            }, FILTRO);
            // A missing code extra sends 0 to the task.
            new TitulosTask(FILTRO, this, Intent.GetIntExtra("CODIGO_CLIENTE", 0)).Execute();
        }

        internal static string Total(List<Titulo> titulos)
        {
            // Sums totalDebito over every título; for example, 10.5 and 4.25 give 14.75, which is
            // then formatted with 2 decimals. An empty list gives 0.
            return "Total: " + FormataString.CasasDecimais(titulos.Sum(t => t.totalDebito), 2);
        }
    }
}
