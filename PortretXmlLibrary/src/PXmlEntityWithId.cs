/*
 * Adds an optional unsigned id to a named entity; null means the entity has no id.
 */
using System;

namespace PortretXmlLibrary
{
    internal class PXmlEntityWithId : PXmlNamedEntity
    {
        public readonly uint? Id;

        public PXmlEntityWithId(String name, uint? id)
            : base(name)
        {
            Id = id;
        }
    }
}
