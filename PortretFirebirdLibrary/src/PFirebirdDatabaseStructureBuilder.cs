using FirebirdSql.Data.FirebirdClient;


using PortretDatabaseStructure;
using PortretFirebirdLibrary;
using PortretFoundation;

namespace PortretFirebirdLibrary
{
    /// <summary>
    /// Reading the structure of an FDB file is not supported; even construction throws.
    /// </summary>
    public class PFirebirdDatabaseStructureBuilder : PDatabaseStructureBuilder
    {
        public PFirebirdDatabaseStructureBuilder(string databaseFilePath)
        {
            throw new System.NotSupportedException();
        }

        public PDatabaseStructure BuildDatabaseStructure()
        {
            throw new System.NotSupportedException();
        }
    }
}
