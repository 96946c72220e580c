/*
 * Names a dictionary entity by name and optional id, adding no members.
 */
namespace PortretXmlLibrary
{
    internal class PXmlDictionary : PXmlEntityWithId
    {
        public PXmlDictionary(string name, uint? id)
            : base(name, id)
        { }
    }
}
