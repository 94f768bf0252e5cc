using System;
using Android.OS;
using Android.Support.V7.App;
using Android.Webkit;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// A page of the maker's site in a WebView. The site's address is the setting PDV_SITE_URL
    /// (default http://127.0.0.1:8080/); each screen names its page.
    /// </summary>
    public abstract class PaginaWebActivity : AppCompatActivity
    {
        readonly string pagina;

        protected PaginaWebActivity(string pagina) { this.pagina = pagina; }

        public static string Site
        {
            get
            {
                var site = System.Environment.GetEnvironmentVariable("PDV_SITE_URL");
                return (string.IsNullOrEmpty(site) ? "http://127.0.0.1:8080/" : site).TrimEnd('/') + "/";
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_pagina);
            FindViewById<WebView>(Resource.Id.webViewPagina).LoadUrl(Site + pagina);
        }
    }
}
