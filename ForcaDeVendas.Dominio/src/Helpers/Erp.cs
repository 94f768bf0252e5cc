/*
 * Computes uppercase hex MD5 digests of UTF-8 text and checks a user's permission flags stored as
 * characters.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Linq;
using ForcaDeVendas.Dominio.enumerable;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class Erp
    {
        /// <summary>
        /// Senha and GeraMd5 do the same work: each of the 16 hash bytes becomes two hex digits,
        /// giving a 32-character uppercase string.
        /// </summary>
        public static string Senha(string valor)
        {
            var result = new StringBuilder();

            var md5 = new MD5CryptoServiceProvider();
            var data = md5.ComputeHash(new UTF8Encoding().GetBytes(valor));
            for (int i = 0; i < data.Length; i++)
            {
                result.Append(data[i].ToString("x2"));
            }

            return result.ToString().ToUpper();
        }

        public static string GeraMd5(string valor)
        {
            var result = new StringBuilder();

            var md5 = new MD5CryptoServiceProvider();
            var data = md5.ComputeHash(new UTF8Encoding().GetBytes(valor));
            for (int i = 0; i < data.Length; i++)
            {
                result.Append(data[i].ToString("x2"));
            }

            return result.ToString().ToUpper();
        }

        public static bool Permissoes(UsuarioErp u, PermissaoERP p)
        {
            // Joins the five access strings into one flag string. string.Format writes a null
            // field as empty, which shifts the positions of all later flags.
            var acesso = string.Format("{0}{1}{2}{3}{4}", u.acesso, u.acesso2, u.acesso3, u.acesso4, u.acesso5);
            var lista = acesso.ToCharArray().Select(r => r.ToString()).ToList();
            int index = (int)p - 1; // Tive que fazer assim para que funcionasse com o enum
            // Enum value 1 reads the first character and 3 reads the third. A value past the
            // joined length makes the list indexer throw ArgumentOutOfRangeException.
            return Converters.TOBoolean(lista[index]);
        }
    }
}
