/*
 * Produces the database structure by letting the native saver dump it to a temporary XML file and
 * then parsing that file with the XML library's structure builder. The temporary file lives only
 * for the length of one BuildDatabaseStructure call.
 */
using System;
using PortretXmlLibrary;
using PortretFoundation;
using PortretDatabaseStructure;
using System.IO;

namespace PortretOracleLibrary
{
    public class POracleDatabaseStructureBuilder : PDatabaseStructureBuilder
    {
        //pole
        private readonly OracleConnectionParams connectionParams;


        //c-tor
        public POracleDatabaseStructureBuilder(OracleConnectionParams connectionParams)
        {
            if (null == connectionParams)
                throw new ArgumentNullException("Parameter name: connectionParams");

            this.connectionParams = connectionParams;
        }

        //API
        public PortretDatabaseStructure.PDatabaseStructure BuildDatabaseStructure()
        {
            PortretDatabaseStructure.PDatabaseStructure databaseStructure = null;

            // GetTempFileName creates an empty file with a unique name, which the native call then
            // fills.
            string tempXmlFilePath = Path.GetTempFileName();
            try
            {
                int result = OracleBaseStructureSaver.SaveBaseStructureToXml(connectionParams.User,
                                                                             connectionParams.Pass,
                                                                             connectionParams.ConnStr,
                                                                             tempXmlFilePath);
                // Any nonzero status stops the build before parsing. The status name comes from
                // Int32ResultToString, which itself throws ArgumentException for codes outside 0
                // to 4.
                if (0 != result)
                    throw new Exception(String.Format(Resources.SavingBaseStructureToXmlError, OracleBaseStructureSaver.Int32ResultToString(result)));
                                                
                PXmlDatabaseStructureBuilder databaseStructureBuilder = new PXmlDatabaseStructureBuilder(tempXmlFilePath);
                databaseStructure = databaseStructureBuilder.BuildDatabaseStructure();

            }
            finally
            {
                    
                // Errors during deletion are swallowed so they cannot replace an exception already
                // thrown by the save or the parse.
                try
                {
                    File.Delete(tempXmlFilePath);
                }
                catch{}
            }

            return databaseStructure;
        }

    }
}
