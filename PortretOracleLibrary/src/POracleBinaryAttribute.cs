/*
 * Base for attribute kinds that may have an H_ column alongside their value; the structure builder
 * sets HasHashColumn when that column exists.
 */
using System;

namespace PortretOracleLibrary
{
    abstract class POracleBinaryAttribute : POracleAttribute
    {
        public readonly Boolean HasHashColumn;

        //c-tor
        public POracleBinaryAttribute(String name, String sysName, Boolean hasHashColumn)
            : base(name, sysName)
        {
            this.HasHashColumn = hasHashColumn;
        }
    }
}
