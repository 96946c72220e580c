// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: the rows of
// a query. The rows are read in full when the command runs, so a connection can run other
// commands while a reader is open, as Oracle's open cursors allow. Values come back as Oracle
// gives them: any integer or numeric column as decimal (NUMBER), column names in upper case
// unless the statement quoted them.
using System.Collections.Generic;

namespace System.Data.OracleClient
{
    public sealed class OracleDataReader : IDisposable
    {
        private readonly string[] names;
        private readonly List<object[]> rows;
        private readonly int recordsAffected;
        private int rowIndex;
        private bool closed;

        internal OracleDataReader(string[] names, List<object[]> rows, int recordsAffected)
        {
            this.names = names;
            this.rows = rows;
            this.recordsAffected = recordsAffected;
            rowIndex = -1;
        }

        public int FieldCount
        {
            get { return names.Length; }
        }

        public int RecordsAffected
        {
            get { return recordsAffected; }
        }

        public bool Read()
        {
            if (closed)
            {
                throw new InvalidOperationException("Invalid attempt to call Read when reader is closed.");
            }
            if (rowIndex < rows.Count)
            {
                rowIndex++;
            }
            return rowIndex < rows.Count;
        }

        /// <summary>
        /// The exact name first, then ignoring case.
        /// </summary>
        public int GetOrdinal(string name)
        {
            int index = Array.IndexOf(names, name);
            if (index < 0)
            {
                index = Array.FindIndex(names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            }
            if (index < 0)
            {
                throw new IndexOutOfRangeException(name);
            }
            return index;
        }

        public object GetValue(int i)
        {
            if (closed)
            {
                throw new InvalidOperationException("Invalid attempt to read when reader is closed.");
            }
            if (rowIndex < 0 || rowIndex >= rows.Count)
            {
                throw new InvalidOperationException("No data exists for the row/column.");
            }
            return rows[rowIndex][i];
        }

        public bool IsDBNull(int i)
        {
            return GetValue(i) == DBNull.Value;
        }

        public string GetString(int i)
        {
            object value = GetValue(i);
            if (value == DBNull.Value)
            {
                throw new InvalidCastException("Unable to cast DBNull to String: the column is null.");
            }
            return (string) value;
        }

        /// <summary>
        /// Any numeric column; a null one throws, as on Oracle.
        /// </summary>
        public decimal GetDecimal(int i)
        {
            object value = GetValue(i);
            if (value is decimal)
            {
                return (decimal) value;
            }
            throw new InvalidCastException(value == DBNull.Value
                ? "Unable to cast DBNull to Decimal: the column is null."
                : "Unable to cast " + value.GetType().Name + " to Decimal.");
        }

        public OracleString GetOracleString(int i)
        {
            object value = GetValue(i);
            if (value == DBNull.Value)
            {
                return OracleString.Null;
            }
            return new OracleString((string) value);
        }

        public void Close()
        {
            closed = true;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
