/*
 * Holds one parent-child relation between two catalogue objects. The link's name and SysName come
 * from the base class, and a flag marks cascading delete. Every field is readonly and is set once
 * in the constructor.
 */
using System;

namespace PortretFirebirdLibrary
{
    /// <summary>
    /// A link from a child object to its parent: the child's RefColumn holds the parent's SYS_KEY.
    /// </summary>
    class PFirebirdLink : PFirebirdEntityWithSysName
    {
        public readonly String RefColumn;
        public readonly PFirebirdObject FbParentObject;
        public readonly PFirebirdObject FbChildObject;
        public readonly Boolean Delcascade;

        public PFirebirdLink(String name, String sysName, String refColumn,
                             PFirebirdObject fbParentObject, PFirebirdObject fbChildObject, Boolean delcascade)
            : base(name, sysName)
        {
            // These checks run after the base constructor, so a bad name or sysName is reported
            // before a bad refColumn. Parent and child may be the same object, as nothing compares
            // them.
            if (null == refColumn)
                throw new ArgumentNullException("Parameter name: refColumn");
            if (0 == refColumn.Length)
                throw new ArgumentException("Parameter name: refColumn");
            if (null == fbParentObject)
                throw new ArgumentNullException("Parameter name: fbParentObject");
            if (null == fbChildObject)
                throw new ArgumentNullException("Parameter name: fbChildObject");

            this.RefColumn = refColumn;
            this.FbParentObject = fbParentObject;
            this.FbChildObject = fbChildObject;
            this.Delcascade = delcascade;
        }
    }
}
