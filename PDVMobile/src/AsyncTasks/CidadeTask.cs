/*
 * Looks up cities off the UI thread and delivers the list through a local broadcast. One
 * constructor searches by name and the other by id; which one was used shows in whether pesquisa
 * is null. A name search merges local city records with IBGE municipality records and adds IBGE
 * entries that are not already present as new Cidade objects. OnPostExecute serializes the list to
 * JSON in the "result" extra on the IntentFilter action, then shows any error and closes the
 * spinner.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Utils;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.Content;

namespace PDVMobile.AsyncTasks
{
    public class CidadeTask : AsyncTask<int, int, int>
    {
        ProgressDialog progressdialog;

        Context context;
        string pesquisa;
        int id;

        /// <summary>
        /// This is the broadcast action used in OnPostExecute. Receivers must register for this
        /// same string to get the result list.
        /// </summary>
        public string IntentFilter { get; }

        protected override void OnPreExecute()
        {
            progressdialog = new ProgressDialog(context);
            progressdialog.SetCancelable(false);
            progressdialog.Max = 100;
            progressdialog.SetMessage("Loading...");
            progressdialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            progressdialog.Show();
            base.OnPreExecute();
        }

        /// <summary>
        /// The list starts empty, so the broadcast carries an empty JSON array when nothing is
        /// added.
        /// </summary>
        private List<Cidade> dataSet = new List<Cidade>();
        private string error = string.Empty;

        public CidadeTask(string IntentFilter, Context context, int id)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.id = id;
        }

        public CidadeTask(string IntentFilter, Context context, string pesquisa)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.pesquisa = pesquisa;
        }

        protected override int RunInBackground(params int[] @params)
        {
            try
            {
                using (var cidadeDao = new CidadeDao(Configuracoes.modoOffLine))
                {
                    // Only the name-search constructor sets pesquisa, so null here means the id
                    // constructor was used.
                    if (pesquisa != null)
                    {
                        dataSet = cidadeDao.GetNomeAsync(pesquisa).Result;
                        using (var cidadeIbgeDao = new CidadeIbgeDao(Configuracoes.modoOffLine))
                        {
                            // The state list is needed to turn an IBGE state name into the sigla
                            // stored on Cidade. This DAO is created with false instead of the
                            // offline flag.
                            var UfList = new UfDao(false).GetListAsync().Result;
                            var CidadesIbge = cidadeIbgeDao.GetNomeAsync(pesquisa).Result;

                            foreach (var item in CidadesIbge)
                            {

                                // The IBGE name goes through RemoveAccents and ToUpper. That same
                                // form is compared against the local names and stored on any new
                                // Cidade.
                                var NomeMunicipio = item.NomeMunicipio.RemoveAccents().ToUpper();
                                var Uf = UfList.FirstOrDefault(r => r.nome.Equals(item.NomeUf));
                                // An IBGE entry is skipped when its state name matches no Uf. It
                                // is also skipped when a city with the same name and state sigla
                                // is already in the list, so a local record takes precedence over
                                // its IBGE duplicate.
                                if (Uf != null && dataSet.FirstOrDefault(r => r.nome.Equals(NomeMunicipio) && r.estado == Uf.sigla) == null)
                                {

                                    // The new Cidade is built from the IBGE record with fixed
                                    // country and route values and the current company code. It is
                                    // only added to this list; nothing here saves it through a
                                    // DAO.
                                    dataSet.Add(new Cidade()
                                    {
                                        cod_cidade_ibge_fk = item.codigo,
                                        nome = NomeMunicipio,
                                        codigo_pais = 1058,
                                        nome_pais = "BRASIL",
                                        estado = Uf.sigla,
                                        codrota = 1,
                                        codigoLoja = Configuracoes.empresa.codigo
                                    });
                                }
                            }
                        }
                    }
                    else
                    {
                        // An id lookup yields zero or one city; a null result leaves the list
                        // empty.
                        var cidade = cidadeDao.GetAsync(id).Result;
                        if (cidade != null)
                        {
                            dataSet.Add(cidade);
                        }
                    }
                }

                return 1;
            }
            catch (System.Exception e)
            {

                // The inner exception's message is preferred because failures raised through
                // .Result arrive wrapped in an AggregateException.
                if (e.InnerException != null)
                {
                    error = e.InnerException.Message;
                }
                else
                {
                    error = e.Message;
                }

                return 0;
            }
        }
        protected override void OnPostExecute(int result)
        {
            // The broadcast is sent on both the success and error paths, so listeners get a reply
            // either way and must treat an empty list as no results.
            Intent intent = new Intent(IntentFilter);
            intent.PutExtra("result", JsonConvert.SerializeObject(dataSet));
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            if (!string.IsNullOrEmpty(error))
            {
                AlertDialogUtil.error(context, error);
            }

            progressdialog.Dismiss();
        }
    }
}
