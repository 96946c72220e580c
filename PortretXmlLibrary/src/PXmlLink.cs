/*
 * A named relationship entity with an optional id; it holds no parent or child reference.
 */
using System;

namespace PortretXmlLibrary
{
    internal class PXmlLink : PXmlEntityWithId
    {
        public PXmlLink(String name, uint? id) : base(name, id)
        {        
        }
    }
}
