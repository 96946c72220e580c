/*
 * A time-kind attribute that dispatches itself to a handler.
 */
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Windows.Forms;

using PortretDatabaseStructure;
using PortretFoundation;

namespace PortretOracleLibrary {
	class POracleTimeAttribute : POracleAttribute {
		
		public POracleTimeAttribute(string name, string sysName) : base (name, sysName) {

		}
		
		public override void InvokeHandler(POracleAttributeHandler oraAttributeHandler) {
			// Passing this, typed as the time class, lets overload resolution choose the handler's
			// time-specific method.
			oraAttributeHandler.HandleOracleAttribute(this);
		}
	}
}
