/*
 * Internal synchronous data-access contract: generic insert, update and delete, optionally
 * narrowed by a where clause with a separate value array, plus finds and raw SQL execution.
 */
using System;
using System.Collections.Generic;

namespace ForcaDeVendas.Dominio.Interfaces
{
    internal interface IDaoAction
    {
        int Insert<T>(T entidade);
        int Insert<T>(T entidade, string whereClause, Object[] whereValues);

        int Update<T>(T entidade);
        int Update<T>(T entidade, string whereClause, Object[] whereValues);

        /// <summary>
        /// The new() constraint lets implementers create T instances to hold query results.
        /// </summary>
        List<T> Find<T>(string whereClause, Object[] whereValues, string groupBy, string orderBy, string top) where T : new();
        List<T> Find<T>(string query) where T : new();

        Object FindObject(string query);
        int Delete<T>(String whereClause, Object[] whereValues) where T : new();

        int ExecutSql(string query);
        List<T> SelectAll<T>() where T : new();
        List<T> SqlQuery<T>(string query) where T : new();
    }
}
