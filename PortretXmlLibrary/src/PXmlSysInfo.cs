/*
 * Holds the three collections that the sys-info builder fills from a query file. The fields are
 * read-only references, but the collections themselves stay mutable, and attributes and forms hang
 * off the class objects rather than living here.
 */
namespace PortretXmlLibrary
{
    internal class PXmlSysInfo
    {
        public readonly PXmlEntityWithIdCollection<PXmlDictionary> XmlDictionaries;
        public readonly PXmlEntityWithIdCollection<PXmlObject> XmlObjects;
        public readonly PXmlEntityWithIdCollection<PXmlLink> XmlLinks;

        public PXmlSysInfo()
        {
            XmlDictionaries = new PXmlEntityWithIdCollection<PXmlDictionary>();
            XmlObjects = new PXmlEntityWithIdCollection<PXmlObject>();
            XmlLinks = new PXmlEntityWithIdCollection<PXmlLink>();
        }
    }
}
