/*
 * Zips the local DBERP.db3 database and uploads it through TelvarenAmazonS3 to a backup folder as
 * an Android AsyncTask. OnPreExecute shows a cancellable progress dialog, but only when the
 * network is up. RunInBackground compresses the database and polls the upload, passing the
 * uploader's text and percent through setProgres. OnPostExecute shows a toast, sends a local
 * broadcast on IntentFilter and closes the dialog. The mensagem field carries text from the worker
 * thread to OnProgressUpdate, and error carries any exception message to OnPostExecute.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Utils;
using System;
using System.IO;
using System.Threading;

namespace PDVMobile.AsyncTasks
{
    public class BackupPdvErpDbUploader : AsyncTask<int, int, bool>
    {
        private ProgressDialog progressdialog;
        private readonly Context context;
        private string error = string.Empty;
        private string mensagem = string.Empty;
        private string pathFile; 

        public string IntentFilter { get; }

        protected override void OnPreExecute()
        {
            // Without a connection no dialog is created, yet the upload still runs. progressdialog
            // then stays null, which is why OnProgressUpdate and OnPostExecute check it.
            bool netWorking = CheckInternet.isNetworkConnected(context);

            if (netWorking)
            {
                progressdialog = new ProgressDialog(context);
                progressdialog.SetCancelable(false); // set cancelable to false
                this.progressdialog.Max = 100;
                this.progressdialog.SetTitle("Aguarde enviando banco...");
                this.progressdialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
                this.progressdialog.SetMessage(mensagem);
                this.progressdialog.SetButton("Cancelar", async delegate
                {
                    // Cancel(true) only raises IsCancelled. RunInBackground reads that flag at its
                    // start and on each pass of the upload polling loop.
                    this.Cancel(true);
                });
                progressdialog.Show();
            }

            base.OnPreExecute();
        }

        public BackupPdvErpDbUploader(string IntentFilter, Context context)
        {
            this.IntentFilter = IntentFilter;
            this.context = context;
            this.pathFile = context.GetExternalFilesDir(null).AbsolutePath;
        }

        protected override bool RunInBackground(params int[] @params)
        {
            try
            {
                if (IsCancelled)
                    return false;

                Conexao conexao = null;
                using (ConexaoDao conexaoDao = new ConexaoDao())
                {
                    conexao = conexaoDao.GetAsync(1).Result;
                }

                string enviroment = new IsReleaseCheck().PathFolder;
                string cnpjCpf = PreferenceUtils.cnpjCpf(context);
                // Punctuation is stripped so the document forms one folder level: "98.765/4-3"
                // ends up as backup/{environment}/9876543.
                cnpjCpf = cnpjCpf.Replace(".", "").Replace("-", "").Replace("/", "");

                string pathBucket = $"backup/{enviroment}/{cnpjCpf}";

                //caminho do banco local
                string targetPatchPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "DBERP.db3");

                FileInfo downloadFile = new FileInfo(targetPatchPath);

                if (downloadFile.Exists)
                {
                    Console.WriteLine(downloadFile.Exists);
                    Console.WriteLine(downloadFile.Length);
                }

                //organiza a criações de pasta                
                string pathSellevo = Path.Combine(this.pathFile, "Sellevo/PdvErpMobile/");
                if (!Directory.Exists(pathSellevo))
                    Directory.CreateDirectory(pathSellevo);

                // The zip name joins the connection catalog and the device id in upper case. For
                // example, catalog "loja" and device "ab1" give LOJA_AB1.zip inside pathSellevo.
                string zipPathTemp = $"{conexao.catalog.ToUpper()}_{Configuracoes.idDevice.ToUpper()}.zip";
                string zipPath = $"{pathSellevo}{zipPathTemp}";

                FileInfo downloadFileDelete = new FileInfo(zipPath);
                // Any zip left from an earlier run is deleted before compressing.
                if (downloadFileDelete.Exists)
                {
                    downloadFileDelete.Delete();
                }

                using (Compactador compactador = new Compactador())
                {
                    //compacta caminho temp zip caminho do banco
                    compactador.Compactar(targetPatchPath, pathSellevo, zipPathTemp, "<ZIP_PASSWORD>", 9);
                }

                downloadFile = new FileInfo(zipPath);

                // If compression produced no file, nothing is uploaded and the task still ends
                // with result true.
                if (downloadFile.Exists)
                {
                    using (TelvarenAmazonS3 aws = new TelvarenAmazonS3("sellevo.pdvmobile"))
                    {
                        aws.Upload(zipPath, pathBucket);

                        bool finishUpload = false;
                        // Polls once a second, pushing the uploader's message and percent to the
                        // dialog. The loop leaves only through break, which happens once progress
                        // reaches 100 or the task is cancelled.
                        do
                        {
                            setProgres(aws.mensagem, aws.progress);
                            Thread.Sleep(1000);
                            if (!IsCancelled && aws.progress != 100)
                                continue;
                            break;

                        } while (finishUpload = true);
                    }
                }
            }
            catch (Exception ex)
            {
                // The inner exception's message is preferred. A failure raised through a .Result
                // call arrives wrapped in an AggregateException, and the inner exception holds the
                // specific cause.
                if (ex.InnerException != null)
                    this.error = ex.InnerException.Message;
                else
                    this.error = ex.Message;
            }

            // True is returned even after an exception. OnPostExecute judges success from error,
            // so the broadcast result only says that the initial cancel check was passed.
            return true;
        }

        protected override void OnPostExecute(bool result)
        {
            if (!string.IsNullOrEmpty(this.error))
            {
                ToastAlert.error(context, error, GravityFlags.Bottom, ToastLength.Short);
            }
            else
            {
                ToastAlert.success(context, "Finalizado com sucesso", GravityFlags.Bottom, ToastLength.Short);
            }

            Intent intent = new Intent(IntentFilter);
            // Receivers registered for IntentFilter read the bool under the key "result".
            intent.PutExtra("result", result);

            var broadcast = LocalBroadcastManager.GetInstance(context);
            broadcast.SendBroadcast(intent);

            if (this.progressdialog != null)
                this.progressdialog.Dismiss();
        }

        protected override void OnProgressUpdate(params int[] values)
        {
            if (this.progressdialog != null)
            {
                // Runs on the UI thread. values[0] is the percent sent by setProgres, and the text
                // comes from the shared mensagem field.
                this.progressdialog.Progress = values[0];
                this.progressdialog.SetMessage(this.mensagem);
            }
            base.OnProgressUpdate(values);
        }

        private void setProgres(string mensagem, int progress)
        {
            this.mensagem = mensagem;
            PublishProgress(progress);
        }
    }
}
