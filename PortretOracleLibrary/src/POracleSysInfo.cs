/*
 * Result shared by POracleSysInfoBuilder and the data reader: the objects and the links between
 * them. Each is kept in a collection that rejects an entry whose SysName or Name is already
 * present.
 */
namespace PortretOracleLibrary
{
    class POracleSysInfo
    {
        //poles
        public readonly POracleEntityWithSysNameCollection<POracleObject> OraObjects;
        public readonly POracleEntityWithSysNameCollection<POracleLink> OraLinks;


        //c-tor
        public POracleSysInfo()
        {
            OraObjects = new POracleEntityWithSysNameCollection<POracleObject>();
            OraLinks = new POracleEntityWithSysNameCollection<POracleLink>();
        }


    }
}
