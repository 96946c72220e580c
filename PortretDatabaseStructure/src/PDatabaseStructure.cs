/*
 * Root of the structure model, holding the top-level collections of objects, dictionaries, links,
 * bilinks and users, along with a base name and a default form. The default form is chosen by
 * looking up an existing object and one of its forms by name.
 */
namespace PortretDatabaseStructure {
	#region DatabaseStructure

	public class PDatabaseStructure {
		private string baseName;

		private PForm defaultForm;

		public readonly PNamedEntityCollection<PObject> Objects;
		public readonly PNamedEntityCollection<PDictionary> Dictionaries;
		public readonly PNamedEntityCollection<PLink> Links;
		public readonly PBiLinkCollection BiLinks;
		public readonly PNamedEntityCollection<PUser> Users;

		public PDatabaseStructure(string baseName) {
			// A null or empty name falls back to "DATABASE", so BaseName is never empty.
			this.baseName = (baseName != null && baseName.Length > 0) ? baseName : "DATABASE";
			defaultForm = null;
			Objects = new PNamedEntityCollection<PObject>();
			Dictionaries = new PNamedEntityCollection<PDictionary>();
			Links = new PNamedEntityCollection<PLink>();
			BiLinks = new PBiLinkCollection();
			Users = new PNamedEntityCollection<PUser>();
		}

		public PDatabaseStructure()
				: this(null) {
		}

		public string BaseName {
			get {
				return baseName;
			}
		}

		/// <summary>
		/// Returns false and keeps the current name when the argument is null or empty.
		/// </summary>
		public bool SetBaseName(string baseName) {
			if (baseName != null && baseName.Length > 0) {
				this.baseName = baseName;
				return true;
			}
			return false;
		}

		public PForm DefaultForm {
			get {
				return defaultForm;
			}
		}

		/// <summary>
		/// Returns false and leaves the default unchanged when either the object or the form is not
		/// found. The form is held by reference, and removing it from its object does not clear it
		/// here.
		/// </summary>
		public bool SetDefaultForm(string objectName, string formName) {
			PObject obj = Objects.GetEntity(objectName);
			if (obj != null) {
				PForm form = obj.Forms.GetEntity(formName);
				if (form != null) {
					defaultForm = form;
					return true;
				}
			}
			return false;
		}
	}

	#endregion
}
