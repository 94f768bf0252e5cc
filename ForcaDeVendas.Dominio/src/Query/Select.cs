using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ForcaDeVendas.Dominio.Helpers;


namespace ForcaDeVendas.Dominio.Query
{
    /// <summary>
    ///  Consulta no Banco de Dados SQLITE equivalente ao SELECT, trabalha em
    ///  conjunto com a classe Condition.cs
    /// </summary>
    /// <example> 
    /// new Select<m_Entidade>(FormularioDao.CONNECT_ERP, FormularioDao.ORM_LITE_CONNECT_ERP)
    ///     .Where(
    ///         Condition.prop(nameof(m_Entidade.NOME)).eq("NOME"),
    ///         Condition.prop(nameof(m_Entidade.CODIGO)).eq(interger).and()
    ///         Condition.prop(nameof(m_Entidade.CODIGO)).gt(2)
    ///     ));
    ///</example>
    /// <example> 
    /// new Select<m_Entidade>(FormularioDao.CONNECT_ERP, FormularioDao.ORM_LITE_CONNECT_ERP)
    ///     .Where(
    ///         Condition.prop(nameof(m_Entidade.NOME)).like("Fulano%")
    ///     ));
    ///</example>
    public class Select<T> where T : new()
    {
        /// <summary>
        /// Holds state across calls: each Where appends to the clause and values built by earlier
        /// calls.
        /// </summary>
        DbRecord _dbRecord;

        /// <summary>
        /// select simples
        /// </summary>
        string SELECT_FROM = "SELECT * FROM ", ESPACO = " ", WHERE = " WHERE ";

        /// <summary>
        /// Armazena os valor do where
        /// </summary>
        List<string> whereValues = new List<string> ();

        /// <summary>
        /// Armazena a lista dos whereValues
        /// </summary>
        StringBuilder _whereClause = new StringBuilder ();

        /// <summary>
        /// Inicializa conexão do ormLite
        /// </summary>
        /// <param name="conexao">stringo de conexão</param>
        /// <param name="ormLiteStringConexao">strinque de conexão para o ormLite</param>
        public Select (string conexao, string ormLiteStringConexao)
        {
            _dbRecord = new DbRecord (conexao, ormLiteStringConexao);
        }

        /// <summary>
        /// Define o retorno se a consulta possuia uma condição
        /// </summary>
        /// <param name="conditions">Condições que serão juntadas com os operadores</param>
        /// <returns>Lista de resultado</returns>
        public List<T> Where (params Condition[] conditions)
        {
            mergeConditions (conditions);
            try {
                // The built text, for example "NOME = @NOME0", is passed with the values as
                // parameters.
                return _dbRecord.find<T> (_whereClause.ToString (), whereValues.ToArray ());
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Junta as condições e armazena na variável sql
        /// </summary>
        /// <param name="conditions">Condições</param>
        private void mergeConditions (Condition[] conditions)
        {
            for (int i = 0; i < conditions.Length; i++) {
                // The property name is used as the column name and, with the value's position, as the
                // parameter name, so conditions on the same property get distinct parameter names.
                _whereClause.Append (conditions[i].getProperty ()).Append (conditions[i].getOperator ().Value).Append ("@").Append (conditions[i].getProperty ()).Append (whereValues.Count);
                // Every value is passed as text, so a number 2 is sent as "2".
                whereValues.Add (conditions[i].getValue ().ToString ());

                // The connector set on a condition joins it to the next one. Any connector set on
                // the last condition is ignored.
                if (i != conditions.Length - 1) {
                    _whereClause.Append (conditions[i].getOperatorLogic ().Value);
                }
            }

            Console.WriteLine (_whereClause.ToString ());
        }

    }
}
