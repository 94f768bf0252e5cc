/*
 * Downloads a zipped database archive from cloud storage, unpacks it and installs the DBERP.db3 it
 * contains as the app's local database, showing progress in a dialog. With usarBackup equal to 0
 * it first fetches the company group from the cloud API and saves it locally, then runs twelve
 * data-restore steps after unzipping; any other value takes the archive from the backup folder and
 * skips both. The background thread passes status text through the shared mensagem field and a
 * percentage through PublishProgress. OnPostExecute shows a toast and broadcasts the result under
 * the action given to the constructor.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.App;
using System;
using System.IO;
using PDVMobile.Utils;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.BackupDb;
using Android.Widget;
using System.Threading;

namespace PDVMobile.AsyncTasks
{
    public class BackupPdvErpDbTask : AsyncTask<int, int, bool>
    {
        /// <summary>
        /// Stays null when the device is offline in OnPreExecute, which is why OnProgressUpdate and
        /// OnPostExecute check for null before using it.
        /// </summary>
        ProgressDialog progressdialog;
        public string IntentFilter { get; }
        /// <summary>
        /// Empty unless the catch block sets it; RunInBackground returns whether it is still empty,
        /// and OnPostExecute uses it to pick the error or success toast.
        /// </summary>
        string error = string.Empty;
        /// <summary>
        /// Written on the background thread by setProgres and read on the UI thread by
        /// OnProgressUpdate, so each published percentage is shown with the latest message.
        /// </summary>
        private string mensagem = string.Empty;
        /// <summary>
        /// RunInBackground appends ".zip" to this value, so after that point it holds the archive
        /// file name, not the bare database name.
        /// </summary>
        private string nomeDoBanco;
        private readonly Context context;
        string pathFile;
        /// <summary>
        /// 0 selects the full restore path (group lookup, "banco" folder, data-restore steps); any
        /// other value selects the "backup" folder and skips the lookup and restore steps.
        /// </summary>
        private readonly int usarBackup;
        protected override void OnPreExecute()
        {
            var isOnline = CheckInternet.isNetworkConnected(context);
            // Only the dialog depends on connectivity; RunInBackground still runs offline and
            // reports any failure through error.
            if (isOnline)
            {
                progressdialog = new ProgressDialog(context);
                progressdialog.SetCancelable(false);
                progressdialog.Max = 100;
                progressdialog.SetTitle("Aguarde atualizando sistema...");
                progressdialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
                progressdialog.SetMessage(mensagem);
                progressdialog.SetButton("Cancelar", (sender, e) =>
                {
                    // Cancel(true) sets IsCancelled, which the download polling loop checks to
                    // stop waiting.
                    Cancel(true);
                });
                progressdialog.Show();
            }

            base.OnPreExecute();
        }

        public BackupPdvErpDbTask(string IntentFilter, string nomeDoBanco, int usarBackup, Context context)
        {
            this.usarBackup = usarBackup;
            this.IntentFilter = IntentFilter;
            this.nomeDoBanco = nomeDoBanco;
            this.context = context;
            // Root for both the download folder and the unpacked DBERP.db3 that is later copied
            // into the Personal folder.
            pathFile = context.GetExternalFilesDir(null).AbsolutePath;
        }


        /// <summary>
        /// False after a caught exception, which the toast then shows.
        /// </summary>
        protected override bool RunInBackground(params int[] @params)
        {
            try
            {
                if (IsCancelled)
                    return false;

                var cnpjCpf = PreferenceUtils.cnpjCpf(context);
                var cnpj_cpf = string.Empty;
                var activeFolder = string.Empty;

                // The global homologation flag is set from preferences before the storage folder
                // is resolved.
                Configuracoes.modoHomologacao = PreferenceUtils.enableHomologacao(context);

                var isRelease = new IsReleaseCheck();
                var folderAmazon = isRelease.PathFolder;

                if (usarBackup == 0)
                {
                    GrupoEmpresa grupo = new GrupoEmpresa();
                    grupo.cnpjCpf = cnpjCpf;
                    grupo.catalog = nomeDoBanco;

                    CloudApiData cloud = new CloudApiData();
                    // The POST lookup by CNPJ/CPF and database name replaces the global
                    // grupoEmpresa, which later supplies the folder key and is passed to
                    // ClientesNovosPost.
                    Configuracoes.grupoEmpresa = cloud.RetornaCloudApiFind<GrupoEmpresa>(grupo, CloudApiData.ROTA_FORCA_VENDA, "api/grupo/cnpjCpfAndDatabaseName", RestSharp.Method.POST);

                    using (GrupoEmpresaDao grupoEmpresaDao = new GrupoEmpresaDao())
                    {
                        // Deleting every stored group before saving the fetched one leaves exactly
                        // that group locally; .Result blocks this background thread until each
                        // call finishes.
                        bool result = grupoEmpresaDao.DeleteAllAsync().Result;
                        result = grupoEmpresaDao.UpdateAsync(Configuracoes.grupoEmpresa).Result;
                    }

                    nomeDoBanco = string.Format("{0}.zip", nomeDoBanco);

                    // Punctuation is stripped to form the folder key, e.g. "12.345.678/0001-90"
                    // becomes "12345678000190", giving "banco/{folderAmazon}/12345678000190".
                    cnpj_cpf = Configuracoes.grupoEmpresa.cnpjCpf.Replace(".", "").Replace("-", "").Replace("/", "");
                    activeFolder = string.Format("banco/{0}/{1}", folderAmazon, cnpj_cpf);
                    System.Console.WriteLine(Configuracoes.modoHomologacao);
                    System.Console.WriteLine(activeFolder);
                }
                else
                {
                    nomeDoBanco = string.Format("{0}.zip", nomeDoBanco);
                    // Uses the CNPJ/CPF stored in preferences, since this branch does not query
                    // the API.
                    cnpj_cpf = cnpjCpf.Replace(".", "").Replace("-", "").Replace("/", "");
                    activeFolder = string.Format("backup/{0}/{1}", folderAmazon, cnpj_cpf);
                }

                var pathFolder = System.IO.Path.Combine(pathFile, Configuracoes.DiretoryPath);

                System.Console.WriteLine(pathFolder);
                if (!Directory.Exists(pathFolder))
                {
                    Directory.CreateDirectory(pathFolder);
                }

                var pathFileZip = string.Format("{0}{1}", pathFolder, nomeDoBanco);

                FileInfo file = new FileInfo(pathFileZip);

                // An archive left from an earlier run is removed before downloading the new one
                // into the same path.
                if (file.Exists)
                {
                    file.Delete();
                }

                using (TelvarenAmazonS3 amazonS3 = new TelvarenAmazonS3("sellevo.pdvmobile"))
                {
                    // The call is not awaited; the loop below polls the helper's progress and
                    // mensagem fields instead.
                    amazonS3.DownloadAsync(nomeDoBanco, pathFolder, activeFolder);

                    var bResult = false;
                    // Once a second the helper's status is forwarded to the dialog; the loop ends
                    // when progress reaches 100 or the task is cancelled.
                    while (!bResult)
                    {
                        setProgres(amazonS3.mensagem, amazonS3.progress);
                        Thread.Sleep(1000);

                        if (!IsCancelled && amazonS3.progress != 100)
                        {
                            bResult = false;
                        }
                        else
                        {
                            bResult = true;
                        }
                    }
                }


                using (Compactador compacta = new Compactador())
                {
                    // Unpacks into the download folder, which is where pathFileSource below
                    // expects DBERP.db3.
                    compacta.DescompactarArquivo(fileName: pathFileZip, destPath: pathFolder, password: "<ZIP_PASSWORD>");
                }

                if (usarBackup == 0)
                {
                    using (InitBackUpDb backUpDb = new InitBackUpDb(pathFile))
                    {
                        // Each step's returned text is published with its share of 12, using
                        // integer division: step 1 gives 1*100/12 = 8, step 2 gives 16, step 12
                        // gives 100.
                        var total = 12;
                        var itemAtual = 1;
                        setProgres(backUpDb.Pedido(), ((itemAtual++ * 100) / total));
                        setProgres(backUpDb.ParcelamentoPedido(), ((itemAtual++ * 100) / total));
                        setProgres(backUpDb.PontoReferencia(), ((itemAtual++ * 100) / total));
                        setProgres(backUpDb.ItensPedido(), ((itemAtual++ * 100) / total));
                        setProgres(backUpDb.PedidoInforPisos(), ((itemAtual++ * 100) / total));
                        setProgres(backUpDb.PedidoEndereco(), ((itemAtual++ * 100) / total));
                        setProgres(backUpDb.InforSincronizacaoDb(), ((itemAtual++ * 100) / total));
                        setProgres(backUpDb.Licenca(), ((itemAtual++ * 100) / total));
                        setProgres(backUpDb.ClienteApi(), ((itemAtual++ * 100) / total));
                        setProgres(backUpDb.ProspectAsync().Result, ((itemAtual++ * 100) / total));
                        setProgres(backUpDb.SolnonexMediaAsync().Result, ((itemAtual++ * 100) / total));
                        setProgres(backUpDb.ClientesNovosPost(Configuracoes.grupoEmpresa, Configuracoes.modoOffLine), ((itemAtual++ * 100) / total));
                    }
                }

                // The old database is deleted only when an unpacked source is present to replace
                // it, so a missing source leaves the installed DBERP.db3 in place.
                var pathFileTarget = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "DBERP.db3");

                // Built by Path.Combine, so it lies under pathFile in the same folder the archive
                // was unpacked into.
                string pathFileSource = Path.Combine(pathFile, string.Format("{0}/DBERP.db3", Configuracoes.DiretoryPath));

                FileInfo sourceFile = new FileInfo(pathFileSource);
                FileInfo fileTarget = new FileInfo(pathFileTarget);

                if (fileTarget.Exists && sourceFile.Exists)
                {
                    Console.WriteLine(fileTarget.Exists);
                    Console.WriteLine(fileTarget.Length);
                    fileTarget.Delete();
                    fileTarget = new FileInfo(pathFileTarget);

                    Console.WriteLine(fileTarget.Exists);
                }

                if (sourceFile.Exists)
                {
                    Console.WriteLine("Existe");
                    Console.WriteLine(sourceFile.Length);
                    // The copy overwrites the target, and the source is deleted afterwards so it
                    // is not picked up by a later run.
                    System.IO.File.Copy(pathFileSource, pathFileTarget, true);
                    sourceFile.Delete();

                }

                fileTarget = new FileInfo(pathFileTarget);
                if (fileTarget.Exists)
                {
                    Console.WriteLine(fileTarget.Exists);
                    Console.WriteLine(fileTarget.Length);
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown through .Result arrive wrapped in an AggregateException, so
                // the inner message is preferred as the more specific one.
                if (ex.InnerException != null)
                {
                    error = ex.InnerException.Message;
                }
                else
                {
                    error = ex.Message;
                }
                // A failed run clears the global group, including one just fetched from the API.
                Configuracoes.grupoEmpresa = null;
            }
            return string.IsNullOrEmpty(error);
        }

        protected override void OnPostExecute(bool result)
        {
            if (!string.IsNullOrEmpty(error))
            {
                ToastAlert.error(context, error);
            }
            else
            {
                ToastAlert.success(context, "Finalizado com sucesso");
            }

            // Receivers registered for the action passed as IntentFilter get the boolean under
            // "result".
            var intent = new Intent(IntentFilter);
            intent.PutExtra("result", result);
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            progressdialog?.Dismiss();
        }

        protected override void OnProgressUpdate(params int[] values)
        {
            if (progressdialog != null)
            {
                progressdialog.Progress = values[0];
                progressdialog.SetMessage(mensagem);
            }
            base.OnProgressUpdate(values);
        }


        /// <summary>
        /// Keeps the message in mensagem before PublishProgress so OnProgressUpdate can show both
        /// together.
        /// </summary>
        void setProgres(string mensagem, int progress)
        {
            this.mensagem = mensagem;
            PublishProgress(progress);
        }
    }
}
