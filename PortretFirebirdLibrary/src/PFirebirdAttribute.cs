using System;

namespace PortretFirebirdLibrary
{
    /// <summary>
    /// An attribute of a catalogue object: its display name and the column that holds it.
    /// </summary>
    class PFirebirdAttribute : PFirebirdEntityWithSysName
    {
        public PFirebirdAttribute(String name, String sysName) : base(name, sysName)
        {
        }
    }
}
