/*
 * Gaby attribute kind; InvokeHandler selects the handler overload that selects and reads the
 * value, AD_, NI_ and optional H_ columns.
 */
using System;

namespace PortretOracleLibrary
{
    class POracleGabyAttribute : POracleBinaryAttribute
    {
        //c-tor
        public POracleGabyAttribute(String name, String sysName, Boolean hasHashColumn)
            : base(name, sysName, hasHashColumn) { }

        public override void InvokeHandler(POracleAttributeHandler oraAttributeHandler)
        {
            oraAttributeHandler.HandleOracleAttribute(this);
        }
    }
}
