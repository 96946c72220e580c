/*
 * Oracle implementation of PDataSourceProxy: a factory that hands out the worker object for each
 * operation, and all of them share one set of connection parameters. The creator and the inserter
 * it returns throw NotSupportedException, when used or already when constructed. Asking for an
 * updater throws NotImplementedException at once.
 */
using System;
using System.Text;
using PortretFoundation;

namespace PortretOracleLibrary
{
    public class POracleProxy : PDataSourceProxy
    {
        //vars
        private readonly OracleConnectionParams connectionParams;


        //pole
        private readonly POracleConnectionTester oracleConnectionTester;

        //c-tor
        public POracleProxy(OracleConnectionParams connectionParams)
        {
            if (null == connectionParams)
                throw new ArgumentNullException("Parameter name: connectionParams");

            this.connectionParams = connectionParams;

            this.oracleConnectionTester = new POracleConnectionTester(this.connectionParams);
        }


        /// <summary>
        /// Delegates to the tester built once in the constructor;
        /// POracleMTProxy.BeginConnectToDatabase reaches this method.
        /// </summary>
        public void ConnectToDatabaseAsOwner()
        {
            oracleConnectionTester.ConnectToDatabaseAsOwner();
        }
        

        protected override PDatabaseStructureBuilder GetDatabaseStructureBuilder()
        {
            return new POracleDatabaseStructureBuilder(this.connectionParams);
        }

        protected override PDataSourceCreator GetDataSourceCreator()
        {
            return new POracleDatabaseCreator();
        }

        protected override PDataSourceUpdater GetDataSourceUpdater()
        {
            throw new NotImplementedException("PDataSourceUpdater for OracleXmlLibrary does not implemented!");
        }

        protected override PDataSourceDestructor GetDataSourceDestructor()
        {
            return new POracleDestructor();
        }

        /// <summary>
        /// Returns a new reader on each call, so each reader has its own connection and position.
        /// </summary>
        protected override PDataReader GetDataReader()
        {
            return new POracleDataReader(this.connectionParams);
        }

        protected override PDataInserter GetDataInserter()
        {
            // The inserter's constructor itself throws NotSupportedException, so this method never
            // returns.
            return new POracleDataInserter();
        }

        protected override String GetInfoString(String name)
        {
            return Resources.ResourceManager.GetString(name);
        }
    }
}
