// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: the bind
// variables of a command. Names are matched without a leading ':' and ignoring case.
using System.Collections.Generic;

namespace System.Data.OracleClient
{
    public sealed class OracleParameterCollection
    {
        private readonly List<OracleParameter> parameters = new List<OracleParameter>();

        public OracleParameter this[string parameterName]
        {
            get
            {
                string name = OracleParameter.NormalizeName(parameterName);
                OracleParameter parameter = parameters.Find(p => string.Equals(p.BindName, name, StringComparison.OrdinalIgnoreCase));
                if (parameter == null)
                {
                    throw new IndexOutOfRangeException("Invalid index " + parameterName + " for this OracleParameterCollection.");
                }
                return parameter;
            }
        }

        /// <summary>
        /// A null parameter or one already in a collection is added here without a check, unlike
        /// the .NET Oracle client, which throws.
        /// </summary>
        public OracleParameter Add(OracleParameter value)
        {
            parameters.Add(value);
            return value;
        }

        public OracleParameter Add(string parameterName, OracleType dataType)
        {
            return Add(new OracleParameter(parameterName, dataType));
        }

        public OracleParameter AddWithValue(string parameterName, object value)
        {
            return Add(new OracleParameter(parameterName, value));
        }

        public void Clear()
        {
            parameters.Clear();
        }
    }
}
