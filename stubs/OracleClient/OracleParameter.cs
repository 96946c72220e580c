// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: a bind
// variable, written :name in the statement.
namespace System.Data.OracleClient
{
    public sealed class OracleParameter
    {
        private OracleType oracleType;
        private bool oracleTypeSet;

        public OracleParameter()
        {
            Direction = ParameterDirection.Input;
        }

        public OracleParameter(string name, OracleType oracleType)
            : this()
        {
            ParameterName = name;
            OracleType = oracleType;
        }

        public OracleParameter(string name, object value)
            : this()
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }

        public ParameterDirection Direction { get; set; }

        public OracleType OracleType
        {
            get { return oracleType; }
            set
            {
                oracleType = value;
                oracleTypeSet = true;
            }
        }

        internal bool OracleTypeSet
        {
            get { return oracleTypeSet; }
        }

        /// <summary>
        /// The name without the leading ':' the project sometimes gives it.
        /// </summary>
        internal string BindName
        {
            get { return NormalizeName(ParameterName); }
        }

        internal static string NormalizeName(string name)
        {
            if (name == null)
            {
                return "";
            }
            name = name.Trim();
            return name.StartsWith(":") ? name.Substring(1) : name;
        }
    }
}
