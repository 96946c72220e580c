/*
 * Opens the database file through embedded Firebird after reading its object catalogue with
 * PFirebirdSysInfoBuilder. It then works through one command inside one transaction. For each
 * object it restarts the object's S_ sequence at the table's max SYS_KEY and switches each of the
 * object's unique indexes inactive and then active again. The commit comes only after every object
 * is processed, and connection pools are cleared last.
 */
using System;
using System.IO;

using FirebirdSql.Data.FirebirdClient;
using PortretFoundation;

namespace PortretFirebirdLibrary
{
    /// <summary>
    /// Brings an existing database file back to the state an import leaves it in: every object's
    /// sequence at the largest SYS_KEY of its table and every unique index rebuilt.
    /// </summary>
    public class PFirebirdDatabaseUpdater : PDataSourceUpdater
    {
        private readonly FileInfo databaseFile;

        public PFirebirdDatabaseUpdater(string databaseFilePath)
        {
            databaseFile = new FileInfo(databaseFilePath);
        }

        public void UpdateDataSource()
        {
            // The catalogue supplies every table, sequence and index name used in the SQL below,
            // and it is read before this method opens its own connection.
            PFirebirdSysInfo fbSysInfo = new PFirebirdSysInfoBuilder(databaseFile.FullName).BuildFirebirdSysInfo();

            // The Embedded server type opens the file in process, so the full path alone locates
            // the database.
            FbConnectionStringBuilder fbConnectionStringBuilder = new FbConnectionStringBuilder
                                                                  {
                                                                      Database = databaseFile.FullName,
                                                                      ServerType = FbServerType.Embedded,
                                                                      Charset = FdbConvert.GetDefaultCodePageString(),
                                                                      UserID = "SYSDBA",
                                                                      Password = "masterkey"
                                                                  };
            using (FbConnection fbConnection = new FbConnection(fbConnectionStringBuilder.ConnectionString))
            {
                fbConnection.Open();
                FbCommand fbCommand = fbConnection.CreateCommand();
                fbCommand.Transaction = fbConnection.BeginTransaction();

                for (int i = 0; i < fbSysInfo.FbObjects.Count; i++)
                {
                    PFirebirdObject fbObject = fbSysInfo.FbObjects[i];

                    fbCommand.CommandText = "select max(SYS_KEY) from " + fbObject.SysName + ";";
                    object result = fbCommand.ExecuteScalar();
                    // An empty table makes max return NULL, which arrives as DBNull, and the
                    // sequence is then left untouched.
                    if (result != null && DBNull.Value != result)
                    {
                        // For example, table OBJ_5 with max SYS_KEY 42 gives "alter sequence
                        // S_OBJ_5 restart with 42;". Convert.ToUInt64 throws OverflowException if
                        // that max is negative.
                        fbCommand.CommandText = "alter sequence S_" + fbObject.SysName + " " +
                                                "restart with " + Convert.ToUInt64(result).ToString() + ";";
                        fbCommand.ExecuteNonQuery();
                    }

                    for (int j = 0; j < fbObject.FbUniqs.Count; j++)
                    {
                        // Making an index inactive and then active again makes Firebird rebuild it
                        // from the rows now in the table, so the two statements must run in this
                        // order.
                        fbCommand.CommandText = "alter index " + fbObject.FbUniqs[j].SysName + " inactive;";
                        fbCommand.ExecuteNonQuery();
                        fbCommand.CommandText = "alter index " + fbObject.FbUniqs[j].SysName + " active;";
                        fbCommand.ExecuteNonQuery();
                    }
                }

                fbCommand.Transaction.Commit();
            }
            // Clearing the pools drops the pooled physical connections, so none stays attached to
            // the database file after the method returns.
            FbConnection.ClearAllPools();
        }
    }
}
