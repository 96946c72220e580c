/*
 * A named form entity with an optional id, which the builder attaches to a class.
 */
using System;

namespace PortretXmlLibrary
{
    internal class PXmlForm : PXmlEntityWithId
    {
        public PXmlForm(String name, uint? id)
            : base(name, id)
        {        
        }
    }
}
