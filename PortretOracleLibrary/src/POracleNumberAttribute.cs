/*
 * A number-kind attribute that hands itself to a handler so type-specific handling runs without
 * casts.
 */
using System.Windows.Forms;
using System.Data.OracleClient;
using System.Data.OleDb;
using PortretFoundation;
using PortretXmlLibrary;
using PortretDatabaseStructure;


namespace PortretOracleLibrary {
	class POracleNumberAttribute : POracleAttribute {
		
		public POracleNumberAttribute(string name, string sysName) : base (name, sysName) {
		}

		public override void InvokeHandler (POracleAttributeHandler oraAttributeHandler) {
			// This is typed as the number class here, so the compiler binds the handler overload
			// matching numbers.
			oraAttributeHandler.HandleOracleAttribute (this);
		}
	}
}
