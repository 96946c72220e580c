/*
 * A string-kind attribute that dispatches itself to a handler.
 */
using System.Windows.Forms;
using System.Data.OleDb;
using PortretFoundation;
using PortretDatabaseStructure;
using System.Data.OracleClient;

namespace PortretOracleLibrary {
	class POracleStringAttribute : POracleAttribute {
	
		public POracleStringAttribute(string name, string sysName) : base (name, sysName) {
		}
		
		public override void InvokeHandler (POracleAttributeHandler oraAttributeHandler) {
			// The static type of this selects the handler overload for strings at compile time,
			// not at runtime.
			oraAttributeHandler.HandleOracleAttribute (this);
		}
	}
}
