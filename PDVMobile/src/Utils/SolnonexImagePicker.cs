/*
 * Lets an activity get images, videos or any files from the camera or gallery and copies each into
 * an app-owned folder under GetExternalFilesDir. The nested Builder collects the options, and
 * Build constructs the picker at once. The picker creates the destination folder, then either
 * opens a generic file picker (Type.All) or shows a camera/gallery dialog. The activity must pass
 * its OnActivityResult to activityResultAsync on the same instance, because the request codes,
 * camera output URI and temp file are fields set when the intent was launched. It returns absolute
 * paths of the copies, each named with a new GUID; images are compressed and rotated, other files
 * are copied.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Support.V4.Content;
using ForcaDeVendas.Dominio.Helpers;
using Java.IO;
using Net.Dortatec.MediaPicker;
using Java.Text;
using Java.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace PDVMobile.Utils
{

    /// <summary>
    /// Criação manual de objetos Image/Video. 
    /// 
    /// Exemplos de uso
    /// new SolnonexImagePicker.Builder(this)
    /// .ComperesLevel(SolnonexImagePicker.ComperesLevel.None)
    /// .Extension(SolnonexImagePicker.Extension.Png)
    ///.Scale(800, 800)
    ///.Mode(SolnonexImagePicker.Mode.CameraAndGallery)
    ///.Type(SolnonexImagePicker.Type.Image)
    ///.Build();
    /// </summary>
    public class SolnonexImagePicker
    {
        /// <summary>
        /// Taken from builder.activity; used for the dialog, folder lookups, FileProvider and path
        /// resolution.
        /// </summary>
        private Context context;
        /// <summary>
        /// Options read by every launch and result step.
        /// </summary>
        private Builder builder;

        /// <summary>
        /// Request codes that tell results apart; a result with any other code yields an empty list
        /// from activityResultAsync.
        /// </summary>
        int SolnonexPickerCameraRequestCode = 1782;
        int SolnonexPickerGalleryRequestCode = 1707;
        int SolnonexPickerAllRequestCode = 1982;

        /// <summary>
        /// Destination folder computed by Diretorio before any intent starts.
        /// </summary>
        string diretoryDestino;
        /// <summary>
        /// Output URI handed to the camera. It is set in IntenteCamera and read back when the
        /// camera result arrives.
        /// </summary>
        Android.Net.Uri uriDestinoFilePath;

        /// <summary>
        /// The camera's temp file. The gallery and file branches also reassign it for each item
        /// they copy.
        /// </summary>
        Java.IO.File sourcefile;
        private SolnonexImagePicker(Builder builder)
        {
            CheckPermissions.CheckSelfPermissionCamera(context);
            this.context = builder.activity;
            this.builder = builder;
            // context and builder are assigned first because Diretorio reads both.
            this.Diretorio();

            // Type.All skips the dialog and goes straight to the any-file picker.
            if (builder.type == Type.All)
            {
                IntentAll();
                return;
            }
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
            alert.SetTitle("Selecione uma opção");
            alert.SetCancelable(true);
            alert.SetMessage("");
            // The negative button opens the camera and the positive one opens the gallery. The
            // dialog is cancelable, so dismissing it launches nothing and no result ever arrives.
            alert.SetNegativeButton("Usar câmera", (senderAlert, args) =>
            {
                IntenteCamera();

            });
            alert.SetPositiveButton("Usar galeria", (c, e) =>
            {
                IntentGallery();
            });

            alert.Show();
        }

        #region -> Intents

        /// <summary>
        /// Abre galeria do usuário
        /// </summary>
        void IntentGallery()
        {
            Intent intent = new Intent(Intent.ActionPick);

            intent.SetType(string.Format("{0}/*", builder.type == Type.Image ? "image" : "video"));
            // On API 18 and above the action becomes GET_CONTENT with local-only and
            // multiple-selection extras, so several items can come back in ClipData. Older
            // versions keep a single-item ACTION_PICK.
            if ((int)Build.VERSION.SdkInt >= 18)
            {
                intent.PutExtra(Intent.ExtraLocalOnly, true);
                intent.PutExtra(Intent.ExtraAllowMultiple, true);
                intent.SetAction(Intent.ActionGetContent);
            }
            builder.activity.StartActivityForResult(intent, SolnonexPickerGalleryRequestCode);
        }

        /// <summary>
        /// Seleciona aquivo
        /// </summary>
        void IntentAll()
        {
            Intent intent = new Intent(Intent.ActionPick);
            intent.SetType("*/*");
            if ((int)Build.VERSION.SdkInt >= 18)
            {
                intent.PutExtra(Intent.ExtraLocalOnly, true);
                intent.PutExtra(Intent.ExtraAllowMultiple, true);
                intent.SetAction(Intent.ActionGetContent);
            }
            builder.activity.StartActivityForResult(intent, SolnonexPickerAllRequestCode);
        }

        /// <summary>
        /// Abre camera do celular
        /// </summary>
        void IntenteCamera()
        {
            // The camera opens only when the permission check returns true; otherwise nothing
            // happens and no result comes back.
            if (CheckPermissions.CheckSelfPermissionCamera(context))
            {
                // Type.Image opens still capture, and any other type opens video capture.
                Intent intent = builder.type == Type.Image ?
                    new Intent(MediaStore.ActionImageCapture) : new Intent(MediaStore.ActionVideoCapture);

                // The temp file is created before launch so the camera has a target to write into.
                sourcefile = CreateImageFile();
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    uriDestinoFilePath = FileProvider.GetUriForFile(context, context.ApplicationContext.PackageName + ".provider", sourcefile);
                }
                else
                {
                    uriDestinoFilePath = Android.Net.Uri.FromFile(sourcefile);
                }
                Log.Info("SolnonexImagePicker", uriDestinoFilePath.Path);
                // ExtraOutput makes the camera write to that URI. This is why the camera branch of
                // activityResultAsync ignores the result intent's data.
                intent.PutExtra(MediaStore.ExtraOutput, uriDestinoFilePath);
                builder.activity.StartActivityForResult(intent, SolnonexPickerCameraRequestCode);
            }
        }
        #endregion


        #region -> PRIVATE METHODS

        /// <summary>
        /// Cria o diretório de destino do seu arquivo
        /// </summary>
        private void Diretorio()
        {
            // Example: diretory "fotos" and Type.Image give <external files>/fotos/image. Any type
            // other than Image, including All, uses a "video" subfolder. When no folder was set,
            // Configuracoes.DiretoryPath is used.
            string dirParent = context.GetExternalFilesDir(null)
                .AbsolutePath;
            string dir = string.IsNullOrEmpty(builder.diretory) ?
                Configuracoes.DiretoryPath :
                builder.diretory;

            string diretory = builder.type == Type.Image ? "image" : "video";
            this.diretoryDestino = System.IO.Path.Combine(dirParent, string.Format("{0}/{1}", dir, diretory));
            // The folder is created only if missing; CreateDirectory also creates any missing
            // parent folders.
            if (!System.IO.Directory.Exists(diretoryDestino))
            {
                System.IO.Directory.CreateDirectory(diretoryDestino);
            }
        }

        /// <summary>
        /// POST OnActiviTyResult realiza tratamentos para o arquivo fica no padrão
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="resultCode"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<List<string>> activityResultAsync(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            List<string> listResiut = new List<string>();

            // A cancelled or failed result returns an empty list.
            if (resultCode == Result.Ok)
            {
                if (SolnonexPickerCameraRequestCode == requestCode)
                {
                    /*
                     * Implementação API 24 atribuidos do file provide
                     * 
                     */
                    var file = new FileInfo(uriDestinoFilePath.Path);
                    // Copies get a GUID name plus the source's lowercased extension; e.g. source
                    // "IMG.JPG" becomes "<guid>.jpg" inside diretoryDestino.
                    var destFile = new Java.IO.File(diretoryDestino, string.Format("{0}{1}", Guid.NewGuid().ToString(), file.Extension.ToLower()));

                    Log.Info("IMAGE_DEST", sourcefile.Path);
                    Log.Info("IMAGE_SOURCE", FileProcessing.GetPath(context, uriDestinoFilePath));

                    // Images are compressed with comperesLevel and the minimum width and height;
                    // videos are copied unchanged.
                    if (builder.type == Type.Image)
                    {
                        SolnonexBitmap.CompressAndRotateIfNeeded(this.sourcefile, destFile, builder.comperesLevel, builder.minWidth, builder.minHeight);
                    }
                    else
                    {
                        SolnonexBitmap.CopyDirectory(this.sourcefile, destFile);
                    }

                    listResiut.Add(destFile.AbsolutePath);
                }

                // Each picked path is resolved by ProcessMultiImage. Paths that are null or empty
                // are skipped, so the result can hold fewer entries than were picked.
                if (SolnonexPickerGalleryRequestCode == requestCode)
                {
                    List<string> listPics = ProcessMultiImage(data);
                    foreach (var item in listPics)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            var file = new FileInfo(item);
                            var destFile = new Java.IO.File(diretoryDestino, string.Format("{0}{1}", Guid.NewGuid().ToString(), file.Extension.ToLower()));
                            // sourcefile is overwritten per item, so after the loop it holds the
                            // last picked file.
                            this.sourcefile = new Java.IO.File(item);

                            Log.Info("IMAGE_DEST", sourcefile.Path);
                            Log.Info("IMAGE_SOURCE", FileProcessing.GetPath(context, Android.Net.Uri.Parse(item)));

                            if (builder.type == Type.Image)
                            {
                                SolnonexBitmap.CompressAndRotateIfNeeded(sourcefile, destFile, builder.comperesLevel, builder.minWidth, builder.minHeight);
                            }
                            else
                            {
                                SolnonexBitmap.CopyDirectory(sourcefile, destFile);
                            }

                            listResiut.Add(destFile.AbsolutePath);
                        }

                    }
                }

                // Files picked with Type.All are always copied as-is, whatever their type.
                if (SolnonexPickerAllRequestCode == requestCode)
                {
                    List<string> listPics = ProcessMultiImage(data);
                    foreach (var item in listPics)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            var file = new FileInfo(item);
                            var destFile = new Java.IO.File(diretoryDestino, string.Format("{0}{1}", Guid.NewGuid().ToString(), file.Extension.ToLower()));
                            this.sourcefile = new Java.IO.File(item);

                            Log.Info("FILE_DEST", sourcefile.Path);
                            Log.Info("FILE_SOURCE", FileProcessing.GetPath(context, Android.Net.Uri.Parse(item)));

                            SolnonexBitmap.CopyDirectory(sourcefile, destFile);
                            listResiut.Add(destFile.AbsolutePath);
                        }

                    }
                }
            }
            // All the work above runs synchronously. Task.FromResult wraps the finished list, so
            // awaiting does not move the copying off the calling thread.
            return await Task.FromResult(listResiut);
        }

        public List<string> ProcessMultiImage(Intent data)
        {
            // On API 18+, a null Data means the picker returned items in ClipData. A null ClipData
            // yields an empty list, and a single pick is read from Data.
            List<string> imagePaths = new List<string>();
            //Check if supports multiple images 
            if ((int)Build.VERSION.SdkInt >= 18 && data.Data == null)
            {
                ClipData clipData = data.ClipData;
                for (int index = 0; index < (clipData != null ? clipData.ItemCount : 0); index++)
                {
                    string path = FileProcessing.GetPath(context, clipData.GetItemAt(index).Uri);
                    imagePaths.Add(path);
                    Log.Info("IMAGE_SOURCE", path);
                }
                return imagePaths;
            }

            string onePath = FileProcessing.GetPath(context, data.Data);
            imagePaths.Add(onePath);
            Log.Info("IMAGE_SOURCE", onePath);

            return imagePaths;
        }

        Java.IO.File CreateImageFile()
        {
            try
            {
                Java.IO.File storageDir = null;
                // The timestamp prefix is 14 digits. CreateTempFile appends a unique number, so
                // two calls in the same second still get different files.
                string timeStamp = new SimpleDateFormat("yyyyMMddHHmmss").Format(new Date());
                string extesion = string.Empty;

                if (builder.type == Type.Video)
                {
                    storageDir = context.GetExternalFilesDir(Android.OS.Environment.DirectoryMovies);
                    // Video always gets ".mp4". Images use the enum name, e.g. ".Png" or ".jpg".
                    // The extension defaults to Png when never set, since it is the first enum
                    // value.
                    extesion = "." + Extension.mp4.ToString();
                }
                else
                {
                    storageDir = context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures);
                    extesion = "." + builder.extension.ToString();
                }

                Java.IO.File image = Java.IO.File.CreateTempFile(timeStamp, extesion, storageDir);

                return image;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        #region -> ENUMS

        public enum Mode
        {
            Camera,
            Gallery,
            CameraAndGallery
        }

        public enum Extension
        {
            Png,
            jpg,
            mp4
        }

        public enum Directory
        {
            Default
        }

        /// <summary>
        /// Values are stored as int in the Builder and passed to SolnonexBitmap as the compression
        /// level. If ComperesLevel is never called, the field stays 0, which is none of these
        /// values.
        /// </summary>
        public enum ComperesLevel
        {
            Hard = 20,
            Medium = 50,
            Soft = 80,
            None = 100
        }

        /// <summary>
        /// Type defaults to Image when Type is never called. All skips the camera/gallery dialog.
        /// </summary>
        public enum Type
        {
            Image,
            Video,
            All
        }
        #endregion

        #region -> Builder Pattern
        /// <summary>
        ///  Builder pattern para padronizar a criação do objeto nos dando mais flexibilidade 
        /// </summary>
        public class Builder : ImagePickerBuilderBase
        {
            public Activity activity;
            public int comperesLevel;
            public string diretory;
            public Mode mode;
            public Extension extension;
            /// <summary>
            /// Passed as minimum width and height to SolnonexBitmap during compression; unset means
            /// zero.
            /// </summary>
            public int minWidth;
            public int minHeight;
            public Type type;

            /// <summary>
            /// Only the activity is set here; every other option keeps its default until a fluent
            /// setter changes it.
            /// </summary>
            public Builder(Android.App.Activity activity)
            {
                this.activity = activity;
            }

            /// <summary>
            /// Building the picker immediately opens the dialog or picker. The same activity must
            /// then forward its result to the returned instance.
            /// </summary>
            public SolnonexImagePicker Build()
            {
                return new SolnonexImagePicker(this);
            }

            public Builder ComperesLevel(ComperesLevel comperesLevel)
            {
                // Stored as the enum's numeric value, e.g. Medium becomes 50.
                this.comperesLevel = (int)comperesLevel;
                return this;
            }

            public Builder Directory(string directory)
            {
                this.diretory = directory;
                return this;
            }

            public Builder Extension(Extension extension)
            {
                this.extension = extension;
                return this;
            }

            public Builder Mode(Mode mode)
            {
                this.mode = mode;
                return this;
            }

            public Builder Scale(int minWidth, int minHeight)
            {
                this.minWidth = minWidth;
                this.minHeight = minHeight;
                return this;
            }

            public Builder Type(Type type)
            {
                this.type = type;
                return this;
            }
        }
    }
    #endregion
}
