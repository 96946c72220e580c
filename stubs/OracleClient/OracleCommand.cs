// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: runs one
// statement. OracleSqlTranslator turns the Oracle text into what PostgreSQL runs; inside a
// transaction a failed statement is undone alone (a savepoint), as Oracle undoes it, and the
// transaction goes on.
using System.Collections.Generic;
using Npgsql;

namespace System.Data.OracleClient
{
    public sealed class OracleCommand : IDisposable
    {
        private const string StatementSavepoint = "oracle_statement";

        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public OracleCommand()
        {
            CommandText = "";
        }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public OracleConnection Connection { get; set; }

        public OracleTransaction Transaction { get; set; }

        public OracleParameterCollection Parameters
        {
            get { return parameters; }
        }

        public int ExecuteNonQuery()
        {
            return Execute().RecordsAffected;
        }

        /// <summary>
        /// The first column of the first row; null when there is no row.
        /// </summary>
        public object ExecuteScalar()
        {
            OracleDataReader reader = Execute();
            if (reader.Read() && reader.FieldCount > 0)
            {
                return reader.GetValue(0);
            }
            return null;
        }

        public OracleDataReader ExecuteReader()
        {
            return Execute();
        }

        public void Dispose()
        {
        }

        private OracleDataReader Execute()
        {
            if (Connection == null)
            {
                throw new InvalidOperationException("Connection property has not been initialized.");
            }
            NpgsqlConnection connection = Connection.GetOpenConnection();
            OracleSqlTranslator.Statement statement = OracleSqlTranslator.Translate(CommandText, parameters);

            bool inTransaction = Connection.InTransaction;
            try
            {
                if (inTransaction)
                {
                    Run(connection, "savepoint " + StatementSavepoint);
                }

                OracleDataReader result;
                using (NpgsqlCommand command = new NpgsqlCommand(statement.Sql, connection))
                {
                    foreach (NpgsqlParameter parameter in statement.Parameters)
                    {
                        command.Parameters.Add(parameter);
                    }
                    using (NpgsqlDataReader reader = command.ExecuteReader())
                    {
                        result = ReadAll(reader, statement.IsRewritten);
                    }
                }

                if (inTransaction)
                {
                    Run(connection, "release savepoint " + StatementSavepoint);
                }
                return result;
            }
            catch (Exception e)
            {
                if (inTransaction && e is NpgsqlException)
                {
                    try
                    {
                        Run(connection, "rollback to savepoint " + StatementSavepoint);
                    }
                    catch (NpgsqlException)
                    {
                    }
                }
                throw OracleException.FromException(e);
            }
        }

        private static void Run(NpgsqlConnection connection, string sql)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private static OracleDataReader ReadAll(NpgsqlDataReader reader, bool isRewritten)
        {
            string[] names = new string[reader.FieldCount];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = ToOracleName(reader.GetName(i));
            }

            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] row = new object[names.Length];
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = ToOracleValue(reader.GetValue(i));
                }
                rows.Add(row);
            }
            reader.Close();

            // A rewritten statement (ALTER SYSTEM, AUDIT, GRANT and the like) is DDL to the
            // caller, which Oracle reports as no rows.
            int recordsAffected = isRewritten ? 0 : reader.RecordsAffected;
            if (isRewritten)
            {
                names = new string[0];
                rows.Clear();
            }
            return new OracleDataReader(names, rows, recordsAffected);
        }

        /// <summary>
        /// PostgreSQL gives unquoted names in lower case, Oracle in upper case.
        /// </summary>
        private static string ToOracleName(string name)
        {
            return name == name.ToLowerInvariant() ? name.ToUpperInvariant() : name;
        }

        /// <summary>
        /// Oracle's NUMBER comes back as decimal, whatever its size.
        /// </summary>
        private static object ToOracleValue(object value)
        {
            if (value is short || value is int || value is long)
            {
                return Convert.ToDecimal(value);
            }
            if (value is char)
            {
                return value.ToString();
            }
            return value;
        }
    }
}
