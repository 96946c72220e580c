/*
 * Every member of this PDataReader implementation ends in NotSupportedException: the constructor
 * and each method throw it, and Close reaches it by calling Dispose.
 */
using PortretFoundation;

namespace PortretFirebirdLibrary
{
    /// <summary>
    /// Reading data from an FDB file is not supported; even construction throws.
    /// </summary>
    public class PFirebirdDataReader : PDataReader
    {
        /// <summary>
        /// A caller that chooses this reader fails while creating it, before Open or any read
        /// method can run.
        /// </summary>
        public PFirebirdDataReader()
        {
            throw new System.NotSupportedException();
        }

        public void Open()
        {
            throw new System.NotSupportedException();
        }

        public bool ReadNextInstance()
        {
            throw new System.NotSupportedException();
        }

        public PDataInstance GetCurrentInstance()
        {
            throw new System.NotSupportedException();
        }

        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            throw new System.NotSupportedException();
        }
    }
}
