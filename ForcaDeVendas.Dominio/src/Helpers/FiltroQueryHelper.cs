/*
 * Supplies the client search filters and turns the chosen ones into a SQL WHERE fragment. Cliente
 * returns a fresh list in which each entry pairs a display name with two LIKE templates, one for
 * ERP columns under alias C and one for SQLite columns, plus a default selection flag. A caller
 * may toggle the flags and then pass the list to MontQuery. MontQuery puts the search value in
 * place of each '$' and joins the selected clauses with OR.
 */
using ForcaDeVendas.Dominio.ModelDefaultApp;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class FiltroQueryHelper
    {
        /// <summary>
        /// Each call builds a new list, so changing the flags on one result does not affect later
        /// calls. Only Código, Nome, Cidade and Cnpj/Cpf start selected.
        /// </summary>
        public static List<FiltroQuery> Cliente()
        {
            var retorno = new List<FiltroQuery>();

            // Código uses '%$%' and so matches the value anywhere in the code. Every other entry
            // uses '$%' and matches only values that start with the search text.
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.CODIGO LIKE '%$%'",
                Nome = "Código",
                CollunSqlite = "codigo LIKE '%$%'",
                selecionado = true
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.NOME LIKE '$%'",
                Nome = "Nome",
                CollunSqlite = "nome LIKE '$%'",
                selecionado = true
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.RAZAO LIKE '$%'",
                Nome = "Razão",
                CollunSqlite = "razao LIKE '$%'",
                selecionado = false
            });
            // The ERP and SQLite column names do not always correspond by name: this entry reads
            // JF versus pessoa_fj, and the Ativo entry reads FIXOVAR versus ativo.
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.JF LIKE '$%'",
                Nome = "Pessoa física",
                CollunSqlite = "pessoa_fj LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.fone LIKE '$%'",
                Nome = "Telefone",
                CollunSqlite = "fone LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.CELULAR LIKE '$%'",
                Nome = "Celular",
                CollunSqlite = "celular LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.FAX LIKE '$%'",
                Nome = "Fax",
                CollunSqlite = "fax LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.contato LIKE '$%'",
                Nome = "Contato",
                CollunSqlite = "contato LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.EMAIL LIKE '$%'",
                Nome = "Email",
                CollunSqlite = "email LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.ENDERECO LIKE '$%'",
                Nome = "Endereço",
                CollunSqlite = "endereco LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.CEP LIKE '$%'",
                Nome = "Cep",
                CollunSqlite = "cep LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.BAIRRO LIKE '$%'",
                Nome = "Bairro",
                CollunSqlite = "bairro LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.CIDADE LIKE '$%'",
                Nome = "Cidade",
                CollunSqlite = "cidade LIKE '$%'",
                selecionado = true
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.ESTADO LIKE '$%'",
                Nome = "Estado",
                CollunSqlite = "estado LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.FIXOVAR LIKE '$%'",
                Nome = "Ativo",
                CollunSqlite = "ativo LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.MOTIVO LIKE '$%'",
                Nome = "Motivo",
                CollunSqlite = "motivo LIKE '$%'",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.INS_RG LIKE '$%'",
                CollunSqlite = "inscricaoRg LIKE '$%'",

                Nome = "Rg",
                selecionado = false
            });
            retorno.Add(new FiltroQuery()
            {
                CollunErp = "C.CGC_CPF LIKE '$%'",
                Nome = "Cnpj/Cpf",
                CollunSqlite = "cnpjCpf LIKE '$%'",
                selecionado = true
            });

            return retorno;
        }

        /// <summary>
        /// When onOff is true, the SQLite templates are used; otherwise the ERP templates are used.
        /// A null list gives an empty string, and so does a list with nothing selected. The caller
        /// must add WHERE or AND around the result.
        /// </summary>
        public static string MontQuery(List<FiltroQuery> filtros, string valor, bool onOff)
        {
            if (filtros == null)
            {
                return string.Empty;
            }

            var filtro = filtros.Where(r => r.selecionado).ToList();

            var filtrosSelecionados = new StringBuilder();

            // Single quotes are doubled so the value stays inside the quoted LIKE literal; for
            // example, O'Neil becomes O''Neil. When valor is null, this is null, and
            // string.Replace then deletes each '$', so Código becomes LIKE '%%'.
            var valorSeguro = valor?.Replace("'", "''");

            var count = 0;
            while (count < filtro.Count)
            {
                // Every '$' in the chosen template is replaced. With the default selection, valor
                // "Ana" and onOff true, the loop yields "codigo LIKE '%Ana%' OR nome LIKE 'Ana%'
                // OR cidade LIKE 'Ana%' OR cnpjCpf LIKE 'Ana%'".
                var e = (onOff ? filtro[count].CollunSqlite.Replace("$", valorSeguro) : filtro[count].CollunErp.Replace("$", valorSeguro));

                // The last clause gets no trailing " OR ", which keeps the fragment valid SQL. A
                // single selected filter produces just its clause.
                if (count == filtro.Count - 1)
                {
                    filtrosSelecionados.Append(e);
                }
                else
                    filtrosSelecionados.Append(e).Append(" OR ");

                count++;
            }

            return filtrosSelecionados.ToString();
        }
    }
}
