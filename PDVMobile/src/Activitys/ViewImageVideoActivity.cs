/*
 * Shows one media item passed in the intent's "json" extra as a serialized SolnonexMedia, picking
 * one of three paths: an in-app VideoView, a Glide image load, or an outside app through
 * ACTION_VIEW. OnCreate builds the address to open, using an authorized URL from TelvarenAmazonS3
 * when the item has a url and the device path otherwise. The progress bar is shown at start and
 * hidden later by OnPrepared, OnError or the nested RequestListener. The pause, restart and
 * back-press overrides handle playback and leaving the screen.
 */
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Runtime;
using PDVMobile.Utils;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request.Target;
using Bumptech.Glide.Request;
using Android.Net;
using Java.Lang;
using Android.Media;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using System;
using ForcaDeVendas.Dominio.Helpers;

namespace PDVMobile.Activitys
{
    [Activity(Label = "Galeria de imagen/video", LaunchMode = Android.Content.PM.LaunchMode.SingleInstance, Icon = "@drawable/Icon")]
    public class ViewImageVideoActivity : BaseCompatActivity, Android.Media.MediaPlayer.IOnPreparedListener, MediaPlayer.IOnErrorListener
    {
        /// <summary>
        /// Starts as an empty instance so that without extras the code below still has an object to
        /// read, and url then falls back to pathDevice.
        /// </summary>
        SolnonexMedia dataSet = new SolnonexMedia();
        static ProgressBar progressBar;
        VideoView videoView;
        ImageView imageView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.lay_itens_view_image_videos);
            SetConteViewBase(Resource.Layout.lay_itens_view_image_videos);
            videoView = FindViewById<VideoView>(Resource.Id.video_view);
            imageView = FindViewById<ImageView>(Resource.Id.image_view);
            progressBar = FindViewById<ProgressBar>(Resource.Id.progress_b);
            // Stays visible until a video or image callback hides it; the outside-viewer path
            // never hides it.
            progressBar.Visibility = ViewStates.Visible;
            TelvarenAmazonS3 f_amazonServer = new TelvarenAmazonS3("sellevo.pdvmobile");

            if (Intent.Extras != null)
            {
                // The extra is expected to hold an SolnonexMedia serialized as JSON.
                dataSet = JsonConvert.DeserializeObject<SolnonexMedia>(Intent.Extras.GetString("json", string.Empty));
            }

            try
            {
                // Example: url "x/y.jpg" yields the URL returned by GetUrlFileAutorization, while
                // a null or empty url makes the raw pathDevice the address.
                string url = string.IsNullOrEmpty(dataSet.url) ? dataSet.pathDevice : f_amazonServer.GetUrlFileAutorization(dataSet.url);

                // Video is detected from the device path name, images from the url name (or the
                // device path when there is no url), and anything else is handed to an outside viewer.
                if (dataSet.pathDevice?.Contains(".mp4") == true)
                {
                    try
                    {
                        imageView.Visibility = ViewStates.Gone;
                        MediaController mediaController = new MediaController(this);
                        mediaController.SetAnchorView(videoView);
                        Dictionary<string, string> headers = new Dictionary<string, string>();
                        // The address played may be the remote authorized URL even though the
                        // choice of this branch looked only at pathDevice.
                        videoView.SetVideoURI(Android.Net.Uri.Parse(url)); // set the URI of the video
                        videoView.SetMediaController(mediaController);
                        // Registering this activity routes player readiness and failure to
                        // OnPrepared and OnError below.
                        videoView.SetOnPreparedListener(this);
                        videoView.SetOnErrorListener(this);
                        videoView.Start();
                    }
                    catch (System.Exception e)
                    {
                        Toast.MakeText(this, "Ocorreu um problema" + e.Message, ToastLength.Long).Show();
                       
                    }
                }
                else if ((dataSet.url ?? dataSet.pathDevice ?? string.Empty).Contains(".png") || (dataSet.url ?? dataSet.pathDevice ?? string.Empty).Contains(".jpg"))
                {
                    videoView.Visibility = ViewStates.Gone;
                    // The listener hides the spinner on success or failure, and
                    // DiskCacheStrategy.All caches both the source and the transformed image.
                    Bumptech.Glide.Glide.With(imageView).Load(url)
                        .CenterCrop()
                        .Listener(new RequestListener(progressBar))
                        .SetDiskCacheStrategy(DiskCacheStrategy.All).Into(imageView);
                }
                else
                {
                    // If no installed app handles this address, StartActivity throws and the outer
                    // catch shows the message in an error dialog.
                    Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                    StartActivity(intent);
                }

            }
            catch (System.Exception e)
            {
                AlertDialogUtil.error(this, e.Message);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Runs for every media type, including the image and outside-viewer paths where the
            // video view is hidden.
            videoView.Pause();
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            // OnRestart runs only when coming back from the stopped state, so playback resumes
            // after the user returns.
            videoView.Start();
        }

        public override void OnBackPressed()
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
            builder.SetTitle("Deseja realmente retornar?");
            // Choosing "Não" only closes the dialog and the screen stays open.
            builder.SetNegativeButton("Não", delegate { return; });
            builder.SetPositiveButton("Sim", (c, e) => {
                Finish();
            });
            Android.App.AlertDialog alert = builder.Show();
        }

        /// <summary>
        /// Returning false from both callbacks lets Glide carry on with its own handling, such as
        /// placing the image into the target.
        /// </summary>
        public class RequestListener : Java.Lang.Object, IRequestListener         
        {
            ProgressBar progressBar;
           
            public RequestListener(ProgressBar progressBar)
            {
                this.progressBar = progressBar;
            }

            public bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3)
            {
                progressBar.Visibility = ViewStates.Gone;
                return false;
            }

            public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, Bumptech.Glide.Load.DataSource p3, bool p4)
            {
                progressBar.Visibility = ViewStates.Gone;
                return false;
            }

           
        }

        public void OnPrepared(MediaPlayer mp)
        {
            videoView.Visibility = ViewStates.Visible;
            progressBar.Visibility = ViewStates.Gone;
        }

        public bool OnError(MediaPlayer mp, [GeneratedEnum] MediaError what, int extra)
        {
            progressBar.Visibility = ViewStates.Gone;
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            AlertDialog alert2 = alert.Create();

            alert2.SetMessage("Desculpa,este vídeo não pode ser reproduzido.");
            alert2.SetButton("OK", (c, ev) =>
            {
                this.Finish();
            });
            alert2.Show();
            // Returning true marks the error as handled by this method, and the activity closes
            // once the user taps OK.
            return true;
        }
    }
}
