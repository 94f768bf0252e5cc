/*
 * Uploads device media files through TelvarenAmazonS3, one at a time, into a folder built from the
 * environment folder and the client document, and records where each file landed. Both Start
 * overloads lead into enviaFileAsync. It shows a cancellable progress dialog, polls the uploader's
 * progress and sets each SolnonexMedia's url once an upload completes.
 */
using ForcaDeVendas.Dominio;
using Android.Content;
using ForcaDeVendas.Dominio.Helpers;
using PDVMobile.Utils;
using System.Collections.Generic;
using Acr.UserDialogs;
using System.Threading.Tasks;
using System.IO;
using ForcaDeVendas.Dominio.PDVMobile.Models;

namespace PDVMobile.AsyncTasks
{
    public class AwsFileSync
    {
        private string idCliente;
        private string pathBucket;

        public AwsFileSync(Context context)
        {
            UserDialogs.Instance.ShowLoading("Aguarde envio aquivo...");
            UserDialogs.Instance.HideLoading();

            // Dots, dashes and slashes are removed, so "12.345/6-7" becomes "1234567" and the
            // document adds only one folder level to the bucket path.
            idCliente = PreferenceUtils.cnpjCpf(context).Replace(".", "").Replace("-", "").Replace("/", "");
            string enviroment = new IsReleaseCheck().PathFolder;
            pathBucket = $"ntsmedia/{enviroment}/{idCliente}";
        }

        public async Task Start(List<SolnonexMedia> listFilePath)
        {
            // Each file is awaited before the next one starts, so uploads never overlap and the
            // url fields are filled in list order.
            foreach (var item in listFilePath)
            {
                await enviaFileAsync(item);
            }
        }

        public async Task Start(SolnonexMedia listFilePath)
        {
            await enviaFileAsync(listFilePath);
        }

        private async Task enviaFileAsync(SolnonexMedia pathFile)
        {
            // Task.Run unwraps the async lambda's task, so awaiting it waits for the whole polling
            // loop and not just its first await.
            await Task.Run(async () =>
            {
                FileInfo fileDownload = new FileInfo(pathFile.pathDevice);
                bool cancelled = false;
                using (var progress = UserDialogs.Instance.Progress($"Enviado aquivo..", () => cancelled = true))
                {
                    // A missing file gets no upload, and its url is left as it was.
                    if (fileDownload.Exists)
                    {
                        progress.Title = fileDownload.Name;
                        using (TelvarenAmazonS3 aws = new TelvarenAmazonS3("sellevo.pdvmobile"))
                        {
                            aws.Upload(fileDownload.FullName, pathBucket);

                            bool finishUpload = false;
                            do
                            {
                                progress.PercentComplete = aws.progress;
                                await Task.Delay(60);
                                // Loops every 60 ms until the progress reaches 100 or the user
                                // cancels. finishUpload is set only when the progress reached 100,
                                // so url is not set after a cancel.
                                if (aws.progress != 100 && !cancelled)
                                    continue;
                                finishUpload = aws.progress == 100;
                                break;
                            } while (finishUpload = true);

                            pathFile.url = finishUpload ? $"{pathBucket}/{fileDownload.Name}" : null;
                        }
                    }
                }
            });
        }        

    }
}
