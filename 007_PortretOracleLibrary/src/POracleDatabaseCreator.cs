using PortretFoundation;
using PortretDatabaseStructure;

namespace PortretOracleLibrary
{
    public partial class POracleDatabaseCreator : PDataSourceCreator
    {
    }
}
