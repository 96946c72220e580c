/*
 * A named dictionary whose values hang under a root item with an empty value. The root is bound to
 * this dictionary at construction, so children added under it inherit it.
 */
using System;

namespace PortretDatabaseStructure {
	#region PDictionary

	public class PDictionary : PNamedEntity {
		public readonly PDictionaryType Type;
		public readonly PDictItem RootDictItem;

		public PDictionary(string name, PDictionaryType type)
				: base(name) {
			Type = type;
			RootDictItem = new PDictItem(null);
			RootDictItem.SetDictionary(this);
		}
	}

	public enum PDictionaryType {
		Simple
	}

	#endregion
}
