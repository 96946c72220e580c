/*
 * Holds a name that never changes; a null name throws ArgumentNullException and an empty one
 * throws ArgumentException, so every instance has a usable name.
 */
using System;

namespace PortretXmlLibrary
{
    internal class PXmlNamedEntity
    {
        public readonly String Name;

        public PXmlNamedEntity(String name)
        {
            if (name == null) throw new ArgumentNullException("Parameter name: name");
            if (name.Length == 0) throw new ArgumentException("Parameter name: name");

            Name = name;
        }
    }
}
