/*
 * Image attribute kind, built for LONGVARBINARY; InvokeHandler selects the handler overload for
 * the value and its optional H_ column.
 */
using System;

namespace PortretOracleLibrary
{
    class POracleImageAttribute : POracleBinaryAttribute
    {
        //c-tor
        public POracleImageAttribute(String name, String sysName, Boolean hasHashColumn)
            : base(name, sysName, hasHashColumn) { }

        public override void InvokeHandler(POracleAttributeHandler oraAttributeHandler)
        {
            oraAttributeHandler.HandleOracleAttribute(this);
        }
    }
}
