/*
 * Reads the application's metadata tables from an embedded Firebird database file and assembles
 * them into a PFirebirdSysInfo. BuildFirebirdSysInfo opens one connection and runs the six Build
 * steps in a fixed order. Each step runs in its own transaction and commits it at the end. Objects
 * must be loaded before attributes, uniqs, forms and links, because those steps iterate over or
 * look up fbSysInfo.FbObjects. Each object's children are queried one object at a time, filtered
 * on O_NAME with a parameter. Connection pools are cleared afterwards even on failure, and any
 * exception reaches the caller with no partial result.
 */
using System;
using System.IO;
using FirebirdSql.Data.FirebirdClient;

namespace PortretFirebirdLibrary
{
    class PFirebirdSysInfoBuilder
    {
        private readonly FileInfo databaseFile;

        public PFirebirdSysInfoBuilder(String databaseFilePath)
        {
            // FileInfo resolves a relative path when it is constructed, so FullName stays the same
            // even if the current directory changes later.
            databaseFile = new FileInfo(databaseFilePath);
        }

        public PFirebirdSysInfo BuildFirebirdSysInfo()
        {
            PFirebirdSysInfo fbSysInfo = new PFirebirdSysInfo();

            //Собираем информацию из системных таблиц FDB.
            try
            {
                FbConnectionStringBuilder csBuilder = new FbConnectionStringBuilder();

                //Настройка.
                csBuilder.Database = databaseFile.FullName;
                // The embedded server type runs the engine in-process against the file, so no
                // separate server is contacted.
                csBuilder.ServerType = FbServerType.Embedded;
                // If the system code page is not one of the three known ones, this line throws
                // before any connection attempt; the finally block still runs.
                csBuilder.Charset = FdbConvert.GetDefaultCodePageString();
                csBuilder.UserID = "SYSDBA";
                csBuilder.Password = "masterkey"; 

                using (FbConnection fbConnection = new FbConnection(csBuilder.ConnectionString))
                    {
                        fbConnection.Open();
                        
                        // Dictionaries do not depend on any other step.
                        BuildFbDictionaries(fbConnection, fbSysInfo);
                        BuildFbObjects(fbConnection, fbSysInfo);
                        // Attributes, uniqs and forms loop over FbObjects, so they would find
                        // nothing if BuildFbObjects had not run first.
                        BuildFbAttributes(fbConnection, fbSysInfo);
                        BuildFbUniqs(fbConnection, fbSysInfo);
                        BuildFbForms(fbConnection, fbSysInfo);
                        // Links come last because each row is kept only when both its parent and
                        // child SysNames resolve to loaded objects.
                        BuildFbLinks(fbConnection, fbSysInfo);
                    }
            }
            finally
            {
                // This runs even when opening the connection or a query throws, so no pooled
                // connection keeps the database file open after the build.
                FbConnection.ClearAllPools();
            }

            return fbSysInfo;
        }

        private static void BuildFbDictionaries(FbConnection fbConnection, PFirebirdSysInfo fbSysInfo)
        {
            FbCommand cmd = fbConnection.CreateCommand();

            // The transaction is committed only after the reader is disposed; if reading throws,
            // Commit is skipped and the exception leaves the method.
            cmd.Transaction = fbConnection.BeginTransaction();

            cmd.CommandText = "select ID, NAME from PT_DICTIONARIES;";

            using (FbDataReader fdr = cmd.ExecuteReader())
            {
                Int32 idOrdinal = fdr.GetOrdinal("ID");
                Int32 nameOrdinal = fdr.GetOrdinal("NAME");
                while (fdr.Read())
                {
                    Int32 fbDictionaryId = fdr.GetInt32(idOrdinal);
                    String fbDictionaryName = fdr.GetString(nameOrdinal);
                    
                    fbSysInfo.FbDictionaries.Add(new PFirebirdDictionary(fbDictionaryName, fbDictionaryId));
                }
            }

            cmd.Transaction.Commit();
        }

