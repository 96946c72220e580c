/*
 * Adds a required SysName to the required Name of POracleNamedEntity. The reader puts SysName into
 * its queries as the table or column name, while Name labels the data it produces.
 */
using System;

namespace PortretOracleLibrary
{
    abstract class POracleEntityWithSysName : POracleNamedEntity
    {
        public readonly String SysName;

        //c-tor
        public POracleEntityWithSysName(String name, String sysName)
            : base(name)
        {
            if (null == sysName)
                throw new ArgumentNullException("Parameter name: sysName");
            if (0 == sysName.Length)
                throw new ArgumentException("Parameter name: sysName");

            this.SysName = sysName;
        }
    }
}
