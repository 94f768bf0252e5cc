/*
 * Runs the order header screen. On first creation it refreshes an order that is being edited,
 * loads the promotion items once, and starts a city lookup for the company's city. On every resume
 * or refresh it finds the order's customer and either shows the saved address of an edited order
 * or inserts a new local order when none is current. Customer and city searches are started as
 * tasks with the action names "CAPA" and "CIDADE", and the two nested receivers registered on
 * those actions handle the answers. The receivers write the chosen record into the form and into
 * Configuracoes.pedido. The fragment and its receivers share state through static fields, so
 * OnCreateView must have bound the views and _context before any receiver or IniciaPedido runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using ForcaDeVendas.Dominio;
using PDVMobile.AlertDialogs;
using PDVMobile.Utils;
using ForcaDeVendas.Dominio.Helpers;
using Settings = Android.Provider.Settings;
using SearchView = Android.Support.V7.Widget.SearchView;
using Newtonsoft.Json;
using PDVMobile.Activitys;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.enumerable;
using ForcaDeVendas.Dominio.ModelDefaultApp;
using Exception = System.Exception;
using PDVMobile.Helpers;
using PDVMobile.AsyncTasks;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Android.Support.V7.View.Menu;
using PDVMobile.Adapters;
using ClientesVendedorDao = ForcaDeVendas.Dominio.GenericDao.ClientesVendedorDao;
using PedidoDao = ForcaDeVendas.Dominio.PDVMobile.Dao.PedidoDao;
using ProdutoPromocaoItemDao = ForcaDeVendas.Dominio.GenericDao.ProdutoPromocaoItemDao;
using ClientesDao = ForcaDeVendas.Dominio.GenericDao.ClientesDao;

namespace PDVMobile.Fragments
{
    public class FragmentCapa : FragmentBase
    {
        static View view;
        Button btnPesquisar;
        Button btnPesquisarCidade;
        /// <summary>
        /// The customer-search receiver that is currently registered. pesquisar replaces it on each
        /// search so that only one instance listens on "CAPA".
        /// </summary>
        static SampleReceiver receiver;
        static SearchView _searchView;
        static SearchView _searchViewCidade;
        /// <summary>
        /// Address record of the current order. PedidoGetEndereco replaces it with the stored copy,
        /// a city choice sets its codigoCidade, and atualizaInsereEdereco fills it from the form
        /// and saves it.
        /// </summary>
        static PedidoEndereco _dataSetPedidoEndereco = new PedidoEndereco();
        /// <summary>
        /// Set in OnCreateView and used by the static methods and receivers, which have no fragment
        /// instance of their own.
        /// </summary>
        static Context _context;
        /// <summary>
        /// The current customer. IniciaPedido loads it from the order's codigoCliente, and
        /// SampleReceiver replaces it when the user picks a customer.
        /// </summary>
        public static Cliente _cliente;
        /// <summary>
        /// Read from the PEDIDO_ATUALIZAR extra in OnCreate. When true, IniciaPedido loads the
        /// order's saved address instead of the customer's data.
        /// </summary>
        static bool _atualizar = false;
        /// <summary>
        /// Filters passed to ClientesTask on each search. They start as FiltroQueryHelper.Cliente()
        /// and are replaced by the choice made in the menu_setting dialog.
        /// </summary>
        List<FiltroQuery> filtros;

        static EditText txtCpfCnpj;
        static EditText txtNome;
        static EditText txtEmail;
        static EditText txtBairro;
        static EditText txtCep;
        static EditText txtCidade;
        static EditText txtIncricaoRg;
        static EditText txtTelefone;
        static EditText txtEndereco;
        static EditText txtNumero;
        static EditText txtUf;
        static EditText txtCodigo;
        static EditText txtObservacao;
        static TextView txtEmissao;

        static RadioGroup radioGroupPessoaFj;
        /// <summary>
        /// Kept in a field so the mask that is active now can be detached before a different one is
        /// attached when the person type changes.
        /// </summary>
        PDVMobile.Utils.Mask textWatcherCnpjCpf;

        /// <summary>
        /// Handles three independent extras, and one intent may carry any of them: "result" with
        /// the JSON list from a customer search, "PEDIDO_NOVO" for a saved order, and "CLIENTE"
        /// with the JSON of a chosen customer.
        /// </summary>
        [IntentFilter(new[] { "CAPA", "CLIENTES" })]
        [BroadcastReceiver(Enabled = true)]
        public class SampleReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // Unregisters itself first, so each registration handles one broadcast. A new
                // registration is made below only when a selection dialog is about to answer.
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                receiver.ClearAbortBroadcast();

                if (intent.GetStringExtra("result") != null)
                {
                    var clientes = JsonConvert.DeserializeObject<List<Cliente>>(intent.GetStringExtra("result"));
                    // A null or empty list ends in the "not found" toast. Any non-empty list, even
                    // one with a single entry, goes through the selection dialog.
                    if (clientes != null && clientes.Count > 0)
                    {
                        // Re-registers on "CAPA" before showing the dialog. The dialog is built
                        // with that same action, so the customer chosen in it can reach this
                        // handler as a CLIENTE extra.
                        receiver = new SampleReceiver();
                        LocalBroadcastManager.GetInstance(_context).RegisterReceiver(receiver, new IntentFilter("CAPA"));
                        new DialogSelecionaCliente(_context, clientes, "CAPA").Show();
                    }
                    else
                    {
                        ToastAlert.Infor(context, "Cliente não encontrado.", GravityFlags.Bottom);
                    }
                }
                if (intent.GetBooleanExtra("PEDIDO_NOVO", false))
                {
                    ToastAlert.success(context, "Pedido salvo com sucesso.", GravityFlags.Bottom);
                }
                if (!string.IsNullOrEmpty(intent.GetStringExtra("CLIENTE")))
                {
                    Boolean clienteRecusado = false;
                    var cliente = JsonConvert.DeserializeObject<Cliente>(intent.GetStringExtra("CLIENTE"));
                    // In offline mode a customer is refused when it has a non-empty vendor list
                    // that has no entry for the user's codigoFuncionario. For example, vendors 5
                    // and 8 with user 7 gives null and a warning. A null or empty list means no
                    // restriction. SingleOrDefault also expects at most one entry per vendor.
                    if (Configuracoes.modoOffLine)
                    {
                        using (ClientesVendedorDao clientesVendedorDao = new ClientesVendedorDao(Configuracoes.modoOffLine))
                        {
                            // .Result blocks until the vendor list is loaded, and the check runs
                            // before the customer is accepted.
                            List<ClientesVendedor> clientesVendedors = clientesVendedorDao.GetForClienteAsync(Configuracoes.empresa.codigo, cliente.codigo).Result;
                            if (clientesVendedors != null && clientesVendedors.Count > 0)
                            {
                                var clientesVendedor = clientesVendedors.SingleOrDefault(r => r.codigoVendedor == Configuracoes.usuario.codigoFuncionario);
                                if (clientesVendedor == null)
                                {
                                    AlertDialogUtil.warning(_context, "Cliente com vendedores externos definido, seu usuário não tem permissão.");
                                    clienteRecusado = true;
                                }
                            }
                        }
                    }
                    // An accepted customer becomes current, is copied into the form and the order
                    // by atualizaDados, and then the order is saved.
                    if (!clienteRecusado)
                    {
                        _cliente = cliente;
                        atualizaDados();

                        using (PedidoDao pedidoDao = new PedidoDao())
                        {
                            // The update is skipped unless an order exists with a positive code.
                            // The call completes before the DAO is disposed.
                            if (Configuracoes.pedido != null && Configuracoes.pedido.codigo > 0)
                            {
                                pedidoDao.UpdateAsync(Configuracoes.pedido).GetAwaiter().GetResult();
                            }
                        }
                    }
                }

            }
        }

        [IntentFilter(new[] { "CIDADE" })]
        [BroadcastReceiver(Enabled = true)]
        public class CidadeReceiver : BroadcastReceiver
        {
            // Works like SampleReceiver for cities, using the static cidadeReceiver and _context.
            public override void OnReceive(Context context, Intent intent)
            {
                // Unregisters itself before anything else, so a later broadcast is handled only
                // after a new registration.
                LocalBroadcastManager.GetInstance(_context).UnregisterReceiver(cidadeReceiver);
                cidadeReceiver.ClearAbortBroadcast();

                if (intent.GetStringExtra("result") != null)
                {
                    var cidades = JsonConvert.DeserializeObject<List<Cidade>>(intent.GetStringExtra("result"));
                    if (cidades != null && cidades.Count > 0)
                    {
                        // One match is applied directly. Several matches open a dialog whose
                        // choice comes back on "CIDADE" as cidadeJson, which is why the receiver
                        // is registered again first. For example, a query with three matching
                        // cities opens the dialog, and a query with one fills the fields at once.
                        if (cidades.Count == 1)
                        {
                            atualizaDados(cidades[0]);
                        }
                        else
                        {
                            cidadeReceiver = new CidadeReceiver();
                            LocalBroadcastManager.GetInstance(_context).RegisterReceiver(cidadeReceiver, new IntentFilter("CIDADE"));
                            new DialogSelecionaCidade("CIDADE", _context, cidades).Show();
                        }
                    }
                    else
                    {
                        ToastAlert.Infor(_context, "Cidade não encontrada.", GravityFlags.Bottom);
                    }
                }
                // The cidadeJson extra carries the city chosen in the selection dialog, and it
                // fills the same fields as a single search match.
                if (!string.IsNullOrEmpty(intent.GetStringExtra("cidadeJson")))
                {
                    var cidade = JsonConvert.DeserializeObject<Cidade>(intent.GetStringExtra("cidadeJson"));
                    atualizaDados(cidade);

                }
            }
        }

        static CidadeReceiver cidadeReceiver;

        /// <summary>
        /// The setup below runs only on first creation (savedInstanceState null). When the fragment
        /// is recreated from saved state, none of it runs.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (savedInstanceState == null)
            {
                filtros = FiltroQueryHelper.Cliente();
                if (Activity.Intent.Extras != null)
                {
                    int codigo = Activity.Intent.Extras.GetInt("PEDIDO_ID", 0);
                    _atualizar = Activity.Intent.Extras.GetBoolean("PEDIDO_ATUALIZAR", false);
                    // An order opened for editing is passed through AtualizaPedido.Atualiza before
                    // IniciaPedido uses it.
                    if (_atualizar)
                    {
                        Configuracoes.pedido = AtualizaPedido.Atualiza(Configuracoes.pedido);
                    }
                }


                // Promotion items are loaded only when the shared list is null or empty, so later
                // creations reuse the loaded list. .Result blocks until the load ends.
                if (Configuracoes.promocaoItems == null || Configuracoes.promocaoItems.Count == 0)
                {
                    using (ProdutoPromocaoItemDao itemPromocaoItensDao = new ProdutoPromocaoItemDao(Configuracoes.modoOffLine))
                    {
                        Configuracoes.promocaoItems = itemPromocaoItensDao.GetListAllAsync(Configuracoes.empresa.codigo).Result;
                    }
                }

                // Looks up the company's own city (by codigoCidade). The registration that follows
                // lets the answer fill the city and state fields.
                new CidadeTask("CIDADE", Context, Configuracoes.empresa.codigoCidade).Execute();

                cidadeReceiver = new CidadeReceiver();
                LocalBroadcastManager.GetInstance(Context).RegisterReceiver(cidadeReceiver, new IntentFilter("CIDADE"));
            }
        }

        public static FragmentCapa NewInstance()
        {
            return new FragmentCapa();
        }

        /// <summary>
        /// A refresh and a resume both rerun IniciaPedido, so the customer and the form are
        /// reloaded each time the screen comes back.
        /// </summary>
        public override void RefreshDados()
        {
            base.RefreshDados();
            IniciaPedido();
        }

        public override void OnResume()
        {
            base.OnResume();
            IniciaPedido();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Captured before inflaterView and before any receiver can run, because the static
            // code reads _context.
            _context = Context;
            HasOptionsMenu = true;
            view = inflater.Inflate(Resource.Layout.fragment_pedido_novo, null);

            inflaterView(view);

            // The button searches with the text already typed, the same path a keyboard submit
            // takes through submetButton.
            btnPesquisar.Click += (sender, e) =>
            {
                pesquisar(_searchView.Query);
            };
            btnPesquisarCidade.Click += (sender, e) =>
            {
                pesquisarCidade(_searchViewCidade.Query);
            };

            return view;
        }

        /// <summary>
        /// An empty query does nothing. A trimmed query shorter than the preference minimum shows a
        /// toast and stops; for example, with a minimum of 3, "  ab " trims to "ab" (length 2) and
        /// is rejected. Otherwise it starts ClientesTask on "CAPA" and swaps in a new receiver.
        /// </summary>
        private void pesquisar(string query)
        {
            if (!string.IsNullOrEmpty(query))
            {
                if (query.Trim().Length < PreferenceUtils.sizePesquisa(_context))
                {
                    ToastAlert.Infor(Context, string.Format("Mínimo caracteries permitido {0}.", PreferenceUtils.sizePesquisa(_context)), GravityFlags.Bottom);
                    return;
                }

                new ClientesTask("CAPA", Context, query.Trim(), filtros).Execute();

                // The old receiver is removed so that one answer is not handled by two receivers.
                if (receiver != null)
                {
                    LocalBroadcastManager.GetInstance(Context).UnregisterReceiver(receiver);
                }
                receiver = new SampleReceiver();
                LocalBroadcastManager.GetInstance(Context).RegisterReceiver(receiver, new IntentFilter("CAPA"));
            }
        }

        /// <summary>
        /// Does nothing unless both an order and a customer are current. Customer code 0 shows, and
        /// stores in nomeCliente, the placeholder "Consumidor..." instead of the stored name.
        /// </summary>
        private static async void atualizaDados()
        {
            if (Configuracoes.pedido != null && _cliente != null)
            {
                txtCodigo.Text = _cliente.codigo.ToString();
                txtNome.Text = _cliente.codigo == 0 ? "Consumidor..." : _cliente.nome;

                txtTelefone.Text = _cliente.fone;
                txtEndereco.Text = _cliente.endereco;
                txtCidade.Text = _cliente.cidade;
                txtEmissao.Text = Configuracoes.pedido.emissao.ToString("dd/MM/yyyy");

                Configuracoes.pedido.codigoCliente = _cliente.codigo;
                Configuracoes.pedido.cnpjCpf = _cliente.cnpjCpf;
                Configuracoes.pedido.nomeCliente = _cliente.codigo == 0 ? "Consumidor..." : _cliente.nome;

                txtEndereco.Text = _cliente.endereco;
                // The radio is checked before txtCpfCnpj is set, because a change of selection
                // fires CheckedChange, which swaps the mask and clears txtCpfCnpj. If the order
                // were reversed, the document number would be wiped. "J" selects the legal-person
                // radio, and any other value selects the physical-person one.
                if (_cliente.pessoa_fj.Equals("J"))
                {
                    radioGroupPessoaFj.Check(Resource.Id.radioPessoaJuridica);
                }
                else
                {
                    radioGroupPessoaFj.Check(Resource.Id.radioPessoafisica);
                }
                txtCpfCnpj.Text = _cliente.cnpjCpf + " ";
                txtEmail.Text = _cliente.email;
                txtBairro.Text = _cliente.bairro;
                txtCep.Text = _cliente.cep;
                txtNumero.Text = _cliente.numeroEndereco;
                txtIncricaoRg.Text = _cliente.inscricaoRg;
            }
        }

        /// <summary>
        /// Binds every view into the static fields and attaches the search and person-type
        /// listeners. It has to run before any static method or receiver writes to those fields.
        /// </summary>
        private void inflaterView(View view)
        {
            btnPesquisar = view.FindViewById<Button>(Resource.Id.btnPesquisar);
            btnPesquisarCidade = view.FindViewById<Button>(Resource.Id.btnPesquisarCidade);
            _searchView = view.FindViewById<SearchView>(Resource.Id.searchView);
            _searchView.QueryTextSubmit += submetButton;

            _searchViewCidade = view.FindViewById<SearchView>(Resource.Id.searchViewCidade);
            _searchViewCidade.QueryTextSubmit += submetButtonCidade;


            txtNome = view.FindViewById<EditText>(Resource.Id.edtNome);
            txtEmissao = view.FindViewById<TextView>(Resource.Id.edtInserirDataEmissao);
            txtCodigo = view.FindViewById<EditText>(Resource.Id.edtCnpjCpf);
            txtEmail = view.FindViewById<EditText>(Resource.Id.edtEmail);
            txtBairro = view.FindViewById<EditText>(Resource.Id.edtBairro);
            txtCep = view.FindViewById<EditText>(Resource.Id.edtCep);
            txtCidade = view.FindViewById<EditText>(Resource.Id.edtCidade);
            txtUf = view.FindViewById<EditText>(Resource.Id.edtUF);
            txtNumero = view.FindViewById<EditText>(Resource.Id.edtNumeroEndereco);
            txtEndereco = view.FindViewById<EditText>(Resource.Id.edtEndereco);
            txtTelefone = view.FindViewById<EditText>(Resource.Id.edtTelefoneCelular);
            txtObservacao = view.FindViewById<EditText>(Resource.Id.edtInserirObservacaoPedido);
            txtIncricaoRg = view.FindViewById<EditText>(Resource.Id.edtInserirInscricaoRg);

            radioGroupPessoaFj = view.FindViewById<RadioGroup>(Resource.Id.radioGroupPessoaFj);

            txtCpfCnpj = view.FindViewById<EditText>(Resource.Id.edtInserirCnpjCpf);
            // The field starts with the 11-digit pattern "###.###.###-##" until the person-type
            // radio changes.
            textWatcherCnpjCpf = new Mask(txtCpfCnpj, "###.###.###-##");
            txtCpfCnpj.AddTextChangedListener(textWatcherCnpjCpf);
            // When the person type changes, the old watcher is removed before the new one is
            // added, so two masks never rewrite the text together. The text is then cleared so
            // digits formatted for one pattern are not kept under the other (for example,
            // "##.###.###/####-##" for "J").
            radioGroupPessoaFj.CheckedChange += (o, e) =>
            {
                switch (e.CheckedId)
                {
                    case Resource.Id.radioPessoafisica:
                        {
                            txtCpfCnpj.RemoveTextChangedListener(textWatcherCnpjCpf);
                            textWatcherCnpjCpf = new Mask(txtCpfCnpj, "###.###.###-##");
                            txtCpfCnpj.AddTextChangedListener(textWatcherCnpjCpf);
                            txtCpfCnpj.Text = string.Empty;
                            break;
                        }
                    case Resource.Id.radioPessoaJuridica:
                        {
                            txtCpfCnpj.RemoveTextChangedListener(textWatcherCnpjCpf);
                            textWatcherCnpjCpf = new Mask(txtCpfCnpj, "##.###.###/####-##");
                            txtCpfCnpj.AddTextChangedListener(textWatcherCnpjCpf);

                            txtCpfCnpj.Text = string.Empty;
                            break;
                        }
                    default:
                        break;
                }
            };

        }

        /// <summary>
        /// menu_search is consumed with no action, action_new opens the customer registration
        /// screen, and menu_setting opens the filter list, whose choice arrives in
        /// Dialog_fvEventArgs.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_search:
                    {
                        return true;
                    }
                case Resource.Id.action_new:
                    {
                        StartActivity(new Intent(Context, typeof(CadastroClienteActivity)));
                        return true;
                    }
                case Resource.Id.menu_setting:
                    {
                        DialogConfirme dialogConfirme = new DialogConfirme(Context);
                        dialogConfirme.ClickedEventArgs = Dialog_fvEventArgs;
                        dialogConfirme.SelectDropDownItem("Selecione um filtro", filtros);
                        return true;
                    }
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Null arguments leave the filters unchanged. Otherwise valor is cast with "as", so a
        /// value that is not a List&lt;FiltroQuery&gt; sets filtros to null.
        /// </summary>
        private void Dialog_fvEventArgs(object sender, System.EventArgs e)
        {
            if (e == null)
            {
                return;
            }
            FvEventArgs args = e as FvEventArgs;
            filtros = args.valor as List<FiltroQuery>;
        }

        /// <summary>
        /// Any exception in the steps below, including a failed DAO call, ends in an error toast,
        /// and the current order stays as it was.
        /// </summary>
        private void IniciaPedido()
        {
            try
            {
                // Enables or disables the customer fields first, on every call.
                desativaTxts();

                using (ClientesDao clientesDao = new ClientesDao(Configuracoes.modoOffLine))
                {
                    // With no current order, code 0 is looked up, and that customer is used for a
                    // new order.
                    int codigo = Configuracoes.pedido == null ? 0 : Configuracoes.pedido.codigoCliente;
                    _cliente = clientesDao.GetAsync(codigo).Result;
                    // A positive code that is not found falls back to a lookup by the order's
                    // formatted cnpjCpf.
                    if (_cliente == null && codigo > 0)
                    {
                        _cliente = clientesDao.GetCnpjCpfAsync(FormataString.formataCnpjCpf(Configuracoes.pedido.cnpjCpf)).Result;
                    }
                    // A missing customer 0 only shows a toast here and does not stop the steps
                    // below.
                    if (_cliente == null && codigo == 0)
                    {
                        ToastAlert.Infor(_context, "Não existe o cliente 0 consumidor, inclua esse cliente em seu cadastro ERP.", GravityFlags.Bottom);
                    }
                }

                // An order opened for editing shows its saved address, which overrides the
                // customer data.
                if (Configuracoes.pedido != null && _atualizar)
                {
                    PedidoGetEndereco(Configuracoes.pedido.codigo);
                }

                //se o pedido n for nulo entao ele já existir sai desse metodo
                if (Configuracoes.pedido != null)
                {
                    // Everything below runs only when there is no current order.
                    return;
                }

                _searchView.SetQuery(string.Empty, false);
                // The code is the absolute hash of a string made of idDevice followed by the
                // absolute hash of the current time. For example, an idDevice of "A1" and a time
                // hash of 12345 give "A112345", whose hash, made non-negative, becomes codigo.
                Pedido pedido = new Pedido
                {
                    codigo = Math.Abs(string.Format("{0}{1}", Configuracoes.idDevice, Math.Abs(DateTime.Now.GetHashCode())).GetHashCode()),
                    codigoCliente = _cliente.codigo,
                    cnpjCpf = _cliente.cnpjCpf,
                    nomeCliente = _cliente.codigo == 0 ? "Consumidor..." : _cliente.nome,
                    davPrevenda = 0
                };

                Android.Util.Log.Info("CODIGO", pedido.codigo.ToString());

                // Each new order gets a fresh upper-case GUID token.
                pedido.token = Guid.NewGuid().ToString().ToUpper();
                pedido.OrcamentoVenda = "1";
                pedido.emissao = DateTime.Now.Date;
                pedido.codigoVendedor = Configuracoes.usuario.codigoFuncionario;
                pedido.nomeUsuario = Configuracoes.usuario.nome;
                pedido.hora = DateTime.Now.ToString("HH:mm:ss");
                pedido.codigoLoja = Convert.ToInt32(Configuracoes.empresa.codigo);
                pedido.tokenLoja = Configuracoes.empresa.token;
                pedido.varejoAtacado = Configuracoes.lojaVarejo();
                pedido.cnpjEstabelecimento = Configuracoes.empresa.cnpjCpf;
                pedido.pedidoFechado = false;
                pedido.grupoEmpresaId = Configuracoes.grupoEmpresa.id;
                pedido.caixa = (double)1;
                // New orders are marked LOCALMENTE, not closed (pedidoFechado false) and not
                // cancelled ("N").
                pedido.status = PedidoSendStatus.LOCALMENTE;
                pedido.cancelado = "N";
                // The device identifier is the upper-cased Android ID read from secure settings.
                pedido.idDevice = Settings.Secure.GetString(_context.ContentResolver, Settings.Secure.AndroidId).ToUpper();


                pedido.tokenOnesignal = Configuracoes.oneSignaltTokenApp;
                pedido.so = "Android";
                pedido.dataCadastro = DateTime.Now;


                using (PedidoDao pedidoDao = new PedidoDao())
                {
                    // The order returned by InsertAsync, not the local object, becomes
                    // Configuracoes.pedido.
                    pedido = pedidoDao.InsertAsync(pedido).Result;
                    Configuracoes.pedido = pedido;
                    ToastAlert.success(_context, "Pedido iniciado com sucesso.", GravityFlags.Bottom);
                }
                // For a new order, the observation is cleared, the form is filled from the
                // customer, and then the price-table dialog opens.
                txtObservacao.Text = string.Empty;
                atualizaDados();
                OpenDialogTablePreco();

            }
            catch (Exception e)
            {
                ToastAlert.error(_context, "Error: " + e.Message, GravityFlags.Bottom);
            }
        }

        /// <summary>
        /// Rebuilds the menu. The MenuBuilder cast makes the icons of overflow items visible, and
        /// action_new is visible only when the user has the ClienteCadastar permission.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            menu.Clear();
            inflater.Inflate(Resource.Menu.pesquisa_pedido_menu, menu);

            MenuBuilder m = (MenuBuilder)menu;
            m.SetOptionalIconsVisible(true);
            menu.FindItem(Resource.Id.action_new).SetVisible(Erp.Permissoes(Configuracoes.usuario, PermissaoERP.ClienteCadastar));
            base.OnCreateOptionsMenu(menu, inflater);
        }

        private void submetButton(object sender, SearchView.QueryTextSubmitEventArgs e)
        {
            pesquisar(e.Query);
        }

        private void submetButtonCidade(object sender, SearchView.QueryTextSubmitEventArgs e)
        {
            pesquisarCidade(e.Query);
        }

        /// <summary>
        /// Mirrors pesquisar for cities: the same minimum-length rule, CidadeTask on "CIDADE", and
        /// a replacement cidadeReceiver, all using _context.
        /// </summary>
        private void pesquisarCidade(string query)
        {
            if (!string.IsNullOrEmpty(query))
            {
                if (query.Trim().Length < PreferenceUtils.sizePesquisa(_context))
                {
                    ToastAlert.Infor(_context, string.Format("Mínimo caracteries permitido {0}.", PreferenceUtils.sizePesquisa(_context)), GravityFlags.Bottom);
                    return;
                }

                new CidadeTask("CIDADE", _context, query.Trim()).Execute();

                if (cidadeReceiver != null)
                {
                    LocalBroadcastManager.GetInstance(_context).UnregisterReceiver(cidadeReceiver);
                }
                cidadeReceiver = new CidadeReceiver();
                LocalBroadcastManager.GetInstance(_context).RegisterReceiver(cidadeReceiver, new IntentFilter("CIDADE"));
            }
        }

        /// <summary>
        /// Stores the city code in the address record and shows the name and state. The record is
        /// saved only later, by atualizaInsereEdereco.
        /// </summary>
        private static async void atualizaDados(Cidade cidade)
        {
            if (_dataSetPedidoEndereco != null)
            {
                _dataSetPedidoEndereco.codigoCidade = cidade.codigo;
            }
            txtCidade.Text = cidade.nome;
            txtUf.Text = cidade.estado;
        }

        /// <summary>
        /// The fields are enabled only when a parameter with this flag and tipoTabela 2 exists and
        /// its status is true. A missing parameter leaves them disabled. txtCodigo, txtCidade and
        /// txtUf are not changed here.
        /// </summary>
        private static void desativaTxts()
        {
            var para = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "EMIT_ORC_SEM_CAD_CLI" && r.tipoTabela == 2);
            bool permissaoOrcSemCliente = para != null ? para.status : false;
            txtNome.Enabled = permissaoOrcSemCliente;
            txtEmail.Enabled = permissaoOrcSemCliente;
            txtCep.Enabled = permissaoOrcSemCliente;
            txtEndereco.Enabled = permissaoOrcSemCliente;
            radioGroupPessoaFj.Enabled = permissaoOrcSemCliente;
            txtBairro.Enabled = permissaoOrcSemCliente;
            txtNumero.Enabled = permissaoOrcSemCliente;
            txtCpfCnpj.Enabled = permissaoOrcSemCliente;
            txtTelefone.Enabled = permissaoOrcSemCliente;
            txtIncricaoRg.Enabled = permissaoOrcSemCliente;
            txtObservacao.Enabled = permissaoOrcSemCliente;
        }

        /// <summary>
        /// Runs only when both an order and a customer are current. A stored address fills the
        /// form, taking the code and person type from the customer and the rest from the address.
        /// With no stored address, a new record is built from the customer's data and saved.
        /// </summary>
        private static async void PedidoGetEndereco(int codigoPedido)
        {
            if (Configuracoes.pedido != null && _cliente != null)
            {
                using (PedidoEnderecoDao pedidoEnderecoDao = new PedidoEnderecoDao())
                {
                    _dataSetPedidoEndereco = pedidoEnderecoDao.GetForPedidoAsync(codigoPedido).Result;
                }
                if (_dataSetPedidoEndereco != null)
                {
                    txtCodigo.Text = _cliente.codigo.ToString();
                    txtNome.Text = _dataSetPedidoEndereco.nome;
                    txtTelefone.Text = _dataSetPedidoEndereco.fone;
                    txtEndereco.Text = _dataSetPedidoEndereco.endereco;
                    txtCidade.Text = _dataSetPedidoEndereco.cidade;
                    txtEmissao.Text = Configuracoes.pedido.emissao.ToString("dd/MM/yyyy");

                    txtEndereco.Text = _dataSetPedidoEndereco.endereco;
                    // As in atualizaDados, the radio is set before txtCpfCnpj, because a change of
                    // selection clears that field.
                    if (_cliente.pessoa_fj.Equals("J"))
                    {
                        radioGroupPessoaFj.Check(Resource.Id.radioPessoaJuridica);
                    }
                    else
                    {
                        radioGroupPessoaFj.Check(Resource.Id.radioPessoafisica);
                    }
                    txtCpfCnpj.Text = _dataSetPedidoEndereco.cnpjCpf;
                    txtEmail.Text = _dataSetPedidoEndereco.email;
                    txtBairro.Text = _dataSetPedidoEndereco.bairro;
                    txtCep.Text = _dataSetPedidoEndereco.cep;
                    txtNumero.Text = _dataSetPedidoEndereco.numeroEndereco;
                    txtIncricaoRg.Text = _dataSetPedidoEndereco.inscricaoRg;
                    txtObservacao.Text = _dataSetPedidoEndereco.observacao;
                }
                else
                {
                    _dataSetPedidoEndereco = new PedidoEndereco();
                    atualizaDados();
                    // atualizaDados has to fill the form first, because atualizaInsereEdereco
                    // builds the record by reading the form fields back.
                    atualizaInsereEdereco();
                }
            }

        }

        /// <summary>
        /// Copies every form field into the address record, links it to the current order, and
        /// copies its cnpjCpf and name into the order before saving. Any failure, including a
        /// missing order, is shown in an error dialog.
        /// </summary>
        public static void atualizaInsereEdereco()
        {
            try
            {
                _dataSetPedidoEndereco.nome = txtNome.Text;
                _dataSetPedidoEndereco.email = txtEmail.Text;
                _dataSetPedidoEndereco.cep = txtCep.Text;
                _dataSetPedidoEndereco.endereco = txtEndereco.Text;
                _dataSetPedidoEndereco.cidade = txtCidade.Text;
                _dataSetPedidoEndereco.estado = txtUf.Text;
                // "F" only when the physical-person radio is checked. Otherwise, including when no
                // radio is checked, "J" is stored.
                _dataSetPedidoEndereco.pessoa_fj = radioGroupPessoaFj.CheckedRadioButtonId == Resource.Id.radioPessoafisica ? "F" : "J";
                _dataSetPedidoEndereco.bairro = txtBairro.Text;
                _dataSetPedidoEndereco.numeroEndereco = txtNumero.Text;
                _dataSetPedidoEndereco.cnpjCpf = txtCpfCnpj.Text;
                _dataSetPedidoEndereco.fone = txtTelefone.Text;
                _dataSetPedidoEndereco.inscricaoRg = txtIncricaoRg.Text;
                _dataSetPedidoEndereco.observacao = txtObservacao.Text;
                _dataSetPedidoEndereco.pedidoCodigo = Configuracoes.pedido.codigo;

                Configuracoes.pedido.cnpjCpf = _dataSetPedidoEndereco.cnpjCpf;
                Configuracoes.pedido.nomeCliente = _dataSetPedidoEndereco.nome;

                using (PedidoEnderecoDao pedidoEnderecoDao = new PedidoEnderecoDao())
                {
                    // The update completes before the DAO is disposed, so the catch below also
                    // sees its errors.
                    pedidoEnderecoDao.UpdateAsync(_dataSetPedidoEndereco).GetAwaiter().GetResult();
                }
            }
            catch (Exception ex)
            {
                AlertDialogUtil.error(_context, ex.Message);
            }
        }


    }
}
