using PortretFoundation;
using PortretDatabaseStructure;

namespace PortretOracleLibrary
{
    /// <summary>
    /// Creating an Oracle source is not supported.
    /// </summary>
    public partial class POracleDatabaseCreator : PDataSourceCreator
    {
        public void CreateDataSource(PDatabaseStructure databaseStructure)
        {
            throw new System.NotSupportedException();
        }
    }
}
