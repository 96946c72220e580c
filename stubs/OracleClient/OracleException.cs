// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: every error
// of the stand-in, with Oracle's error number in Code. An error the seed raises as
// 'ORA-nnnnn: text' keeps its number, a failed login is ORA-01017, any other error ORA-00600 (or
// ORA-03113 when the connection failed).
using System.Data.Common;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Npgsql;

namespace System.Data.OracleClient
{
    public sealed class OracleException : DbException
    {
        private readonly int code;

        internal OracleException(int code, string text)
            : this(code, text, null)
        {
        }

        private OracleException(int code, string text, Exception innerException)
            : base(string.Format("ORA-{0:D5}: {1}", code, text), innerException)
        {
            this.code = code;
        }

        public int Code
        {
            get { return code; }
        }

        /// <summary>
        /// An error of PostgreSQL or of the connection, or (any other exception) of reading the
        /// result.
        /// </summary>
        internal static OracleException FromException(Exception e)
        {
            if (e is NpgsqlException || e is SocketException || e is TimeoutException)
            {
                return FromNpgsql(e);
            }
            return new OracleException(600, "internal error code (" + e.GetType().Name + ": " + e.Message + ")", e);
        }

        internal static OracleException FromNpgsql(Exception e)
        {
            PostgresException postgresException = e as PostgresException;
            if (postgresException != null)
            {
                Match match = Regex.Match(postgresException.MessageText ?? "", @"^ORA-(\d{5}): ?(.*)$", RegexOptions.Singleline);
                if (match.Success)
                {
                    return new OracleException(int.Parse(match.Groups[1].Value), match.Groups[2].Value, e);
                }

                string detail = " (PostgreSQL " + postgresException.SqlState + ": " + postgresException.MessageText + ")";
                if (postgresException.SqlState == "28P01" || postgresException.SqlState == "28000")
                {
                    return new OracleException(1017, "invalid username/password; logon denied" + detail, e);
                }
                return new OracleException(600, "internal error code" + detail, e);
            }

            return new OracleException(3113, "end-of-file on communication channel (" + e.Message + ")", e);
        }
    }
}
