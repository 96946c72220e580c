using PortretDatabaseStructure;
using PortretFoundation;

namespace PortretXmlLibrary
{
    /// <summary>
    /// Creating an XML source is not supported.
    /// </summary>
    public class PXmlQueryCreator : PDataSourceCreator
    {
        public void CreateDataSource(PDatabaseStructure databaseStructure)
        {
            throw new System.NotSupportedException();
        }
    }
}
