/*
 * A link joins a parent object to a different child object under a name and carries a delcascade
 * flag. A bilink pairs two links, and its collection treats each pair as unordered, matching by
 * link names in either order. Because of this, a pair and its reverse count as the same entry.
 */
using System;

namespace PortretDatabaseStructure {
	#region PLink

	public class PLink : PNamedEntity {
		public readonly PObject ParentObject;
		public readonly PObject ChildObject;
		private bool delcascade;

		public PLink(string name, PObject parentObject, PObject childObject, bool delcascade)
				: base(name) {
			if (parentObject == null)
				throw new ArgumentNullException("Parameter name: parentObject");
			if (childObject == null)
				throw new ArgumentNullException("Parameter name: childObject");
			// The check compares references, so one object cannot be linked to itself, though two
			// separate objects with the same name can be.
			if (parentObject == childObject)
				throw new ArgumentException("Parameter names: parentObject, childObject");
			ParentObject = parentObject;
			ChildObject = childObject;
			this.delcascade = delcascade;
		}

		public bool Delcascade {
			get {
				return delcascade;
			}

			set {
				delcascade = value;
			}
		}
	}

	#endregion

	#region PBiLink

	public class PBiLink : PEntity {
		public readonly PLink Link1;
		public readonly PLink Link2;

		public PBiLink(PLink link1, PLink link2) {
			if (link1 == null)
				throw new ArgumentNullException("Parameter name: link1");
			if (link2 == null)
				throw new ArgumentNullException("Parameter name: link2");
			Link1 = link1;
			Link2 = link2;
		}
	}

	#endregion

	#region PBiLinkCollection

	public class PBiLinkCollection {
		private readonly System.Collections.Generic.List<PBiLink> bilinkList;

		public PBiLinkCollection() {
			bilinkList = new System.Collections.Generic.List<PBiLink>();
		}

		public bool Add(PBiLink bilink) {
			bool present = Contains(bilink);
			if (!present)
				bilinkList.Add(bilink);
			return !present;
		}

		/// <summary>
		/// Finds the pair by names in either order, and does nothing if no pair matches.
		/// </summary>
		public void Remove(string link1Name, string link2Name) {
			PBiLink bilink = GetBiLink(link1Name, link2Name);
			if (bilink != null)
				bilinkList.Remove(bilink);
		}

		public PBiLink this[int index] {
			get {
				// An index out of range returns null instead of throwing.
				return (index >= 0 && index < bilinkList.Count)
					? bilinkList[index]
					: null;
			}
		}

		public PBiLink GetBiLink(string link1Name, string link2Name) {
			foreach (PBiLink bilink in bilinkList) {
				// Order does not matter: a stored pair (A, B) is found by GetBiLink("B", "A") as
				// well as by GetBiLink("A", "B").
				if ((bilink.Link1.Name.Equals(link1Name)
				     && bilink.Link2.Name.Equals(link2Name))
				    || (bilink.Link1.Name.Equals(link2Name)
				        && bilink.Link2.Name.Equals(link1Name))) {
					return bilink;
				}
			}
			return null;
		}

		public int Count {
			get {
				return bilinkList.Count;
			}
		}

		public bool Contains(PBiLink bilink) {
			// Because the lookup ignores order, adding (B, A) after (A, B) returns false.
			return (GetBiLink(bilink.Link1.Name, bilink.Link2.Name) != null);
		}
	}

	#endregion
}
