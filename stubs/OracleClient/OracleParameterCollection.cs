// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: the bind
// variables of a command. Names are matched without a leading ':' and ignoring case.
using System.Collections;
using System.Collections.Generic;

namespace System.Data.OracleClient
{
    public sealed class OracleParameterCollection : IEnumerable
    {
        private readonly List<OracleParameter> parameters = new List<OracleParameter>();

        public int Count
        {
            get { return parameters.Count; }
        }

        public OracleParameter this[int index]
        {
            get { return parameters[index]; }
        }

        public OracleParameter this[string parameterName]
        {
            get
            {
                int index = IndexOf(parameterName);
                if (index < 0)
                {
                    throw new IndexOutOfRangeException("Invalid index " + parameterName + " for this OracleParameterCollection.");
                }
                return parameters[index];
            }
        }

        public OracleParameter Add(OracleParameter value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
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

        public bool Contains(string parameterName)
        {
            return IndexOf(parameterName) >= 0;
        }

        public int IndexOf(string parameterName)
        {
            string name = OracleParameter.NormalizeName(parameterName);
            for (int i = 0; i < parameters.Count; i++)
            {
                if (string.Equals(parameters[i].BindName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        public IEnumerator GetEnumerator()
        {
            return parameters.GetEnumerator();
        }
    }
}
