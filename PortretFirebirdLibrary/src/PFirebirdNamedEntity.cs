/*
 * Base of the entity classes here, holding a readonly Name that must be neither null nor empty,
 * though a whitespace-only name passes.
 */
using System;

namespace PortretFirebirdLibrary
{
    abstract class PFirebirdNamedEntity
    {
        public readonly String Name;

        public PFirebirdNamedEntity(String name)
        {
            if (null == name)
                throw new ArgumentNullException("Parameter name: name");
            if (0 == name.Length)
                throw new ArgumentException("Parameter name: name");

            this.Name = name;
        }
    }
}
