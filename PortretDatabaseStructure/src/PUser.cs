/*
 * A named user with a fixed password, where a null password is stored as an empty string.
 */
namespace PortretDatabaseStructure {
	#region User

	public class PUser : PNamedEntity {
		public readonly string Password;

		public PUser(string name, string password)
				: base(name) {
			Password = (password != null) ? password : "";
		}
	}

	#endregion
}
