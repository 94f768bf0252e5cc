using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ForcaDeVendas.Dominio.HelpersValidacao
{
    public class ValidaCampoCadCliente
    {
        /// <summary>
        /// Posição 0 = Nome
        /// Posição 1 = Endereco
        /// Posição 2 = Bairro
        /// Posição 3 = Cidade
        /// Posição 4 = Estado
        /// Posição 5 = CNPJ_CPF
        /// Posição 6 = InscricaoRG
        /// Posição 7 = Telefone1
        /// Posição 8 = CEP 
        /// Posição 9 = Limite Credito
        /// Posição 10 = Codigo Alternativo
        /// </summary>
        public static int Nome = 0;
        /// <summary>
        /// Each constant is a position in the CAMPOCLIENTE parameter value, as listed in the table
        /// above.
        /// </summary>
        public static int Endereco = 1;
        public static int Bairro = 2;
        public static int Cidade = 3;
        public static int Estado_UF = 4;
        public static int CNPj_CPF = 5;
        public static int Incricao_RG = 6;
        public static int Telefone1 = 7;
        public static int CEP = 8;
        public static int Limite_Credito = 9;
        public static int CodigoAlternativo = 10;

        /// <summary>
        /// Valida se o campo esta configurado para aparecer no App
        /// </summary>
        /// <param name="list"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public static bool Valida(List<Parametro> list, int position)
        {
            // Expects exactly one CAMPOCLIENTE parameter of type BAS; SingleOrDefault throws if
            // more than one matches.
            var parametro = list.SingleOrDefault(r => r.flags == "CAMPOCLIENTE" && r.tipoTabela == Enum.TipoTabela.BAS);
            // position should be one of the constants above and must lie within the length of
            // valor.
            return Converters.TOBoolean(parametro.valor[position]);
        }
    }
}