        private static void BuildFbObjects(FbConnection fbConnection, PFirebirdSysInfo fbSysInfo)
        {
            FbCommand cmd = fbConnection.CreateCommand();

            cmd.Transaction = fbConnection.BeginTransaction();

            cmd.CommandText = "select NAME, COMM from ALL_SB_OBJECTS;";

            using (FbDataReader fdr = cmd.ExecuteReader())
            {
                Int32 nameOrdinal = fdr.GetOrdinal("NAME");
                Int32 commOrdinal = fdr.GetOrdinal("COMM");
                while (fdr.Read())
                {
                    // In ALL_SB_OBJECTS, NAME is the system name and COMM is the display name, so
                    // the constructor receives COMM first to match its (name, sysName) order.
                    String fbObjectSysName = fdr.GetString(nameOrdinal);
                    String fbObjectName = fdr.GetString(commOrdinal);

                    // Add drops a row whose NAME or COMM repeats an earlier object's, so later
                    // lookups see only the first such object.
                    fbSysInfo.FbObjects.Add(new PFirebirdObject(fbObjectName, fbObjectSysName));
                }
            }

            cmd.Transaction.Commit();
        }

        private static void BuildFbAttributes(FbConnection fbConnection, PFirebirdSysInfo fbSysInfo)
        {
            FbCommand cmd = fbConnection.CreateCommand();

            cmd.Transaction = fbConnection.BeginTransaction();

            //Цикл по объектам.
            for (Int32 i = 0; i < fbSysInfo.FbObjects.Count; i++)
            {
                // i stays within Count, so the indexer never returns null here.
                PFirebirdObject fbObject = fbSysInfo.FbObjects[i];

                //Запрос.
                cmd.CommandText = "select NAME, COMM from ALL_SB_ATTRS where O_NAME = @oName;";
                // The command is reused for every object, so its parameters are cleared before
                // each run to leave exactly one @oName binding.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@oName", fbObject.SysName);

                //Запись результата.
                using (FbDataReader fdr = cmd.ExecuteReader())
                {
                    Int32 nameOrdinal = fdr.GetOrdinal("NAME");
                    Int32 commOrdinal = fdr.GetOrdinal("COMM");
                    while (fdr.Read())
                    {
                        String fbAttributeSysName = fdr.GetString(nameOrdinal);
                        String fbAttributeName = fdr.GetString(commOrdinal);

                        // Add rejects duplicates only within one object; another object may hold
                        // an attribute with the same SysName.
                        fbObject.FbAttributes.Add(new PFirebirdAttribute(fbAttributeName, fbAttributeSysName));
                    }
                }
            }

            cmd.Transaction.Commit();
        }

        private static void BuildFbUniqs(FbConnection fbConnection, PFirebirdSysInfo fbSysInfo)
        {
            FbCommand cmd = fbConnection.CreateCommand();

            cmd.Transaction = fbConnection.BeginTransaction();

            //Цикл по объектам.
            for (Int32 i = 0; i < fbSysInfo.FbObjects.Count; i++)
            {
                PFirebirdObject fbObject = fbSysInfo.FbObjects[i];

                //Запрос.
                cmd.CommandText = "select NAME, COMM from ALL_SB_UNIQS where O_NAME = @oName;";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@oName", fbObject.SysName);

                //Запись результата.
                using (FbDataReader fdr = cmd.ExecuteReader())
                {
                    Int32 nameOrdinal = fdr.GetOrdinal("NAME");
                    Int32 commOrdinal = fdr.GetOrdinal("COMM");
                    while (fdr.Read())
                    {
                        String fbUniqSysName = fdr.GetString(nameOrdinal);
                        String fbUniqName = fdr.GetString(commOrdinal);

                        // Uniqs follow the same NAME-as-SysName and COMM-as-Name convention as
                        // attributes.
                        fbObject.FbUniqs.Add(new PFirebirdUniq(fbUniqName, fbUniqSysName));
                    }
                }
            }

            cmd.Transaction.Commit();
        }

