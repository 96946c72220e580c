/*
 * Adds to a name and system name an attribute collection, created empty here and never replaced
 * because the field is readonly.
 */
namespace PortretOracleLibrary
   {
   internal class POracleObject : POracleEntityWithSysName
      {
      public readonly POracleEntityWithSysNameCollection<POracleAttribute> OraAttributes;
      public POracleObject(string name, string sysName) : base(name, sysName)
         {
         OraAttributes = new POracleEntityWithSysNameCollection<POracleAttribute>();
         }
      }
   }
