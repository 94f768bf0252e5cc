/*
 * Fetches the databases available to the stored CNPJ/CPF, either from the cloud API or from a
 * listing of stored backup files, and passes the one the user picks to BackupPdvErpDbTask. As an
 * AsyncTask, OnPreExecute checks connectivity and shows a cancellable spinner, RunInBackground
 * fills _dataSet according to usarBackup, and OnPostExecute calls Show on success and reports any
 * error. Show lists the catalog names in sorted order, broadcasts a bare intent on Cancel, and
 * starts the backup task on a click. In API mode it starts the task at once when exactly one
 * database is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;
using RestSharp;

namespace PDVMobile.AlertDialogs
{
    public class DialogSelecionaBancoBackUp : Android.OS.AsyncTask<int, int, bool>
    {
        private readonly Context context;
        private List<GrupoEmpresa> _dataSet = new List<GrupoEmpresa>();
        private ListView listView;
        private ProgressDialog progressdialog;
        private String error = string.Empty;
        private bool internet;
        /// <summary>
        /// 0 selects the API list and 1 the stored-backup list with an overwrite warning. Any other
        /// value fetches nothing, still succeeds, and Show then reports that no database was found.
        /// </summary>
        private readonly int usarBackup;

        public String intentFilter { get; }

        public DialogSelecionaBancoBackUp(string intentFilter, Context context, int usarBackup = 0)
        {
            this.usarBackup = usarBackup;
            this.intentFilter = intentFilter;
            this.context = context;
        }

        protected override void OnPreExecute()
        {
            // Checked here before the background work starts; RunInBackground only reads this
            // flag.
            internet = CheckInternet.isNetworkConnected(context);

            if (internet)
            {
                progressdialog = new ProgressDialog(context);
                progressdialog.SetCancelable(false);
                progressdialog.Max = 100;
                progressdialog.SetMessage("Aguarde...");
                progressdialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                progressdialog.SetButton("Cancelar", (s, e) =>
                {
                    // Cancel(true) sets IsCancelled, but RunInBackground checks that flag only
                    // once, at its start.
                    Cancel(true);
                });
                progressdialog.Show();
            }
            base.OnPreExecute();
        }

        public void Show()
        {
            try
            {
                var layoutInflater = LayoutInflater.From(context);
                var alertDialog = new AlertDialog.Builder(context);
                alertDialog.SetTitle("Selecione uma base de dados");

                if (usarBackup == 1)
                {
                    // When the list turns out empty, the SetMessage below replaces this warning.
                    alertDialog.SetMessage("Essa base de dados subistituirá a sua existe, inclusive os seus pedido realizados, deseja realmente prosseguir?");
                }

                var view = layoutInflater.Inflate(Resource.Layout.listview_dialog, null);
                listView = view.FindViewById<ListView>(Resource.Id.simpleListView);

                List<string> bancos = new List<string>();
                // Entries with a null catalog are dropped and the rest are sorted, so each list
                // position matches its entry in bancos.
                _dataSet.Where(r => r.catalog != null).OrderBy(r => r.catalog).ToList().ForEach(r =>
                {
                    bancos.Add(r.catalog);
                });

                ArrayAdapter<string> arrayAdapter = new ArrayAdapter<string>(context, Android.Resource.Layout.SimpleListItem1, Android.Resource.Id.Text1, bancos.ToArray());
                listView.Adapter = arrayAdapter;

                if (bancos.Count == 0)
                {
                    alertDialog.SetMessage("Base de dados não encontrada. Solicite a configuração/instalação do Bancão Mobile no seu servidor.");
                }

                alertDialog.SetView(view);
                alertDialog.SetNegativeButton("Cancelar", (senderAlert, args) =>
                {
                    // The broadcast carries no extras; its arrival alone signals that the user
                    // cancelled.
                    Intent intent = new Intent(intentFilter);
                    LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
                });

                var dialog = alertDialog.Show();
                listView.ItemClick += (sender, args) =>
                {
                    // The item text is the catalog name, which goes straight to the task.
                    var selectBank = (string)listView.GetItemAtPosition(args.Position);
                    new BackupPdvErpDbTask("BACKUP", selectBank, usarBackup, this.context).Execute();
                    dialog.Dismiss();
                };

                // A single database is picked automatically only in API mode; in backup mode the
                // user must always click after seeing the warning.
                if (bancos.Count == 1 && usarBackup == 0)
                {
                    new BackupPdvErpDbTask("BACKUP", bancos[0], usarBackup, this.context).Execute();
                    dialog.Dismiss();
                }
            }
            catch (Exception ex)
            {
                AlertDialogUtil.error(context, ex.Message);
            }
        }

        /// <summary>
        /// Runs off the UI thread. It returns false when cancelled, when offline, or when the fetch
        /// throws; in the last two cases the text stored in error is shown in OnPostExecute.
        /// </summary>
        protected override bool RunInBackground(params int[] @params)
        {
            if (IsCancelled)
            {
                return false;
            }

            if (!internet)
            {
                error = "Não há conexão com a internet.";
                return false;
            }

            try
            {
                switch (usarBackup)
                {
                    case 0:
                        getListBancosApi();
                        break;
                    case 1:
                        getListBancosBackupAmazon();
                        break;
                }
            }
            catch (Exception ex)
            {
                this.error = ex.Message;
                return false;
            }

            return true;
        }

        private void getListBancosBackupAmazon()
        {
            var isRelease = new IsReleaseCheck();
            var pathFolder = isRelease.PathFolder;
            var cnpjCpf = PreferenceUtils.cnpjCpf(context);
            // Strips '.', '-' and '/', so "12.345.678/0001-99" becomes "12345678000199", the
            // folder name under backup/<pathFolder>/.
            var cnpjCpfFormatado = cnpjCpf.Replace(".", "").Replace("-", "").Replace("/", "");
            using (var storeAmazon = new TelvarenAmazonS3("sellevo.pdvmobile"))
            {
                // .Result blocks this background thread until the listing returns; each returned
                // name becomes a catalog with ".zip" removed.
                var resultList = storeAmazon.ListFilesAsync(string.Format("backup/{0}/{1}", pathFolder, cnpjCpfFormatado)).Result;
                resultList.ForEach(r =>
                {
                    _dataSet.Add(new GrupoEmpresa()
                    {
                        catalog = r.Replace(".zip", "")
                    });
                });
            }
        }

        private void getListBancosApi()
        {
            using (var cloudApi = new CloudApiData())
            {
                var cnpjCpf = PreferenceUtils.cnpjCpf(context);

                // Replaces _dataSet outright, while the backup path appends to it.
                _dataSet = cloudApi.RetornaCloudApiFind<List<GrupoEmpresa>>(cnpjCpf, CloudApiData.ROTA_FORCA_VENDA, "api/grupo/cnpjCpf", Method.POST);
            }
        }

        /// <summary>
        /// Show runs first on success, an error message is shown if one was stored, and the
        /// spinner, which exists only if the device was online, is dismissed last.
        /// </summary>
        protected override void OnPostExecute(bool result)
        {
            if (result)
            {
                Show();
            }

            if (!string.IsNullOrEmpty(error))
            {
                AlertDialogUtil.error(context, error);
            }

            if (progressdialog != null)
            {
                progressdialog.Dismiss();
            }

        }

    }
}
