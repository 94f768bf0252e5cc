/*
 * Turns a SqlException into a plain ExceptionError that copies the first SqlError's message, line,
 * source, procedure and number, tagged with the type "sql".
 */
using System.Data.SqlClient;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class SqlExceptionMessage
    {
        /// <summary>
        /// Returns during the first loop pass, so later errors are ignored; an empty Errors
        /// collection yields an ExceptionError with null strings and zero numbers. httpStatusCode
        /// is never set here.
        /// </summary>
        public ExceptionError SqlException(SqlException sqlError)
        {
            foreach (SqlError error in sqlError.Errors)
            {
                ExceptionError exErro = new ExceptionError
                {
                    tipe = "sql",
                    message = error.Message,
                    lineNumber = error.LineNumber,
                    source = error.Source,
                    procedure = error.Procedure,
                    numberCode = error.Number
                };
                return exErro;
            };
            return new ExceptionError();
        }

    }

    public class ExceptionError
    {
        public string tipe { get; set; }
        public string message { get; set; }
        public int lineNumber { get; set; }
        public int numberCode { get; set; }
        public string source { get; set; }
        public string procedure { get; set; }
        public int httpStatusCode { get; set; }
    }
}
