// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: runs one
// statement. OracleSqlTranslator turns the Oracle text into what PostgreSQL runs.
using System.Collections.Generic;
using Npgsql;

namespace System.Data.OracleClient
{
    public sealed class OracleCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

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

        private OracleDataReader Execute()
        {
            NpgsqlConnection connection = Connection.GetOpenConnection();
            OracleSqlTranslator.Statement statement = OracleSqlTranslator.Translate(CommandText, parameters);
            try
            {
                using (NpgsqlCommand command = new NpgsqlCommand(statement.Sql, connection))
                {
                    foreach (NpgsqlParameter parameter in statement.Parameters)
                    {
                        command.Parameters.Add(parameter);
                    }
                    using (NpgsqlDataReader reader = command.ExecuteReader())
                    {
                        return ReadAll(reader, statement.IsRewritten);
                    }
                }
            }
            catch (Exception e)
            {
                throw OracleException.FromException(e);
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
