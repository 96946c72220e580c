/*
 * Reads the structure description from Oracle dictionary views: the objects, each object's
 * attributes with their kinds, and the links between objects. BuildOracleSysInfo opens one
 * connection and runs three passes in a fixed order. Attributes are attached to the objects found
 * in the first pass, and links are kept only when both ends resolve to those objects. Each pass
 * runs its query in its own transaction and commits it before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PortretFoundation;
using System.Data.OracleClient;

namespace PortretOracleLibrary
{
    class POracleSysInfoBuilder
    {
        //pole
        private readonly OracleConnectionParams oracleConnectionParams;


        //c-tor
        public POracleSysInfoBuilder(OracleConnectionParams oracleConnectionParams)
        {
            if (null == oracleConnectionParams)
                throw new ArgumentNullException("Parameter name: oracleConnectionParams");

            this.oracleConnectionParams = oracleConnectionParams;
        }


        /// <summary>
        /// Returns a fresh POracleSysInfo on each call; an exception in any pass propagates, and
        /// the using block still closes the connection.
        /// </summary>
        public POracleSysInfo BuildOracleSysInfo()
        {
            POracleSysInfo oraSysInfo = new POracleSysInfo();

            OracleConnectionStringBuilder oraConnStrBuilder = new OracleConnectionStringBuilder();
            oraConnStrBuilder.UserID = this.oracleConnectionParams.User;
            oraConnStrBuilder.Password = this.oracleConnectionParams.Pass;
            oraConnStrBuilder.DataSource = this.oracleConnectionParams.ConnStr;


            using (OracleConnection oraConnection = new OracleConnection(oraConnStrBuilder.ConnectionString))
            {
                oraConnection.Open();

                //BUILD: Oracle Object List
                BuildOraObjects(oraConnection, oraSysInfo);
                

                //BUILD: Oracle Attribute List (for each Oracle Object)
                BuildOraAttributes(oraConnection, oraSysInfo);
                

                //BUILD: Oracle Link List
                BuildOraLinks(oraConnection, oraSysInfo);
                

            }

            return oraSysInfo;
        }

        /// <summary>
        /// Creates one object per row of ALL_SB_OBJECTS: NAME becomes the SysName used as the table
        /// name, and COMM becomes the display Name. The return value of Add is ignored, so a row
        /// whose NAME or COMM repeats an earlier one is dropped silently.
        /// </summary>
        private static void BuildOraObjects(OracleConnection oraConnection, POracleSysInfo oraSysInfo)
        {
            OracleCommand oraCommand = oraConnection.CreateCommand();
            oraCommand.Transaction = oraConnection.BeginTransaction();
            oraCommand.CommandText = "select NAME, COMM from ALL_SB_OBJECTS";

            using (OracleDataReader oraDataReader = oraCommand.ExecuteReader())
            {
                Int32 objectNameColumnOrdinal = oraDataReader.GetOrdinal("NAME");
                Int32 objectCommentColumnOrdinal = oraDataReader.GetOrdinal("COMM");

                while (oraDataReader.Read())
                {
                    String objectSysName = oraDataReader.GetString(objectNameColumnOrdinal);
                    String objectName = oraDataReader.GetString(objectCommentColumnOrdinal);

                    //Creates Oracle Object
                    oraSysInfo.OraObjects.Add(new POracleObject(objectName, objectSysName));
                }
            }

            // Ends this pass's transaction before the next pass begins another one on the same
            // connection.
            oraCommand.Transaction.Commit();
        }

        /// <summary>
        /// Runs one parameterised query per object, reusing a single command and transaction. It
        /// appends an attribute of the kind given by ATYPE to that object's OraAttributes.
        /// </summary>
        private static void BuildOraAttributes(OracleConnection oraConnection, POracleSysInfo oraSysInfo)
        {

            OracleCommand oraCommand = oraConnection.CreateCommand();
            oraCommand.Transaction = oraConnection.BeginTransaction();


            for (Int32 objectIndex = 0; objectIndex < oraSysInfo.OraObjects.Count; objectIndex++)
            {

                POracleObject currentOraObject = oraSysInfo.OraObjects[objectIndex];

                // HASHASH counts the columns in USER_TAB_COLUMNS named H_ plus the attribute's
                // NAME on the object's table, so it is 1 exactly when such a column exists and 0
                // otherwise. Both binds carry the object's SysName, once as the table name and
                // once as the O_NAME filter.
                oraCommand.CommandText = "select a.NAME, a.COMM, a.ATYPE, (select count(c.COLUMN_NAME) " +
                                                                         "from USER_TAB_COLUMNS c " +
                                                                        "where c.TABLE_NAME = :tableName " +
                                                                          "and c.COLUMN_NAME = 'H_'||a.NAME) as HASHASH " +
                                            "from ALL_SB_ATTRS a where a.O_NAME = :objectName";
                // Clearing first keeps the previous object's parameters from piling up on the
                // reused command.
                oraCommand.Parameters.Clear();
                oraCommand.Parameters.AddWithValue("tableName", currentOraObject.SysName);
                oraCommand.Parameters.AddWithValue("objectName", currentOraObject.SysName);

                using (OracleDataReader oraDataReader = oraCommand.ExecuteReader())
                {
                    Int32 attributeNameColumnOrdinal = oraDataReader.GetOrdinal("NAME");
                    Int32 attributeCommentColumnOrdinal = oraDataReader.GetOrdinal("COMM");
                    Int32 attributeTypeColumnOrdinal = oraDataReader.GetOrdinal("ATYPE");
                    Int32 attributeHashOrdinal = oraDataReader.GetOrdinal("HASHASH");
                    

                    while (oraDataReader.Read())
                    {

                        String attributeSysName = oraDataReader.GetString(attributeNameColumnOrdinal);
                        String attributeName = oraDataReader.GetString(attributeCommentColumnOrdinal);
                        String attributeTypeString = oraDataReader.GetString(attributeTypeColumnOrdinal);
                        Decimal hasHashOracle = oraDataReader.GetDecimal(attributeHashOrdinal);
                        // Only a count of exactly 1 sets the flag; it is passed only to the binary
                        // kinds below.
                        Boolean hasHash = (1 == hasHashOracle);

                        POracleAttribute currentOraAttribute;

                        // The match is exact and case-sensitive. The three character types share
                        // the string kind, LONGVARBINARY maps to the image kind and BARS to the
                        // Gaby kind. Any other ATYPE throws, which aborts the whole build.
                        switch(attributeTypeString)
                        {
                            case "CHAR":
                                currentOraAttribute = new POracleStringAttribute(attributeName, attributeSysName);
                                break;
                            case "VARCHAR":
                                currentOraAttribute = new POracleStringAttribute(attributeName, attributeSysName);
                                break;
                            case "LONGVARCHAR":
                                currentOraAttribute = new POracleStringAttribute(attributeName, attributeSysName);
                                break;
                            case "NUMBER":
                                currentOraAttribute = new POracleNumberAttribute(attributeName, attributeSysName);
                                break;
                            case "DATE":
                                currentOraAttribute = new POracleDateAttribute(attributeName, attributeSysName);
                                break;
                            case "TIME":
                                currentOraAttribute = new POracleTimeAttribute(attributeName, attributeSysName);
                                break;
                            case "FILE":
                                currentOraAttribute = new POracleFileAttribute(attributeName, attributeSysName, hasHash);
                                break;
                            case "LONGVARBINARY":
                                currentOraAttribute = new POracleImageAttribute(attributeName, attributeSysName, hasHash);
                                break;
                            case "BARS":
                                currentOraAttribute = new POracleGabyAttribute(attributeName, attributeSysName, hasHash);
                                break;
                            default:
                                throw new Exception("String attributeTypeString cannot be parsed to valid POracleAttribute value!");
                        }

                        currentOraObject.OraAttributes.Add(currentOraAttribute);
                    }
                }
            }

            oraCommand.Transaction.Commit();
        }

        /// <summary>
        /// Turns each ALL_SB_LINKS row into a link whose parent and child are looked up by SysName
        /// among the objects from the first pass. REF_COLUMN names the column on the child's table
        /// that the data reader later selects and reads as the referenced SYS_KEY.
        /// </summary>
        private static void BuildOraLinks(OracleConnection oraConnection, POracleSysInfo oraSysInfo)
        {

            OracleCommand oraCommand = oraConnection.CreateCommand();
            oraCommand.Transaction = oraConnection.BeginTransaction();

            oraCommand.CommandText = "select NAME, COMM, REF_COLUMN, PARENT_NAME, CHILD_NAME from ALL_SB_LINKS";

            using (OracleDataReader oraDataReader = oraCommand.ExecuteReader())
            {
                Int32 linkNameColumnOrdinal = oraDataReader.GetOrdinal("NAME");
                Int32 linkCommentColumnOrdinal = oraDataReader.GetOrdinal("COMM");
                Int32 linkRefColumnOrdinal = oraDataReader.GetOrdinal("REF_COLUMN");
                Int32 linkParentNameColumnOrdinal = oraDataReader.GetOrdinal("PARENT_NAME");
                Int32 linkChildNameColumnOrdinal = oraDataReader.GetOrdinal("CHILD_NAME");
               

                while (oraDataReader.Read())
                {
                    String linkSysName = oraDataReader.GetString(linkNameColumnOrdinal);
                    String linkName = oraDataReader.GetString(linkCommentColumnOrdinal);
                    String linkRefColumn = oraDataReader.GetString(linkRefColumnOrdinal);
                    String parentName = oraDataReader.GetString(linkParentNameColumnOrdinal);
                    String childName = oraDataReader.GetString(linkChildNameColumnOrdinal);

                    POracleObject parentOracleObject = oraSysInfo.OraObjects.GetOraEntityBySysName(parentName);
                    POracleObject childOracleObject = oraSysInfo.OraObjects.GetOraEntityBySysName(childName);

                    // A link that names an object which was not loaded, for example one dropped as
                    // a duplicate, is skipped without error; links whose NAME or COMM repeats an
                    // earlier one are also dropped by Add.
                    if (null != parentOracleObject && null != childOracleObject)
                        oraSysInfo.OraLinks.Add(new POracleLink(linkName, linkSysName, linkRefColumn, parentOracleObject, childOracleObject));
                    
                }
            }

            oraCommand.Transaction.Commit();
        }
 

    }
}
