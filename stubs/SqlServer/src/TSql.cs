// Part of the SQL Server stand-in: rewrites the T-SQL forms that the app's SQL uses into SQLite's
// dialect, outside string literals only. WITH (NOLOCK) is dropped (SQLite readers do not block),
// TOP n / TOP(n) becomes LIMIT n, ISNULL( becomes IFNULL(, GETDATE() the local time, and
// SCOPE_IDENTITY() / @@IDENTITY the last inserted row id.
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
    internal static class TSql
    {
        static readonly Regex Literal = new Regex("'(?:[^']|'')*'", RegexOptions.Compiled);
        static readonly Regex NoLock = new Regex(@"\bWITH\s*\(\s*NOLOCK\s*\)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static readonly Regex IsNull = new Regex(@"\bISNULL\s*\(", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static readonly Regex GetDate = new Regex(@"\bGETDATE\s*\(\s*\)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static readonly Regex Identity = new Regex(@"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static readonly Regex Top = new Regex(@"\bSELECT\s+(?:DISTINCT\s+)?(?<top>TOP\s*(?:\(\s*(?<n>\d+)\s*\)|(?<n>\d+)))", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static string Rewrite(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            var sb = new StringBuilder();
            string limit = null;
            int last = 0;
            foreach (Match m in Literal.Matches(sql))
            {
                sb.Append(Code(sql.Substring(last, m.Index - last), ref limit)).Append(m.Value);
                last = m.Index + m.Length;
            }
            sb.Append(Code(sql.Substring(last), ref limit));
            if (limit == null) return sb.ToString();
            string s = sb.ToString().TrimEnd();
            bool semi = s.EndsWith(";");
            return (semi ? s.Substring(0, s.Length - 1) : s) + " LIMIT " + limit + (semi ? ";" : "");
        }

        static string Code(string s, ref string limit)
        {
            s = NoLock.Replace(s, " ");
            s = IsNull.Replace(s, "IFNULL(");
            s = GetDate.Replace(s, "strftime('%Y-%m-%d %H:%M:%f','now','localtime')");
            s = Identity.Replace(s, "last_insert_rowid()");
            var t = Top.Match(s);
            if (t.Success && limit == null)
            {
                limit = t.Groups["n"].Value;
                s = s.Remove(t.Groups["top"].Index, t.Groups["top"].Length);
            }
            return s;
        }
    }
}
