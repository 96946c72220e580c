/*
 * Ties a Firebird database file to the generic data-source proxy: each overridden factory method
 * builds the Firebird-specific helper for one task. The creator, updater, structure builder,
 * destructor and inserter all receive the file's absolute path. Creation parameters go only to the
 * creator, so they must be set before creation is requested.
 */
using System;
using System.IO;
using System.Resources;
using PortretFoundation;
using System.Data;

namespace PortretFirebirdLibrary
{
    public class PFirebirdProxy : PDataSourceProxy
    {
        private readonly FileInfo databaseFile;

        public PFirebirdProxy(string databaseFilePath, FdbCreationParams creationParams)
        {
            // FileInfo resolves a relative path against the current directory when the proxy is
            // constructed, so later directory changes do not move the target file.
            databaseFile = new FileInfo(databaseFilePath);
            this.creationParams = creationParams;
        }

        /// <summary>
        /// Creation parameters start as null here and can be supplied later through CreationParams.
        /// </summary>
        public PFirebirdProxy(string databaseFilePath)
            : this(databaseFilePath, null)
        {
        }

        public string DatabaseFilePath
        {
            get { return databaseFile.FullName; }
        }

        private FdbCreationParams creationParams;

        public FdbCreationParams CreationParams
        {
            get { return creationParams; }
            set { creationParams = value; }
        }

        protected override PDatabaseStructureBuilder GetDatabaseStructureBuilder()
        {
            return new PFirebirdDatabaseStructureBuilder(databaseFile.FullName);
        }

        protected override PDataSourceCreator GetDataSourceCreator()
        {
            return new PFirebirdDatabaseCreator(databaseFile.FullName, creationParams);
        }

        protected override PDataSourceUpdater GetDataSourceUpdater()
        {
            return new PFirebirdDatabaseUpdater(databaseFile.FullName);
        }

        protected override PDataSourceDestructor GetDataSourceDestructor()
        {
            return new PFirebirdDestructor(databaseFile.FullName);
        }

        protected override PDataReader GetDataReader()
        {
            // Unlike the other helpers, the reader gets no database path.
            return new PFirebirdDataReader();
        }

        protected override PDataInserter GetDataInserter()
        {
            return new PFirebirdDataInserter(databaseFile.FullName);
        }

        protected override string GetInfoString(string name)
        {
            // GetString returns null for a name that has no entry in the library's resources.
            return Resources.ResourceManager.GetString(name);
        }
    }
}
