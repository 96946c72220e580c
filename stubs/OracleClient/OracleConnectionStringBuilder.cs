// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: builds and
// reads "Data Source=...;User ID=...;Password=..." connection strings.
using System.Data.Common;

namespace System.Data.OracleClient
{
    public sealed class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        private const string DataSourceKey = "Data Source";
        private const string UserIDKey = "User ID";
        private const string PasswordKey = "Password";

        public OracleConnectionStringBuilder()
        {
        }

        public OracleConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string DataSource
        {
            get { return Get(DataSourceKey); }
            set { Set(DataSourceKey, value); }
        }

        public string UserID
        {
            get { return Get(UserIDKey); }
            set { Set(UserIDKey, value); }
        }

        public string Password
        {
            get { return Get(PasswordKey); }
            set { Set(PasswordKey, value); }
        }

        private string Get(string key)
        {
            object value;
            return TryGetValue(key, out value) && value != null ? value.ToString() : "";
        }

        /// <summary>
        /// In this stub a null value removes the key, unlike the OracleConnectionStringBuilder of
        /// System.Data.OracleClient, which throws ArgumentNullException for a null property value.
        /// </summary>
        private void Set(string key, string value)
        {
            if (value == null)
            {
                Remove(key);
            }
            else
            {
                this[key] = value;
            }
        }
    }
}
