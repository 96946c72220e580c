/*
 * Describes one object kind by name and optional id, with collections of attribute and form
 * definitions; the reader resolves each ATTR element against XmlAttributes.
 */
namespace PortretXmlLibrary
{
    internal class PXmlObject : PXmlEntityWithId
    {
        public readonly PXmlEntityWithIdCollection<PXmlAttribute> XmlAttributes;
        public readonly PXmlEntityWithIdCollection<PXmlForm> XmlForms;

        public PXmlObject(string name, uint? id)
            : base(name, id)
        {
            XmlAttributes = new PXmlEntityWithIdCollection<PXmlAttribute>();
            XmlForms = new PXmlEntityWithIdCollection<PXmlForm>();
        }
    }
}
