/*
 * Works out which price table applies to a product in an order and returns the matching price from
 * the product's price row for the current store. Price settings are read once from
 * Configuracoes.listParametro into private flags. ValidaParametros resolves the table through
 * SelecionaTabelaPreco and VerificaTabelaPrecoCongigurada, which write the chosen system code back
 * into the local and global orders, and then decides whether the user must pick a table in a
 * dialog. ShowDialogVenda runs after the table is settled. A separate wholesale path prices items
 * from the table named by the TAB_ATACADO setting.
 */
using Android.Content;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using PDVMobile.Adapters;

namespace PDVMobile.Helpers
{
    public class ValidacaoTabelaPrecoProduto
    {
        private readonly Context context;
        private List<DataModelChecked> dataSet;
        private List<TabelaPreco> tabelaPrecos;
        private Pedido pedido;
        public Parametro pTabelaAtacarejo;
        public TabelaPreco tabelaPreco;
        public readonly Produto produto;
        public PrecoProduto precoProduto;
        /// <summary>
        /// Price from the resolved table. SelecionaTabelaPreco refreshes it only while precoProduto
        /// is not null; otherwise it stays 0.
        /// </summary>
        public double precoProdutoDefault = 0;
        public bool permitirVendaProdutoSemEstoq = false;

        private bool moduloAtacarejo = false;
        private bool alterarTabelaPreco = false;
        /// <summary>
        /// Only ValidaParametros sets this, and nothing clears it. Once true, it makes
        /// VerificaTabelaPrecoCongigurada keep a table the user already picked while a global order
        /// exists.
        /// </summary>
        private bool sempreAbrirDialog = false;
        private bool alterarTabelaPrecoPorItem = false;
        private bool alterarDiferentesTabelaPreco = false;
        private bool utiliarPrecoDiferido = false;

        public ValidacaoTabelaPrecoProduto(Context context, Pedido pedido = null, Produto produto = null)
        {
            this.context = context;
            this.pedido = pedido;
            this.produto = produto;
            // SingleOrDefault yields null when no row matches the company store and throws when
            // several do.
            this.precoProduto = produto?.listPrecoLojas.SingleOrDefault(r => r.codigoLoja == Configuracoes.empresa.codigo);
            iniciaParametros();
        }

        public void ShowTablePreco()
        {
            // ValidaParametros has already resolved and stored a table. When it reports that no
            // choice is needed, the sale dialog opens straight away.
            if (!ValidaParametros())
            {
                ShowDialogVenda();
                return;
            }
            using (TabelaPrecoDao cb = new TabelaPrecoDao(Configuracoes.modoOffLine))
                tabelaPrecos = cb.GetListAsync().Result;

            dataSet = new List<DataModelChecked>();
            tabelaPrecos.ForEach(r =>
            {
                DataModelChecked data = new DataModelChecked { nome = r.descricao, codigo = r.codigo };
                if (r.descricaoSistema == "PCO_REMAR")//selecionado default
                    data.selecionado = true;
                dataSet.Add(data);
            });

            var inflater = LayoutInflater.From(context);
            var builder = new AlertDialog.Builder(context);
            builder.SetTitle("Selecionar tabela de preço");

            View view = inflater.Inflate(Resource.Layout.listradioview, null);

            var listviewRadio = view.FindViewById<ListView>(Resource.Id.listradiobutton);
            listviewRadio.Adapter = new RadioButtonAdapter(context, dataSet);

            // With no cancel path, ShowDialogVenda is reached only through the OK button.
            builder.SetCancelable(false);
            builder.SetView(view);
            builder.SetPositiveButton("OK", (senderAlert, args) =>
            {
                var dataModelChecked = dataSet.FirstOrDefault(r => r.selecionado);
                // If nothing is selected, tabelaPreco stays null and the configured table is resolved.
                tabelaPreco = tabelaPrecos.FirstOrDefault(r => r.codigo == dataModelChecked?.codigo);
                // The picked table can still be replaced during resolution, for example by the
                // order's own table when ALT_TAB_PRECO is on.
                SelecionaTabelaPreco();
                ShowDialogVenda();
            });
            builder.Show();
        }

        /// <summary>
        /// Empty overridable hook, called after the table is settled in ShowTablePreco.
        /// </summary>
        public virtual void ShowDialogVenda()
        {

        }

