/*
 * Supplies SQL comparison and logical operators as space-padded text fragments for building query
 * strings, each exposed through a static property that creates a fresh Operator holding its token.
 */
namespace ForcaDeVendas.Dominio.enumerable
{
    public class Operator
    {
        /// <summary>
        /// Private, so instances come only from the static properties below.
        /// </summary>
        private Operator(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        /// <summary>
        /// Each access builds a new instance, so setting Value on one Operator never alters the
        /// others.
        /// </summary>
        public static Operator EQUALS { get { return new Operator(" = "); } }

        public static Operator GREATER_THAN { get { return new Operator(" > "); } }

        public static Operator LESSER_THAN { get { return new Operator(" < "); } }

        public static Operator NOT_EQUALS { get { return new Operator(" != "); } }

        public static Operator LIKE { get { return new Operator(" LIKE "); } }

        public static Operator NOT_LIKE { get { return new Operator(" NOT LIKE "); } }

        /// <summary>
        /// IS_NULL and IS_NOT_NULL carry no trailing space, unlike the binary operators, so text
        /// appended after them needs its own leading space.
        /// </summary>
        public static Operator IS_NULL { get { return new Operator(" IS NULL"); } }

        public static Operator IS_NOT_NULL { get { return new Operator(" IS NOT NULL"); } }

        public static Operator AND { get { return new Operator(" AND "); } }

        public static Operator OR { get { return new Operator(" OR "); } }

        public static Operator NOT { get { return new Operator(" NOT "); } }


    }
}
