/*
 * Lists sales records (NVENDA2) in a ListView whose rows are appended from a one-shot local
 * "VENDAS" broadcast. OnCreateView binds VendasAdapter to a static list and registers
 * SampleReceiver only when none is pending. The receiver unregisters itself, deserializes the
 * "result" JSON, appends the records, notifies the adapter and clears its static field, so the
 * next OnCreateView registers again.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using ForcaDeVendas.Dominio.PDVErp.Models;
using PDVMobile.Adapters;
using PDVMobile.AsyncTasks;

namespace PDVMobile.Fragments
{
    public class FragmentVendas : Android.Support.V4.App.Fragment
    {

        /// <summary>
        /// These fields are static so the nested receiver can reach the adapter, list and its own
        /// registration. All instances share them.
        /// </summary>
        private static ListView listView;
        private static VendasAdapter vendasAdapter;

        private static SampleReceiver receiver;

        private static List<NVENDA2> _dataSet = new List<NVENDA2>();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static FragmentVendas NewInstance()
        {
            FragmentVendas fragment = new FragmentVendas();
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base view is discarded and replaced by the inflated layout.
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            view = inflater.Inflate(Resource.Layout.activity_venda_list_produto, null, false);
            listView = view.FindViewById<ListView>(Resource.Id.AndroidWorkingList);


            vendasAdapter = new VendasAdapter(Context, _dataSet);
            listView.Adapter = vendasAdapter;

            // The null check prevents a second registration while one is still waiting for its
            // broadcast.
            if (receiver == null)
            {
                receiver = new SampleReceiver();
                LocalBroadcastManager.GetInstance(Context).RegisterReceiver(receiver, new IntentFilter("VENDAS"));
            }

            listView.Scroll += (o, e) =>
            {
            };


            return view;
        }

        [IntentFilter(new[] { "VENDAS" })]
        [BroadcastReceiver(Enabled = true)]
        public class SampleReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {

                // The receiver unregisters on its first delivery, so each registration handles
                // exactly one broadcast.
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                Log.Info("RECEIVE VENDAS", "recebido");

                List<NVENDA2> vendas = JsonConvert.DeserializeObject<List<NVENDA2>>(intent.GetStringExtra("result"));

                if (vendas != null)
                {
                    // Records are appended without clearing, so each delivery adds to what earlier
                    // deliveries and earlier views left in the shared list.
                    vendas.ForEach(r =>
                    {
                        _dataSet.Add(r);
                    });

                    vendasAdapter.NotifyDataSetChanged();

                }

                receiver = null;
            }
        }
    }
}
