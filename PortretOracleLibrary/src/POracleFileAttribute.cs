/*
 * File attribute kind; InvokeHandler selects the handler overload for files, which selects and
 * reads the value, T_ and optional H_ columns.
 */
using System;

namespace PortretOracleLibrary
{
    class POracleFileAttribute : POracleBinaryAttribute
    {
        //c-tor
        public POracleFileAttribute(String name, String sysName, Boolean hasHashColumn)
            : base(name, sysName, hasHashColumn) { }


        public override void InvokeHandler(POracleAttributeHandler oraAttributeHandler)
        {
            oraAttributeHandler.HandleOracleAttribute(this);
        }
    }
}
