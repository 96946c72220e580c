/*
 * Two structure element types that only forward their values to their base classes: one keyed by
 * name and system name, one by name and integer id.
 */
using System;

namespace PortretFirebirdLibrary
{
    class PFirebirdUniq : PFirebirdEntityWithSysName
    {
        public PFirebirdUniq(string name, string sysName)
            : base(name, sysName)
        {
        }
    }

    class PFirebirdForm : PFirebirdEntityWithId
    {
        public PFirebirdForm(string name, int id)
            : base(name, id)
        {
        }
    }
}
