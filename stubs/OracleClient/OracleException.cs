// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: every error
// of the stand-in, with Oracle's error number in Code. An error the seed raises as
// 'ORA-nnnnn: text' keeps its number; other PostgreSQL errors map to the nearest Oracle one.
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

        public override int ErrorCode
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
                switch (postgresException.SqlState)
                {
                    case "28P01":
                    case "28000":
                        return new OracleException(1017, "invalid username/password; logon denied" + detail, e);
                    case "3D000":
                        return new OracleException(12514, "TNS:listener does not currently know of service requested in connect descriptor" + detail, e);
                    case "42P01":
                        return new OracleException(942, "table or view does not exist" + detail, e);
                    case "42703":
                    case "42883":
                        return new OracleException(904, "invalid identifier" + detail, e);
                    case "42501":
                        return new OracleException(1031, "insufficient privileges" + detail, e);
                    case "42601":
                        return new OracleException(900, "invalid SQL statement" + detail, e);
                    case "42P07":
                    case "42710":
                        return new OracleException(955, "name is already used by an existing object" + detail, e);
                    case "23505":
                        return new OracleException(1, "unique constraint violated" + detail, e);
                    case "23502":
                        return new OracleException(1400, "cannot insert NULL" + detail, e);
                    case "23503":
                        return new OracleException(2291, "integrity constraint violated - parent key not found" + detail, e);
                    case "22P02":
                        return new OracleException(1722, "invalid number" + detail, e);
                    case "22001":
                        return new OracleException(12899, "value too large for column" + detail, e);
                    case "22012":
                        return new OracleException(1476, "divisor is equal to zero" + detail, e);
                    case "40P01":
                        return new OracleException(60, "deadlock detected while waiting for resource" + detail, e);
                    case "57014":
                        return new OracleException(1013, "user requested cancel of current operation" + detail, e);
                    default:
                        return new OracleException(600, "internal error code" + detail, e);
                }
            }

            if (e is TimeoutException || e.InnerException is TimeoutException)
            {
                return new OracleException(12170, "TNS:Connect timeout occurred (" + e.Message + ")", e);
            }
            if (e.InnerException is SocketException || e is SocketException)
            {
                return new OracleException(12541, "TNS:no listener (" + e.Message + ")", e);
            }
            return new OracleException(3113, "end-of-file on communication channel (" + e.Message + ")", e);
        }
    }
}
