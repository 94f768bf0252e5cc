/*
 * Groups small enums for a save/update operation, a production/test mode and an upload/delete
 * action, and adds two List<T> extension methods: one hands back the same list and one returns its
 * single element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ForcaDeVendas.Dominio.Enumerable 
{
    public class Enumeradores
    {
        public enum Operacao
        {
            Salvar,
            Atualizar
        }
        public enum ModoDeOperacao
        {
            Producao,
            Teste
        }
        public enum OperacaoRealizadaNaAmazon  
        {
            Upload,
            Delete
        }
    }
    public static class Enumerable
    {
        /// <summary>
        /// Returns the same list instance it was given, not a copy.
        /// </summary>
        public static List<T> ToList<T>(this List<T> list)
        {
                return list;
        }
        /// <summary>
        /// Returns the only element, or default(T) when the list is empty, and throws when there
        /// are two or more; for example [7] gives 7, [] gives default and [1, 2] throws.
        /// </summary>
        public static T Unique<T>(this List<T> list)
        {
            try
            {
                if (list.Count > 1)
                {
                    throw new Exception("Existe mais de um objeto na lista");
                }

                return list.FirstOrDefault();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
