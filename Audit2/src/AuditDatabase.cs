/*
 * Reads and writes per-table Oracle audit options for the connected schema. The constructor builds
 * a connection string, and each method opens its own connection with it. ConnectToDatabase checks
 * that the user is the owner and runs a creation script if PT_AUDIT_OBJECTS cannot be queried. It
 * then reads every object with its audit options into an AuditDatabaseSettings list of
 * AuditObjectSettings. SetAuditSettings takes such a list and issues audit or noaudit statements
 * for the four operations on each table.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using Audit2.Properties;

namespace Audit2
{
    public class AuditDatabase // a part of model objects
    {
        /// <summary>
        /// Built once in the constructor; the connection string is the only state the two methods
        /// share.
        /// </summary>
        private readonly String connectionString;

        public AuditDatabase(string user, string pass, string connStr)
        {
            OracleConnectionStringBuilder connectionStringBuilder = new OracleConnectionStringBuilder();
            connectionStringBuilder.UserID = user;
            connectionStringBuilder.Password = pass;
            connectionStringBuilder.DataSource = connStr;
            connectionString = connectionStringBuilder.ConnectionString;
        }

        public AuditDatabaseSettings ConnectToDatabase()
        {
            AuditDatabaseSettings databaseSettings = new AuditDatabaseSettings();

            using (OracleConnection conn = new OracleConnection(connectionString))
            {
                conn.Open();
                OracleCommand comm = conn.CreateCommand();

                // decode yields 1 when the session user equals GET_OWNER's value and 0 otherwise;
                // an Oracle error from this query counts as not owner and ends in the exception
                // below.
                comm.CommandText = "select decode(user, GET_OWNER, 1, 0) from DUAL";
                Boolean isOwner = false;
                try
                {
                    isOwner = Convert.ToInt32(comm.ExecuteScalar()) > 0;
                }
                catch (OracleException)
                {
                    isOwner = false;
                }
                if (!isOwner)
                {
                    throw new Exception(Resources.OracleConnectionError_UserIsNotOwner);
                }

                // Used only as an existence probe: the count is discarded, and an OracleException
                // from running it means the table must be created.
                comm.CommandText = "select count(*) from PT_AUDIT_OBJECTS";
                Boolean isPtAuditObjectsCreated = false;
                try
                {
                    comm.ExecuteNonQuery();
                    isPtAuditObjectsCreated = true;
                }
                catch (OracleException)
                {
                }
                if (!isPtAuditObjectsCreated)
                {
                    // Picks the creation script: if SYS.USER_AUDIT_OBJECT has a SQL_TEXT column,
                    // the Ora11 resource runs, otherwise the Ora9 one.
                    comm.CommandText = "select count(*) from all_tab_columns where OWNER = 'SYS' and TABLE_NAME = 'USER_AUDIT_OBJECT' and COLUMN_NAME = 'SQL_TEXT'";
                    Boolean isOra11 = Convert.ToInt32(comm.ExecuteScalar()) > 0;

                    comm.CommandText = isOra11 ? Resources.PT_AUDIT_OBJECTS_Ora11 : Resources.PT_AUDIT_OBJECTS_Ora9;
                    comm.ExecuteNonQuery();
                }
                               
                // The left join keeps objects that have no row in USER_OBJ_AUDIT_OPTS; their SEL
                // to DEL columns are null and become false below. Rows come back ordered by NAME,
                // so the list keeps that order.
                comm.CommandText = "select o.NAME, REPLACE(o.COMM, '\\', '') as COMM, a.SEL, a.INS, a.UPD, a.DEL from ALL_SB_OBJECTS o left join USER_OBJ_AUDIT_OPTS a on o.NAME = a.OBJECT_NAME order by o.NAME";
                using (OracleDataReader reader = comm.ExecuteReader())
                {
                    // Ordinals are looked up once, before the loop, rather than by name on every
                    // row.
                    int columnCOMMIndex = reader.GetOrdinal("COMM");
                    int columnNAMEIndex = reader.GetOrdinal("NAME");
                    int columnSELIndex = reader.GetOrdinal("SEL");
                    int columnINSIndex = reader.GetOrdinal("INS");
                    int columnUPDIndex = reader.GetOrdinal("UPD");
                    int columnDELIndex = reader.GetOrdinal("DEL");

                    while (reader.Read())
                    {
                        // COMM, with backslashes stripped, is the object's name and NAME its
                        // table's name.
                        String objectName = reader.GetString(columnCOMMIndex);
                        String tableName = reader.GetString(columnNAMEIndex);
                        // Read as OracleString so that a null from the left join can be tested
                        // with IsNull rather than read as a plain string.
                        OracleString SEL = reader.GetOracleString(columnSELIndex);
                        OracleString INS = reader.GetOracleString(columnINSIndex);
                        OracleString UPD = reader.GetOracleString(columnUPDIndex);
                        OracleString DEL = reader.GetOracleString(columnDELIndex);

                        // An operation counts as audited only when its option is exactly "A/A"; a
                        // null or any other string, such as "-/-", gives false.
                        AuditObjectSettings objectSettings = new AuditObjectSettings(
                            objectName,
                            tableName,
                            !SEL.IsNull && SEL.Value.Equals("A/A"),
                            !INS.IsNull && INS.Value.Equals("A/A"),
                            !UPD.IsNull && UPD.Value.Equals("A/A"),
                            !DEL.IsNull && DEL.Value.Equals("A/A")
                            );

                        databaseSettings.ObjectSettingsList.Add(objectSettings);
                    }
                }                                
            }
            return databaseSettings;
        }

        /// <summary>
        /// For each object, runs four statements, one per operation. For example, SELECT true and
        /// DELETE false on table T give "audit SELECT on T by access" and "noaudit DELETE on T".
        /// Every flag is sent whether or not it changed, so the database ends up matching the list.
        /// Statements run one at a time, so if one throws, the objects earlier in the list keep
        /// their new settings and the later ones are not touched.
        /// </summary>
        public void SetAuditSettings(AuditDatabaseSettings databaseSettings)
        {
            using (OracleConnection conn = new OracleConnection(connectionString))
            {
                conn.Open();
                OracleCommand comm = conn.CreateCommand();

                foreach (AuditObjectSettings objectSettings in databaseSettings.ObjectSettingsList)
                {
                    comm.CommandText = (objectSettings.SELECT ? "" : "no") + "audit SELECT on " + objectSettings.TableName + (objectSettings.SELECT ? " by access" : "");                    
                    comm.ExecuteNonQuery();

                    comm.CommandText = (objectSettings.INSERT ? "" : "no") + "audit INSERT on " + objectSettings.TableName + (objectSettings.INSERT ? " by access" : "");
                    comm.ExecuteNonQuery();

                    comm.CommandText = (objectSettings.UPDATE ? "" : "no") + "audit UPDATE on " + objectSettings.TableName + (objectSettings.UPDATE ? " by access" : "");
                    comm.ExecuteNonQuery();

                    comm.CommandText = (objectSettings.DELETE ? "" : "no") + "audit DELETE on " + objectSettings.TableName + (objectSettings.DELETE ? " by access" : "");
                    comm.ExecuteNonQuery();
                }
            }
        }
    }

    public class AuditDatabaseSettings
    {
        /// <summary>
        /// Only the reference is readonly; ConnectToDatabase adds to the list, and callers can
        /// still change its contents.
        /// </summary>
        public readonly List<AuditObjectSettings> ObjectSettingsList;

        public AuditDatabaseSettings()
        {
            ObjectSettingsList = new List<AuditObjectSettings>();
        }
    }

    /// <summary>
    /// Immutable record of one object's display name, its table and whether each of the four
    /// operations is audited; SetAuditSettings reads only TableName and the flags.
    /// </summary>
    public class AuditObjectSettings
    {
        public readonly String ObjectName;
        public readonly String TableName;
        public readonly Boolean SELECT;
        public readonly Boolean INSERT;
        public readonly Boolean UPDATE;
        public readonly Boolean DELETE;

        public AuditObjectSettings(String objectName, String tableName, Boolean select, Boolean insert, Boolean update, Boolean delete)
        {
            ObjectName = objectName;
            TableName = tableName;
            SELECT = select;
            INSERT = insert;
            UPDATE = update;
            DELETE = delete;
        }
    }
}
