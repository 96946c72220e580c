/*
 * Represents one database object together with its attributes, uniqueness constraints and forms.
 * All three collections start empty, and PFirebirdSysInfoBuilder fills them after it has loaded
 * the objects.
 */
using System;

namespace PortretFirebirdLibrary
{
    class PFirebirdObject : PFirebirdEntityWithSysName
    {
        public readonly PFirebirdEntityWithSysNameCollection<PFirebirdAttribute> FbAttributes;
        public readonly PFirebirdEntityWithSysNameCollection<PFirebirdUniq> FbUniqs;
        public readonly PFirebirdEntityWithIdCollection<PFirebirdForm> FbForms;

        public PFirebirdObject(String name, String sysName) : base(name, sysName)
        {
            FbAttributes = new PFirebirdEntityWithSysNameCollection<PFirebirdAttribute>();
            FbUniqs = new PFirebirdEntityWithSysNameCollection<PFirebirdUniq>();
            FbForms = new PFirebirdEntityWithIdCollection<PFirebirdForm>();
        }
    }
}
