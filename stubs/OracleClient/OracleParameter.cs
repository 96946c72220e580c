// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: a bind
// variable, written :name in the statement.
namespace System.Data.OracleClient
{
    public sealed class OracleParameter
    {
        public OracleParameter(string name, OracleType oracleType)
        {
            ParameterName = name;
            OracleType = oracleType;
        }

        public OracleParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }

        public ParameterDirection Direction { get; set; }

        public OracleType OracleType { get; set; }

        /// <summary>
        /// The name without the leading ':' the project sometimes gives it.
        /// </summary>
        internal string BindName
        {
            get { return NormalizeName(ParameterName); }
        }

        internal static string NormalizeName(string name)
        {
            name = name.Trim();
            return name.StartsWith(":") ? name.Substring(1) : name;
        }
    }
}
