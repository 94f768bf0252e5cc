// S3 storage client of the app (photos, videos and database zips), on the AWSSDK.S3 package.
// Endpoint and keys come from settings: PDV_S3_URL (default http://127.0.0.1:5000, path-style),
// PDV_S3_ACCESS_KEY / PDV_S3_SECRET_KEY (default "test"), region us-east-1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;

namespace PDVMobile.Utils
{
    public class TelvarenAmazonS3 : IDisposable
    {
        /// <summary>0..100 of the last upload or download; callers poll it until 100.</summary>
        public int progress { get; private set; }
        /// <summary>What the last transfer is doing, or its error.</summary>
        public string mensagem { get; private set; } = string.Empty;

        private readonly string bucket;
        private readonly AmazonS3Client client;
        private readonly string serviceUrl;

        public TelvarenAmazonS3(string bucket)
        {
            this.bucket = bucket;
            serviceUrl = Setting("PDV_S3_URL", "http://127.0.0.1:5000");
            var config = new AmazonS3Config
            {
                ServiceURL = serviceUrl,
                ForcePathStyle = true,
                AuthenticationRegion = "us-east-1",
                RequestChecksumCalculation = RequestChecksumCalculation.WHEN_REQUIRED,
                ResponseChecksumValidation = ResponseChecksumValidation.WHEN_REQUIRED,
            };
            client = new AmazonS3Client(new BasicAWSCredentials(Setting("PDV_S3_ACCESS_KEY", "test"), Setting("PDV_S3_SECRET_KEY", "test")), config);
        }

        private static string Setting(string name, string padrao)
        {
            var valor = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(valor) ? padrao : valor;
        }

        private static string Key(string folder, string file)
        {
            folder = (folder ?? string.Empty).Trim('/');
            return folder.Length == 0 ? file : folder + "/" + file;
        }

        /// <summary>Sends the file to folder/name, creating the bucket if it is missing. Blocks until done; errors are thrown.</summary>
        public void Upload(string path, string folder)
        {
            lock (this) { enviado = false; progress = 0; }
            string name = Path.GetFileName(path);
            mensagem = "Enviando " + name;
            try
            {
                Put(path, Key(folder, name));
            }
            catch (AmazonS3Exception ex) when (ex.ErrorCode == "NoSuchBucket")
            {
                client.PutBucketAsync(new PutBucketRequest { BucketName = bucket }).GetAwaiter().GetResult();
                Put(path, Key(folder, name));
            }
            mensagem = "Enviado " + name;
            lock (this) { enviado = true; progress = 100; }
        }

        // Progress events may still arrive after the upload has returned; they must not lower 100.
        private bool enviado;

        private void Put(string path, string key)
        {
            var request = new PutObjectRequest { BucketName = bucket, Key = key, FilePath = path };
            request.StreamTransferProgress += (s, e) => { lock (this) { if (!enviado) progress = Math.Min(e.PercentDone, 99); } };
            client.PutObjectAsync(request).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Fetches folder/file into destDir/file. A missing object is thrown at once; the body is then
        /// copied in the background while progress rises, and progress ends at 100 either way.
        /// </summary>
        public Task DownloadAsync(string file, string destDir, string folder)
        {
            progress = 0;
            mensagem = "Baixando " + file;
            GetObjectResponse response = client.GetObjectAsync(bucket, Key(folder, file)).GetAwaiter().GetResult();
            string target = Path.Combine(destDir, file);
            return Task.Run(async () =>
            {
                try
                {
                    using (response)
                    using (var output = File.Create(target))
                    {
                        var buffer = new byte[81920];
                        long total = response.ContentLength, lidos = 0;
                        int n;
                        while ((n = await response.ResponseStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await output.WriteAsync(buffer, 0, n);
                            lidos += n;
                            if (total > 0)
                                progress = (int)Math.Min(99, lidos * 100 / total);
                        }
                    }
                    mensagem = "Baixado " + file;
                }
                catch (Exception ex)
                {
                    File.Delete(target);
                    mensagem = ex.Message;
                    throw;
                }
                finally
                {
                    progress = 100;
                }
            });
        }

        /// <summary>Names (without the folder) of the objects directly in folder; none when the bucket does not exist.</summary>
        public async Task<List<string>> ListFilesAsync(string folder)
        {
            var prefix = Key(folder, string.Empty);
            var result = new List<string>();
            var request = new ListObjectsV2Request { BucketName = bucket, Prefix = prefix, Delimiter = "/" };
            try
            {
                ListObjectsV2Response response;
                do
                {
                    response = await client.ListObjectsV2Async(request);
                    foreach (var obj in response.S3Objects ?? new List<S3Object>())
                        if (obj.Key.Length > prefix.Length)
                            result.Add(obj.Key.Substring(prefix.Length));
                    request.ContinuationToken = response.NextContinuationToken;
                } while (response.IsTruncated == true);
            }
            catch (AmazonS3Exception ex) when (ex.ErrorCode == "NoSuchBucket")
            {
            }
            return result;
        }

        /// <summary>A pre-signed GET address for key, valid for one hour.</summary>
        public string GetUrlFileAutorization(string key)
        {
            return client.GetPreSignedURL(new GetPreSignedUrlRequest
            {
                BucketName = bucket,
                Key = key,
                Verb = HttpVerb.GET,
                Expires = DateTime.UtcNow.AddHours(1),
                Protocol = serviceUrl.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? Protocol.HTTPS : Protocol.HTTP,
            });
        }

        public void Delete(string key)
        {
            client.DeleteObjectAsync(bucket, key).GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
