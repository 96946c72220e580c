using PortretFoundation;

namespace PortretOracleLibrary
{
    public partial class POracleDataInserter : PDataInserter
    {
        //API
        public new void Close()
        {
            // Close only delegates to Dispose, so both end the inserter the same way.
            Dispose();
        }
    }
}
