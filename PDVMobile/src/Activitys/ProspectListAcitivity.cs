/*
 * Lists prospects through one ProspectTask broadcast. OnCreate registers the receiver and then
 * loads with an empty text. Each submitted query, trimmed, starts a new task whose answer refills
 * dataSet in place. Clearing the box starts no reload; only a submit does. OnDestroy unregisters
 * the receiver.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Widget;
using SearchView = Android.Support.V7.Widget.SearchView;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Adapters;
using PDVMobile.Utils;
using PDVMobile.AsyncTasks;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// The prospects (ProspectTask), searched by name, code, CNPJ/CPF, razão or city. A row's menu
    /// opens the address in maps or deletes the prospect with its media (ProspectsAdapter).
    /// </summary>
    [Activity(Label = "Prospects")]
    public class ProspectListAcitivity : AppCompatActivity
    {
        const string PROSPECTS = "PROSPECTS";
        readonly List<Prospect> dataSet = new List<Prospect>();
        ProspectsAdapter adapter;
        TarefaReceiver receiver;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_prospect_list);
            SetSupportActionBar(FindViewById<Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The adapter keeps this same list instance, which the receiver refills.
            adapter = new ProspectsAdapter(this, dataSet);
            FindViewById<ListView>(Resource.Id.listViewProspects).Adapter = adapter;
            FindViewById<SearchView>(Resource.Id.searchProspects).QueryTextSubmit += (s, e) => Pesquisa(e.Query.Trim());

            receiver = TarefaReceiver.Registra(this, false, intent =>
            {
                // Clear and refill in place keep the adapter's reference valid.
                dataSet.Clear();
                dataSet.AddRange(TarefaReceiver.Lista<Prospect>(intent));
                adapter.NotifyDataSetChanged();
            }, PROSPECTS);
            // Same path as a search, with an empty text.
            Pesquisa(string.Empty);
        }

        void Pesquisa(string texto)
        {
            new ProspectTask(PROSPECTS, this, texto).Execute();
        }

        protected override void OnDestroy()
        {
            // Keeps late results from reaching a finished activity.
            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(receiver);
            base.OnDestroy();
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home) Finish();
            return base.OnOptionsItemSelected(item);
        }
    }
}