        /// <summary>
        /// Writes the resolved system code into both the local and the global order, unless the
        /// deferred price is in use. descricaoSistema is null when it was copied from an order with
        /// no table, and precosSelect then falls to precoRemarcacao.
        /// </summary>
        private void SelecionaTabelaPreco()
        {
            tabelaPreco = VerificaTabelaPrecoCongigurada();
            if (pedido != null && !utiliarPrecoDiferido)
                pedido.tablePreco = tabelaPreco.descricaoSistema;

            if (Configuracoes.pedido != null && !utiliarPrecoDiferido)
                Configuracoes.pedido.tablePreco = tabelaPreco.descricaoSistema;

            if (precoProduto != null)
                precoProdutoDefault = precosSelect(tabelaPreco.descricaoSistema);

        }

        public double SelecionaTabelaPreco(PrecoProduto precoProduto)
        {
            // Clearing tabelaPreco first makes resolution ignore any earlier pick and start again
            // from the orders and settings.
            tabelaPreco = null;
            this.precoProduto = precoProduto;

            tabelaPreco = VerificaTabelaPrecoCongigurada();

            if (precoProduto != null && tabelaPreco != null)
                return precosSelect(tabelaPreco.descricaoSistema);

            return 0;
        }

        /// <summary>
        /// The price row is stored and a table is resolved as a side effect before the test. The
        /// result is true only with the automatic table module on and qtd_minima_atacado above 1,
        /// so a value of 1 gives false.
        /// </summary>
        public bool IsAtacarejo(PrecoProduto preco)
        {
            precoProduto = preco;
            ValidaParametros();
            if (moduloAtacarejo && precoProduto.qtd_minima_atacado > 1)
                return true;

            return false;
        }

        public string ColorAtacarejo()
        {
            // Returns the configured CORPRODUTOATACAREJO color string, or the same "#303030"
            // default that ColorConverter uses.
            var corDefault = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "CORPRODUTOATACAREJO" && r.tipoTabela == 1);
            if (corDefault != null && corDefault.valor != null)
                return corDefault.valor;

            return "#303030";
        }

        /// <summary>
        /// Checks run in order, and later matches overwrite earlier ones. The ALT_TAB_PRECO order
        /// checks and the deferred-price check replace any value; the others only fill a null.
        /// Example: with no orders and atacarejo on, a null table becomes PCO_REMAR. The result is
        /// never null, because one of the null-guarded fallbacks fires for every combination of
        /// orders.
        /// </summary>
        private TabelaPreco VerificaTabelaPrecoCongigurada()
        {
            if (Configuracoes.pedido != null && sempreAbrirDialog && tabelaPreco != null)
                return tabelaPreco;

            //Habilitado atacarejo
            if (tabelaPreco == null && alterarTabelaPreco && moduloAtacarejo)
                tabelaPreco = new TabelaPreco { descricao = "Varejo", descricaoSistema = "PCO_REMAR", codigo = 1 };
            if (tabelaPreco == null && moduloAtacarejo)
                tabelaPreco = new TabelaPreco { descricao = "Varejo", descricaoSistema = "PCO_REMAR", codigo = 1 };
            if (alterarTabelaPreco && pedido != null && pedido.tablePreco != null && alterarTabelaPreco)
                tabelaPreco = new TabelaPreco { descricao = "Default", descricaoSistema = pedido.tablePreco, codigo = 1 };
            if (pedido != null && tabelaPreco == null)
                tabelaPreco = new TabelaPreco { descricao = "Default", descricaoSistema = pedido.tablePreco, codigo = 1 };
            if (alterarTabelaPreco && Configuracoes.pedido != null && Configuracoes.pedido.tablePreco != null && alterarTabelaPreco)
                tabelaPreco = new TabelaPreco { descricao = "Default", descricaoSistema = Configuracoes.pedido.tablePreco, codigo = 1 };
            if (Configuracoes.pedido != null && tabelaPreco == null)
                tabelaPreco = new TabelaPreco { descricao = "Default", descricaoSistema = Configuracoes.pedido.tablePreco, codigo = 1 };
            if (pedido == null && Configuracoes.pedido == null && tabelaPreco == null)
                tabelaPreco = new TabelaPreco { descricao = "Varejo", descricaoSistema = "PCO_REMAR", codigo = 1 };
            // ToUpper makes both "s" and "S" select the deferred table.
            if (utiliarPrecoDiferido && precoProduto != null && precoProduto.diferido.ToUpper() == "S")
                tabelaPreco = new TabelaPreco { descricao = "Diferido", descricaoSistema = "PCO_DIFERIDO", codigo = 1 };

            return tabelaPreco;
        }

        /// <summary>
        /// Returns the price from the wholesale table only when qtd_minima_atacado is above 1, and
        /// otherwise precoRemarcacao. Example: a value of 1 gives precoRemarcacao even with the
        /// module on. ValidaParametros may also write the resolved table into the orders.
        /// </summary>
        public double SelecionaTableAtacarejo(PrecoProduto preco)
        {
            tabelaPreco = null;
            precoProduto = preco;
            ValidaParametros();

            if (moduloAtacarejo && precoProduto != null && pTabelaAtacarejo != null && precoProduto.qtd_minima_atacado > 1)
            {
                return precosSelect(pTabelaAtacarejo.valor);
            }

            return precoProduto.precoRemarcacao;
        }

