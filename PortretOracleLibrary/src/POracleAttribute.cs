/*
 * Abstract base for named Oracle attributes, each of which must route itself to a handler.
 */
using System.Data.OracleClient;

namespace PortretOracleLibrary {
	abstract class POracleAttribute : POracleEntityWithSysName {
	
		public POracleAttribute(string name, string sysName) : base (name, sysName) {
		}
		
		public abstract void InvokeHandler (POracleAttributeHandler oraAttributeHandler);
	}
}
