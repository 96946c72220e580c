/*
 * Holds the dictionaries, objects and links read from a database. The collections are created
 * empty here, and PFirebirdSysInfoBuilder fills them through these readonly references.
 */
namespace PortretFirebirdLibrary
{
    class PFirebirdSysInfo
    {
        public readonly PFirebirdEntityWithIdCollection<PFirebirdDictionary> FbDictionaries;
        public readonly PFirebirdEntityWithSysNameCollection<PFirebirdObject> FbObjects;
        public readonly PFirebirdEntityWithSysNameCollection<PFirebirdLink> FbLinks;

        public PFirebirdSysInfo()
        {
            FbDictionaries = new PFirebirdEntityWithIdCollection<PFirebirdDictionary>();
            FbObjects = new PFirebirdEntityWithSysNameCollection<PFirebirdObject>();
            FbLinks = new PFirebirdEntityWithSysNameCollection<PFirebirdLink>();
        }
    }
}
