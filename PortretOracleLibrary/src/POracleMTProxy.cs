/*
 * Wraps an Oracle proxy for use through ActiveObject; BeginConnectToDatabase hands the proxy's
 * owner connection method to ActiveObject.PerformTask and returns its result.
 */
using System;
using PortretFoundation;
using WinFormsAux;

namespace PortretOracleLibrary
{
    public class POracleMTProxy<POracleProxyType> : PDataSourceMTProxy<POracleProxyType> where POracleProxyType : POracleProxy
    {
        //c-tor
        public POracleMTProxy(POracleProxyType oracleProxy)
            : base(oracleProxy)
        {
        }

        public Boolean BeginConnectToDatabase()
        {
            return ActiveObject.PerformTask(dataSourceProxy.ConnectToDatabaseAsOwner);
        }
    }
}
