/*
 * Removes a Firebird data source by deleting its database file, whose path is fixed when the
 * destructor is constructed.
 */
using System;
using System.IO;

namespace PortretFirebirdLibrary
{
    public class PFirebirdDestructor : PortretFoundation.PDataSourceDestructor
    {
        private readonly FileInfo databaseFile;

        public PFirebirdDestructor(String databaseFilePath)
        {
            databaseFile = new FileInfo(databaseFilePath);
        }

        public void DestructDataSource()
        {
            databaseFile.Delete();
        }
    }
}
