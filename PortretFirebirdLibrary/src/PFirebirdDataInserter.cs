/*
 * Loads data instances into an embedded Firebird database file in three phases. Open reads the
 * object, link and index description from the file and creates a SYS_KEY registry for each object.
 * In one committed transaction it then drops each child table's foreign key and deactivates the
 * listed indexes, leaving a new transaction open for the load. InsertInstance builds one
 * parameterized insert per instance, giving it the next per-object SYS_KEY and writing the
 * parent's raw Id into each link column; a nested handler adds the columns for each attribute
 * value. Commit replaces those raw Ids with the parents' SYS_KEYs, moves each S_ sequence to the
 * table's largest SYS_KEY, commits, then reactivates the indexes and re-adds the foreign keys in a
 * second transaction; the calls must run as Open, any number of InsertInstance, Commit, then Close
 * or Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using FirebirdSql.Data.FirebirdClient;
using PortretFoundation;

namespace PortretFirebirdLibrary
{
    /// <summary>
    /// Представляет объект, осуществляющий вставку данных в базу данных Firebird.
    /// </summary>
    public class PFirebirdDataInserter : PDataInserter, IDisposable
    {
        /// <summary>
        /// Message of the InvalidOperationException thrown when a method runs in the wrong
        /// connection state, such as Open on an inserter that is already open, or InsertInstance
        /// and Commit before Open.
        /// </summary>
        private const string UsageErrorMessage = "Invalid usage of PFirebirdDataInserter object!";

        private readonly FileInfo databaseFile;
        /// <summary>
        /// One connection and one command serve every statement; the command's Transaction,
        /// CommandText and Parameters are overwritten step by step, so statements never overlap.
        /// </summary>
        private readonly FbConnection fbConnection;
        private readonly FbCommand fbCommand;

        /// <summary>
        /// Null until Open fills them. InsertInstance and Commit only reach these fields after the
        /// connection-state check, which can pass only once Open has set both.
        /// </summary>
        private PFirebirdSysInfo fbSysInfo;
        private DatabaseSysKeyInfo databaseSysKeyInfo;

        /// <summary>
        /// Only prepares the connection string and the command; no file is read and no connection
        /// is opened until Open.
        /// </summary>
        public PFirebirdDataInserter(string databaseFilePath)
        {
            databaseFile = new FileInfo(databaseFilePath);

            // Embedded server type, with the character set taken from FdbConvert's default code
            // page string.
            fbConnection = new FbConnection
                           {
                               ConnectionString =
                                   new FbConnectionStringBuilder
                                   {
                                       Database = databaseFile.FullName,
                                       ServerType = FbServerType.Embedded,
                                       Charset = FdbConvert.GetDefaultCodePageString(),
                                       UserID = "SYSDBA",
                                       Password = "masterkey"
                                   }.ConnectionString
                           };
            fbCommand = fbConnection.CreateCommand();

            fbSysInfo = null;
            databaseSysKeyInfo = null;
        }

        /// <summary>
        /// Allowed only while the connection is closed, so a second Open throws. The schema
        /// description is read from the file before the connection opens; constraint removal and
        /// index deactivation then run in one transaction, which is committed before the load
        /// transaction begins.
        /// </summary>
        public void Open()
        {
            if (fbConnection.State != ConnectionState.Closed)
            {
                throw new InvalidOperationException(UsageErrorMessage);
            }

            // The schema description is built from the file path, not through fbConnection.
            PFirebirdSysInfoBuilder fbSysInfoBuilder = new PFirebirdSysInfoBuilder(databaseFile.FullName);
            fbSysInfo = fbSysInfoBuilder.BuildFirebirdSysInfo();

            // One ObjectSysKeyInfo per object name. A repeated name is ignored by
            // DatabaseSysKeyInfo.Add, so each name maps to a single counter starting at 1.
            databaseSysKeyInfo = new DatabaseSysKeyInfo();
            for (int i = 0; i < fbSysInfo.FbObjects.Count; i++)
            {
                databaseSysKeyInfo.Add(fbSysInfo.FbObjects[i].Name);
            }

            fbConnection.Open();
            fbCommand.Transaction = fbConnection.BeginTransaction();

            // Удаление ограничений внешнего ключа (ссылочной целостности).
            for (int i = 0; i < fbSysInfo.FbLinks.Count; i++)
            {
	            PFirebirdLink fbLink = fbSysInfo.FbLinks[i];

                // The parameter is cleared right after the scalar query, so the alter statements
                // that follow on the same command carry no stray parameter.
                fbCommand.Parameters.Add(new FbParameter("@RELATION_NAME", fbLink.FbChildObject.SysName));
                fbCommand.CommandText = "select RDB$CONSTRAINT_NAME as CONSTRAINT_NAME " +
                                        "from RDB$RELATION_CONSTRAINTS " +
                                        "where RDB$CONSTRAINT_TYPE = 'FOREIGN KEY' " +
                                            "and RDB$RELATION_NAME = @RELATION_NAME;";
	            // ExecuteScalar returns the name from the first row, or null when the child table
	            // has no foreign key.
	            string fkConstraintName = (string) fbCommand.ExecuteScalar();
                fbCommand.Parameters.Clear();

                // A load that stopped after this step was committed left no constraint to drop;
                // Commit adds it back all the same.
                if (fkConstraintName != null)
                {
                    fbCommand.CommandText = "alter table " +
                                            fbLink.FbChildObject.SysName +
                                            " drop constraint " +
                                            fkConstraintName.Replace(" ", "") +
                                            ";";
                    fbCommand.ExecuteNonQuery();
                }
            }
            // Деактивация индексов выбора уникальной записи.
            for (int i = 0; i < fbSysInfo.FbObjects.Count; i++)
            {
                PFirebirdObject fbObject = fbSysInfo.FbObjects[i];
                for (int j = 0; j < fbObject.FbUniqs.Count; j++)
                {
                    // These indexes stay inactive for the whole load, so inserted rows are not
                    // entered in them until Commit reactivates them.
                    fbCommand.CommandText = "alter index " + fbObject.FbUniqs[j].SysName + " inactive;";
                    fbCommand.ExecuteNonQuery();
                }
            }
            // Committing here makes the dropped constraints and inactive indexes permanent even if
            // Commit is never called. The new transaction then holds every inserted row until
            // Commit.
            fbCommand.Transaction.Commit();
            fbCommand.Transaction = fbConnection.BeginTransaction();
        }

        /// <summary>
        /// Does nothing, without error, for an instance whose object name is not in the schema or
        /// whose Id was already inserted for that object, because ObjectSysKeyInfo.Add returns
        /// false for a repeated Id.
        /// </summary>
        public void InsertInstance(PDataInstance instance)
        {
            if (ConnectionState.Open != fbConnection.State)
            {
                throw new InvalidOperationException(UsageErrorMessage);
            }

            // The shared command still holds the previous insert's parameters; without clearing
            // them, parameter names would repeat.
            fbCommand.Parameters.Clear();

            PFirebirdObject fbObject = fbSysInfo.FbObjects.GetFbEntityByName(instance.ObjectName);
            if (fbObject != null)
            {
                ObjectSysKeyInfo osInfo = databaseSysKeyInfo.GetObjectSysKeyInfo(instance.ObjectName);
                if (osInfo != null)
                {
                    ulong sysKey = 0;
                    // Example: Ids 500, 42 and 500 for one object get SYS_KEY 1 and 2, and the
                    // third is rejected, so no row is written for it.
                    if (osInfo.Add(instance.Id, out sysKey))
                    {
                        string tableName = fbObject.SysName;
                        // Both lists start with SYS_KEY, and every later entry is appended as
                        // "name, ", which keeps the columns and their placeholders in the same
                        // order.
                        StringBuilder attributes = new StringBuilder("(SYS_KEY, ");
                        StringBuilder values = new StringBuilder("(@SYS_KEY, ");

                        fbCommand.Parameters.Add(new FbParameter("@SYS_KEY", sysKey));

                        // The handler shares the command and both builders, so whatever a
                        // HandleAttributeValue overload appends goes straight into this insert.
                        PFirebirdDataInserterAttributeValueHandler handler =
                            new PFirebirdDataInserterAttributeValueHandler(fbCommand, attributes, values);

                        for (int i = 0; i < instance.AttributeData.Count; i++)
                        {
                            // An attribute with no matching schema attribute is dropped without
                            // error.
                            PFirebirdAttribute fbAttribute = fbObject.FbAttributes.GetFbEntityByName(instance.AttributeData[i].Name);
                            if (fbAttribute != null)
                            {
                                // Must come before each value so that the handler knows the column
                                // name; the name stays set for later values until it is replaced.
                                handler.SetAttributeSysName(fbAttribute.SysName);
                                instance.AttributeData[i].Value.InvokeHandler(handler);
                            }
                        }

                        for (int i = 0; i < instance.LinkData.Count; i++)
                        {
                            PLinkData linkData = instance.LinkData[i];
                            PFirebirdLink fbLink = fbSysInfo.FbLinks.GetFbEntityByName(linkData.Name);
                            if (fbLink != null)
                            {
                                // The column receives the parent instance's Id as given here;
                                // Commit later rewrites it to the parent's SYS_KEY. A link that is
                                // unknown to the schema adds no column.
                                string linkSysName = fbLink.RefColumn;
                                string paramName = '@' + linkSysName;

                                attributes.Append(linkSysName + ", ");
                                values.Append(paramName + ", ");

                                ulong? value = linkData.Value;
                                // A link without a value is passed as a null parameter value.
                                fbCommand.Parameters.Add(
                                    new FbParameter(paramName,
                                                    value.HasValue ? (object)value.Value : null));
                            }
                        }

                        // Trims the trailing ", " left by the last append. Example: "(SYS_KEY,
                        // NAME, " becomes "(SYS_KEY, NAME)". The list always holds at least
                        // "(SYS_KEY, ", so the removal never runs past its start.
                        attributes.Remove(attributes.Length - 2, 2);
                        attributes.Append(")");

                        values.Remove(values.Length - 2, 2);
                        values.Append(")");

                        // Table and column names are placed in the SQL text; only the values go
                        // through parameters.
                        fbCommand.CommandText = "insert into " + tableName + " " +
                                                attributes.ToString() + " " +
                                                "values " + values.ToString() + ";";
                        try
                        {
                            fbCommand.ExecuteNonQuery();
                        }
                        catch (FbException ex)
                        {
                            // The FbException is kept as the inner exception, and the message
                            // names the object and the instance Id through the
                            // InstanceInsertingError resource.
                            throw new Exception(string.Format(Resources.InstanceInsertingError,
                                                              instance.ObjectName, instance.Id), ex);
                        }
                    }
                }
            }
        }

        #region Attribute Value Handling Class

        /// <summary>
        /// Adds one or more columns and parameters per attribute value to the insert being built.
        /// Each parameter name is '@' plus its column name, so the names of the extra columns
        /// follow from the attribute's column name.
        /// </summary>
        private class PFirebirdDataInserterAttributeValueHandler : PAttributeValueHandler
        {
            private readonly FbCommand fbCommand;
            private readonly StringBuilder attributes, values;

            private string attributeSysName;

            /// <summary>
            /// Every argument is required. The column name starts as null, so a value handled
            /// before SetAttributeSysName throws.
            /// </summary>
            public PFirebirdDataInserterAttributeValueHandler(
                FbCommand fbCommand, StringBuilder attributes, StringBuilder values)
            {
                if (fbCommand == null)
                {
                    throw new ArgumentNullException("Parameter name: fbCommand");
                }
                if (attributes == null)
                {
                    throw new ArgumentNullException("Parameter name: attributes");
                }
                if (values == null)
                {
                    throw new ArgumentNullException("Parameter name: values");
                }

                this.fbCommand = fbCommand;
                this.attributes = attributes;
                this.values = values;

                attributeSysName = null;
            }

            public void SetAttributeSysName(string attributeSysName)
            {
                this.attributeSysName = attributeSysName;
            }

            /// <summary>
            /// Called first by every overload; a null or empty column name throws
            /// InvalidOperationException.
            /// </summary>
            private void CheckAttributeSysName()
            {
                if (null == attributeSysName || attributeSysName.Length == 0)
                {
                    throw new InvalidOperationException(
                        "Use SetAttributeSysName method before handling AttributeValue!");
                }
            }

            public void HandleAttributeValue(PStringAttributeValue attributeValue)
            {
                CheckAttributeSysName();

                string paramName = '@' + attributeSysName;

                attributes.Append(attributeSysName + ", ");
                values.Append(paramName + ", ");

                fbCommand.Parameters.Add(new FbParameter(paramName, attributeValue.Value));
            }

            /// <summary>
            /// A missing number is passed as a null parameter value instead of the nullable
            /// wrapper.
            /// </summary>
            public void HandleAttributeValue(PNumberAttributeValue attributeValue)
            {
                CheckAttributeSysName();

                string paramName = '@' + attributeSysName;

                attributes.Append(attributeSysName + ", ");
                values.Append(paramName + ", ");

                decimal? value = attributeValue.Value;

                fbCommand.Parameters.Add(new FbParameter(paramName,
                                                         value.HasValue ? (object)value.Value : null));
            }

            /// <summary>
            /// A missing date is passed as a null parameter value.
            /// </summary>
            public void HandleAttributeValue(PDateAttributeValue attributeValue)
            {
                CheckAttributeSysName();

                string paramName = '@' + attributeSysName;

                attributes.Append(attributeSysName + ", ");
                values.Append(paramName + ", ");

                DateTime? value = attributeValue.Value;

                fbCommand.Parameters.Add(new FbParameter(paramName,
                                                         value.HasValue ? (object)value.Value : null));
            }

            /// <summary>
            /// Time values are also carried as DateTime; only the target column differs from the
            /// date case.
            /// </summary>
            public void HandleAttributeValue(PTimeAttributeValue attributeValue)
            {
                CheckAttributeSysName();

                string paramName = '@' + attributeSysName;

                attributes.Append(attributeSysName + ", ");
                values.Append(paramName + ", ");

                DateTime? value = attributeValue.Value;

                fbCommand.Parameters.Add(new FbParameter(paramName,
                                                         value.HasValue ? (object)value.Value : null));
            }

            public void HandleAttributeValue(PImageAttributeValue attributeValue)
            {
                CheckAttributeSysName();

                string paramName = '@' + attributeSysName;

                attributes.Append(attributeSysName + ", ");
                values.Append(paramName + ", ");

                fbCommand.Parameters.Add(new FbParameter(paramName,
                                                         attributeValue.Value));

                // Добавляем хэш.

                string hashAttributeSysName = "H_" + attributeSysName;
                string hashParamName = '@' + hashAttributeSysName;

                attributes.Append(hashAttributeSysName + ", ");
                values.Append(hashParamName + ", ");

                // A hash supplied with the value is used as given. A hash is computed only when
                // none is supplied and bytes exist; with neither, the hash column gets null.
                string hash = attributeValue.Hash;
                if (hash == null && attributeValue.Value != null)
                {
                    hash = GenerateHash(attributeValue.Value);
                }

                fbCommand.Parameters.Add(new FbParameter(hashParamName, hash));
            }

            /// <summary>
            /// Writes three columns in this order: the bytes, the T_-prefixed extension and the
            /// H_-prefixed hash, with the same hash rule as images.
            /// </summary>
            public void HandleAttributeValue(PFileAttributeValue attributeValue)
            {
                CheckAttributeSysName();

                string paramName = '@' + attributeSysName;

                attributes.Append(attributeSysName + ", ");
                values.Append(paramName + ", ");

                fbCommand.Parameters.Add(new FbParameter(paramName,
                                                         attributeValue.Value));

                // Добавляем расширение файла.

                string extensionAttributeSysName = "T_" + attributeSysName;
                string extensionParamName = '@' + extensionAttributeSysName;

                attributes.Append(extensionAttributeSysName + ", ");
                values.Append(extensionParamName + ", ");

                fbCommand.Parameters.Add(new FbParameter(extensionParamName,
                                                         attributeValue.Extension));

                // Добавляем хэш.

                string hashAttributeSysName = "H_" + attributeSysName;
                string hashParamName = '@' + hashAttributeSysName;

                attributes.Append(hashAttributeSysName + ", ");
                values.Append(hashParamName + ", ");

                string hash = attributeValue.Hash;
                if (hash == null && attributeValue.Value != null)
                {
                    hash = GenerateHash(attributeValue.Value);
                }

                fbCommand.Parameters.Add(new FbParameter(hashParamName, hash));
            }

            /// <summary>
            /// Writes four columns in this order: the value, then the AD_, NI_ and H_ prefixed
            /// columns; the hash follows the same rule as images and files.
            /// </summary>
            public void HandleAttributeValue(PGabyAttributeValue attributeValue)
            {
                CheckAttributeSysName();

                string gabyParamName = '@' + attributeSysName;

                attributes.Append(attributeSysName + ", ");
                values.Append(gabyParamName + ", ");

                fbCommand.Parameters.Add(new FbParameter(gabyParamName,
                                                         attributeValue.Value));

                // Добавляем AppDependent.

                string adAttributeSysName = "AD_" + attributeSysName;
                string adParamName = '@' + adAttributeSysName;

                attributes.Append(adAttributeSysName + ", ");
                values.Append(adParamName + ", ");

                fbCommand.Parameters.Add(new FbParameter(adParamName,
                                                         attributeValue.Ad));

                // Добавляем NetworkId.

                string niAttributeSysName = "NI_" + attributeSysName;
                string niParamName = '@' + niAttributeSysName;

                attributes.Append(niAttributeSysName + ", ");
                values.Append(niParamName + ", ");

                fbCommand.Parameters.Add(new FbParameter(niParamName,
                                                         attributeValue.Ni));

                // Добавляем хэш.

                string hashAttributeSysName = "H_" + attributeSysName;
                string hashParamName = '@' + hashAttributeSysName;

                attributes.Append(hashAttributeSysName + ", ");
                values.Append(hashParamName + ", ");

                string hash = attributeValue.Hash;
                if (hash == null && attributeValue.Value != null)
                {
                    hash = GenerateHash(attributeValue.Value);
                }

                fbCommand.Parameters.Add(new FbParameter(hashParamName, hash));
            }

            // Методы, вспомогательные для хэширования.

            private static MD5 MD5 = MD5.Create();

            /// <summary>
            /// MD5 yields 16 bytes, whose Base64 text is 24 characters ending in "=="; taking the
            /// first 22 characters drops exactly that padding. A single static MD5 instance serves
            /// every handler.
            /// </summary>
            private string GenerateHash(byte[] bytes)
            {
                byte[] hash = MD5.ComputeHash(bytes);
                string base64 = Convert.ToBase64String(hash);

                return base64.Substring(0, 22);
            }
        }

        #endregion

        /// <summary>
        /// Фиксирует изменения, внесённые в базу данных после вызова метода Open(),
        /// восстанавливает ограничения внешнего ключа, активирует ранее деактивированные
        /// индексы выбора уникальной записи.
        /// </summary>
        public void Commit()
        {
            // Requires the connection to be open, that is, Open has already run.
            if (ConnectionState.Open != fbConnection.State)
            {
                throw new InvalidOperationException(UsageErrorMessage);
            }

            // Осуществляем нормализацию состояния базы данных.
            // Во-первых, проходим по всем ссылам (уже с проставленными идентификаторами объекта родителя).
            for (int i = 0; i < fbSysInfo.FbLinks.Count; i++)
            {
                // Each link whose parent object has a registry has its child table's reference
                // column rewritten from parent Ids to parent SYS_KEYs.
                PFirebirdLink fbLink = fbSysInfo.FbLinks[i];
                ObjectSysKeyInfo parentObjSKInfo =
                    databaseSysKeyInfo.GetObjectSysKeyInfo(fbLink.FbParentObject.Name);
                if (parentObjSKInfo != null)
                {
                    // Формируем словарь соответствий { [idЭкземпляраДочернегоОбъекта], [idЭкземпляраРодительскогоОбъекта] }.
                    Dictionary<ulong, ulong> childIdParentIdDictionary = new Dictionary<ulong, ulong>();

                    // Every row of the child table is read, not only the rows inserted since Open.
                    fbCommand.CommandText = "select SYS_KEY, " + fbLink.RefColumn + " " +
                                            "from " + fbLink.FbChildObject.SysName + ";";

                    // The pairs are collected and the reader is disposed before any update,
                    // because the same command then runs the update statements.
                    using (FbDataReader fbReader = fbCommand.ExecuteReader())
                    {
                        int skOrd = fbReader.GetOrdinal("SYS_KEY"),
                            refOrd = fbReader.GetOrdinal(fbLink.RefColumn);

                        while (fbReader.Read())
                        {
                            ulong skValue = Convert.ToUInt64(fbReader.GetDecimal(skOrd));
                            ulong refColumnValue = fbReader.IsDBNull(refOrd)
                                                       ? 0
                                                       : Convert.ToUInt64(fbReader.GetDecimal(refOrd));
                            // A null or zero reference means that the row has no parent, and the
                            // row is left as it is.
                            if (refColumnValue > 0)
                            {
                                childIdParentIdDictionary.Add(skValue, refColumnValue);
                            }
                        }
                    }

                    // Обновляем значения в ссылочных колонках (заменяем идентификаторы объектов на SysKey-и).
                    foreach (KeyValuePair<ulong, ulong> pair in childIdParentIdDictionary)
                    {
                        ulong currentSK = pair.Key;
                        // Example: a child row with SYS_KEY 3 that holds parent Id 42, where
                        // parent Id 42 received SYS_KEY 2, is updated to hold 2.
                        ulong parentSK = parentObjSKInfo.GetSysKey(pair.Value);
                        // GetSysKey returns 0 when the parent Id was never inserted, and the child
                        // row then gets no parent rather than keep its raw Id value.
                        fbCommand.CommandText = "update " + fbLink.FbChildObject.SysName + " " +
                                                "set " + fbLink.RefColumn + " = " + (parentSK > 0 ? parentSK.ToString() : "null") + " " +
                                                "where SYS_KEY = " + currentSK.ToString() + ";";
                        fbCommand.ExecuteNonQuery();
                    }
                }
            }

            // После этого приводим в соответствие поля sys_key и соответствующие генераторы.
            for (int i = 0; i < fbSysInfo.FbObjects.Count; i++)
            {
                PFirebirdObject fbObject = fbSysInfo.FbObjects[i];

                // max returns null for an empty table, and that table's sequence is then left
                // unchanged.
                fbCommand.CommandText = "select max(SYS_KEY) from " + fbObject.SysName + ";";
                object result = fbCommand.ExecuteScalar();
                if (result != null && DBNull.Value != result)
                {
                    ulong maxSK = Convert.ToUInt64(result);

                    // Example: if the largest SYS_KEY is 7, the sequence named S_ plus the table's
                    // sys name is restarted with 7.
                    fbCommand.CommandText = "alter sequence S_" + fbObject.SysName + " " +
                                            "restart with " + maxSK.ToString() + ";";
                    fbCommand.ExecuteNonQuery();
                }
            }

            // Фиксируем все внесённые в базу данных изменения.
            fbCommand.Transaction.Commit();
            // The row changes are committed before the indexes are reactivated and the constraints
            // re-added in a new transaction.
            fbCommand.Transaction = fbConnection.BeginTransaction();

            // Восстанавливаем индексы выбора записи и ограничения внешнего ключа (ссылочной целостности).
            for (int i = 0; i < fbSysInfo.FbObjects.Count; i++)
            {
                PFirebirdObject fbObject = fbSysInfo.FbObjects[i];
                for (int j = 0; j < fbObject.FbUniqs.Count; j++)
                {
                    // Reactivates the same indexes that Open made inactive.
                    fbCommand.CommandText = "alter index " + fbObject.FbUniqs[j].SysName + " active;";
                    fbCommand.ExecuteNonQuery();
                }
            }
            for (int i = 0; i < fbSysInfo.FbLinks.Count; i++)
            {
                PFirebirdLink fbLink = fbSysInfo.FbLinks[i];

                // The constraint references the parent's SYS_KEY, which is why the reference
                // columns were rewritten and committed first. Delcascade selects on delete
                // cascade; otherwise on delete set null.
                fbCommand.CommandText = "alter table " + fbLink.FbChildObject.SysName + " " +
                                        "add foreign key (" + fbLink.RefColumn + ") " +
                                        "references " + fbLink.FbParentObject.SysName + " (SYS_KEY) " +
                                        (fbLink.Delcascade ? "on delete cascade;" : "on delete set null;");

                fbCommand.ExecuteNonQuery();
            }

            // Фиксируем все внесённые в базу данных изменения.
            fbCommand.Transaction.Commit();
            // The new transaction keeps the inserter usable, so further InsertInstance calls go
            // into it, but now with the constraints and indexes active.
            fbCommand.Transaction = fbConnection.BeginTransaction();
        }

        /// <summary>
        /// Same as Dispose.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Closing the connection ends any transaction begun after the last commit without keeping
        /// its work. ClearAllPools also drops the pooled connections of every FbConnection in the
        /// process, not only this one.
        /// </summary>
        public void Dispose()
        {
            fbConnection.Close();
            FbConnection.ClearAllPools();
        }

        #region Object SysKey Info Classes

        /// <summary>
        /// Maps each instance Id of one object to a SYS_KEY, handing out 1, 2, 3 and so on in
        /// insertion order.
        /// </summary>
        private class ObjectSysKeyInfo
        {
            public readonly string ObjectName;

            private readonly Dictionary<ulong, ulong> idSysKeyDictionary;

            private ulong nextSysKey;

            public ObjectSysKeyInfo(string objectName)
            {
                ObjectName = objectName;

                idSysKeyDictionary = new Dictionary<ulong, ulong>();

                nextSysKey = 1;
            }

            /// <summary>
            /// Returns false and leaves sysKey at 0 for an Id that is already present. The counter
            /// advances only on success, so the keys have no gaps.
            /// </summary>
            public bool Add(ulong id, out ulong sysKey)
            {
                sysKey = 0;
                bool contains = idSysKeyDictionary.ContainsKey(id);
                if (!contains)
                {
                    sysKey = nextSysKey;
                    idSysKeyDictionary.Add(id, sysKey);
                    nextSysKey++;
                }
                return !contains;
            }

            /// <summary>
            /// Returns the removed Id's SYS_KEY, or 0 for an unknown Id; the counter is not
            /// rewound.
            /// </summary>
            public ulong Remove(ulong id)
            {
                ulong sysKey = 0;
                if (idSysKeyDictionary.TryGetValue(id, out sysKey))
                {
                    idSysKeyDictionary.Remove(id);
                }
                return sysKey;
            }

            /// <summary>
            /// 0 means that the Id is unknown, since keys start at 1.
            /// </summary>
            public ulong GetSysKey(ulong id)
            {
                ulong sysKey = 0;
                idSysKeyDictionary.TryGetValue(id, out sysKey);
                return sysKey;
            }

            public int Count
            {
                get { return idSysKeyDictionary.Count; }
            }

            public bool Contains(ulong id)
            {
                return idSysKeyDictionary.ContainsKey(id);
            }

            /// <summary>
            /// Returns the dictionary itself, so changes made through it affect this registry.
            /// </summary>
            public Dictionary<ulong, ulong> GetIdSysKeyDictionary()
            {
                return idSysKeyDictionary;
            }
        }

        /// <summary>
        /// Holds the per-object registries and looks them up by object name.
        /// </summary>
        private class DatabaseSysKeyInfo
        {
            private readonly List<ObjectSysKeyInfo> objectSysKeyInfoList;

            public DatabaseSysKeyInfo()
            {
                objectSysKeyInfoList = new List<ObjectSysKeyInfo>();
            }

            /// <summary>
            /// Returns false and changes nothing for a name that is already present.
            /// </summary>
            public bool Add(string objectName)
            {
                bool contains = Contains(objectName);
                if (!contains)
                {
                    objectSysKeyInfoList.Add(new ObjectSysKeyInfo(objectName));
                }
                return !contains;
            }

            /// <summary>
            /// Returns the removed registry, or null when the name is unknown.
            /// </summary>
            public ObjectSysKeyInfo Remove(string objectName)
            {
                ObjectSysKeyInfo objSKInfo = GetObjectSysKeyInfo(objectName);
                if (objSKInfo != null)
                {
                    objectSysKeyInfoList.Remove(objSKInfo);
                }
                return objSKInfo;
            }

            /// <summary>
            /// Linear search that compares names with string.Equals, which is ordinal and
            /// case-sensitive; returns null when no name matches.
            /// </summary>
            public ObjectSysKeyInfo GetObjectSysKeyInfo(string objectName)
            {
                foreach (ObjectSysKeyInfo info in objectSysKeyInfoList)
                {
                    if (info.ObjectName.Equals(objectName))
                    {
                        return info;
                    }
                }
                return null;
            }

            public int Count
            {
                get { return objectSysKeyInfoList.Count; }
            }

            public bool Contains(string objectName)
            {
                return null != GetObjectSysKeyInfo(objectName);
            }
        }

        #endregion
    }
}