        /// <summary>
        /// Maps a table's system code to the matching PrecoProduto field. Unknown codes and null
        /// fall to precoRemarcacao. precoProduto must already be set.
        /// </summary>
        private double precosSelect(string valor)
        {
            switch (valor)
            {
                case "PCO_REMAR":
                    return precoProduto.precoRemarcacao;
                case "PCO_AREMAR":
                    return precoProduto.precoAremar;
                case "PCO_02":
                    return precoProduto.preco02;
                case "PCO_03":
                    return precoProduto.preco03;
                case "PCO_04":
                    return precoProduto.preco04;
                case "PCO_PROMOCAO":
                    return precoProduto.precoPromocao;
                case "PRECO_LIQUIDO":
                    return precoProduto.precoLiquido;
                case "PCO_DIFERIDO":
                    return PrecoProdutoAgroveterinaria.VerificaValor(precoProduto);
                default:
                    return precoProduto.precoRemarcacao;
            }
        }
        /// <summary>
        /// Unlike the overload that takes a price row, this skips the minimum-quantity check. It
        /// returns 0, not precoRemarcacao, when the module or TAB_ATACADO is missing.
        /// </summary>
        public double SelecionaTableAtacarejo()
        {
            if (moduloAtacarejo && precoProduto != null && pTabelaAtacarejo != null)
            {
                return precosSelect(pTabelaAtacarejo.valor);
            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// Returns whether the user must choose a table, after first resolving one. With automatic
        /// table change on, it never asks. With all three table-change flags on, it also sets
        /// sempreAbrirDialog. The last check reads pedido.tablePreco after SelecionaTabelaPreco may
        /// have overwritten it.
        /// </summary>
        private bool ValidaParametros()
        {
            SelecionaTabelaPreco();
            if (moduloAtacarejo)
                return false;
            if (alterarTabelaPreco && alterarTabelaPrecoPorItem && alterarDiferentesTabelaPreco)
                return sempreAbrirDialog = true;
            if (alterarTabelaPreco && pedido != null && pedido.tablePreco == null)
                return true;

            return false;
        }

        /// <summary>
        /// Reads the settings once per instance. SingleOrDefault throws if a flag appears twice for
        /// the same tipoTabela. Type 2 flags use status, while TAB_ATACADO and UTILIZAR use valor.
        /// </summary>
        private void iniciaParametros()
        {
            var paramAltTabPreco = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "ALT_TAB_PRECO" && r.tipoTabela == 2);
            alterarTabelaPreco = paramAltTabPreco != null ? paramAltTabPreco.status : false;
            var ramoAgroveterinaria = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "RAMO_AGROVETERINARIA" && r.tipoTabela == 2);
            var ramoAgroveterinariaAtivo = ramoAgroveterinaria != null ? ramoAgroveterinaria.status : false;
            var paramUtilizarDiferido = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "UTILIZAR" && r.tipoTabela == 3);
            this.utiliarPrecoDiferido = paramUtilizarDiferido != null ? paramUtilizarDiferido.valor.ToUpper() == "SIM" : false;
            // The deferred price is on only when the UTILIZAR "SIM" setting and the agroveterinary
            // branch flag are both on.
            this.utiliarPrecoDiferido = this.utiliarPrecoDiferido && ramoAgroveterinariaAtivo ? true : false;

            Console.WriteLine($"utiliarPrecoDiferido: {this.utiliarPrecoDiferido}");
            Console.WriteLine($"ramoAgroveterinaria: {ramoAgroveterinariaAtivo}");

            var isAtacarejo = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "MUDANCA_AUTOM_TABPRECO" && r.tipoTabela == 2);
            moduloAtacarejo = isAtacarejo != null ? isAtacarejo.status : false;
            var diferentesTabelaPreco = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "DIFERENTES_TABPRECO" && r.tipoTabela == 2);
            alterarDiferentesTabelaPreco = diferentesTabelaPreco != null ? diferentesTabelaPreco.status : false;
            var paramInformePorItem = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "INFORMEPORITEM_TABPRECO" && r.tipoTabela == 2);
            alterarTabelaPrecoPorItem = paramInformePorItem != null ? paramInformePorItem.status : false;

            // Its valor names the system code of the price table used for wholesale prices.
            pTabelaAtacarejo = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "TAB_ATACADO" && r.tipoTabela == 1);
        }

    }

}
