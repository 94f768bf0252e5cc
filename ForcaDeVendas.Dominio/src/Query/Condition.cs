using System;
using ForcaDeVendas.Dominio.enumerable;

namespace ForcaDeVendas.Dominio.Query
{
    /// <summary>
    /// Objeto de Condição no Where da classe Select.cs
    /// </summary>
    public class Condition
    {
        /// <summary>
        /// The property name is kept as an object and turned into a string only when it is read.
        /// </summary>
        object type, value;

        Operator _operator, _operatorLogic;

        /// <summary>
        /// Instances are only made through prop(), so every condition has a property name.
        /// </summary>
        private Condition (object type)
        {
            this.type = type;
        }

        /// <summary>
        /// Seta a propriedade da classe a ser comparada
        /// </summary>
        /// <param name="type">Atributo da classe </param>
        /// <returns></returns>
        public static Condition prop (string type)
        {
            return new Condition (type);
        }

        /// <summary>
        /// Realiza a comparação de igualdade
        /// </summary>
        /// <param name="value">Valor a ser comparado</param>
        /// <returns></returns>
        public Condition eq (object value)
        {
            // A null value becomes IS NULL instead of an equality against null. notEq does the
            // same with IS NOT NULL.
            if (value == null) {
                return isNull ();
            }
            else {
                setValue (value);
                _operator = Operator.EQUALS;
                return this;
            }
        }

        /// <summary>
        /// Realiza a comparação de igualdade parcial
        /// </summary>
        /// <param name="value">Valor a ser comparado</param>
        /// <returns></returns>
        public Condition like (object value)
        {
            setValue (value);
            _operator = Operator.LIKE;
            return this;
        }

        /// <summary>
        /// Realiza a comparação de diferente parcial
        /// </summary>
        /// <param name="value">Valor a ser comparado</param>
        /// <returns></returns>
        public Condition notLike (object value)
        {
            setValue (value);
            _operator = Operator.NOT_LIKE;
            return this;
        }

        /// <summary>
        /// Realiza a comparação de diferença
        /// </summary>
        /// <param name="value">Valor a ser comparado</param>
        /// <returns></returns>
        public Condition notEq (object value)
        {
            if (value == null) {
                return isNotNull ();
            }
            else {
                setValue (value);
                _operator = Operator.NOT_EQUALS;
                return this;
            }
        }

        /// <summary>
        /// Realiza a comparação de maior
        /// </summary>
        /// <param name="value">Valor a ser comparado</param>
        /// <returns></returns>
        public Condition gt (object value)
        {
            setValue (value);
            _operator = Operator.GREATER_THAN;
            return this;
        }

        /// <summary>
        /// Realiza a comparação de menor
        /// </summary>
        /// <param name="value">Valor a ser comparado</param>
        /// <returns></returns>
        public Condition lt (object value)
        {
            setValue (value);
            _operator = Operator.LESSER_THAN;
            return this;
        }

        /// <summary>
        /// Verifica se é nulo
        /// </summary>
        /// <returns></returns>
        public Condition isNull ()
        {
            // The value is left null. Select calls ToString on every value, so IS NULL and IS NOT
            // NULL conditions fail there.
            setValue (null);
            _operator = Operator.IS_NULL;
            return this;
        }

        /// <summary>
        /// Verifica se não é nulo
        /// </summary>
        /// <returns></returns>
        public Condition isNotNull ()
        {
            setValue (null);
            _operator = Operator.IS_NOT_NULL;
            return this;
        }

        /// <summary>
        /// Operador lógico AND
        /// </summary>
        /// <returns></returns>
        public Condition and ()
        {
            // Sets the connector that joins this condition to the next one. A later call to and,
            // or or not replaces it.
            _operatorLogic = Operator.AND;
            return this;
        }

        /// <summary>
        /// Operador lógico OR
        /// </summary>
        /// <returns></returns>
        public Condition or ()
        {
            _operatorLogic = Operator.OR;
            return this;
        }

        /// <summary>
        /// Operador lógico NOT
        /// </summary>
        /// <returns></returns>
        public Condition not ()
        {
            _operatorLogic = Operator.NOT;
            return this;
        }

        /// <summary>
        /// Retorna a propriedade setada para ser comparada (prop)
        /// </summary>
        /// <returns>Atributo da classe</returns>
        public string getProperty ()
        {
            // Writes the property name to the console on every read. Select reads it twice for
            // each condition.
            Console.WriteLine (type);
            return type.ToString ();
        }

        /// <summary>
        /// Retorna o valor a ser comparado
        /// </summary>
        /// <returns>Expressão a comparar</returns>
        public object getValue ()
        {
            return value;
        }

        /// <summary>
        /// Retorna o operador 
        /// </summary>
        /// <returns></returns>
        public Operator getOperator ()
        {
            return _operator;
        }

        /// <summary>
        /// Retorna o operador lógico
        /// </summary>
        /// <returns></returns>
        public Operator getOperatorLogic ()
        {
            return _operatorLogic;
        }

        /// <summary>
        /// Seta o valor expressão para comparação
        /// </summary>
        /// <param name="value">Valor a comparar</param>
        private void setValue (object value)
        {
            this.value = value;
        }

    }
}
