/*
 * Home screen of the app. On creation it reads device and preference settings into the shared
 * static Configuracoes, fills the navigation drawer header, may send the user to the splash,
 * license or connection screens, and builds a grid of shortcut buttons. Drawer selections and grid
 * taps both go through ListItemClicked, which refreshes the header with atualizaUsuario and then
 * starts the activity for a menu resource id. On a fresh start only, SincDeviseApiAsync waits for
 * the OneSignal player id and posts the device record to the cloud API, looking up the company
 * group first when its token or catalog is missing. The nested FimBackUpReceiver uses the static
 * _activity reference to finish this screen and kill the process when a backup broadcast reports
 * success.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.AlertDialogs;
using PDVMobile.Models;
using PDVMobile.Utils;
using RestSharp;
using Uri = Android.Net.Uri;

namespace PDVMobile.Activitys
{
    [Activity(Label = "@string/app_name", LaunchMode = LaunchMode.SingleTop, Icon = "@drawable/Icon")]
    public class MainActivity : AppCompatActivity
    {
        private DrawerLayout drawerLayout;
        private NavigationView navigationView;
        private GridView gridView;
        /// <summary>
        /// Shortcut buttons for the grid, filled once in OnCreate. The click handler indexes it by
        /// grid position, so the list order is the on-screen order.
        /// </summary>
        private List<BtnHome> _dataSet = new List<BtnHome>();
        /// <summary>
        /// Static so the OneSignal callback and atualizaUsuario can read the package name and
        /// version after OnCreate has loaded them.
        /// </summary>
        private static PackageInfo packageInfo;
        public static FimBackUpReceiver receiver;
        /// <summary>
        /// Last instance that ran OnCreate. FimBackUpReceiver relies on it being set before a
        /// BACKUP broadcast arrives.
        /// </summary>
        private static Activity _activity;

        private TextView txtUsuarioNome;
        private TextView txtLojaNome;
        private TextView txtLojaCodigo;
        private TextView txtAtacadoVarejo;
        private TextView txtVencimentoLicenca;
        private TextView txtVersaoApp;
        private TextView txtCpfCnpj;
        private TextView txtModulo;
        private TextView txtDataSinc;
        private TextView txtModuloHome;

        private int oldPosition = -1;
        /// <summary>
        /// Drawer item checked last. It is unchecked before the next selection so only one item
        /// stays highlighted.
        /// </summary>
        private IMenuItem previousItem;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Main_Home);

            _activity = this;
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            // Homologation mode is read first because it decides the toolbar colour just below.
            Configuracoes.modoHomologacao = PreferenceUtils.enableHomologacao(this);
            if (toolbar != null)
            {
                if (Configuracoes.modoHomologacao)
                {
                    toolbar.SetBackgroundResource(Resource.Color.primary_dark_material_light);
                }

                SetSupportActionBar(toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }


            // The Android ID is upper-cased and kept as the device identifier that is later sent
            // in the device registration.
            Configuracoes.idDevice = Settings.Secure.GetString(ContentResolver, Settings.Secure.AndroidId).ToUpper();
            // Off-line mode picks the home label here, and later the header module text and
            // whether the sync-date check runs.
            Configuracoes.modoOffLine = PreferenceUtils.enableModoOffLine(this);
            Title = Resources.GetString(Resource.String.title_home);
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);


            // Header view 0 of the drawer holds the TextViews that atualizaUsuario fills.
            var header = navigationView.GetHeaderView(0);
            txtUsuarioNome = header.FindViewById<TextView>(Resource.Id.txtUsuarioNome);
            txtLojaNome = header.FindViewById<TextView>(Resource.Id.txtLojaNome);
            txtLojaCodigo = header.FindViewById<TextView>(Resource.Id.txtLojaCodigo);
            txtAtacadoVarejo = header.FindViewById<TextView>(Resource.Id.txtAtacadoVarejo);
            txtVencimentoLicenca = header.FindViewById<TextView>(Resource.Id.txtVencimentoLicenca);
            txtVersaoApp = header.FindViewById<TextView>(Resource.Id.txtCodigoVersao);
            txtCpfCnpj = header.FindViewById<TextView>(Resource.Id.txtCpfCnpj);
            txtDataSinc = header.FindViewById<TextView>(Resource.Id.txtDataSinc);
            txtModulo = header.FindViewById<TextView>(Resource.Id.txtModulo);
            // Flags 0 asks only for basic package info. VersionName and VersionCode are shown in
            // the header, and PackageName is sent with the device record.
            packageInfo = PackageManager.GetPackageInfo(PackageName,
                (PackageInfoFlags)0);

            gridView = FindViewById<GridView>(Resource.Id.gridView);
            txtModuloHome = FindViewById<TextView>(Resource.Id.txtModuloHome);
            txtModuloHome.Text = Configuracoes.modoOffLine ? "Modo Força de Venda" : "Modo PDV";

            // Without a loaded company the splash screen is started with ClearTop. OnCreate still
            // runs the rest of its setup afterwards.
            if (Configuracoes.empresa == null)
            {
                var intent = new Intent(this, typeof(SplashActivity));
                intent.SetFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }


            // Each drawer selection unchecks the previous item, checks the new one, runs
            // ListItemClicked and then closes the drawer.
            navigationView.NavigationItemSelected += (sender, e) =>
            {
                if (previousItem != null)
                {
                    previousItem.SetChecked(false);
                }

                navigationView.SetCheckedItem(e.MenuItem.ItemId);

                previousItem = e.MenuItem;
                ListItemClicked(e.MenuItem.ItemId);
                drawerLayout.CloseDrawers();
            };
            // A null bundle means a fresh start rather than a recreation, so device registration
            // and the expiry checks run once per launch and not after every rotation.
            if (savedInstanceState == null)
            {
                SincDeviseApiAsync();
                // Dates are compared without their time. For example, a license due on the 10th
                // still passes on the 10th; from the 11th the license screen opens in edit mode
                // with the expiry message.
                if (Configuracoes.dataDeHojeBanco.Date > Configuracoes.licenca.dataVencimento.Date)
                {
                    Intent intent = new Intent(this, typeof(CadastroLicencaActivity));
                    intent.PutExtra("mensagem",
                        "Sua licença expirou, entre em contato com a SelleVo ou seu representante.");
                    intent.PutExtra("EDITAR", true);
                    StartActivity(intent);
                }

                if (Configuracoes.modoOffLine)
                {
                    using (InforSincronizacaoDao inforSincronizacaoDao = new InforSincronizacaoDao())
                    {
                        // Record 1 holds the last sync information. Result blocks until the DAO
                        // read finishes.
                        var result = inforSincronizacaoDao.GetAsync(1).Result;

                        txtDataSinc.Visibility = ViewStates.Visible;
                        txtDataSinc.Text =
                            $"Data Sinc.: {result.dataInicioSincronizacao.ToString("dd/MM/yy HH:mm")}";

                        // When the database date is earlier than today, the connection screen
                        // opens and asks for a new base.
                        if (Configuracoes.dataDeHojeBanco.Date > result.dataBanco.Date)
                        {
                            Intent intent = new Intent(this, typeof(CadastroConexaoActivity));
                            intent.PutExtra("mensagem", "Sua base de dados expirou, baixe uma base nova.");
                            StartActivity(intent);
                        }
                    }
                }
            }

            // Home is checked and passed to ListItemClicked. There it only refreshes the header,
            // because the Home case starts nothing.
            navigationView.SetCheckedItem(Resource.Id.InnerMenu_Home);
            ListItemClicked(Resource.Id.InnerMenu_Home);
            // The grid is built only while the list is empty, so the adapter and click handler are
            // attached once per instance.
            if (_dataSet.Count == 0)
            {
                _dataSet.Add(new BtnHome()
                    {nome = Resources.GetString(Resource.String.txt_clientes), icone = Resource.Drawable.btn_clientesv2, idItem = Resource.Id.InnerMenu_Customers});
                _dataSet.Add(new BtnHome()
                    {nome = Resources.GetString(Resource.String.txt_visita), icone = Resource.Drawable.btn_clientes_carteira, idItem = Resource.Id.InnerMenu_ClientesPedidos});
                _dataSet.Add(new BtnHome()
                    {nome = Resources.GetString(Resource.String.title_Orcamento), icone = Resource.Drawable.ic_file, idItem = Resource.Id.InnerMenu_Orcamento});
                _dataSet.Add(new BtnHome()
                    {nome = Resources.GetString(Resource.String.txt_promocao), icone = Resource.Drawable.btn_promocoesv2, idItem = Resource.Id.InnerMenu_Promocao});
                _dataSet.Add(new BtnHome()
                    {nome = Resources.GetString(Resource.String.btn_produtos), icone = Resource.Drawable.btn_produtosv2, idItem = Resource.Id.InnerMenu_Produtos});
                _dataSet.Add(new BtnHome()
                    {nome = Resources.GetString(Resource.String.btn_titulos), icone = Resource.Drawable.ic_ChecksDollar, idItem = Resource.Id.InnerMenu_Financeiro});
                _dataSet.Add(new BtnHome()
                    {nome = Resources.GetString(Resource.String.txt_pedidos), icone = Resource.Drawable.btn_pedidosv2, idItem = Resource.Id.InnerMenu_Pedidos});
                _dataSet.Add(new BtnHome()
                    {nome = Resources.GetString(Resource.String.nav_csprospect), icone = Resource.Drawable.csprospect, idItem = Resource.Id.InnerMenu_Csprospect});
                _dataSet.Add(new BtnHome()
                    {nome = Resources.GetString(Resource.String.txt_configuracao), icone = Resource.Drawable.ic_settings, idItem = Resource.Id.InnerMenu_Configuracoes});


                gridView.Adapter = new Adapters.HomeAdapter(this, _dataSet);
                // A tap maps its position back to the list entry and reuses the drawer's menu ids,
                // so the grid and the drawer open the same screens.
                gridView.ItemClick += (sender, args) =>
                {
                    var item = _dataSet[args.Position];
                    ListItemClicked(item.idItem);
                };
            }
        }

        /// <summary>
        /// Refreshes the header first, then starts the screen for the given menu resource id. The
        /// argument is an id, not a position, and ids without a case do nothing.
        /// </summary>
        public void ListItemClicked(int position)
        {
            atualizaUsuario();
            switch (position)
            {
                case Resource.Id.InnerMenu_Orcamento:
                    StartActivity(new Intent(this, typeof(OrcamentoActivity)));
                    break;
                case Resource.Id.InnerMenu_Customers:
                    StartActivity(new Intent(this, typeof(ClientesListAcitivity)));
                    break;
                case Resource.Id.InnerMenu_ClientesPedidos:
                    StartActivity(new Intent(this, typeof(ClientesDiaVisitaAcitivity)));
                    break;
                case Resource.Id.InnerMenu_Financeiro:
                    StartActivity(new Intent(this, typeof(TitulosListAcitivity)));
                    break;
                case Resource.Id.InnerMenu_Produtos:
                    StartActivity(new Intent(this, typeof(ProdutosActivity)));
                    break;
                case Resource.Id.InnerMenu_Promocao:
                    StartActivity(new Intent(this, typeof(PromocaoListAcitivity)));
                    break;
                case Resource.Id.InnerMenu_Pedidos:
                    StartActivity(new Intent(this, typeof(PedidoActivity)));
                    break;
                case Resource.Id.InnerMenu_SobreNos:
                    StartActivity(new Intent(this, typeof(SobreNosActivity)));
                    break;
                case Resource.Id.InnerMenu_Solucoes:
                    StartActivity(new Intent(this, typeof(SolucoesActivity)));
                    break;
                case Resource.Id.InnerMenu_Csprospect:
                    StartActivity(new Intent(this, typeof(ProspectListAcitivity)));
                    break;
                case Resource.Id.InnerMenu_Suporte:
                    StartActivity(new Intent(this, typeof(SuporteActivity)));
                    break;
                // External links open through ACTION_VIEW. If StartActivity throws, for example
                // when no app can handle the link, a short toast is shown instead.
                case Resource.Id.InnerMenu_FaceBook:
                    try
                    {
                        StartActivity(new Intent(Intent.ActionView,
                            Uri.Parse("https://facebook.com/sellevo")));
                    }
                    catch (Exception e)
                    {
                        ToastAlert.Infor(this, "Aplicativo não instalado.", GravityFlags.Bottom, ToastLength.Short);
                    }

                    break;
                case Resource.Id.InnerMenu_Instagram:
                    StartActivity(new Intent(this, typeof(InstagramActivity)));
                    break;
                case Resource.Id.InnerMenu_PoliticaPrivacidade:
                    StartActivity(new Intent(this, typeof(PoliticaPrivacidadeActivity)));
                    break;
                case Resource.Id.InnerMenu_LinkdIn:
                    try
                    {
                        StartActivity(new Intent(Intent.ActionView,
                            Uri.Parse("https://www.linkedin.com/company/sellevo/")));
                    }
                    catch (Exception e)
                    {
                        ToastAlert.Infor(this, "Aplicativo não instalado.", GravityFlags.Bottom, ToastLength.Short);
                    }

                    break;
                case Resource.Id.InnerMenu_Configuracoes:
                    StartActivity(new Intent(this, typeof(ConfiguracoesActivity)));
                    break;
                case Resource.Id.InnerMenu_Feedback:
                    EnviarFeedback();
                    break;
                // Exit goes through the confirmation dialog, as do the back button and the profile
                // action.
                case Resource.Id.InnerMenu_Sair:
                    new DialogConfirme(this).ShowExitApp(true);
                    break;
                case Resource.Id.InnerMenu_Home:

                    break;
            }
        }

        /// <summary>
        /// Builds a SENDTO intent with a mailto URI so only mail apps respond. The subject carries
        /// the company name and document, read straight from Configuracoes.empresa, so a company
        /// must already be loaded.
        /// </summary>
        private void EnviarFeedback()
        {
            var email = new Intent(Intent.ActionSendto);
            email.SetData(Uri.Parse("mailto:"));
            email.PutExtra(Intent.ExtraSubject,
                $"App: Sellevo Balcão Mobile, Empresa : {Configuracoes.empresa.nome}, Cnpj/Cpf: {Configuracoes.empresa.cnpjCpf}.");
            // Splitting on ';' turns the address string into the string array that EXTRA_EMAIL
            // takes. A single address gives a one-element array.
            string[] destinatarios = "faleconosco@empresa.example".Split(";", StringSplitOptions.None);
            email.PutExtra(Intent.ExtraEmail, destinatarios);
            StartActivity(email);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
        }

        /// <summary>
        /// Marks the user as logged in and refreshes the header every time the screen returns to
        /// the front, so changes made in other screens show up here.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            Configuracoes.usuarioLogado = true;
            atualizaUsuario();
        }

        /// <summary>
        /// Fills the drawer header from Configuracoes and preferences. The user, company and
        /// store-type lines change only when their data is present; otherwise they keep their
        /// previous text.
        /// </summary>
        private void atualizaUsuario()
        {
            if (Configuracoes.usuario != null)
            {
                txtUsuarioNome.Text = $"Usuário: {Configuracoes.usuario.nome}";
            }

            txtModulo.Text = Configuracoes.modoOffLine ? "Módulo Offline" : "Módulo Online.";
            if (Configuracoes.empresa != null)
            {
                txtLojaCodigo.Text = $"Loja: {Configuracoes.empresa.codigo}";
                txtLojaNome.Text = $"Empresa: {Configuracoes.empresa.nome}";
            }
            if (Configuracoes.listParametro != null && Configuracoes.listParametro.Count > 0)
            {
                // lojaVarejo() returning 1 shows the first label; any other value shows the
                // second.
                txtAtacadoVarejo.Text =
                    $"Loja: {(Configuracoes.lojaVarejo() == 1 ? "Varejo" : "Atacado")}";
            }

            txtVencimentoLicenca.Text = $"Venc. licença: {PreferenceUtils.vencimentoLicenca(this)}";
            txtCpfCnpj.Text = $"Cnpj/Cpf Licença: {PreferenceUtils.cnpjCpf(this)}";
            // Depends on packageInfo having been set in OnCreate.
            txtVersaoApp.Text = $"Versão: {packageInfo.VersionName} - {packageInfo.VersionCode}";
        }


        /// <summary>
        /// The toolbar home button opens the drawer and consumes the event. Other items fall
        /// through to the base handler after the checks below.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    drawerLayout.OpenDrawer(Android.Support.V4.View.GravityCompat.Start);
                    return true;
                case Resource.Id.action_perfil:
                    new DialogConfirme(this).ShowExitApp(true);
                    break;
            }

            // An item whose id equals the company code is checked, and the header is refreshed.
            if (Configuracoes.empresa.codigo == item.ItemId)
            {
                item.SetChecked(true);
                atualizaUsuario();
            }


            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Back never closes the screen directly; the exit confirmation dialog decides.
        /// </summary>
        public override void OnBackPressed()
        {
            new DialogConfirme(this).ShowExitApp(true);
        }

        /// <summary>
        /// Nothing here is awaited. The work runs inside the OneSignal IdsAvailable callback once
        /// the player id is known, and any exception inside it is only written to the console.
        /// </summary>
        private void SincDeviseApiAsync()
        {
            OneSignal.Current.IdsAvailable(
                new IdsAvailableCallback((playerID, pushToken) =>
                {
                    try
                    {
                        Console.WriteLine("ID Onesignal: " + playerID);
                        Configuracoes.oneSignaltTokenApp = playerID;
                        CloudApiData cloudApiData = new CloudApiData();
                        // The group is looked up only when it, its catalog or its token is
                        // missing. A GrupoEmpresa built from the license document and the catalog
                        // of connection record 1 is posted to the group route, and the response
                        // replaces it.
                        if (Configuracoes.grupoEmpresa == null || Configuracoes.grupoEmpresa.catalog == null
                                                               || Configuracoes.grupoEmpresa.token == null)
                        {
                            var cnpjCpf = PreferenceUtils.cnpjCpf(this);
                            using (ConexaoDao conexaoDao = new ConexaoDao())
                            {
                                Configuracoes.grupoEmpresa = new GrupoEmpresa()
                                {
                                    cnpjCpf = cnpjCpf,
                                    catalog = conexaoDao.GetAsync(1).Result.catalog
                                };
                            }

                            Configuracoes.grupoEmpresa = cloudApiData
                                .RetornaCloudApiFind<GrupoEmpresa>(Configuracoes.grupoEmpresa,
                                    CloudApiData.ROTA_FORCA_VENDA, "api/grupo/cnpjCpfAndDatabaseName",
                                    Method.POST);
                        }

                        // The group token goes on the client used for the device post that
                        // follows.
                        cloudApiData.tokenGrupo =
                            Configuracoes.grupoEmpresa.token;
                        // Combines the OneSignal player id, package name, Android ID and license
                        // fields, so Configuracoes.licenca must already be loaded.
                        var device = new DeviceMobileAllApp()
                        {
                            tokenOnesignal = Configuracoes.oneSignaltTokenApp,
                            so = "Android",
                            packageName = packageInfo.PackageName,
                            idDevice = Configuracoes.idDevice,
                            chave = Configuracoes.licenca.chave,
                            codigoItemLicenciamento = Configuracoes.licenca.codigoItemLicenciamento,
                            cnpjCpfCliente = Configuracoes.licenca.cnpjCpfCliente
                        };
                        var result = cloudApiData.RetornaCloudApiFind<DeviceMobileAllApp>(device,
                            CloudApiData.ROTA_FORCA_VENDA, "api/deviceMobileAllApp/", Method.POST);
                        Console.WriteLine(JsonConvert.SerializeObject(result));
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }));
        }

        /// <summary>
        /// Registered through attributes for the BACKUP action. When the result extra is true, it
        /// finishes the home screen, moves its task to the back and kills the process. A missing
        /// extra counts as false.
        /// </summary>
        [BroadcastReceiver(Enabled = true)]
        [IntentFilter(new[] {"BACKUP"})]
        public class FimBackUpReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                if (intent.GetBooleanExtra("result", false))
                {
                    // Acts on the static _activity, which is the last MainActivity that ran
                    // OnCreate.
                    _activity.Finish();
                    _activity.MoveTaskToBack(true);
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                }
            }
        }
    }
}
