/*
 * Defines the two kinds of unique-key item, one wrapping an attribute and one wrapping a link, and
 * a collection for each that belongs to a single PUniq fixed at construction. Add appends an item
 * only when no held item refers to the same attribute or link, then points the item's Uniq at the
 * owning key. Remove finds the item by attribute or link, clears Uniq and drops it. Lookups are
 * linear scans using ==, and the link collection repeats the attribute collection's logic member
 * for member.
 */
using System;
using System.Collections.Generic;

namespace PortretDatabaseStructure {
	#region PUniqItem

	public abstract class PUniqItem : PEntity {
		/// <summary>
		/// Null until a collection adds the item; outside this assembly it can only be read, since
		/// SetUniq is internal.
		/// </summary>
		private PUniq uniq;

		protected PUniqItem() {
			uniq = null;
		}

		public PUniq Uniq {
			get {
				return uniq;
			}
		}

		internal void SetUniq(PUniq uniq) {
			this.uniq = uniq;
		}
	}

	#endregion

	#region PAttributeUniqItem

	public class PAttributeUniqItem : PUniqItem {
		public readonly PAttribute Attribute;

		public PAttributeUniqItem(PAttribute attribute) {
			if (attribute == null)
				throw new ArgumentNullException("Parameter name: attribute");
			// Attribute is readonly, so the item's identity in duplicate checks cannot change
			// after it is added.
			Attribute = attribute;
		}
	}

	#endregion

	#region PAttributeUniqItemCollection

	public class PAttributeUniqItemCollection {
		private readonly PUniq uniq;
		private readonly List<PAttributeUniqItem> uniqItemList;

		public PAttributeUniqItemCollection(PUniq uniq) {
			if (uniq == null)
				throw new ArgumentNullException("Parameter name: uniq");
			this.uniq = uniq;
			uniqItemList = new List<PAttributeUniqItem>();
		}

		/// <summary>
		/// Duplicates are detected by attribute reference, not item identity; it returns false and
		/// leaves the existing item untouched.
		/// </summary>
		public bool Add(PAttributeUniqItem uniqItem) {
			bool present = Contains(uniqItem);
			if (!present) {
				uniqItemList.Add(uniqItem);
				// Uniq is set only after a successful add, so a rejected duplicate keeps whatever
				// Uniq it already had.
				uniqItem.SetUniq(uniq);
			}
			return !present;
		}

		public void Remove(PAttribute attribute) {
			// Items never hold a null attribute, so passing null finds nothing and Remove does
			// nothing.
			PAttributeUniqItem uniqItem = GetUniqItem(attribute);
			if (uniqItem != null) {
				// The back-reference is cleared before removal so the detached item no longer
				// points at this key.
				uniqItem.SetUniq(null);
				uniqItemList.Remove(uniqItem);
			}
		}

		/// <summary>
		/// An index out of range returns null instead of throwing.
		/// </summary>
		public PAttributeUniqItem this[int index] {
			get {
				return (index >= 0 && index < uniqItemList.Count)
					? uniqItemList[index]
					: null;
			}
		}

		public PAttributeUniqItem GetUniqItem(PAttribute attribute) {
			foreach (PAttributeUniqItem uniqItem in uniqItemList) {
				// At most one item can match, because Add refuses a second item for the same
				// attribute.
				if (uniqItem.Attribute == attribute)
					return uniqItem;
			}
			return null;
		}

		public int Count {
			get {
				return uniqItemList.Count;
			}
		}

		public bool Contains(PAttributeUniqItem uniqItem) {
			// Throws NullReferenceException if uniqItem is null.
			return (GetUniqItem(uniqItem.Attribute) != null);
		}
	}

	#endregion

	#region PLinkUniqItem

	public class PLinkUniqItem : PUniqItem {
		public readonly PLink Link;

		public PLinkUniqItem(PLink link) {
			if (link == null)
				throw new ArgumentNullException("Parameter name: link");
			Link = link;
		}
	}

	#endregion

	#region PLinkUniqItemCollection

	public class PLinkUniqItemCollection {
		private readonly PUniq uniq;
		private readonly List<PLinkUniqItem> uniqItemList;

		public PLinkUniqItemCollection(PUniq uniq) {
			if (uniq == null)
				throw new ArgumentNullException("Parameter name: uniq");
			this.uniq = uniq;
			uniqItemList = new List<PLinkUniqItem>();
		}

		/// <summary>
		/// Duplicates are detected by link reference; it returns false when the link is already in
		/// the key.
		/// </summary>
		public bool Add(PLinkUniqItem uniqItem) {
			// As in the attribute collection, a null item makes Contains throw
			// NullReferenceException.
			bool present = Contains(uniqItem);
			if (!present) {
				uniqItemList.Add(uniqItem);
				uniqItem.SetUniq(uniq);
			}
			return !present;
		}

		public void Remove(PLink link) {
			PLinkUniqItem uniqItem = GetUniqItem(link);
			if (uniqItem != null) {
				// Cleared before removal, matching the attribute collection, so the detached item
				// no longer points at this key.
				uniqItem.SetUniq(null);
				uniqItemList.Remove(uniqItem);
			}
		}

		public PLinkUniqItem this[int index] {
			get {
				return (index >= 0 && index < uniqItemList.Count)
					? uniqItemList[index]
					: null;
			}
		}

		public PLinkUniqItem GetUniqItem(PLink link) {
			foreach (PLinkUniqItem uniqItem in uniqItemList) {
				if (uniqItem.Link == link)
					return uniqItem;
			}
			return null;
		}

		public int Count {
			get {
				return uniqItemList.Count;
			}
		}

		public bool Contains(PLinkUniqItem uniqItem) {
			return (GetUniqItem(uniqItem.Link) != null);
		}
	}

	#endregion
}
