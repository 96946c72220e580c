/*
 * Streams every row of every Oracle object table as a PDataInstance, one object table after
 * another. Open first builds the structure description (objects, their attributes and links) over
 * a separate connection. It then opens this reader's own connection and transaction and runs a
 * select for the first object. ReadNextInstance advances row by row, switching to the next
 * object's query whenever a result set runs dry, and GetCurrentInstance converts the current row.
 * The two private handler classes visit the attribute kinds: one lists the columns to select and
 * the other reads them back, so their column names must agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PortretFoundation;
using System.Data.OracleClient;

namespace PortretOracleLibrary
{
    public class POracleDataReader : PDataReader
    {
        //SELECT <obj-attrs-and-link-columns (you should parse it)> FROM <obj_alias>

        //pole
        private readonly OracleConnectionParams oracleConnectionParams;

        /// <summary>
        /// Created in the constructor but only opened in Open; the command is reused for each
        /// object's query and keeps the transaction started in Open.
        /// </summary>
        private readonly OracleConnection oraConnection;
        private readonly OracleCommand oraCommand;
        /// <summary>
        /// Stays null when the description has no objects, which makes ReadNextInstance return
        /// false and GetCurrentInstance throw.
        /// </summary>
        private OracleDataReader oraDataReader;
        
        /// <summary>
        /// Filled by Open; the column list and the instance conversion both depend on them.
        /// </summary>
        private POracleSysInfo oraSysInfo;
        private POracleObjectCounter oraObjectCounter;


        //c-tor
        public POracleDataReader(OracleConnectionParams oracleConnectionParams)
        {
            if (null == oracleConnectionParams)
                throw new ArgumentNullException("Parameter name: oracleConnectionParams");

            this.oracleConnectionParams = oracleConnectionParams;

            OracleConnectionStringBuilder oraConnStrBuilder = new OracleConnectionStringBuilder();
            oraConnStrBuilder.UserID = this.oracleConnectionParams.User;
            oraConnStrBuilder.Password = this.oracleConnectionParams.Pass;
            oraConnStrBuilder.DataSource = this.oracleConnectionParams.ConnStr;

            this.oraConnection = new OracleConnection(oraConnStrBuilder.ConnectionString);
            this.oraCommand = oraConnection.CreateCommand();
            this.oraDataReader = null;

            this.oraSysInfo = null;
            this.oraObjectCounter = null;
        }

        //API
        public void Open()
        {
            //build system info about Oracle structure
            POracleSysInfoBuilder oraSysInfoBuilder = new POracleSysInfoBuilder(this.oracleConnectionParams);
            // The structure builder opens and closes its own connection, so the description is
            // complete before this reader's connection is opened.
            this.oraSysInfo = oraSysInfoBuilder.BuildOracleSysInfo();
            
            //create oraObjectCounter instance
            this.oraObjectCounter = new POracleObjectCounter(this.oraSysInfo);
            
            //open connection, set transaction
            this.oraConnection.Open();
            // The transaction is attached to the command, so every object query of this session
            // runs inside it.
            this.oraCommand.Transaction = oraConnection.BeginTransaction();

            // Reset here so that an empty object list leaves ReadNextInstance returning false
            // straight away.
            this.oraDataReader = null;

            //move to first object, get data reader, read first
            if (this.oraObjectCounter.MoveToNextOraObject())
            {
                //create query with SELECT estatement for current object
                this.oraCommand.CommandText = "select " + CreateSelectAttributesString(oraObjectCounter.CurrentOraObject) + " " +
                                                 "from " + oraObjectCounter.CurrentOraObject.SysName;

                //execute query and get data reader
                this.oraDataReader = this.oraCommand.ExecuteReader();
            }
            //else - oracle knowledge DB is empty
        }

        /// <summary>
        /// Returns true when a row is positioned for GetCurrentInstance. When the current result
        /// set is exhausted, the loop closes it, advances to the next object and queries that one,
        /// repeating so that objects with no rows are skipped. For example, with objects A (0 rows)
        /// and B (2 rows), the first call closes A's reader, opens B's and returns true on B's
        /// first row.
        /// </summary>
        public bool ReadNextInstance()
        {
            if (null == oraDataReader)
                return false;

            while (!oraDataReader.Read())
            {
                //move to next object, get data reader, read first
                oraDataReader.Close();

                if (this.oraObjectCounter.MoveToNextOraObject())
                {
                    //create query with SELECT estatement for current object
                    this.oraCommand.CommandText = "select " + CreateSelectAttributesString(oraObjectCounter.CurrentOraObject) + " " +
                                                     "from " + oraObjectCounter.CurrentOraObject.SysName;

                    //execute query and get data reader
                    this.oraDataReader = this.oraCommand.ExecuteReader();
                }
                else
                {
                    // All objects are used up; the object counter has reset itself to before the
                    // first object.
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// Builds the column list for one object's select: SYS_KEY, then the columns each attribute
        /// handler appends, then the reference column of every link whose child is this object.
        /// Each piece ends in ", " and the final two characters are cut off; the SYS_KEY seed
        /// guarantees there is a separator to remove. A string attribute NAME, a file attribute DOC
        /// with a hash column and a link column PARENT_REF give "SYS_KEY, NAME, DOC, T_DOC, H_DOC,
        /// PARENT_REF".
        /// </summary>
        private String CreateSelectAttributesString(POracleObject selectObject)
        {

            StringBuilder selectAttributesSB = new StringBuilder("SYS_KEY, ");

            //class to create select string for the object
            PCreateSelectStringOracleAttributeHandler createSelectStringOraAttributeHandler = new PCreateSelectStringOracleAttributeHandler(selectAttributesSB);
   
            //Own Attributes
            for (Int32 attributeIndex = 0; attributeIndex < selectObject.OraAttributes.Count; attributeIndex++)
            {
                POracleAttribute currentOraAttribute = selectObject.OraAttributes[attributeIndex];
                currentOraAttribute.InvokeHandler(createSelectStringOraAttributeHandler);

            }

            //Links Attributes 
            for (Int32 oraLinkIndex = 0; oraLinkIndex < oraSysInfo.OraLinks.Count; oraLinkIndex++)
            {
                if (oraSysInfo.OraLinks[oraLinkIndex].OraChildObject == selectObject)
                    selectAttributesSB.Append(oraSysInfo.OraLinks[oraLinkIndex].RefColumn + ", ");
            }

            selectAttributesSB.Remove(selectAttributesSB.Length - 2, 2);

            return selectAttributesSB.ToString();
        }


        /// <summary>
        /// Converts the current row into a PDataInstance named after the object's Name and keyed by
        /// SYS_KEY. It adds one PAttributeData per own attribute, in attribute order, and one
        /// PLinkData per link whose child is this object. Valid only after ReadNextInstance
        /// returned true, because it reads by name the columns that CreateSelectAttributesString
        /// put into the query.
        /// </summary>
        public PDataInstance GetCurrentInstance()
        {
            if (null == oraDataReader)
                throw new InvalidOperationException("Cannot get current instance!");

            POracleObject currentOraObject = oraObjectCounter.CurrentOraObject;

            // SYS_KEY is read as a decimal; Convert.ToUInt64 rounds any fraction and throws
            // OverflowException for negative or too-large values, so 42 becomes 42 but -1 fails.
            UInt64 sysKey = Convert.ToUInt64(oraDataReader.GetDecimal(oraDataReader.GetOrdinal("SYS_KEY")));
            PDataInstance dataInstance = new PDataInstance(currentOraObject.Name, sysKey);

            //class to get attribute value from current object in data reader for the object
            PGetAttributeValueOracleAttributeHandler getAttributeValueOraAttributeHandler = new PGetAttributeValueOracleAttributeHandler(oraDataReader);

            //own attributes
            for (Int32 attributeIndex = 0; attributeIndex < currentOraObject.OraAttributes.Count; attributeIndex++)
            {
                POracleAttribute currentOraAttribute = currentOraObject.OraAttributes[attributeIndex];

                // The handler only records a value, so it must be fetched right after each
                // InvokeHandler call, before the next attribute overwrites it.
                currentOraAttribute.InvokeHandler(getAttributeValueOraAttributeHandler);
                PAttributeValue attributeValue = getAttributeValueOraAttributeHandler.GetLastAttributeValue();

                dataInstance.AttributeData.Add(new PAttributeData(currentOraAttribute.Name, attributeValue));
            }

            //Links Attributes 
            for (Int32 oraLinkIndex = 0; oraLinkIndex < oraSysInfo.OraLinks.Count; oraLinkIndex++)
            {
                POracleLink currentOraLink = oraSysInfo.OraLinks[oraLinkIndex];

                if (currentOraLink.OraChildObject == currentOraObject)
                {
                    Int32 refColumnOrdinal = oraDataReader.GetOrdinal(currentOraLink.RefColumn);

                    // A null reference column gives a link with no target key; any other value is
                    // converted the same way as SYS_KEY.
                    Nullable<UInt64> refSysKey = oraDataReader.IsDBNull(refColumnOrdinal) ? null : (Nullable<UInt64>)Convert.ToUInt64(oraDataReader.GetDecimal(refColumnOrdinal));
                    dataInstance.LinkData.Add(new PLinkData(currentOraLink.Name, refSysKey));
                }

            }
            
            return dataInstance;
        }


        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Closing the connection ends the session opened in Open; Close simply forwards here.
        /// </summary>
        public void Dispose()
        {
            this.oraConnection.Close();
        }

        //Inner-classes
        private class PCreateSelectStringOracleAttributeHandler : POracleAttributeHandler
        {
            /// <summary>
            /// The builder belongs to CreateSelectAttributesString; each overload appends column
            /// names, each followed by ", ".
            /// </summary>
            private readonly StringBuilder selectAttributesSB;


            public PCreateSelectStringOracleAttributeHandler(StringBuilder selectAttributesSB)
            {
                this.selectAttributesSB = selectAttributesSB;
            }

            public void HandleOracleAttribute(POracleStringAttribute oraAttribute)
            {
                selectAttributesSB.Append(oraAttribute.SysName + ", ");
            }

            public void HandleOracleAttribute(POracleNumberAttribute oraAttribute)
            {
                selectAttributesSB.Append(oraAttribute.SysName + ", ");
            }

            public void HandleOracleAttribute(POracleDateAttribute oraAttribute)
            {
                selectAttributesSB.Append(oraAttribute.SysName + ", ");
            }

            public void HandleOracleAttribute(POracleTimeAttribute oraAttribute)
            {
                selectAttributesSB.Append(oraAttribute.SysName + ", ");
            }

            /// <summary>
            /// A file attribute contributes its value column and its T_ column, plus the H_ column
            /// only when HasHashColumn is set; the value reader reads these same names.
            /// </summary>
            public void HandleOracleAttribute(POracleFileAttribute oraAttribute)
            {
                selectAttributesSB.Append(oraAttribute.SysName + ", ");
                selectAttributesSB.Append("T_" + oraAttribute.SysName + ", ");
                if (oraAttribute.HasHashColumn)
                    selectAttributesSB.Append("H_" + oraAttribute.SysName + ", ");
            }

            /// <summary>
            /// Image attributes have no T_ column, only the value and an optional H_ column.
            /// </summary>
            public void HandleOracleAttribute(POracleImageAttribute oraAttribute)
            {
                selectAttributesSB.Append(oraAttribute.SysName + ", ");
                if (oraAttribute.HasHashColumn)
                    selectAttributesSB.Append("H_" + oraAttribute.SysName + ", ");
            }

            /// <summary>
            /// Gaby attributes always select the AD_ and NI_ columns besides the value, plus an
            /// optional H_ column.
            /// </summary>
            public void HandleOracleAttribute(POracleGabyAttribute oraAttribute)
            {
                selectAttributesSB.Append(oraAttribute.SysName + ", ");
                selectAttributesSB.Append("AD_" + oraAttribute.SysName + ", ");
                selectAttributesSB.Append("NI_" + oraAttribute.SysName + ", ");
                if (oraAttribute.HasHashColumn)
                    selectAttributesSB.Append("H_" + oraAttribute.SysName + ", ");
            }
        }

        /// <summary>
        /// Reads each attribute kind from the current row and keeps the result for
        /// GetLastAttributeValue; one instance is reused for every attribute of a row.
        /// </summary>
        private class PGetAttributeValueOracleAttributeHandler : POracleAttributeHandler
        {
            //pole
            private readonly OracleDataReader oraDataReader;
        
            private PAttributeValue lastAttributeValue;


            //c-tor
            public PGetAttributeValueOracleAttributeHandler(OracleDataReader oraDataReader)
            {
                this.oraDataReader = oraDataReader;
                this.lastAttributeValue = null;
            }

            public PAttributeValue GetLastAttributeValue()
            {
                return lastAttributeValue; 
            }

            /// <summary>
            /// Looks the column up by the attribute's SysName and turns a database null into a C#
            /// null, so the typed handlers below can cast it and pass null on to their value
            /// objects.
            /// </summary>
            private Object GetValueFromOracle(POracleAttribute oraAttribute)
            {
                Int32 attributeOrdinal = oraDataReader.GetOrdinal(oraAttribute.SysName);
                return oraDataReader.IsDBNull(attributeOrdinal) ? null : oraDataReader.GetValue(attributeOrdinal);
            }

            public void HandleOracleAttribute(POracleStringAttribute oraAttribute)
            {
                lastAttributeValue = new PStringAttributeValue((String)GetValueFromOracle(oraAttribute));
            }

            public void HandleOracleAttribute(POracleNumberAttribute oraAttribute)
            {
                // The cast unboxes the provider's decimal, or yields null for a database null.
                lastAttributeValue = new PNumberAttributeValue((Nullable<Decimal>)GetValueFromOracle(oraAttribute));
            }

            public void HandleOracleAttribute(POracleDateAttribute oraAttribute)
            {
                lastAttributeValue = new PDateAttributeValue((Nullable<DateTime>)GetValueFromOracle(oraAttribute));
            }

            /// <summary>
            /// The TIME column is read as a string and parsed with DateTime.TryParse under the
            /// current culture. Null or unparsable text becomes a null date rather than an error,
            /// and the result is stored as a date value.
            /// </summary>
            public void HandleOracleAttribute(POracleTimeAttribute oraAttribute)
            {
                Object attributeValue = GetValueFromOracle(oraAttribute);

                Nullable<DateTime> liTime = null;

                DateTime temp;
                //parse value to DateTime
                if (null != attributeValue && DateTime.TryParse((String)attributeValue, out temp))
                    liTime = temp;
                
                lastAttributeValue = new PDateAttributeValue(liTime);
            }

            /// <summary>
            /// The extra columns are only read when the main value is present. A null T_ value
            /// discards the content as well, so a file without a type is reported as empty. The H_
            /// column is read only when a type was found and HasHashColumn is set.
            /// </summary>
            public void HandleOracleAttribute(POracleFileAttribute oraAttribute)
            {
                Byte[] binValue = (Byte[])GetValueFromOracle(oraAttribute);
                String type = null;
                String hash = null;

                if (null != binValue)
                {
                    Int32 typeOrdinal = oraDataReader.GetOrdinal("T_" + oraAttribute.SysName);
                    if (!oraDataReader.IsDBNull(typeOrdinal))
                    {
                        type = oraDataReader.GetString(typeOrdinal);
                        if (oraAttribute.HasHashColumn)
                        {
                            Int32 hashOrdinal = oraDataReader.GetOrdinal("H_" + oraAttribute.SysName);
                            if (!oraDataReader.IsDBNull(hashOrdinal))
                                hash = oraDataReader.GetString(hashOrdinal);
                        }
                    }
                    else
                        binValue = null;
                }
                lastAttributeValue = new PFileAttributeValue(binValue, type, hash);
            }

            /// <summary>
            /// The H_ column is read only when content exists and the attribute has one; otherwise
            /// hash stays null.
            /// </summary>
            public void HandleOracleAttribute(POracleImageAttribute oraAttribute)
            {
                Byte[] binValue = (Byte[])GetValueFromOracle(oraAttribute);
                String hash = null;

                if (null != binValue && oraAttribute.HasHashColumn)
                {
                    Int32 hashOrdinal = oraDataReader.GetOrdinal("H_" + oraAttribute.SysName);
                    if (!oraDataReader.IsDBNull(hashOrdinal))
                        hash = oraDataReader.GetString(hashOrdinal);
                }

                lastAttributeValue = new PImageAttributeValue(binValue, hash);
            }

            /// <summary>
            /// With no main value all four parts are null; otherwise AD_ and NI_ are read
            /// independently, each null on a database null, and H_ is read when HasHashColumn is
            /// set.
            /// </summary>
            public void HandleOracleAttribute(POracleGabyAttribute oraAttribute)
            {
                Byte[] binValue = (Byte[])GetValueFromOracle(oraAttribute);
                Byte[] adBinValue = null;
                Byte[] niBinValue = null;
                String hash = null;

                if (null != binValue)
                {

                    Int32 adBinValueOrdinal = oraDataReader.GetOrdinal("AD_" + oraAttribute.SysName);
                    if (!oraDataReader.IsDBNull(adBinValueOrdinal))
                        adBinValue = (Byte[])oraDataReader.GetValue(adBinValueOrdinal);

                    
                    Int32 niBinValueOrdinal = oraDataReader.GetOrdinal("NI_" + oraAttribute.SysName);
                    if (!oraDataReader.IsDBNull(niBinValueOrdinal))
                        niBinValue = (Byte[])oraDataReader.GetValue(niBinValueOrdinal);

                    if (oraAttribute.HasHashColumn)
                    {
                        Int32 hashOrdinal = oraDataReader.GetOrdinal("H_" + oraAttribute.SysName);
                        if (!oraDataReader.IsDBNull(hashOrdinal))
                            hash = oraDataReader.GetString(hashOrdinal);
                    }
                }


                lastAttributeValue = new PGabyAttributeValue(binValue, adBinValue, niBinValue, hash);
            }
               
    }

        /// <summary>
        /// Cursor that walks sysInfo.OraObjects by index, starting before the first object.
        /// </summary>
        private class POracleObjectCounter
        {
            //poles
            private readonly POracleSysInfo oraSysInfo;
     
            private POracleObject currentOraObject;
            /// <summary>
            /// -1 means the cursor is before the first object; CurrentOraObject is null in that
            /// state.
            /// </summary>
            private Int32 currentOraObjectIndex;       
            
            
            //c-tor
            public POracleObjectCounter(POracleSysInfo oraSysInfo)
            {
                this.oraSysInfo = oraSysInfo;
                Reset();
            }


            //API
            public void Reset()
            {
                currentOraObject = null;
                currentOraObjectIndex = -1;
            }

            //algorithm: while data_reader.read() - loop...
            public bool MoveToNextOraObject()
            {
                // Pre-increments and compares with the object count: with two objects the index
                // goes from -1 to 0 (true), from 0 to 1 (true) and from 1 to 2 (false). Past the
                // end the cursor resets, so a further call would start again from the first
                // object.
                Boolean moved = (currentOraObjectIndex = currentOraObjectIndex + 1) < oraSysInfo.OraObjects.Count;
                if (moved)
                {
                    currentOraObject = oraSysInfo.OraObjects[currentOraObjectIndex];
                }
                else
                {
                    Reset();
                }

                return moved;
            }

            public POracleObject CurrentOraObject
            {
                get { return currentOraObject; }
            }

        }
    }
}
