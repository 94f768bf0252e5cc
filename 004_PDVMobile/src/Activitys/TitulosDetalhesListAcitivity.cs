using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Adapters;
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
            Title = Intent.GetStringExtra("NOME_CLIENTE") ?? Title;
            listView = FindViewById<ListView>(Resource.Id.listView);
            txtTotalGeral = FindViewById<TextView>(Resource.Id.txtTotalGeral);
            LocalBroadcastManager.GetInstance(this).RegisterReceiver(new TitulosReceiver(this), new IntentFilter(FILTRO));
            new TitulosTask(FILTRO, this, Intent.GetIntExtra("CODIGO_CLIENTE", 0)).Execute();
        }

        class TitulosReceiver : BroadcastReceiver
        {
            readonly TitulosDetalhesListAcitivity activity;
            public TitulosReceiver(TitulosDetalhesListAcitivity activity) { this.activity = activity; }

            public override void OnReceive(Context context, Intent intent)
            {
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(this);
                var titulos = JsonConvert.DeserializeObject<List<Titulo>>(intent.GetStringExtra("result") ?? "null") ?? new List<Titulo>();
                activity.listView.Adapter = new TitulosDetalhesAdapter(activity, titulos);
                activity.txtTotalGeral.Text = "Total: " + FormataString.CasasDecimais(titulos.Sum(t => t.totalDebito), 2);
            }
        }
    }
}
