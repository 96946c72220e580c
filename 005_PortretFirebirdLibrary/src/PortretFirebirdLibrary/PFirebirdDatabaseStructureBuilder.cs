using FirebirdSql.Data.FirebirdClient;


using PortretDatabaseStructure;
using PortretFirebirdLibrary;
using PortretFoundation;

namespace PortretFirebirdLibrary
{
    /// <summary>
    /// No members are declared here; all behavior comes from the base class.
    /// </summary>
    public class PFirebirdDatabaseStructureBuilder : PDatabaseStructureBuilder
    {
    }
}
