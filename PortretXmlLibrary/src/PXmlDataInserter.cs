/*
 * An inserter that meets the data-inserter contract but supports no operation: the constructor and
 * each member throw NotSupportedException, so calling the constructor never yields an instance.
 */
using System;
using PortretFoundation;

namespace PortretXmlLibrary
{
    public class PXmlDataInserter : PDataInserter
    {
        public PXmlDataInserter()
		{
            throw new System.NotSupportedException();
		}

        #region PDataInserter Members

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

        /// <summary>
        /// Close adds no behavior of its own; it only delegates to Dispose.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
