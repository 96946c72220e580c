/*
 * An entity with a name, an optional id and a type string that must not be empty; a null or empty
 * type throws before the field is set.
 */
using System;

namespace PortretXmlLibrary
{
    internal class PXmlAttribute : PXmlEntityWithId
    {
        public readonly String Type;

        public PXmlAttribute(String name, uint? id, String type)
            : base(name, id)
        {
            if (type == null) throw new ArgumentNullException("Parameter name: type");
            if (type.Length == 0) throw new ArgumentException("Parameter name: type");

            Type = type;
        }
    }
}
