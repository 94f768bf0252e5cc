/*
 * Lets the user pick a city from a list supplied by the caller. A tap starts saving the city
 * locally if no city with that name and state exists yet. It then broadcasts the city as JSON
 * under "cidadeJson" on the filter passed in and closes the dialog. Cancel broadcasts the same
 * filter with no extra.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Adapters;
using static Android.Widget.AdapterView;

namespace PDVMobile.AlertDialogs
{
    public class DialogSelecionaCidade
    {
        private readonly Context context;
        private Cidade cidade;
        private ListView listView;
        private Android.Support.V7.Widget.SearchView txtSearch;
        /// <summary>
        /// The field is static, so each Show replaces the adapter shared by all instances.
        /// </summary>
        private static CidadeAdapter adapter;

        public string intentFilter { get; }
        private List<Cidade> _dataSet = new List<Cidade>();
        public DialogSelecionaCidade(string intentFilter, Context context, List<Cidade> dataSet)
        {
            this.intentFilter = intentFilter;
            this.context = context;
            _dataSet = dataSet;
        }

        public void Show()
        {
            try
            {
                LayoutInflater inflater = LayoutInflater.From(context);
                AlertDialog.Builder builder = new AlertDialog.Builder(context);
                builder.SetTitle("Selecione uma cidade");

                var view = inflater.Inflate(Resource.Layout.dialog_selecionar_cidade, null);

                listView = view.FindViewById<ListView>(Resource.Id.lv_city_dial);
                adapter = new CidadeAdapter(context, _dataSet);
                listView.Adapter = adapter;

                builder.SetView(view);

                builder.SetNegativeButton("Cancelar", (senderAlert, args) =>
                {
                    Intent cidadeIntent = new Intent(intentFilter);
                    LocalBroadcastManager.GetInstance(context).SendBroadcast(cidadeIntent);
                });

                AlertDialog alertDialog = builder.Show();

                listView.ItemClick += (object sender, ItemClickEventArgs args) =>
                {
                    // The position indexes _dataSet directly, so the adapter's rows must stay in
                    // the same order as that list.
                    Cidade cidade = _dataSet[args.Position];
                    // VerificaCidade is async void and is not awaited, so the broadcast below may
                    // go out before the save finishes. The broadcast carries the city exactly as
                    // it appears in the list.
                    VerificaCidade(cidade);
                    Intent cidadeInten = new Intent(intentFilter);
                    cidadeInten.PutExtra("cidadeJson", JsonConvert.SerializeObject(cidade));
                    LocalBroadcastManager.GetInstance(context).SendBroadcast(cidadeInten);
                    alertDialog.Dismiss();
                };
            }
            catch (Exception e)
            {
                // Only failures while building the dialog reach this catch. Item clicks run later,
                // outside it.
                Utils.AlertDialogUtil.error(context, e.Message);
            }
        }

        /// <summary>
        /// Looks the city up by name and state and inserts it only when none exists. Reassigning
        /// cidade changes only this parameter, not the list entry or the broadcast. Errors are only
        /// written to the console.
        /// </summary>
        private async void VerificaCidade(Cidade cidade)
        {
            try
            {
                using (CidadeDao dao = new CidadeDao(Configuracoes.modoOffLine))
                {
                    var cidadeExistente = await dao.GetNomeAsync(cidade.nome, cidade.estado);
                    if (cidadeExistente == null)
                    {
                        cidade = await dao.InsertAsync(cidade);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
