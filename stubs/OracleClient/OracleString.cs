// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: a string
// value that may be null, as OracleDataReader.GetOracleString returns it.
namespace System.Data.OracleClient
{
    public struct OracleString
    {
        public static readonly OracleString Null = new OracleString(null);

        private readonly string value;

        public OracleString(string value)
        {
            this.value = value;
        }

        public bool IsNull
        {
            get { return value == null; }
        }

        public string Value
        {
            get
            {
                if (value == null)
                {
                    throw new InvalidOperationException("Data is Null. This method or property cannot be called on Null values.");
                }
                return value;
            }
        }
    }
}
