using System;

namespace PortretFirebirdLibrary
{
    /// <summary>
    /// Adds Id, the number the entity has in the catalogue tables.
    /// </summary>
    abstract class PFirebirdEntityWithId : PFirebirdNamedEntity
    {
        public readonly Int32 Id;

        public PFirebirdEntityWithId(String name, Int32 id)
            : base(name)
        {
            this.Id = id;
        }
    }
}
