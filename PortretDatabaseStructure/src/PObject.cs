/*
 * A named object that owns its attributes, uniqs and forms. Each collection is bound to this
 * object, so adding a member sets its Object reference and removing the member clears it.
 */
using System;

namespace PortretDatabaseStructure {
	#region Object

	public class PObject : PNamedEntity {
		public readonly PEntityWithObjectOwnerCollection<PAttribute> Attributes;
		public readonly PEntityWithObjectOwnerCollection<PUniq> Uniqs;
		public readonly PEntityWithObjectOwnerCollection<PForm> Forms;

		public PObject(string name)
				: base(name) {
			Attributes = new PEntityWithObjectOwnerCollection<PAttribute>(this);
			Uniqs = new PEntityWithObjectOwnerCollection<PUniq>(this);
			Forms = new PEntityWithObjectOwnerCollection<PForm>(this);
		}
	}

	#endregion
}
