/*
 * Removes an XML data source by deleting its file, whose path is fixed when the destructor is
 * built.
 */
using System;
using PortretFoundation;
using System.IO;

namespace PortretXmlLibrary
{
	public class PXmlDestructor : PDataSourceDestructor
	{
		public PXmlDestructor(String xmlFilePath)
		{
            xmlFile = new FileInfo(xmlFilePath);            
		}

		#region PDataSourceDestructor Members

		public void DestructDataSource()
		{
			// FileInfo.Delete does not throw when the file is already gone.
			xmlFile.Delete();
		}

		#endregion

        #region private fields

        private readonly FileInfo xmlFile;

        #endregion
	}
}
