/*
 * Maps the rows of a raw SQL query to new instances of T by matching each column name to a
 * property name, ignoring case, and setting that property. QueryDapper reads rows through Dapper's
 * dynamic Query and converts values with its own chain of type checks. QueryHelper reads rows with
 * a data reader and hands conversion to ConvertTypes.Converte. Both build the same property list.
 * A column with no matching property, or with a null value, leaves that property at the default
 * that new T() gave it.
 */
using Dapper;
using ForcaDeVendas.Dominio.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace ForcaDeVendas.Dominio.Helpers
{
    public static class EntityHelper
    {
        public static List<T> QueryDapper<T>(this SqlConnection db, string query) where T : new()
        {
            List<T> retorno = new List<T>();
            // Candidate properties are those declared on T itself, public and non-public, followed
            // by all public instance properties of its base type, including ones it inherits.
            // FirstOrDefault takes the first name match, so a property declared on T wins over a
            // base property with the same name.
            List<PropertyInfo> list = new T().GetType().GetProperties(BindingFlags.Instance  | BindingFlags.Public| BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy ).ToList();
            List<PropertyInfo> listBase = new T().GetType().BaseType.GetProperties(BindingFlags.Instance | BindingFlags.Public).ToList();  
            list.AddRange(listBase);
            // Dapper's non-generic Query yields rows that cast to IDictionary<string, object>
            // keyed by column name; each row is paired with its own new T.
            var linhas = db.Query(query).ToList().Cast<IDictionary<string, object>>().Select(r => new { rows = r, newObject = new T() })
                        .Select(x => (x.rows, x.newObject));
            foreach (var (rows, newObject) in linhas)
            {
                foreach (var columnName in rows)
                {
                    var prop = list.FirstOrDefault(a => a.Name.ToLower().Equals(columnName.Key.ToLower()));
                    if (prop == null)
                        continue;
                    var value = columnName.Value == null ? columnName.Value : columnName.Value;
                    if (value == null)
                        continue;

                    object vlrConvert = null;
                    // Only DateTime, double, int, float, string and bool properties, nullable or
                    // not, get a value. A column matched to any other property type, such as
                    // decimal or long, is skipped.
                    if (prop.PropertyType == typeof(DateTime?) || prop.PropertyType == typeof(DateTime))
                    {
                        vlrConvert = Convert.ToDateTime(value);
                        prop.SetValue(newObject, vlrConvert);
                    }
                    else if (prop.PropertyType == typeof(double?) || prop.PropertyType == typeof(double))
                    {
                        vlrConvert = Convert.ToDouble(value);
                        prop.SetValue(newObject, vlrConvert);
                    }
                    else if (prop.PropertyType == typeof(int?) || prop.PropertyType == typeof(int))
                    {
                        vlrConvert = Convert.ToInt32(value);
                        prop.SetValue(newObject, vlrConvert);
                    }
                    else if (prop.PropertyType == typeof(float?) || prop.PropertyType == typeof(float))
                    {
                        // Float goes through the value's string form, so parsing follows the
                        // current culture's number format.
                        vlrConvert = float.Parse(value.ToString());
                        prop.SetValue(newObject, vlrConvert);
                    }
                    else if (prop.PropertyType == typeof(string) || prop.PropertyType == typeof(string))
                    {
                        vlrConvert = value.ToString();
                        prop.SetValue(newObject, vlrConvert);
                    }
                    else if (prop.PropertyType == typeof(bool?) || prop.PropertyType == typeof(bool) || prop.PropertyType == typeof(bool?))
                    {
                        vlrConvert = Converters.TOBoolean(value);
                        prop.SetValue(newObject, vlrConvert);
                    }
                }
                retorno.Add(newObject);
            }
            return retorno;
        }

        public static List<T> QueryHelper<T>(this SqlConnection db, string query) where T : new()
        {
            // The connection must already be open, because the command runs without opening it.
            // The reader and command are disposed when the list is returned or an exception
            // escapes.
            using (var cmd = db.CreateCommand())
            {
                cmd.CommandText = query;
                cmd.CommandType = CommandType.Text;
                using (var reader = cmd.ExecuteReader())
                {
                    var retorno = new List<T>();
                    List<PropertyInfo> list = new T().GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public  | BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy).ToList();
                    List<PropertyInfo> listBase = new T().GetType().BaseType.GetProperties(BindingFlags.Instance | BindingFlags.Public).ToList();
                    list.AddRange(listBase);
                    while (reader.Read())
                    {
                        var newObject = new T();
                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            var propname = reader.GetName(i);
                            var prop = list.FirstOrDefault(a => a.Name.ToLower().Equals(propname.ToLower()));
                            if (prop == null)
                                continue;
                            // DBNull becomes null and is skipped, as is a null result from
                            // Converte, so the property keeps its default.
                            var value = reader.IsDBNull(i) ? null : reader[i];
                            if (value == null)
                                continue;

                            object vlrConvert = ConvertTypes.Converte(prop, value);
                            if (vlrConvert != null)
                                prop.SetValue(newObject, vlrConvert);
                        }
                        retorno.Add(newObject);
                    }
                    return retorno;
                }

            }


        }
    }
}
