/*
 * Base fragment with virtual hooks for derived screens: RefreshDados is empty here and is
 * overridden to reload data, and OpenDialogTablePreco acts on the order held in
 * Configuracoes.pedido. When no order is set it does nothing; otherwise it wraps that order in a
 * ValidacaoTabelaPrecoProduto, with null as the third argument, and calls ShowTablePreco.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Helpers;
using PDVMobile.Utils;
using Configuracoes = ForcaDeVendas.Dominio.Helpers.Configuracoes;

namespace PDVMobile.Fragments
{
    public class FragmentBase : Android.Support.V4.App.Fragment
    {
        public virtual void RefreshDados()
        {
          
        }

        public override void OnResume()
        {
            base.OnResume();
            
        }

        public virtual void OpenDialogTablePreco()
        {
            if (Configuracoes.pedido != null)
            {
                Console.WriteLine("ShowTablePreco2");
                ValidacaoTabelaPrecoProduto validacaoTabelaPrecoProduto = new ValidacaoTabelaPrecoProduto(Context, Configuracoes.pedido, null);
                validacaoTabelaPrecoProduto.ShowTablePreco();


            }
        }

    }
}
