/*
 * Reads and changes an Oracle server's audit_trail parameter over connections opened as SYSTEM.
 * Each call opens and disposes of its own connection. ConnectToDatabase also records the server's
 * major version and release. SetAuditSystemState needs that version to pick the extended-audit
 * syntax, so ConnectToDatabase must run first.
 */
using System;
using System.Data.OracleClient;

namespace Audit2
{
    public class AuditSystem
    {
        private readonly string connectionString;
        /// <summary>
        /// Stays null until ConnectToDatabase has parsed the server version.
        /// </summary>
        private OracleServerVersion oracleServerVersion;

        public AuditSystem(string pass, string connStr)
        {
            var oracleConnectionStringBuilder = new OracleConnectionStringBuilder();
            oracleConnectionStringBuilder.UserID = "SYSTEM";
            oracleConnectionStringBuilder.Password = pass;
            oracleConnectionStringBuilder.DataSource = connStr;
            connectionString = oracleConnectionStringBuilder.ConnectionString;
            oracleServerVersion = null;
        }

        public OracleServerVersion OracleServerVersion
        {
            get { return oracleServerVersion; }
        }

        public AuditSystemState ConnectToDatabase()
        {
            var state = AuditSystemState.Off;

            using (var connection = new OracleConnection(connectionString))
            {
                connection.Open();
                var command = connection.CreateCommand();
                var versionStr = connection.ServerVersion;
                // Takes the numbers before the first and second dots, so "10.2.0.1.0" gives
                // version 10 and release 2. A version string with fewer than two dots makes
                // Substring throw.
                var dotIndex = versionStr.IndexOf('.');
                var version = byte.Parse(versionStr.Substring(0, dotIndex));
                var dotIndex2 = versionStr.IndexOf('.', dotIndex + 1);
                var release = byte.Parse(versionStr.Substring(dotIndex + 1, dotIndex2 - dotIndex - 1));
                oracleServerVersion = new OracleServerVersion(version, release);
                command.CommandText = "select VALUE from V$PARAMETER where NAME = 'audit_trail'";
                var val = command.ExecuteScalar();
                // A missing or DBNull value leaves the state Off, and so does any unrecognised
                // value.
                if (val != null && val != DBNull.Value)
                {
                    switch (((string) val).ToUpper())
                    {
                        case "NONE":
                            state = AuditSystemState.Off;
                            break;
                        case "DB":
                            state = AuditSystemState.Regular;
                            break;
                        // Both spellings map to Extended, matching the two forms that
                        // SetAuditSystemState writes.
                        case "DB_EXTENDED":
                        case "DB, EXTENDED":
                            state = AuditSystemState.Extended;
                            break;
                        default:
                            state = AuditSystemState.Off;
                            break;
                    }
                }
            }

            return state;
        }

        public void SetAuditSystemState(AuditSystemState auditSystemState)
        {
            using (var connection = new OracleConnection(connectionString))
            {
                connection.Open();
                var command = connection.CreateCommand();

                switch (auditSystemState)
                {
                    case AuditSystemState.Off:
                        // scope = spfile stores the change in the server parameter file, so it
                        // takes effect only after the instance restarts.
                        command.CommandText = "alter system set audit_trail = none scope = spfile";
                        break;
                    case AuditSystemState.Regular:
                        command.CommandText = "alter system set audit_trail = db scope = spfile";
                        break;
                    case AuditSystemState.Extended:
                        // Version 10.1 takes db_extended and other versions take "db, extended".
                        // If ConnectToDatabase has not run, oracleServerVersion is null and this
                        // line throws.
                        command.CommandText = "alter system set audit_trail = db" + (oracleServerVersion.Version == 10 && oracleServerVersion.Release == 1 ? "_" : ", ") + "extended scope = spfile";
                        break;
                }

                command.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Holds the first two dot-separated numbers of the server version string, each parsed as a
    /// byte.
    /// </summary>
    public class OracleServerVersion
    {
        public readonly byte Version;
        public readonly byte Release;

        public OracleServerVersion(byte version, byte release)
        {
            Version = version;
            Release = release;
        }
    }
}
