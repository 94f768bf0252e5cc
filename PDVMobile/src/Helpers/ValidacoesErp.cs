/*
 * Collects the reasons to block a sale to a customer: activity, credit limit, and open or overdue
 * titles, each check gated by a flag from Configuracoes.listParametro. Every check that fails adds
 * one Detalhes entry with a label and a message, so an empty list means no rule stopped the sale.
 */
using Android.App;
using Android.Content;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDVMobile.Helpers
{
    public class ValidacoesErp
    {
        public static List<Detalhes> validaDadosCliente(Context context, Cliente cliente)
        {
            // A flag counts as on only when its valor is exactly "1". A missing parameter gives
            // null, which counts as off.
            var p04 = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "PARAM04")?.valor == "1" ? true : false;
            var p05 = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "PARAM05")?.valor == "1" ? true : false;
            var p06 = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "PARAM06")?.valor == "1" ? true : false;
            var p07 = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "PARAM07")?.valor == "1" ? true : false;
            var p26 = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "PARAM26")?.valor == "1" ? true : false;

            List<Detalhes> canContinue = new List<Detalhes>();
            var valorDebito = 0d;
            var expirado = 0;
            // With no title list, the debt total and the overdue count both stay 0.
            if (cliente.listTitulos != null)
            {
                // Example: titles of 100 and 50 against a limit of 120 give valorDebito 150, which
                // adds both the PARAM26 and the PARAM07 messages when those flags are on.
                valorDebito = cliente.listTitulos.Sum(r => r.totalDebito);
                expirado = cliente.listTitulos.Where(r => r.vencimento < DateTime.Now).ToList().Count;
            }

            // The inactive message is added when ativo equals 1.
            if (cliente.ativo == 1)
                canContinue.Add(new Detalhes { nome = "Cliente inativo: ", valor = "* Não pode realizar venda para este cliente, é necessario liberação." });

            if (p04 && cliente.limiteCredito == 0)
                canContinue.Add(new Detalhes { nome = "Limite: ", valor = "* Cliente com LIMITE de crédito zerado." });

            // PARAM05 fires on any title in the list, whatever its amount or due date.
            if (p05 && cliente.listTitulos?.Count > 0)
                canContinue.Add(new Detalhes { nome = "Limite: ", valor = "* Cliente com DÉBITOS em aberto." });

            if (p06 && expirado > 0)
                canContinue.Add(new Detalhes { nome = "Limite: ", valor = "* Cliente com DÉBITOS em atraso." });

            if (p26 && valorDebito > cliente.limiteCredito)
                canContinue.Add(new Detalhes { nome = "Limite: ", valor = "* Cliente com DÉBITOS em aberto e LIMITE de CRÉDITO excedido." });

            if (p07 && valorDebito > cliente.limiteCredito)
                canContinue.Add(new Detalhes { nome = "Limite: ", valor = "* Cliente com LIMITE de CRÉDITO excedido." });

            return canContinue;
        }
    }
}
