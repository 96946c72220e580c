// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: a connection
// to the local PostgreSQL that stubs/setup.sh prepares. Data Source is host[:port]/database
// (the database alone means 127.0.0.1:5432; empty means 127.0.0.1:5432/orcl); User ID and
// Password are a PostgreSQL role, named in upper case as Oracle folds unquoted user names.
using Npgsql;

namespace System.Data.OracleClient
{
    public sealed class OracleConnection : IDisposable
    {
        private const string DefaultHost = "127.0.0.1";
        private const int DefaultPort = 5432;
        private const string DefaultDatabase = "orcl";

        private readonly string connectionString;
        private NpgsqlConnection npgsqlConnection;
        private string serverVersion;

        public OracleConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// The server's version, e.g. "10.2.0.1.0", read from PRODUCT_COMPONENT_VERSION.
        /// </summary>
        public string ServerVersion
        {
            get
            {
                NpgsqlConnection connection = GetOpenConnection();
                if (serverVersion == null)
                {
                    try
                    {
                        using (NpgsqlCommand command = new NpgsqlCommand("select VERSION from PRODUCT_COMPONENT_VERSION where PRODUCT like 'Oracle%'", connection))
                        {
                            serverVersion = (string) command.ExecuteScalar();
                        }
                    }
                    catch (NpgsqlException e)
                    {
                        throw OracleException.FromNpgsql(e);
                    }
                }
                return serverVersion;
            }
        }

        public void Open()
        {
            if (npgsqlConnection != null)
            {
                throw new InvalidOperationException("The connection is already Open (state=Open).");
            }

            NpgsqlConnection connection = new NpgsqlConnection(ToNpgsqlConnectionString(connectionString));
            try
            {
                connection.Open();
            }
            catch (Exception e)
            {
                connection.Dispose();
                if (e is NpgsqlException || e is System.Net.Sockets.SocketException || e is TimeoutException)
                {
                    throw OracleException.FromNpgsql(e);
                }
                throw;
            }
            npgsqlConnection = connection;
        }

        public void Close()
        {
            if (npgsqlConnection != null)
            {
                // An uncommitted transaction is rolled back, as Oracle does when a session ends
                // without COMMIT.
                npgsqlConnection.Dispose();
                npgsqlConnection = null;
                serverVersion = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public OracleCommand CreateCommand()
        {
            OracleCommand command = new OracleCommand();
            command.Connection = this;
            return command;
        }

        public OracleTransaction BeginTransaction()
        {
            try
            {
                return new OracleTransaction(GetOpenConnection().BeginTransaction());
            }
            catch (NpgsqlException e)
            {
                throw OracleException.FromNpgsql(e);
            }
        }

        internal NpgsqlConnection GetOpenConnection()
        {
            if (npgsqlConnection == null)
            {
                throw new InvalidOperationException("Invalid operation. The connection is closed.");
            }
            return npgsqlConnection;
        }

        private static string ToNpgsqlConnectionString(string connectionString)
        {
            OracleConnectionStringBuilder oracleBuilder = new OracleConnectionStringBuilder(connectionString);

            string host = DefaultHost;
            int port = DefaultPort;
            string database = DefaultDatabase;

            string dataSource = oracleBuilder.DataSource.Trim();
            if (dataSource.StartsWith("//"))
            {
                dataSource = dataSource.Substring(2);
            }
            if (dataSource.Length > 0)
            {
                int slashIndex = dataSource.IndexOf('/');
                if (slashIndex < 0)
                {
                    database = dataSource;
                }
                else
                {
                    string hostAndPort = dataSource.Substring(0, slashIndex);
                    database = dataSource.Substring(slashIndex + 1);
                    int colonIndex = hostAndPort.LastIndexOf(':');
                    if (colonIndex >= 0)
                    {
                        if (!int.TryParse(hostAndPort.Substring(colonIndex + 1), out port))
                        {
                            throw new OracleException(12545, "Connect failed because target host or object does not exist (port in '" + dataSource + "')");
                        }
                        hostAndPort = hostAndPort.Substring(0, colonIndex);
                    }
                    if (hostAndPort.Length > 0)
                    {
                        host = hostAndPort;
                    }
                }
            }

            NpgsqlConnectionStringBuilder npgsqlBuilder = new NpgsqlConnectionStringBuilder();
            npgsqlBuilder.Host = host;
            npgsqlBuilder.Port = port;
            npgsqlBuilder.Database = database.ToLowerInvariant();
            npgsqlBuilder.Username = ToUserName(oracleBuilder.UserID);
            npgsqlBuilder.Password = oracleBuilder.Password;
            // With Enlist off, this stub never joins an ambient System.Transactions transaction,
            // unlike System.Data.OracleClient, which enlists by default.
            npgsqlBuilder.Enlist = false;
            npgsqlBuilder.ApplicationName = "OracleClient stand-in";
            return npgsqlBuilder.ConnectionString;
        }

        /// <summary>
        /// Oracle folds an unquoted user name to upper case; a quoted one is taken as written.
        /// </summary>
        private static string ToUserName(string userId)
        {
            userId = userId.Trim();
            if (userId.Length >= 2 && userId.StartsWith("\"") && userId.EndsWith("\""))
            {
                return userId.Substring(1, userId.Length - 2);
            }
            return userId.ToUpperInvariant();
        }
    }
}
