/*
 * A date-kind attribute that dispatches itself to a handler.
 */
using System.Windows.Forms;
using PortretFoundation;
using PortretDatabaseStructure;
using System.Data.OracleClient;
using System.Data.OleDb;

namespace PortretOracleLibrary {
	class POracleDateAttribute : POracleAttribute {
		
		public POracleDateAttribute(string name, string sysName) : base (name, sysName) {
		}

		public override void InvokeHandler(POracleAttributeHandler oraAttributeHandler) {
			// Passing this, statically typed as the date class, makes overload resolution pick the
			// handler's date-specific method.
			oraAttributeHandler.HandleOracleAttribute(this);
		}
	}
}