        private static void BuildFbForms(FbConnection fbConnection, PFirebirdSysInfo fbSysInfo)
        {
            FbCommand cmd = fbConnection.CreateCommand();

            cmd.Transaction = fbConnection.BeginTransaction();

            //Цикл по объектам.
            for (Int32 i = 0; i < fbSysInfo.FbObjects.Count; i++)
            {
                PFirebirdObject fbObject = fbSysInfo.FbObjects[i];

                //Запрос.
                cmd.CommandText = "select FORM_ID, COMM from ALL_SB_FORMS where O_NAME = @oName;";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@oName", fbObject.SysName);

                //Запись результата.
                using (FbDataReader fdr = cmd.ExecuteReader())
                {
                    Int32 formIdOrdinal = fdr.GetOrdinal("FORM_ID");
                    Int32 commOrdinal = fdr.GetOrdinal("COMM");
                    while (fdr.Read())
                    {
                        // Forms are identified by the integer FORM_ID rather than by a system
                        // name.
                        Int32 fbFormId = fdr.GetInt32(formIdOrdinal);
                        String fbFormName = fdr.GetString(commOrdinal);

                        fbObject.FbForms.Add(new PFirebirdForm(fbFormName, fbFormId));
                    }
                }
            }

            cmd.Transaction.Commit();
        }

        private static void BuildFbLinks(FbConnection fbConnection, PFirebirdSysInfo fbSysInfo)
        {
            FbCommand cmd = fbConnection.CreateCommand();

            cmd.Transaction = fbConnection.BeginTransaction();

            cmd.CommandText = "select NAME, COMM, REF_COLUMN, PARENT_NAME, CHILD_NAME, DEL_CAS from ALL_SB_LINKS;";

            //Запись результата.
            using (FbDataReader fdr = cmd.ExecuteReader())
            {
                Int32 nameOrdinal = fdr.GetOrdinal("NAME");
                Int32 commOrdinal = fdr.GetOrdinal("COMM");
                Int32 refColumnOrdinal = fdr.GetOrdinal("REF_COLUMN");
                Int32 parentOrdinal = fdr.GetOrdinal("PARENT_NAME");
                Int32 childOrdinal = fdr.GetOrdinal("CHILD_NAME");
                Int32 delCasOrdinal = fdr.GetOrdinal("DEL_CAS");

                while (fdr.Read())
                {
                    String fbLinkSysName = fdr.GetString(nameOrdinal);
                    String fbLinkName = fdr.GetString(commOrdinal);
                    String fbLinkRefColumnName = fdr.GetString(refColumnOrdinal);
                    String fbParentSysName = fdr.GetString(parentOrdinal);
                    String fbChildSysName = fdr.GetString(childOrdinal);
                    // Only an exact "Y" means cascade delete; "y", "N" or any other text gives
                    // false.
                    Boolean fbLinkDelcascade = fdr.GetString(delCasOrdinal).Equals("Y");

                    PFirebirdObject fbParentObject = fbSysInfo.FbObjects.GetFbEntityBySysName(fbParentSysName);
                    PFirebirdObject fbChildObject = fbSysInfo.FbObjects.GetFbEntityBySysName(fbChildSysName);

                    // A link whose parent or child is missing from FbObjects, whether absent or
                    // rejected there as a duplicate, is dropped without an error.
                    if ((fbParentObject != null) && (fbChildObject != null))
                        fbSysInfo.FbLinks.Add(new PFirebirdLink(fbLinkName,
                                                                fbLinkSysName,
                                                                fbLinkRefColumnName,
                                                                fbParentObject,
                                                                fbChildObject,
                                                                fbLinkDelcascade));
                }
            }

            // All link rows are read within this single transaction, which is committed here.
            cmd.Transaction.Commit();
        }
    }
}
