/*
 * Builds read-only Android alert dialogs that list the fields of a product, a customer or a
 * prospect as label/value rows. Each Show overload inflates the shared dialog_details layout and
 * fills a List<Detalhes> in the order the rows are handed to a DetalhesAdapter on the layout's
 * ListView. Each overload also adds an OK button that dismisses the dialog. Only the product
 * overload computes anything: it picks the current store's price entry and asks
 * ValidacaoTabelaPrecoProduto which price and wholesale-retail rows to add. The only state kept is
 * the Context from the constructor, which every overload uses to inflate views, build the dialog
 * and create the adapter.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Adapters;
using PDVMobile.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDVMobile.AlertDialogs
{
    public class DialogMasterDetalhes : IDisposable
    {
        private readonly Context context;

        #region Construtor
        public DialogMasterDetalhes(Context context)
        {
            this.context = context;
        }
        #endregion

        #region Metodos Public

        #region Produto
        /// <summary>
        /// Shows the product dialog, titled with the product name. Fixed identification rows come
        /// first, then the price rows, one stock row per store entry, and finally the
        /// classification names.
        /// </summary>
        public void Show(Produto produto)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle(produto.nome);

            View view = inflater.Inflate(Resource.Layout.dialog_details, null);

            ListView listView = view.FindViewById<ListView>(Resource.Id.listView_Itens);
            // Picks the price entry whose codigoLoja equals Configuracoes.empresa.codigo.
            // SingleOrDefault throws if two entries share that store code and returns null if none
            // does; a null entry is then passed on to the price checks as it is.
            PrecoProduto precoLoja = produto.listPrecoLojas.SingleOrDefault(r => r.codigoLoja == Configuracoes.empresa.codigo);
            List<Detalhes> listDetalhes = new List<Detalhes>();
            // Right = true is set on every product row and on none of the customer or prospect
            // rows; in this file only the adapter reads that flag.
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Código: ", valor = produto.codigo.ToString()});
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Descrição: ", valor = produto.nome });
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Código Barra: ", valor = produto.codigoBarra });
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Código Barra 2: ", valor = produto.codigoBarra2 });
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Código Barra 3: ", valor = produto.codigoBarra3 });
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Código Original: ", valor = produto.original });
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Código Alternativo: ", valor = produto.alternativo });
            double preco = 0;

            ValidacaoTabelaPrecoProduto validacaoTabelaPreco = new ValidacaoTabelaPrecoProduto(context, null, null);

            // The base price comes from the price-table selection for the store entry. It stays
            // the shown price unless the wholesale-retail branch below replaces it.
            preco = validacaoTabelaPreco.SelecionaTabelaPreco(precoLoja);

            // For atacarejo pricing, two rows in the ColorAtacarejo colour are added ahead of the
            // main price: the minimum quantity and the atacarejo price, both from the same store
            // entry. The main "Preço" row then shows precoRemarcacao instead of the table price.
            // For example, with a table price of 10.5 and precoRemarcacao of 9.9, that row shows
            // 9.9 passed through CasasDecimais with 2 places.
            if (validacaoTabelaPreco.IsAtacarejo(precoLoja))
            {
                double precoNew = validacaoTabelaPreco.SelecionaTableAtacarejo(precoLoja);
                listDetalhes.Add(new Detalhes() { Right = true, nome = "Quantidade Atacarejo: ", colorHex = validacaoTabelaPreco.ColorAtacarejo(), valor = precoLoja.qtd_minima_atacado.ToString()});
                listDetalhes.Add(new Detalhes() { Right = true, nome = "Preço Atacarejo: ", colorHex = validacaoTabelaPreco.ColorAtacarejo(), valor = FormataString.CasasDecimais(precoNew.ToString(), 2)});

                preco = precoLoja.precoRemarcacao;
            }

            // double.ToString uses the current culture, so the text handed to CasasDecimais
            // carries that culture's decimal separator.
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Preço : ", valor = FormataString.CasasDecimais(preco.ToString(),2)});
            // Adds one stock row for each entry in listPrecoLojas, covering every store and not
            // only the current one. For example, entries for stores 1 and 3 give "Estoque Loja 1
            // :" and "Estoque Loja 3 :" in list order.
            produto.listPrecoLojas.ForEach(r =>
            {
                listDetalhes.Add(new Detalhes() { Right = true, nome = $"Estoque Loja {r.codigoLoja} :", valor = r.estoque_loja.ToString() });
            });
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Departameto: ", valor = produto.nomeDepartamento });
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Grupo: ", valor = produto.nomeGrupo });
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Sub Grupo: ", valor = produto.nomeSubGrupo });
            listDetalhes.Add(new Detalhes() { Right = true, nome = "Marca: ", valor = produto.nomeMarca });
            
            listView.Adapter = new DetalhesAdapter(context, listDetalhes);

            
            alert.SetView(view);
            alert.SetPositiveButton("OK", (sender, e) =>
            {
                AlertDialog alertDialog = sender as AlertDialog;
                alertDialog.Dismiss();
            });

            alert.Show();
        }

        #endregion

        #region Cliente
        /// <summary>
        /// Same layout and OK handling as the product dialog, without price logic. A customer whose
        /// codigo is 0 has its "Cliente" row shown as "Consumidor...", while the title still uses
        /// cliente.nome.
        /// </summary>
        public void Show(Cliente cliente)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle(cliente.nome);
            View view = inflater.Inflate(Resource.Layout.dialog_details, null);
            ListView listView = view.FindViewById<ListView>(Resource.Id.listView_Itens);
            List<Detalhes> listDetalhes = new List<Detalhes>();
            listDetalhes.Add(new Detalhes() { nome = "Código: ", valor = cliente.codigo.ToString()});
            listDetalhes.Add(new Detalhes() { nome = "Cliente: ", valor = cliente.codigo == 0 ? "Consumidor..." : cliente.nome });
            listDetalhes.Add(new Detalhes() { nome = "CNPJ/CPF: ", valor = cliente.cnpjCpf });
            listDetalhes.Add(new Detalhes() { nome = "Razão Social ", valor = cliente.razao });
            listDetalhes.Add(new Detalhes() { nome = "Telefone: ", valor = cliente.fone });
            listDetalhes.Add(new Detalhes() { nome = "Endereço: ", valor = cliente.endereco});
            listDetalhes.Add(new Detalhes() { nome = "Email: ", valor = cliente.email });
            listDetalhes.Add(new Detalhes() { nome = "Cidade: ", valor = cliente.cidade });
            listDetalhes.Add(new Detalhes() { nome = "UF: ", valor = cliente.estado });
            // The credit limit is the only numeric field in this dialog that is formatted, with 2
            // decimal places through CasasDecimais.
            listDetalhes.Add(new Detalhes() { nome = "Limite de cŕedito: ", valor = FormataString.CasasDecimais(cliente.limiteCredito.ToString(),2)});

            listView.Adapter = new DetalhesAdapter(context, listDetalhes);
            alert.SetView(view);
            alert.SetPositiveButton("OK", (sender, e) =>
            {
                AlertDialog alertDialog = sender as AlertDialog;
                alertDialog.Dismiss();
            });
            alert.Show();
        }
        #endregion

        #region Prospect
        /// <summary>
        /// Prospect version of the customer dialog: it has the same rows except the credit limit
        /// and has no special case for codigo 0.
        /// </summary>
        public void Show(Prospect dataSet)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle(dataSet.nome);
            View view = inflater.Inflate(Resource.Layout.dialog_details, null);
            ListView listView = view.FindViewById<ListView>(Resource.Id.listView_Itens);
            List<Detalhes> listDetalhes = new List<Detalhes>();
            listDetalhes.Add(new Detalhes() { nome = "Código: ", valor = dataSet.codigo.ToString()});
            listDetalhes.Add(new Detalhes() { nome = "Nome: ", valor = dataSet.nome });
            listDetalhes.Add(new Detalhes() { nome = "CNPJ/CPF: ", valor = dataSet.cnpjCpf });
            listDetalhes.Add(new Detalhes() { nome = "Razão Social ", valor = dataSet.razao });
            listDetalhes.Add(new Detalhes() { nome = "Telefone: ", valor = dataSet.fone});
            listDetalhes.Add(new Detalhes() { nome = "Endereço: ", valor = dataSet.endereco });
            listDetalhes.Add(new Detalhes() { nome = "Email: ", valor = dataSet.email });
            listDetalhes.Add(new Detalhes() { nome = "Cidade: ", valor = dataSet.cidade });
            listDetalhes.Add(new Detalhes() { nome = "UF: ", valor = dataSet.estado });

            listView.Adapter = new DetalhesAdapter(context, listDetalhes);
            alert.SetView(view);
            alert.SetPositiveButton("OK", (sender, e) =>
            {
                AlertDialog alertDialog = sender as AlertDialog;
                alertDialog.Dismiss();
            });
            alert.Show();
        }
        #endregion
        #endregion



        /// <summary>
        /// Releases nothing, since the class holds only the Context; Dispose just suppresses
        /// finalization so that callers can use the object in a using block.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
