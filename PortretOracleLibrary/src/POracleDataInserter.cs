/*
 * Satisfies the PDataInserter contract for Oracle without implementing any of it: every member
 * throws NotSupportedException, so a caller never gets past construction.
 */
using PortretFoundation;

namespace PortretOracleLibrary
{
    /// <summary>
    /// Insertion into an Oracle source is not supported; even construction throws.
    /// </summary>
    public partial class POracleDataInserter : PDataInserter
    {
        public POracleDataInserter()
        {
            throw new System.NotSupportedException();
        }

        public void Open()
        {
            throw new System.NotSupportedException();
        }

        public void InsertInstance(PDataInstance instance)
        {
            throw new System.NotSupportedException();
        }

        public void Commit()
        {
            throw new System.NotSupportedException();
        }

        public void Dispose()
        {
            throw new System.NotSupportedException();
        }

        //API
        public void Close()
        {
            // Close forwards to Dispose, so it throws NotSupportedException as well.
            Dispose();
        }
    }
}
