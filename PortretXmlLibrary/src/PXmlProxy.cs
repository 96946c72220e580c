/*
 * A data-source proxy for one XML file. It remembers the file and gives each framework operation a
 * newly created worker bound to the file's full path, with nothing cached between calls.
 */
using System;
using System.Text;
using System.IO;
using PortretFoundation;

namespace PortretXmlLibrary
{
	public class PXmlProxy : PDataSourceProxy
	{
        #region public constructors

        public PXmlProxy(string xmlFilePath)
        {
            // FileInfo fixes the full path here, so a relative path is resolved against the
            // current directory at construction.
            xmlFile = new FileInfo(xmlFilePath);
        } 

        #endregion

        #region public properties

        public String XmlFilePath
        {
            get { return xmlFile.FullName; }
        }

        #endregion

        #region PDataSourceProxy members
        
        protected override PDatabaseStructureBuilder GetDatabaseStructureBuilder()
        {
            return new PXmlDatabaseStructureBuilder(xmlFile.FullName);
        }
        
        protected override PDataSourceCreator GetDataSourceCreator()
        {
            return new PXmlQueryCreator();
        }
        
        protected override PDataSourceUpdater GetDataSourceUpdater()
        {
            throw new System.NotImplementedException("PDataSourceUpdater for PortretXmlLibrary does not implemented!");
        }
        
        protected override PDataSourceDestructor GetDataSourceDestructor()
        {
            return new PXmlDestructor(xmlFile.FullName);
        }
        
        protected override PDataReader GetDataReader()
        {
            return new PXmlDataReader(xmlFile.FullName);
        }

        protected override PDataInserter GetDataInserter()
        {
            return new PXmlDataInserter();
        }

		protected override String GetInfoString(String name)
		{
            // No culture is passed, so the current UI culture selects the string; an unknown name
            // yields null.
            return Resources.ResourceManager.GetString(name);
		}
		
		#endregion

        #region private fields

        private readonly FileInfo xmlFile;

        #endregion
	}
}
