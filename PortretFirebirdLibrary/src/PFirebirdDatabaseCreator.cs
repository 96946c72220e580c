/*
 * Creates a new embedded Firebird database file from a PDatabaseStructure. It first runs the
 * catalog DDL held in resources, then fills the catalog tables, and finally builds one data table
 * per object. CreateDataSource drives a fixed sequence of static steps over one open connection,
 * and each step opens and commits its own transaction. A shared PFirebirdSysInfo carries the
 * generated system names (OBJ001, A_001, LINK1, R_1, UNIQ1, form ids) from the catalog steps to
 * the later DDL steps, which find them again by the structure's display names. Three nested
 * PAttributeHandler implementations turn each attribute kind into catalog parameters, column
 * definitions or unique-index columns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using PortretDatabaseStructure;
using PortretFoundation;
using System.IO;

namespace PortretFirebirdLibrary
{
    /// <summary>
    /// Holds only the target file and the creation parameters; all the work happens in
    /// CreateDataSource. One instance can therefore be run again against the same path, and each
    /// run calls CreateDatabase again for that path.
    /// </summary>
    public class PFirebirdDatabaseCreator : PDataSourceCreator
    {
	    /// <summary>
	    /// Built once from the constructor's path; its FullName supplies the absolute file path put
	    /// into the connection string.
	    /// </summary>
	    private readonly FileInfo databaseFile;
	    /// <summary>
	    /// Supplies the character set and page size used for the CreateDatabase call; the later
	    /// filling connection switches to a different charset.
	    /// </summary>
	    private readonly FdbCreationParams creationParams;

		/// <summary>
		/// Throws ArgumentNullException for a null creationParams before anything else. The path
		/// goes straight to FileInfo, so a null or empty path makes that constructor throw instead.
		/// </summary>
		public PFirebirdDatabaseCreator(string databaseFilePath, FdbCreationParams creationParams)
	    {
		    if (creationParams == null)
		    {
				throw new ArgumentNullException("Parameter name: creationParams");
		    }

			databaseFile = new FileInfo(databaseFilePath);

			this.creationParams = creationParams;
	    }

		/// <summary>
		/// The steps must run in this order because later ones read what earlier ones put into
		/// fbSysInfo. Attributes, links, uniqs and forms need object sys names, and bilinks and
		/// uniq items need links. The PT_INFO default form needs form ids, and the tables, foreign
		/// keys, indices and sequences need all of these. Every step commits separately, so an
		/// exception part way through leaves the earlier steps committed in the file. A null
		/// structure throws before any file is touched.
		/// </summary>
		public void CreateDataSource(PDatabaseStructure databaseStructure)
        {
            if (databaseStructure == null)
            {
                throw new ArgumentNullException("Parameter name: databaseStructure");
            }

            // The finally runs on success and failure alike, so pooled connections are cleared
            // even when a step throws.
            try
            {
                #region CreateDb

                FbConnectionStringBuilder connectionStringBuilder = new FbConnectionStringBuilder();
                connectionStringBuilder.Database = databaseFile.FullName;
                // The embedded server type makes the client library open the file in-process
                // rather than connect to a separate server.
                connectionStringBuilder.ServerType = FbServerType.Embedded;
                // FdbConvert maps the requested charset to the name Firebird expects. This value
                // is in effect only for the CreateDatabase call and is replaced before the filling
                // connection is opened.
                connectionStringBuilder.Charset = FdbConvert.FdbCharsetToString(creationParams.CharSet);
                // The same SYSDBA account and fixed credentials are used both to create the file
                // and for the connection that fills it.
                connectionStringBuilder.UserID = "SYSDBA";
                connectionStringBuilder.Password = "masterkey";
	            // The page size is converted from the creation parameters to the integer Firebird
	            // takes.
	            int pageSize = FdbConvert.FdbPageSizeToInt32(creationParams.PageSize);
                // The two true flags are the forced-writes and overwrite options, so an existing
                // file at this path is replaced rather than causing an error.
                FbConnection.CreateDatabase(connectionStringBuilder.ConnectionString, pageSize, true, true);

	            // Switches the connection charset to the default code page string before
	            // reopening. All catalog and DDL statements below are therefore sent in that
	            // encoding, not in the charset the file was created with.
	            connectionStringBuilder.Charset = FdbConvert.GetDefaultCodePageString();
                // One connection serves every step; it is disposed when the block ends, even if a
                // step throws.
                using (FbConnection connection = new FbConnection(connectionStringBuilder.ConnectionString))
                {
                    connection.Open();
                    // The catalog tables must exist before any Init step inserts into them.
                    CreateSystemTables(connection);

                    // Starts empty and is filled step by step. Later steps treat a failed name
                    // lookup as "skip this item", so anything missing from it simply produces no
                    // rows or columns.
                    PFirebirdSysInfo fbSysInfo = new PFirebirdSysInfo();
                    InitObjectsTable(connection, databaseStructure, fbSysInfo);
                    // Dictionaries must be numbered here before items and dictionary attributes
                    // can refer to their ids.
                    InitDictionariesTable(connection, databaseStructure, fbSysInfo);
                    InitDictItemsTable(connection, databaseStructure, fbSysInfo);
                    // Attributes come after dictionaries because dictionary attributes look up the
                    // dictionary id.
                    InitAttrsTable(connection, databaseStructure, fbSysInfo);
                    InitLinksTable(connection, databaseStructure, fbSysInfo);
                    // Bilinks can only be written once links have their generated names.
                    InitBiLinksTable(connection, databaseStructure, fbSysInfo);
                    InitUniqsTable(connection, databaseStructure, fbSysInfo);
                    // Uniq items need both the uniq names and the attribute and link sys names
                    // recorded just before.
                    InitUniqsAttrTable(connection, databaseStructure, fbSysInfo);
                    InitFormsTable(connection, databaseStructure, fbSysInfo);
                    // Rights and users take no sys info: the rights rows are fixed, and users are
                    // copied straight from the structure.
                    InitRightsTable(connection);
                    InitUsersTable(connection, databaseStructure);
                    InitInfoTable(connection, databaseStructure, fbSysInfo);
                    // The data-table steps come after all catalog steps because they read the sys
                    // names, link ref columns and uniq names recorded there.
                    CreateDataTables(connection, databaseStructure, fbSysInfo);
                    // Foreign keys are added only after every table exists, since a child table
                    // can be created before its parent.
                    CreateDataTablesRelations(connection, databaseStructure, fbSysInfo);
                    CreateDataTablesIndices(connection, databaseStructure, fbSysInfo);
                    CreateDataTablesSequences(connection, databaseStructure, fbSysInfo);
                    // Declares the external functions last; this step uses nothing from the
                    // structure.
                    BarsDllIncluding(connection);
                }

                #endregion
            }
            finally
            {
                // Pooled connections would otherwise keep the embedded database file open after
                // this method returns.
                FbConnection.ClearAllPools();
            }
        }



        #region Init System Tables

        /// <summary>
        /// Runs each SQL statement from the SYSTEM_TABLES resource in one transaction, splitting
        /// the text at every ';'. A semicolon inside a literal or a comment splits a statement too,
        /// and any text after the last ';' is never executed.
        /// </summary>
        private static void CreateSystemTables(FbConnection fbConnection)
        {
            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            #region Create Tables

            string createTablesSql = Resources.SYSTEM_TABLES;
            StringBuilder sqlStringBuilder = new StringBuilder();
            // Characters accumulate until a ';', which is itself dropped. The collected text
            // becomes one command, and the builder is then emptied for the next statement.
            foreach (char c in createTablesSql)
            {
                if (c.Equals(';'))
                {
                    fbCommand.CommandText = sqlStringBuilder.ToString();
                    fbCommand.ExecuteNonQuery();
                    sqlStringBuilder.Remove(0, sqlStringBuilder.Length);
                }
                else
                {
                    sqlStringBuilder.Append(c);
                }
            }

            fbCommand.Transaction.Commit();
            #endregion
        }

        /// <summary>
        /// Gives each object a sys name from its position and records the name pair in
        /// fbSysInfo.FbObjects, which every later step uses to find the object's table.
        /// </summary>
        private static void InitObjectsTable(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            #region Filling "ALL_SB_OBJECTS" table

            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.Parameters.Add("@NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@COMM", FbDbType.VarChar);

            fbCommand.CommandText = "insert into ALL_SB_OBJECTS (NAME, COMM) values (@NAME, @COMM);";

            for (int i = 0; i < databaseStructure.Objects.Count; i++)
            {
                string objName = databaseStructure.Objects[i].Name;
                // Position 0 gives OBJ001 and position 11 gives OBJ012. From position 999 on the
                // number grows to four digits, e.g. OBJ1000.
                string objSysName = "OBJ" + (i + 1).ToString("000");

                fbCommand.Parameters["@NAME"].Value = objSysName;
                fbCommand.Parameters["@COMM"].Value = objName;
                // The display name goes into COMM, while NAME holds the generated sys name.
                fbCommand.ExecuteNonQuery();

                fbSysInfo.FbObjects.Add(new PFirebirdObject(objName, objSysName));
            }

            fbCommand.Transaction.Commit();

            #endregion
        }

        /// <summary>
        /// Numbers dictionaries 1, 2, 3 … by position and stores them with DTYPE SIMPLE. Each name
        /// and id is recorded in fbSysInfo so that dictionary items and dictionary attributes can
        /// refer to it by id.
        /// </summary>
        private static void InitDictionariesTable(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            #region Filling "PT_DICTIONARIES" table

            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.Parameters.Add("@ID", FbDbType.Numeric);
            fbCommand.Parameters.Add("@NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@DTYPE", FbDbType.VarChar);

            fbCommand.CommandText = "insert into PT_DICTIONARIES (ID, NAME, DTYPE) values (@ID, @NAME, @DTYPE);";

            for (int i = 0; i < databaseStructure.Dictionaries.Count; i++)
            {
                string dictName = databaseStructure.Dictionaries[i].Name;
                int dictId = i + 1;

                fbCommand.Parameters["@ID"].Value = dictId;
                fbCommand.Parameters["@NAME"].Value = dictName;
                fbCommand.Parameters["@DTYPE"].Value = "SIMPLE";
                fbCommand.ExecuteNonQuery();

                fbSysInfo.FbDictionaries.Add(new PFirebirdDictionary(dictName, dictId));
            }

            // Restarts the sequence at the dictionary count, which equals the last id given out;
            // with three dictionaries it restarts with 3. This runs inside the same transaction as
            // the inserts.
            fbCommand.CommandText = "alter sequence S_PT_DICTIONARIES restart with " + databaseStructure.Dictionaries.Count.ToString() + ";";
            fbCommand.ExecuteNonQuery();

            fbCommand.Transaction.Commit();

            #endregion
        }

	    /// <summary>
	    /// Inserts the item trees of all dictionaries, numbering items with one counter shared
	    /// across dictionaries so that ids are unique in the whole table. Each dictionary's root
	    /// item is only a container: its children become top-level rows, and the root itself is
	    /// never inserted.
	    /// </summary>
	    private static void InitDictItemsTable(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            #region Filling "PT_DICT_ITEMS" table

            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.Parameters.Add("@ID", FbDbType.Numeric);
            fbCommand.Parameters.Add("@PARENT_ID", FbDbType.Numeric);
            fbCommand.Parameters.Add("@DICT_ID", FbDbType.Numeric);
            fbCommand.Parameters.Add("@DVALUE", FbDbType.VarChar);

            fbCommand.CommandText = "insert into PT_DICT_ITEMS (ID, PARENT_ID, DICT_ID, DVALUE) values (@ID, @PARENT_ID, @DICT_ID, @DVALUE);";

            // Passed by reference through the recursion, it always holds the last id handed out.
            // It ends as the total number of items inserted.
            int maxDictItemId = 0;
            for (int i = 0; i < databaseStructure.Dictionaries.Count; i++)
            {
                PDictionary dictionary = databaseStructure.Dictionaries[i];
                PFirebirdDictionary fbDictionary = fbSysInfo.FbDictionaries.GetFbEntityByName(dictionary.Name);
                if (fbDictionary == null)
                {
                    continue;
                }

                for (int j = 0; j < dictionary.RootDictItem.ChildDictItems.Count; j++)
                {
                    // Parent id 0 marks a top-level item, which is stored with a NULL parent.
                    AddDictItemWithSubTree(fbCommand, dictionary.RootDictItem.ChildDictItems[j], 0, fbDictionary.Id, ref maxDictItemId);
                }
            }

            // Like the dictionaries sequence, this restarts at the last item id given out; with no
            // items at all it restarts with 0.
            fbCommand.CommandText = "alter sequence S_PT_DICT_ITEMS restart with " + maxDictItemId.ToString() + ";";
            fbCommand.ExecuteNonQuery();

            fbCommand.Transaction.Commit();

            #endregion
        }

        /// <summary>
        /// Inserts an item, then its children, depth first in list order, so ids follow pre-order.
        /// Say a root has children A (with child A1) and B: the rows are A=1 with a NULL parent,
        /// A1=2 with parent 1, and B=3 with a NULL parent. The counter is taken before recursing,
        /// so a child always gets a larger id than its parent.
        /// </summary>
        private static void AddDictItemWithSubTree(FbCommand fbCommand, PDictItem dictItem, int parentDictItemId, int dictionaryId, ref int maxDictItemId)
        {
            maxDictItemId++;
            int dictItemId = maxDictItemId;

            fbCommand.Parameters["@ID"].Value = dictItemId;
            // The object cast lets the conditional mix an int with null; null becomes a database
            // NULL for top-level items.
            fbCommand.Parameters["@PARENT_ID"].Value = parentDictItemId > 0 ? parentDictItemId : (object)null;
            fbCommand.Parameters["@DICT_ID"].Value = dictionaryId;
            fbCommand.Parameters["@DVALUE"].Value = dictItem.Value;
            fbCommand.ExecuteNonQuery();

            for (int i = 0; i < dictItem.ChildDictItems.Count; i++)
            {
                AddDictItemWithSubTree(fbCommand, dictItem.ChildDictItems[i], dictItemId, dictionaryId, ref maxDictItemId);
            }
        }

        /// <summary>
        /// Fills the attribute catalog object by object. For every attribute, InvokeHandler picks
        /// the handler overload for its kind, which sets all twelve parameters and the generated
        /// name. The insert runs afterwards, and the resulting name pair is added to the object's
        /// FbAttributes for the table and index steps.
        /// </summary>
        private static void InitAttrsTable(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            #region Filling "ALL_SB_ATTRS" table

            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.Parameters.Add("@NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@O_NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@COMM", FbDbType.VarChar);
            fbCommand.Parameters.Add("@ATYPE", FbDbType.VarChar);
            fbCommand.Parameters.Add("@ASIZE", FbDbType.Numeric);
            fbCommand.Parameters.Add("@APRECISION", FbDbType.Numeric);
            fbCommand.Parameters.Add("@NULLABLE", FbDbType.Char);
            fbCommand.Parameters.Add("@MULTIGROUP", FbDbType.Char);
            fbCommand.Parameters.Add("@INLIST", FbDbType.Char);
            fbCommand.Parameters.Add("@ADEFAULT", FbDbType.VarChar);
            fbCommand.Parameters.Add("@PREFORMAT", FbDbType.VarChar);
            fbCommand.Parameters.Add("@DICT_ID", FbDbType.Numeric);

            fbCommand.CommandText = "insert into ALL_SB_ATTRS (NAME, O_NAME, COMM, ATYPE, ASIZE, APRECISION, NULLABLE, MULTIGROUP, " +
                                    "INLIST, ADEFAULT, PREFORMAT, DICT_ID) values (@NAME, @O_NAME, @COMM, @ATYPE, @ASIZE, " +
                                    "@APRECISION, @NULLABLE, @MULTIGROUP, @INLIST, @ADEFAULT, @PREFORMAT, @DICT_ID);";

            for (int i = 0; i < databaseStructure.Objects.Count; i++)
            {
                PObject obj = databaseStructure.Objects[i];

                PFirebirdObject fbObject = fbSysInfo.FbObjects.GetFbEntityByName(obj.Name);
                if (fbObject == null)
                {
                    continue;
                }

                // A new handler per object resets the static attribute counter, so each object's
                // attributes are numbered from A_001 again.
                FbCommandAttributeParamsHandler attrParamsHandler = new FbCommandAttributeParamsHandler(fbCommand, fbObject.SysName, fbSysInfo);

                for (int j = 0; j < obj.Attributes.Count; j++)
                {
                    obj.Attributes[j].InvokeHandler(attrParamsHandler);
                    // The handler must set the parameters before this executes; the handler itself
                    // never runs the command.
                    fbCommand.ExecuteNonQuery();

                    fbObject.FbAttributes.Add(attrParamsHandler.LastFbAttribute);
                }
            }

            fbCommand.Transaction.Commit();
            #endregion
        }

        /// <summary>
        /// Names each link LINKn by its position and gives it a reference column R_k, where k
        /// counts the links into the same child object. The pair is recorded in fbSysInfo.FbLinks
        /// together with the parent, the child and the cascade flag. The data-table steps use these
        /// to add columns, indices and foreign keys.
        /// </summary>
        private static void InitLinksTable(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            #region Filling "ALL_SB_LINKS" table
            
            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.Parameters.Add("@NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@COMM", FbDbType.VarChar);
            fbCommand.Parameters.Add("@PARENT_NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@CHILD_NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@REF_COLUMN", FbDbType.VarChar);
            fbCommand.Parameters.Add("@DEL_CAS", FbDbType.Char);

            fbCommand.CommandText = "insert into ALL_SB_LINKS (NAME, COMM, PARENT_NAME, CHILD_NAME, REF_COLUMN, DEL_CAS) " +
                                    "values (@NAME, @COMM, @PARENT_NAME, @CHILD_NAME, @REF_COLUMN, @DEL_CAS);";

            // Maps a child sys name to the number of links seen so far that point into that child.
            var refColumnSuffixDict = new Dictionary<string, int>();
            for (int i = 0; i < databaseStructure.Links.Count; i++)
            {
                PLink link = databaseStructure.Links[i];
                PFirebirdObject fbParentObject = fbSysInfo.FbObjects.GetFbEntityByName(link.ParentObject.Name);
                PFirebirdObject fbChildObject = fbSysInfo.FbObjects.GetFbEntityByName(link.ChildObject.Name);

                if (fbParentObject == null || fbChildObject == null)
                {
                    continue;
                }

                #region Init refColumnSuffixDict

                // For links whose children are OBJ002, OBJ003 and OBJ002 in that order, the
                // suffixes come out R_1, R_1 and R_2. The count is per child, not global.
                if (!refColumnSuffixDict.ContainsKey(fbChildObject.SysName))
                {
                    refColumnSuffixDict.Add(fbChildObject.SysName, 1);
                }
                else
                {
                    refColumnSuffixDict[fbChildObject.SysName]++;
                }

                #endregion

                // The number is the link's list position, so a link skipped for a missing object
                // leaves a gap, e.g. LINK1 then LINK3.
                string linkName = "LINK" + (i + 1).ToString();
                string refColumnSuffix = "R_" + refColumnSuffixDict[fbChildObject.SysName].ToString();

                fbCommand.Parameters["@NAME"].Value = linkName;
                fbCommand.Parameters["@COMM"].Value = link.Name;
                fbCommand.Parameters["@PARENT_NAME"].Value = fbParentObject.SysName;
                fbCommand.Parameters["@CHILD_NAME"].Value = fbChildObject.SysName;
                fbCommand.Parameters["@REF_COLUMN"].Value = refColumnSuffix;
                // A Y/N flag stored as text; the same Delcascade value later chooses cascade or
                // set-null in the foreign key.
                fbCommand.Parameters["@DEL_CAS"].Value = link.Delcascade ? "Y" : "N";
                fbCommand.ExecuteNonQuery();

                fbSysInfo.FbLinks.Add(new PFirebirdLink(link.Name, linkName, refColumnSuffix, fbParentObject, fbChildObject, link.Delcascade));
            }

            fbCommand.Transaction.Commit();

            #endregion
        }

        /// <summary>
        /// Stores each pair of links by their generated link names. A pair is skipped if either
        /// link was not recorded in the links step.
        /// </summary>
        private static void InitBiLinksTable(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            #region Filling "ALL_SB_BILINKS" table

            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.Parameters.Add("@LINK1", FbDbType.VarChar);
            fbCommand.Parameters.Add("@LINK2", FbDbType.VarChar);

            fbCommand.CommandText = "insert into ALL_SB_BILINKS (LINK1, LINK2) values (@LINK1, @LINK2);";

            for (int i = 0; i < databaseStructure.BiLinks.Count; i++)
            {
                PBiLink biLink = databaseStructure.BiLinks[i];
                PFirebirdLink fbLink1 = fbSysInfo.FbLinks.GetFbEntityByName(biLink.Link1.Name);
                PFirebirdLink fbLink2 = fbSysInfo.FbLinks.GetFbEntityByName(biLink.Link2.Name);
                if (fbLink1 == null || fbLink2 == null)
                {
                    continue;
                }

                fbCommand.Parameters["@LINK1"].Value = fbLink1.SysName;
                fbCommand.Parameters["@LINK2"].Value = fbLink2.SysName;
                fbCommand.ExecuteNonQuery();
            }

            fbCommand.Transaction.Commit();

            #endregion
        }

	    /// <summary>
	    /// Gives each uniq a sys name from one counter across all objects. An object with two uniqs
	    /// followed by one with a single uniq yields UNIQ1, UNIQ2 and UNIQ3. The name pair is kept
	    /// on the owning object for the uniq-items and index steps.
	    /// </summary>
	    private static void InitUniqsTable(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            #region Filling "ALL_SB_UNIQS" table

            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.Parameters.Add("@NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@O_NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@COMM", FbDbType.VarChar);

            fbCommand.CommandText = "insert into ALL_SB_UNIQS (NAME, O_NAME, COMM) values (@NAME, @O_NAME, @COMM);";

            int uniqNumber = 0;
            for (int i = 0; i < databaseStructure.Objects.Count; i++)
            {
                PObject obj = databaseStructure.Objects[i];
                PFirebirdObject fbObject = fbSysInfo.FbObjects.GetFbEntityByName(obj.Name);
                if (fbObject == null)
                {
                    continue;
                }

                for (int j = 0; j < obj.Uniqs.Count; j++)
                {
                    string uniqName = obj.Uniqs[j].Name;
                    uniqNumber++;
                    string uniqSysName = "UNIQ" + uniqNumber.ToString();

                    fbCommand.Parameters["@NAME"].Value = uniqSysName;
                    fbCommand.Parameters["@O_NAME"].Value = fbObject.SysName;
                    fbCommand.Parameters["@COMM"].Value = uniqName;
                    fbCommand.ExecuteNonQuery();

                    fbObject.FbUniqs.Add(new PFirebirdUniq(uniqName, uniqSysName));
                }
            }

            fbCommand.Transaction.Commit();

            #endregion
        }

        /// <summary>
        /// Writes one row per column of each uniq: attribute items give the attribute's A_nnn name,
        /// and link items give the link's R_k column. Items whose attribute or link has no recorded
        /// sys name are left out.
        /// </summary>
        private static void InitUniqsAttrTable(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            #region Filling "ALL_SB_UNIQS_ATTR" table

            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.Parameters.Add("@NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@O_NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@ATTR", FbDbType.VarChar);

            fbCommand.CommandText = "insert into ALL_SB_UNIQS_ATTR (NAME, O_NAME, ATTR) values (@NAME, @O_NAME, @ATTR);";

            for (int i = 0; i < databaseStructure.Objects.Count; i++)
            {
                PObject obj = databaseStructure.Objects[i];
                PFirebirdObject fbObject = fbSysInfo.FbObjects.GetFbEntityByName(obj.Name);
                if (fbObject == null)
                {
                    continue;
                }

                for (int j = 0; j < obj.Uniqs.Count; j++)
                {
                    PUniq uniq = obj.Uniqs[j];
                    PFirebirdUniq fbUniq = fbObject.FbUniqs.GetFbEntityByName(uniq.Name);
                    if (fbUniq == null)
                    {
                        continue;
                    }

                    #region AttrUniqItems

                    for (int k = 0; k < uniq.AttrUniqItems.Count; k++)
                    {
                        PFirebirdAttribute fbAttribute = fbObject.FbAttributes.GetFbEntityByName(uniq.AttrUniqItems[k].Attribute.Name);
                        if (fbAttribute == null)
                        {
                            continue;
                        }
                        fbCommand.Parameters["@NAME"].Value = fbUniq.SysName;
                        fbCommand.Parameters["@O_NAME"].Value = fbObject.SysName;
                        fbCommand.Parameters["@ATTR"].Value = fbAttribute.SysName;
                        fbCommand.ExecuteNonQuery();
                    }

                    #endregion

                    #region LinkUniqItems

                    for (int k = 0; k < uniq.LinkUniqItems.Count; k++)
                    {
                        PFirebirdLink fbLink = fbSysInfo.FbLinks.GetFbEntityByName(uniq.LinkUniqItems[k].Link.Name);
                        if (fbLink == null)
                        {
                            continue;
                        }
                        fbCommand.Parameters["@NAME"].Value = fbUniq.SysName;
                        fbCommand.Parameters["@O_NAME"].Value = fbObject.SysName;
                        // Link items use the same ATTR column, holding the reference column name
                        // instead of an attribute name.
                        fbCommand.Parameters["@ATTR"].Value = fbLink.RefColumn;
                        fbCommand.ExecuteNonQuery();
                    }

                    #endregion
                }
            }

            fbCommand.Transaction.Commit();

            #endregion
        }

        /// <summary>
        /// Numbers forms 1, 2, 3 … with one counter over all objects in order. Each form's name and
        /// id are kept on its object, so InitInfoTable can find the default form's id later.
        /// </summary>
        private static void InitFormsTable(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            #region Filling "ALL_SB_FORMS" table

            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.Parameters.Add("@FORM_ID", FbDbType.Numeric);
            fbCommand.Parameters.Add("@O_NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@COMM", FbDbType.VarChar);
            fbCommand.Parameters.Add("@BODY", FbDbType.Text);

            fbCommand.CommandText = "insert into ALL_SB_FORMS (FORM_ID, O_NAME, COMM, BODY) values (@FORM_ID, @O_NAME, @COMM, @BODY);";

            int maxObjectFormId = 0;
            for (int i = 0; i < databaseStructure.Objects.Count; i++)
            {
                PObject obj = databaseStructure.Objects[i];
                PFirebirdObject fbObject = fbSysInfo.FbObjects.GetFbEntityByName(obj.Name);
                if (fbObject == null)
                {
                    continue;
                }

                for (int j = 0; j < obj.Forms.Count; j++)
                {
                    PForm form = obj.Forms[j];

                    maxObjectFormId++;
                    fbCommand.Parameters["@FORM_ID"].Value = maxObjectFormId.ToString();
                    fbCommand.Parameters["@O_NAME"].Value = fbObject.SysName;
                    fbCommand.Parameters["@COMM"].Value = form.Name;
                    fbCommand.Parameters["@BODY"].Value = form.Body;
                    fbCommand.ExecuteNonQuery();

                    fbObject.FbForms.Add(new PFirebirdForm(form.Name, maxObjectFormId));
                }
            }

            fbCommand.Transaction.Commit();

            #endregion
        }

        /// <summary>
        /// Inserts four fixed rows that give the SYSDBA user the rights D, I, S and U on
        /// ALL_INSTANCES, with no object name or form.
        /// </summary>
        private static void InitRightsTable(FbConnection fbConnection)
        {
            #region Filling "ALL_SB_RIGHTS" table

            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.CommandText = "insert into ALL_SB_RIGHTS " +
                                    "(OWN_TYPE, OWN_NAME, RIGHT_VALUE, " +
                                    "OBJ_TYPE, OBJ_NAME, FORM_ID) " +
                                    "values ('USER', 'SYSDBA', 'D', 'ALL_INSTANCES', NULL, NULL);";
            fbCommand.ExecuteNonQuery();
            
            fbCommand.CommandText = "insert into ALL_SB_RIGHTS " +
                                    "(OWN_TYPE, OWN_NAME, RIGHT_VALUE, " +
                                    "OBJ_TYPE, OBJ_NAME, FORM_ID) " +
                                    "values ('USER', 'SYSDBA', 'I', 'ALL_INSTANCES', NULL, NULL);";
            fbCommand.ExecuteNonQuery();
            
            fbCommand.CommandText = "insert into ALL_SB_RIGHTS " +
                                    "(OWN_TYPE, OWN_NAME, RIGHT_VALUE, " +
                                    "OBJ_TYPE, OBJ_NAME, FORM_ID) " +
                                    "values ('USER', 'SYSDBA', 'S', 'ALL_INSTANCES', NULL, NULL);";
            fbCommand.ExecuteNonQuery();
            
            fbCommand.CommandText = "insert into ALL_SB_RIGHTS " +
                                    "(OWN_TYPE, OWN_NAME, RIGHT_VALUE, " +
                                    "OBJ_TYPE, OBJ_NAME, FORM_ID) " +
                                    "values ('USER', 'SYSDBA', 'U', 'ALL_INSTANCES', NULL, NULL);";
            fbCommand.ExecuteNonQuery();

            fbCommand.Transaction.Commit();

            #endregion
        }

        /// <summary>
        /// Copies each user's name and password as given, then adds one more row with an empty name
        /// and a random password.
        /// </summary>
        private static void InitUsersTable(FbConnection fbConnection, PDatabaseStructure databaseStructure)
        {
            #region Filling "ALL_SB_USERS" table

            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.Parameters.Add("@NAME", FbDbType.VarChar);
            fbCommand.Parameters.Add("@PSWD", FbDbType.VarChar);

            fbCommand.CommandText = "insert into ALL_SB_USERS (NAME, PSWD) values (@NAME, @PSWD);";

            for (int i = 0; i < databaseStructure.Users.Count; i++)
            {
                PUser user = databaseStructure.Users[i];

                fbCommand.Parameters["@NAME"].Value = user.Name;
                fbCommand.Parameters["@PSWD"].Value = user.Password;
                fbCommand.ExecuteNonQuery();
            }

            #region Adding dummy user

            // Four random bytes (sizeof(int)) are hashed with MD5, and the bytes and the hash are
            // joined into 4 + 16 = 20 bytes. Base64 turns 20 bytes into 7 groups of four
            // characters: a 28-character string ending in one '='.
            byte[] saltBytes = new byte[sizeof(int)];
            using (System.Security.Cryptography.RandomNumberGenerator salter = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                salter.GetBytes(saltBytes);
            }
            byte[] saltHash = System.Security.Cryptography.MD5.Create().ComputeHash(saltBytes);

            byte[] saltCombination = new byte[saltBytes.Length + saltHash.Length];
            saltBytes.CopyTo(saltCombination, 0);
            saltHash.CopyTo(saltCombination, saltBytes.Length);
            
            string dummyUserPassword = Convert.ToBase64String(saltCombination);

            fbCommand.Parameters["@NAME"].Value = "";
            fbCommand.Parameters["@PSWD"].Value = dummyUserPassword;
            fbCommand.ExecuteNonQuery();

            #endregion

            fbCommand.Transaction.Commit();

            #endregion
        }

        /// <summary>
        /// Writes the PT_INFO key/value rows: a fixed VERSION, the base name, a metadata version
        /// taken from the server clock, and a fresh database GUID. When it can be resolved, the
        /// default form's id is written as well.
        /// </summary>
        private static void InitInfoTable(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            #region Filling "PT_INFO" table

            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.CommandText = "insert into PT_INFO (NAME, IVALUE) values ('VERSION', '7');";
            fbCommand.ExecuteNonQuery();

            // Only this statement is parameterized.
            fbCommand.CommandText = "insert into PT_INFO (NAME, IVALUE) values ('BASE_NAME', @BASE_NAME);";
            fbCommand.Parameters.Add("@BASE_NAME", FbDbType.VarChar).Value = databaseStructure.BaseName;
            fbCommand.ExecuteNonQuery();
            // Clearing removes @BASE_NAME, so the later statements, which have no parameters, do
            // not carry it.
            fbCommand.Parameters.Clear();

            // The server computes the value as whole seconds between the Unix epoch and the
            // current timestamp, cast to text.
            fbCommand.CommandText = "insert into PT_INFO (NAME, IVALUE) values ('METADATA_VERSION', cast(datediff (second, timestamp '01.01.1970', current_timestamp) as varchar(100)));";
            fbCommand.ExecuteNonQuery();

            // A GUID is 16 bytes, which Base64 encodes as 24 characters ending in "=="; Remove(22)
            // drops that padding and keeps 22 characters.
            fbCommand.CommandText = "insert into PT_INFO (NAME, IVALUE) values ('DB_GUID', '" + Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Remove(22) + "');";
            fbCommand.ExecuteNonQuery();

            PFirebirdObject fbObject;
            PFirebirdForm fbForm;

            // DEFAULT_FORM_ID is written only if there is a default form and both its object and
            // its form were recorded; otherwise the row is simply absent.
            if (databaseStructure.DefaultForm != null)
            {
                fbObject = fbSysInfo.FbObjects.GetFbEntityByName(databaseStructure.DefaultForm.Object.Name);
                if (fbObject != null)
                {
                    fbForm = fbObject.FbForms.GetFbEntityByName(databaseStructure.DefaultForm.Name);
                    if (fbForm != null)
                    {
                        fbCommand.CommandText = "insert into PT_INFO (NAME, IVALUE) values ('DEFAULT_FORM_ID', '" + fbForm.Id.ToString() + "');";
                        fbCommand.ExecuteNonQuery();
                    }
                }
            }

            fbCommand.Transaction.Commit();

            #endregion
        }

	    /// <summary>
	    /// For each recorded object, builds one CREATE TABLE from a SYS_KEY column, one column
	    /// group per recorded attribute and one numeric(10) column per link into this object. It
	    /// then creates a plain index on each of those link columns. All tables and link indices
	    /// are created in one transaction.
	    /// </summary>
	    private static void CreateDataTables(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            for (int i = 0; i < databaseStructure.Objects.Count; i++)
            {
                PObject obj = databaseStructure.Objects[i];
                PFirebirdObject fbObject = fbSysInfo.FbObjects.GetFbEntityByName(obj.Name);
                if (fbObject == null)
                {
                    continue;
                }

                #region Create table

                // Every appended piece ends in ", ", so the closing primary key clause can always
                // follow, even with no attributes or links. For OBJ001 with one sized string and
                // one link, the result looks like create table OBJ001 (SYS_KEY numeric(10), A_001
                // varchar(20), R_1 numeric(10), primary key (SYS_KEY));.
                StringBuilder createTableSql = new StringBuilder("create table " + fbObject.SysName + " (SYS_KEY numeric(10), ");
                CreateTableAttributeHandler attrHandler = new CreateTableAttributeHandler(createTableSql);

                for (int j = 0; j < obj.Attributes.Count; j++)
                {
                    PAttribute attr = obj.Attributes[j];
                    PFirebirdAttribute fbAttribute = fbObject.FbAttributes.GetFbEntityByName(attr.Name);
                    if (fbAttribute == null)
                    {
                        continue;
                    }

                    // The handler must be pointed at this attribute's sys name before dispatch;
                    // the overload that InvokeHandler picks appends the column text.
                    attrHandler.SetFbAttribute(fbAttribute);
                    attr.InvokeHandler(attrHandler);
                }

                for (int j = 0; j < databaseStructure.Links.Count; j++)
                {
                    PLink link = databaseStructure.Links[j];
                    // Only links whose child is this object add a reference column to its table.
                    if (link.ChildObject != obj)
                    {
                        continue;
                    }

                    PFirebirdLink fbLink = fbSysInfo.FbLinks.GetFbEntityByName(link.Name);
                    if (fbLink == null)
                    {
                        continue;
                    }

                    createTableSql.Append(fbLink.RefColumn + " numeric(10), ");
                }

                createTableSql.Append("primary key (SYS_KEY));");

                fbCommand.CommandText = createTableSql.ToString();
                fbCommand.ExecuteNonQuery();

                #endregion

                #region Create indices

                for (int j = 0; j < databaseStructure.Links.Count; j++)
                {
                    PLink link = databaseStructure.Links[j];
                    if (link.ChildObject != obj)
                    {
                        continue;
                    }

                    PFirebirdLink fbLink = fbSysInfo.FbLinks.GetFbEntityByName(link.Name);
                    if (fbLink == null)
                    {
                        continue;
                    }

                    // E.g. index IDX_OBJ002_R_1 on OBJ002(R_1), one per incoming link.
                    fbCommand.CommandText = "create index IDX_" + fbObject.SysName + "_" + fbLink.RefColumn + " on " + fbObject.SysName + "(" + fbLink.RefColumn + ");";
                    fbCommand.ExecuteNonQuery();
                }

                #endregion
            }

            fbCommand.Transaction.Commit();
        }

		/// <summary>
		/// Adds one foreign key per link, from the child's R_k column to the parent's SYS_KEY.
		/// Deletes cascade when the link has Delcascade and set the column to null otherwise. All
		/// tables exist by now, so the order of the links does not matter.
		/// </summary>
		private static void CreateDataTablesRelations(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
		{
			FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            for (int i = 0; i < databaseStructure.Links.Count; i++)
            {
                PLink link = databaseStructure.Links[i];
                PFirebirdLink fbLink = fbSysInfo.FbLinks.GetFbEntityByName(link.Name);
                PFirebirdObject fbParentObject = fbSysInfo.FbObjects.GetFbEntityByName(link.ParentObject.Name);
                PFirebirdObject fbChildObject = fbSysInfo.FbObjects.GetFbEntityByName(link.ChildObject.Name);
                if (fbLink == null || fbParentObject == null || fbChildObject == null)
                {
                    continue;
                }

                // E.g. alter table OBJ002 add foreign key (R_1) references OBJ001 (SYS_KEY) on
                // delete set null;.
                fbCommand.CommandText = "alter table " + fbChildObject.SysName + " add foreign key (" + fbLink.RefColumn + ") " +
                                        "references " + fbParentObject.SysName + " (SYS_KEY) " + (link.Delcascade ? "on delete cascade;" : "on delete set null;");
                fbCommand.ExecuteNonQuery();
            }

            fbCommand.Transaction.Commit();
		}

		/// <summary>
		/// Creates one unique index per uniq, named by the uniq's sys name. It lists the attribute
		/// columns first and then the link reference columns, each in item order.
		/// </summary>
		private static void CreateDataTablesIndices(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            for (int i = 0; i < databaseStructure.Objects.Count; i++)
            {
                PObject obj = databaseStructure.Objects[i];
                PFirebirdObject fbObject = fbSysInfo.FbObjects.GetFbEntityByName(obj.Name);
                if (fbObject == null)
                {
                    continue;
                }

                for (int j = 0; j < obj.Uniqs.Count; j++)
                {
                    PUniq uniq = obj.Uniqs[j];
                    PFirebirdUniq fbUniq = fbObject.FbUniqs.GetFbEntityByName(uniq.Name);
                    StringBuilder createUniqIndexSql = new StringBuilder();
                    // A new builder and handler per uniq keep each index statement separate.
                    CreateIndicesAttributeHandler attrHandler = new CreateIndicesAttributeHandler(createUniqIndexSql);

                    createUniqIndexSql.Append("create unique index " + fbUniq.SysName + " ");

                    createUniqIndexSql.Append("on " + fbObject.SysName + " (");

                    for (int k = 0; k < uniq.AttrUniqItems.Count; k++)
                    {
                        PAttribute attribute = uniq.AttrUniqItems[k].Attribute;
                        PFirebirdAttribute fbAttribute = fbObject.FbAttributes.GetFbEntityByName(attribute.Name);

                        // Attributes without a recorded sys name contribute no column.
                        if (fbAttribute != null)
                        {
                            attrHandler.SetFbAttribute(fbAttribute);
                            attribute.InvokeHandler(attrHandler);
                        }
                    }

                    for (int k = 0; k < uniq.LinkUniqItems.Count; k++)
                    {
                        PLink link = uniq.LinkUniqItems[k].Link;
                        PFirebirdLink fbLink = fbSysInfo.FbLinks.GetFbEntityByName(link.Name);

                        if (fbLink != null)
                        {
                            // A link item contributes its R_k reference column directly, with no
                            // handler dispatch.
                            createUniqIndexSql.Append(fbLink.RefColumn + ", ");
                        }
                    }

                    // Removes the ", " left after the last column, giving e.g. create unique index
                    // UNIQ2 on OBJ001 (A_001, R_1);.
                    createUniqIndexSql.Remove(createUniqIndexSql.Length - 2, 2);
                    createUniqIndexSql.Append(");");

                    fbCommand.CommandText = createUniqIndexSql.ToString();
                    fbCommand.ExecuteNonQuery();
                }
            }

            fbCommand.Transaction.Commit();
        }

		/// <summary>
		/// Creates one sequence S_&lt;sys name&gt; per recorded object, e.g. S_OBJ001.
		/// </summary>
		private static void CreateDataTablesSequences(FbConnection fbConnection, PDatabaseStructure databaseStructure, PFirebirdSysInfo fbSysInfo)
        {
            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            for (int i = 0; i < databaseStructure.Objects.Count; i++)
            {
                PFirebirdObject fbObject = fbSysInfo.FbObjects.GetFbEntityByName(databaseStructure.Objects[i].Name);
                if (fbObject == null)
                {
                    continue;
                }

                fbCommand.CommandText = "create sequence S_" + fbObject.SysName + ";";
                fbCommand.ExecuteNonQuery();
            }

            fbCommand.Transaction.Commit();
        }

	    /// <summary>
	    /// Declares five external functions from one external module in a single transaction. They
	    /// are registered in the database, and nothing from the structure is used.
	    /// </summary>
	    private static void BarsDllIncluding(FbConnection fbConnection)
		{
            FbCommand fbCommand = fbConnection.CreateCommand();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            fbCommand.CommandText = "DECLARE EXTERNAL FUNCTION P_SET varchar(150) by descriptor, varchar(2081) by descriptor, int, varchar(72) by descriptor, varchar(9) by descriptor " +
                                    "RETURNS Integer BY VALUE ENTRY_POINT 'FB_P_SET' MODULE_NAME 'FB_BarsExtProc.dll';";
            fbCommand.ExecuteNonQuery();

            fbCommand.CommandText = "DECLARE EXTERNAL FUNCTION AD_CMP blob RETURNS float BY VALUE ENTRY_POINT 'FB_AD_CMP' MODULE_NAME 'FB_BarsExtProc.dll';";
            fbCommand.ExecuteNonQuery();

            fbCommand.CommandText = "DECLARE EXTERNAL FUNCTION NI_CMP blob, float BY DESCRIPTOR RETURNS float BY VALUE ENTRY_POINT 'FB_NI_CMP' MODULE_NAME 'FB_BarsExtProc.dll';";
            fbCommand.ExecuteNonQuery();

            fbCommand.CommandText = "DECLARE EXTERNAL FUNCTION ALL_CMP blob, blob, blob RETURNS PARAMETER 3 ENTRY_POINT 'FB_ALL_CMP' MODULE_NAME 'FB_BarsExtProc.dll';";
            fbCommand.ExecuteNonQuery();

            fbCommand.CommandText = "DECLARE EXTERNAL FUNCTION AD_NORMALIZED blob RETURNS integer BY VALUE ENTRY_POINT 'FB_IS_AD_NORM' MODULE_NAME 'FB_BarsExtProc.dll';";
            fbCommand.ExecuteNonQuery();

            fbCommand.Transaction.Commit();
		}


        #endregion

		#region Private classes

        /// <summary>
        /// Visitor that prepares one ALL_SB_ATTRS insert per attribute: each overload assigns all
        /// twelve parameters of the shared command and stores the generated name pair in
        /// LastFbAttribute. It never executes the command; InitAttrsTable executes it after each
        /// dispatch and then reads LastFbAttribute.
        /// </summary>
        private class FbCommandAttributeParamsHandler : PAttributeHandler
        {
            private readonly FbCommand fbCommand;
            private readonly string fbObjectSysName;
            /// <summary>
            /// Only the dictionary overload reads this, to look up the dictionary id; it is not
            /// null-checked.
            /// </summary>
            private readonly PFirebirdSysInfo fbSysInfo;

            /// <summary>
            /// Replaced on each completed dispatch; the caller reads it right after executing the
            /// insert.
            /// </summary>
            private PFirebirdAttribute lastFbAttribute;

            public FbCommandAttributeParamsHandler(FbCommand fbCommand, string fbObjectSysName, PFirebirdSysInfo fbSysInfo)
            {
                if (fbCommand == null)
                {
                    throw new ArgumentNullException("Parameter name: fbCommand");
                }

                if (fbObjectSysName == null)
                {
                    throw new ArgumentNullException("Parameter name: fbObjectSysName");
                }

                this.fbCommand = fbCommand;
                this.fbObjectSysName = fbObjectSysName;
                this.fbSysInfo = fbSysInfo;

                // Resetting the static counter here ties attribute numbering to handler creation,
                // so every new handler starts again at A_001.
                lastFbAttribute = null;
                // Заодно сбрасываем
                AttributeNameGenerator.Reset();
            }

            public PFirebirdAttribute LastFbAttribute
            {
                get { return lastFbAttribute; }
            }

            /// <summary>
            /// Static state shared by every handler instance: the counter lives as long as the
            /// type, and Reset sets it back to zero. Creating a second handler while another is
            /// still numbering restarts the numbering for both.
            /// </summary>
            private static class AttributeNameGenerator
            {
                private static int attributeNumber;

                static AttributeNameGenerator()
                {}

                public static void Reset()
                {
                    attributeNumber = 0;
                }

                public static string GetNextAttributeName()
                {
                    // Pre-increment makes the first name after Reset A_001, then A_002 and so on.
                    // Numbers are padded to three digits, and the 1000th name is A_1000.
                    return "A_" + (++attributeNumber).ToString("000");
                }
            }

            #region PAttributeHandler Members

            /// <summary>
            /// Unsized strings are catalogued as LONGVARCHAR with size and precision 0 and are
            /// always nullable; the table step makes them a text blob.
            /// </summary>
            public void HandleAttribute(PStringAttribute attribute)
            {
                string attributeSysName = AttributeNameGenerator.GetNextAttributeName();

                fbCommand.Parameters["@NAME"].Value = attributeSysName;
                fbCommand.Parameters["@O_NAME"].Value = fbObjectSysName;
                fbCommand.Parameters["@COMM"].Value = attribute.Name;
                fbCommand.Parameters["@ATYPE"].Value = "LONGVARCHAR";
                fbCommand.Parameters["@ASIZE"].Value = 0;
                fbCommand.Parameters["@APRECISION"].Value = 0;
                fbCommand.Parameters["@NULLABLE"].Value = "Y";
                fbCommand.Parameters["@MULTIGROUP"].Value = "N";
                fbCommand.Parameters["@INLIST"].Value = "N";
                fbCommand.Parameters["@ADEFAULT"].Value = attribute.DefaultValue;
                fbCommand.Parameters["@PREFORMAT"].Value = null;
                fbCommand.Parameters["@DICT_ID"].Value = null;

                lastFbAttribute = new PFirebirdAttribute(attribute.Name, attributeSysName);
            }

            public void HandleAttribute(PStringWithSizeAttribute attribute)
            {
                string attributeSysName = AttributeNameGenerator.GetNextAttributeName();

                fbCommand.Parameters["@NAME"].Value = attributeSysName;
                fbCommand.Parameters["@O_NAME"].Value = fbObjectSysName;
                fbCommand.Parameters["@COMM"].Value = attribute.Name;
                fbCommand.Parameters["@ATYPE"].Value = "VARCHAR";
                // Uses the same clamp as CreateTableAttributeHandler, so the catalog size matches
                // the declared varchar length. Any Size above VarcharMaxLength is stored as
                // VarcharMaxLength.
                fbCommand.Parameters["@ASIZE"].Value = (attribute.Size <= FdbConsts.VarcharMaxLength ? attribute.Size : FdbConsts.VarcharMaxLength);
                fbCommand.Parameters["@APRECISION"].Value = 0;
                fbCommand.Parameters["@NULLABLE"].Value = attribute.Nullable ? "Y" : "N";
                fbCommand.Parameters["@MULTIGROUP"].Value = attribute.Multigroup ? "Y" : "N";
                fbCommand.Parameters["@INLIST"].Value = "N";
                fbCommand.Parameters["@ADEFAULT"].Value = attribute.DefaultValue;
                // Null when the attribute has no preformat entries.
                fbCommand.Parameters["@PREFORMAT"].Value = BuildPreformat(attribute);
                fbCommand.Parameters["@DICT_ID"].Value = null;

                lastFbAttribute = new PFirebirdAttribute(attribute.Name, attributeSysName);
            }

            /// <summary>
            /// Dictionary attributes are varchar attributes whose catalog row carries the
            /// dictionary's id in DICT_ID.
            /// </summary>
            public void HandleAttribute(PDictionaryAttribute attribute)
            {
                PFirebirdDictionary fbDictionary = fbSysInfo.FbDictionaries.GetFbEntityByName(attribute.Dictionary.Name);
                // When the dictionary has no recorded id, this returns before assigning any
                // parameter or LastFbAttribute, and no attribute name is used up.
                if (fbDictionary == null)
                {
                    return;
                }

                string attributeSysName = AttributeNameGenerator.GetNextAttributeName();

                fbCommand.Parameters["@NAME"].Value = attributeSysName;
                fbCommand.Parameters["@O_NAME"].Value = fbObjectSysName;
                fbCommand.Parameters["@COMM"].Value = attribute.Name;
                fbCommand.Parameters["@ATYPE"].Value = "VARCHAR";
                fbCommand.Parameters["@ASIZE"].Value = (attribute.Size <= FdbConsts.VarcharMaxLength ? attribute.Size : FdbConsts.VarcharMaxLength);
                fbCommand.Parameters["@APRECISION"].Value = 0;
                fbCommand.Parameters["@NULLABLE"].Value = attribute.Nullable ? "Y" : "N";
                fbCommand.Parameters["@MULTIGROUP"].Value = attribute.Multigroup ? "Y" : "N";
                fbCommand.Parameters["@INLIST"].Value = attribute.Inlist ? "Y" : "N";
                fbCommand.Parameters["@ADEFAULT"].Value = attribute.DefaultValue;
                // In-list dictionary attributes get no preformat expression at all, even if their
                // PreformatList is not empty.
                fbCommand.Parameters["@PREFORMAT"].Value = attribute.Inlist ? null : BuildPreformat(attribute);
                fbCommand.Parameters["@DICT_ID"].Value = fbDictionary.Id;

                lastFbAttribute = new PFirebirdAttribute(attribute.Name, attributeSysName);
            }

            /// <summary>
            /// Builds an SQL expression around the placeholder :X by wrapping it once per entry, in
            /// list order, so the last entry ends up outermost. For example, [LTrim,
            /// Upper] gives upper(trim(leading from :X)). An empty list yields null, and an
            /// unknown enum value throws.
            /// </summary>
            private string BuildPreformat(PStringWithSizeAttribute attribute)
            {
                string preformatStr = attribute.PreformatList.Count > 0 ? ":X" : null;

                foreach (Preformat preformat in attribute.PreformatList)
                {
                    switch (preformat)
                    {
                        case Preformat.LTrim:
                            preformatStr = "trim(leading from " + preformatStr + ")";
                            break;
                        case Preformat.RTrim:
                            preformatStr = "trim(trailing from " + preformatStr + ")";
                            break;
                        case Preformat.Upper:
                            preformatStr = "upper(" + preformatStr + ")";
                            break;
                        case Preformat.Lower:
                            preformatStr = "lower(" + preformatStr + ")";
                            break;
                        default:
                            throw new Exception("Unknown Preformat value!");
                    }
                }

                return preformatStr;
            }

            public void HandleAttribute(PNumberAttribute attribute)
            {
                string attributeSysName = AttributeNameGenerator.GetNextAttributeName();

                fbCommand.Parameters["@NAME"].Value = attributeSysName;
                fbCommand.Parameters["@O_NAME"].Value = fbObjectSysName;
                fbCommand.Parameters["@COMM"].Value = attribute.Name;
                fbCommand.Parameters["@ATYPE"].Value = "NUMBER";
                // Size is capped at NumericMaxLength, and precision drops by the number of digits
                // cut off. Writing M for NumericMaxLength, Size M+3 with Precision 5 gives (M, 2).
                // Precision 2 gives (M, 0), because Math.Max stops it at zero. A Size of at most M
                // keeps both values unchanged.
                fbCommand.Parameters["@ASIZE"].Value = (attribute.Size > FdbConsts.NumericMaxLength ? FdbConsts.NumericMaxLength : attribute.Size);
                fbCommand.Parameters["@APRECISION"].Value = (attribute.Size <= FdbConsts.NumericMaxLength ? attribute.Precision : Math.Max(0, attribute.Precision - (attribute.Size - FdbConsts.NumericMaxLength)));
                fbCommand.Parameters["@NULLABLE"].Value = attribute.Nullable ? "Y" : "N";
                fbCommand.Parameters["@MULTIGROUP"].Value = "N";
                fbCommand.Parameters["@INLIST"].Value = "N";
                // The default is nullable: its Value is stored when present, otherwise NULL.
                fbCommand.Parameters["@ADEFAULT"].Value = (attribute.DefaultValue != null ? attribute.DefaultValue.Value : (object)null);
                fbCommand.Parameters["@PREFORMAT"].Value = null;
                fbCommand.Parameters["@DICT_ID"].Value = null;

                lastFbAttribute = new PFirebirdAttribute(attribute.Name, attributeSysName);
            }

            public void HandleAttribute(PDateAttribute attribute)
            {
                string attributeSysName = AttributeNameGenerator.GetNextAttributeName();

                fbCommand.Parameters["@NAME"].Value = attributeSysName;
                fbCommand.Parameters["@O_NAME"].Value = fbObjectSysName;
                fbCommand.Parameters["@COMM"].Value = attribute.Name;
                fbCommand.Parameters["@ATYPE"].Value = "DATE";
                fbCommand.Parameters["@ASIZE"].Value = 0;
                fbCommand.Parameters["@APRECISION"].Value = 0;
                fbCommand.Parameters["@NULLABLE"].Value = attribute.Nullable ? "Y" : "N";
                fbCommand.Parameters["@MULTIGROUP"].Value = "N";
                fbCommand.Parameters["@INLIST"].Value = "N";
                // TodayDefaultValue takes precedence over a fixed default and is stored as the
                // marker TODAY; a fixed default is stored as its ToString text.
                fbCommand.Parameters["@ADEFAULT"].Value = attribute.TodayDefaultValue ? "TODAY" : (attribute.DefaultValue != null ? attribute.DefaultValue.Value.ToString() : null);
                fbCommand.Parameters["@PREFORMAT"].Value = null;
                fbCommand.Parameters["@DICT_ID"].Value = null;

                lastFbAttribute = new PFirebirdAttribute(attribute.Name, attributeSysName);
            }

            public void HandleAttribute(PTimeAttribute attribute)
            {
                string attributeSysName = AttributeNameGenerator.GetNextAttributeName();

                fbCommand.Parameters["@NAME"].Value = attributeSysName;
                fbCommand.Parameters["@O_NAME"].Value = fbObjectSysName;
                fbCommand.Parameters["@COMM"].Value = attribute.Name;
                fbCommand.Parameters["@ATYPE"].Value = "TIME";
                fbCommand.Parameters["@ASIZE"].Value = 0;
                fbCommand.Parameters["@APRECISION"].Value = 0;
                fbCommand.Parameters["@NULLABLE"].Value = attribute.Nullable ? "Y" : "N";
                fbCommand.Parameters["@MULTIGROUP"].Value = "N";
                fbCommand.Parameters["@INLIST"].Value = "N";
                fbCommand.Parameters["@ADEFAULT"].Value = attribute.NowDefaultValue ? "TODAY" : (attribute.DefaultValue != null ? attribute.DefaultValue.Value.ToString() : null);
                fbCommand.Parameters["@PREFORMAT"].Value = null;
                fbCommand.Parameters["@DICT_ID"].Value = null;

                lastFbAttribute = new PFirebirdAttribute(attribute.Name, attributeSysName);
            }

            public void HandleAttribute(PImageAttribute attribute)
            {
                string attributeSysName = AttributeNameGenerator.GetNextAttributeName();

                fbCommand.Parameters["@NAME"].Value = attributeSysName;
                fbCommand.Parameters["@O_NAME"].Value = fbObjectSysName;
                fbCommand.Parameters["@COMM"].Value = attribute.Name;
                // Unlike the sized strings, the image size is stored unclamped, and the attribute
                // is always nullable with no default.
                fbCommand.Parameters["@ATYPE"].Value = "LONGVARBINARY";
                fbCommand.Parameters["@ASIZE"].Value = attribute.Size;
                fbCommand.Parameters["@APRECISION"].Value = 0;
                fbCommand.Parameters["@NULLABLE"].Value = "Y";
                fbCommand.Parameters["@MULTIGROUP"].Value = "N";
                fbCommand.Parameters["@INLIST"].Value = "N";
                fbCommand.Parameters["@ADEFAULT"].Value = null;
                fbCommand.Parameters["@PREFORMAT"].Value = null;
                fbCommand.Parameters["@DICT_ID"].Value = null;

                lastFbAttribute = new PFirebirdAttribute(attribute.Name, attributeSysName);
            }

            public void HandleAttribute(PFileAttribute attribute)
            {
                string attributeSysName = AttributeNameGenerator.GetNextAttributeName();

                fbCommand.Parameters["@NAME"].Value = attributeSysName;
                fbCommand.Parameters["@O_NAME"].Value = fbObjectSysName;
                fbCommand.Parameters["@COMM"].Value = attribute.Name;
                // Catalogued with type FILE; the table step gives it a blob plus T_ and H_
                // companion columns.
                fbCommand.Parameters["@ATYPE"].Value = "FILE";
                fbCommand.Parameters["@ASIZE"].Value = attribute.Size;
                fbCommand.Parameters["@APRECISION"].Value = 0;
                fbCommand.Parameters["@NULLABLE"].Value = "Y";
                fbCommand.Parameters["@MULTIGROUP"].Value = "N";
                fbCommand.Parameters["@INLIST"].Value = "N";
                fbCommand.Parameters["@ADEFAULT"].Value = null;
                fbCommand.Parameters["@PREFORMAT"].Value = null;
                fbCommand.Parameters["@DICT_ID"].Value = null;

                lastFbAttribute = new PFirebirdAttribute(attribute.Name, attributeSysName);
            }

            public void HandleAttribute(PGabyAttribute attribute)
            {
                string attributeSysName = AttributeNameGenerator.GetNextAttributeName();

                fbCommand.Parameters["@NAME"].Value = attributeSysName;
                fbCommand.Parameters["@O_NAME"].Value = fbObjectSysName;
                fbCommand.Parameters["@COMM"].Value = attribute.Name;
                // Catalogued with type BARS and size 0; the table step gives it four columns.
                fbCommand.Parameters["@ATYPE"].Value = "BARS";
                fbCommand.Parameters["@ASIZE"].Value = 0;
                fbCommand.Parameters["@APRECISION"].Value = 0;
                fbCommand.Parameters["@NULLABLE"].Value = "Y";
                fbCommand.Parameters["@MULTIGROUP"].Value = "N";
                fbCommand.Parameters["@INLIST"].Value = "N";
                fbCommand.Parameters["@ADEFAULT"].Value = null;
                fbCommand.Parameters["@PREFORMAT"].Value = null;
                fbCommand.Parameters["@DICT_ID"].Value = null;

                lastFbAttribute = new PFirebirdAttribute(attribute.Name, attributeSysName);
            }

            #endregion
		}

		/// <summary>
		/// Visitor that appends one attribute's column definitions to the shared CREATE TABLE
		/// builder, each ending in ", ". The caller must call SetFbAttribute before every dispatch,
		/// because the column names come from that attribute's sys name.
		/// </summary>
		private class CreateTableAttributeHandler : PAttributeHandler
		{
			private readonly StringBuilder createTableSqlSB;
			private PFirebirdAttribute fbAttribute;

			public CreateTableAttributeHandler(StringBuilder createTableSqlSB)
			{
				if (createTableSqlSB == null)
				{
					throw new ArgumentNullException("Parameter name: createTableSqlSB");
				}

				this.createTableSqlSB = createTableSqlSB;
				fbAttribute = null;
			}

			public void SetFbAttribute(PFirebirdAttribute fbAttribute)
			{
				this.fbAttribute = fbAttribute;
			}

			private void CheckFbAttribute()
			{
				// Only catches a handler that was never given an attribute; once set, the value
				// stays until it is replaced.
				if (fbAttribute == null)
				{
                    throw new InvalidOperationException("Use SetFbAttribute method before handling Attribute!");
				}
			}

			#region PAttributeHandler Members

			public void HandleAttribute(PStringAttribute attribute)
			{
				CheckFbAttribute();

				string defaultStr = null;
				if (attribute.DefaultValue != null)
				{
					// Single quotes are doubled for the SQL literal, so a default of it's becomes
					// default 'it''s'.
					defaultStr = " default '" + attribute.DefaultValue.Replace("'", "''") + "'";
				}

				// defaultStr stays null when there is no default, and concatenating null adds
				// nothing. Unsized strings are never declared not null.
				createTableSqlSB.Append(fbAttribute.SysName + " blob sub_type text" + defaultStr + ", ");
			}

			public void HandleAttribute(PStringWithSizeAttribute attribute)
			{
				CheckFbAttribute();

				string defaultStr = null;
				// A DB_GUID default is not put into the column. It remains only in the
				// ALL_SB_ATTRS row, where the params handler stores DefaultValue unchanged.
				if (attribute.DefaultValue != null && !attribute.DefaultValue.Equals("DB_GUID"))
				{
					defaultStr = " default '" + attribute.DefaultValue.Replace("'", "''") + "'";
				}

				string size = (attribute.Size <= FdbConsts.VarcharMaxLength ? attribute.Size : FdbConsts.VarcharMaxLength).ToString();
				string notNull = (attribute.Nullable ? "" : " not null");

                // E.g. A_002 varchar(40) default 'x' not null, with the trailing separator.
                createTableSqlSB.Append(fbAttribute.SysName + " varchar(" + size + ")" + defaultStr + notNull + ", ");
			}

			public void HandleAttribute(PDictionaryAttribute attribute)
			{
				CheckFbAttribute();

				string defaultStr = null;
				if (attribute.DefaultValue != null && !attribute.DefaultValue.Equals("DB_GUID"))
				{
					defaultStr = " default '" + attribute.DefaultValue.Replace("'", "''") + "'";
				}

				// Built exactly like a sized string column; the tie to the dictionary exists only
				// in the catalog's DICT_ID.
				string size = (attribute.Size <= FdbConsts.VarcharMaxLength ? attribute.Size : FdbConsts.VarcharMaxLength).ToString();
				string notNull = (attribute.Nullable ? "" : " not null");

                createTableSqlSB.Append(fbAttribute.SysName + " varchar(" + size + ")" + defaultStr + notNull + ", ");
			}

			public void HandleAttribute(PNumberAttribute attribute)
			{
				CheckFbAttribute();

				string defaultStr = null;
				if (attribute.DefaultValue != null)
				{
					// Numeric defaults are written unquoted.
					defaultStr = " default " + attribute.DefaultValue.Value;
				}

				string size = (attribute.Size > FdbConsts.NumericMaxLength ? FdbConsts.NumericMaxLength : attribute.Size).ToString();
				// Uses the same size and precision arithmetic as the catalog row, so the declared
				// column and the catalog agree.
				string precision = (attribute.Size <= FdbConsts.NumericMaxLength ? attribute.Precision : Math.Max(0, attribute.Precision - (attribute.Size - FdbConsts.NumericMaxLength))).ToString();
				string notNull = (attribute.Nullable ? "" : " not null");

                createTableSqlSB.Append(fbAttribute.SysName + " numeric(" + size + "," + precision + ")" + defaultStr + notNull + ", ");
			}

			public void HandleAttribute(PDateAttribute attribute)
			{
				CheckFbAttribute();

				string defaultStr = null;
				if (attribute.TodayDefaultValue)
				{
					// The today flag becomes current_date and takes precedence over a fixed
					// default.
					defaultStr = " default current_date";
				}
				else if (attribute.DefaultValue != null)
				{
					// A fixed default is quoted using its text form, which the server has to parse
					// as a date.
					defaultStr = " default '" + attribute.DefaultValue.Value + "'";
				}

				string notNull = (attribute.Nullable ? "" : " not null");

                createTableSqlSB.Append(fbAttribute.SysName + " date" + defaultStr + notNull + ", ");
			}

			public void HandleAttribute(PTimeAttribute attribute)
			{
				CheckFbAttribute();

                string defaultStr = null;
				if (attribute.NowDefaultValue)
				{
					// The now flag becomes current_time and takes precedence over a fixed default.
					defaultStr = " default current_time";
				}
				else if (attribute.DefaultValue != null)
				{
					defaultStr = " default '" + attribute.DefaultValue.Value + "'";
				}

				string notNull = (attribute.Nullable ? "" : " not null");

                createTableSqlSB.Append(fbAttribute.SysName + " time" + defaultStr + notNull + ", ");
			}

			public void HandleAttribute(PImageAttribute attribute)
			{
				CheckFbAttribute();

                // The value goes into a blob, with an H_ varchar(22) companion column that the
                // unique-index handler uses in place of the blob.
                createTableSqlSB.Append(fbAttribute.SysName + " blob, " + "H_" + fbAttribute.SysName + " varchar(22), ");
			}

			public void HandleAttribute(PFileAttribute attribute)
			{
				CheckFbAttribute();

                // Adds a T_ varchar(10) column beside the blob and its H_ companion.
                createTableSqlSB.Append(fbAttribute.SysName + " blob, " + "T_" + fbAttribute.SysName + " varchar(10), " + "H_" + fbAttribute.SysName + " varchar(22), ");
			}

			public void HandleAttribute(PGabyAttribute attribute)
			{
				CheckFbAttribute();

                // Produces four columns: the value blob, the AD_ and NI_ blobs, and an H_
                // varchar(22).
                createTableSqlSB.Append(fbAttribute.SysName + " blob, " + "AD_" + fbAttribute.SysName + " blob, " + "NI_" + fbAttribute.SysName + " blob, " + "H_" + fbAttribute.SysName + " varchar(22), ");
			}

			#endregion
		}

		/// <summary>
		/// Visitor that appends one column name plus ", " to a unique-index column list; the caller
		/// trims the final separator. Like the table handler, it needs SetFbAttribute before each
		/// dispatch.
		/// </summary>
		private class CreateIndicesAttributeHandler : PAttributeHandler
		{
			private readonly StringBuilder createIndexSB;
			private PFirebirdAttribute fbAttribute;

			public CreateIndicesAttributeHandler(StringBuilder createIndexSB)
			{
				if (createIndexSB == null)
				{
					throw new ArgumentNullException("Parameter name: createIndexSB");
				}

				this.createIndexSB = createIndexSB;
				fbAttribute = null;
			}

			public void SetFbAttribute(PFirebirdAttribute fbAttribute)
			{
				this.fbAttribute = fbAttribute;
			}

			private void CheckFbAttribute()
			{
				if (fbAttribute == null)
				{
                    throw new InvalidOperationException("Use SetFbAttribute method before handling Attribute!");
				}
			}

			#region PAttributeHandler Members

			public void HandleAttribute(PStringAttribute attribute)
			{
				CheckFbAttribute();
				createIndexSB.Append(fbAttribute.SysName + ", ");
			}

			public void HandleAttribute(PStringWithSizeAttribute attribute)
			{
				CheckFbAttribute();
				createIndexSB.Append(fbAttribute.SysName + ", ");
			}

			public void HandleAttribute(PDictionaryAttribute attribute)
			{
				CheckFbAttribute();
				createIndexSB.Append(fbAttribute.SysName + ", ");
			}

			public void HandleAttribute(PNumberAttribute attribute)
			{
				CheckFbAttribute();
				createIndexSB.Append(fbAttribute.SysName + ", ");
			}

			public void HandleAttribute(PDateAttribute attribute)
			{
				CheckFbAttribute();
				createIndexSB.Append(fbAttribute.SysName + ", ");
			}

			public void HandleAttribute(PTimeAttribute attribute)
			{
				CheckFbAttribute();
				createIndexSB.Append(fbAttribute.SysName + ", ");
			}

			public void HandleAttribute(PImageAttribute attribute)
			{
				CheckFbAttribute();
				// Blob-backed kinds are indexed through their H_ column, because Firebird cannot
				// index blob columns.
				createIndexSB.Append("H_" + fbAttribute.SysName + ", ");
			}

			public void HandleAttribute(PFileAttribute attribute)
			{
				CheckFbAttribute();
				createIndexSB.Append("H_" + fbAttribute.SysName + ", ");
			}

			public void HandleAttribute(PGabyAttribute attribute)
			{
				CheckFbAttribute();
				createIndexSB.Append("H_" + fbAttribute.SysName + ", ");
			}
	
			#endregion
		}

	    #endregion
    }
}
