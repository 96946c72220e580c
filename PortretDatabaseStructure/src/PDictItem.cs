/*
 * Builds dictionary values as a tree. Each item owns a collection of children. Adding a child sets
 * its parent and pushes the owner's dictionary down through its whole subtree, and removing it
 * clears both. Items are told apart by Value within one collection, so a value already present
 * there cannot be added again.
 */
using System;
using System.Collections.Generic;

namespace PortretDatabaseStructure {
	#region PDictItem

	public class PDictItem : PEntity {
		private string value;
		private PDictionary dictionary;
		private PDictItem parentDictItem;
		public readonly PDictItemCollection ChildDictItems;

		public PDictItem(string value)
				: base() {
			// A null value is stored as an empty string, and the setter ignores null, so Value is
			// never null.
			this.value = (value != null) ? value : "";
			dictionary = null;
			parentDictItem = null;
			ChildDictItems = new PDictItemCollection(this);
		}

		public string Value {
			get {
				return value;
			}

			set {
				if (value != null)
					this.value = value;
			}
		}

		public PDictionary Dictionary {
			get {
				return dictionary;
			}
		}

		public PDictItem ParentDictItem {
			get {
				return parentDictItem;
			}
		}

		/// <summary>
		/// Recursive over the children, so attaching a subtree under a dictionary-bound item
		/// updates every descendant.
		/// </summary>
		internal void SetDictionary(PDictionary dictionary) {
			this.dictionary = dictionary;
			for (int i = 0; i < ChildDictItems.Count; i++)
				ChildDictItems[i].SetDictionary(dictionary);
		}

		internal void SetParentDictItem(PDictItem dictItem) {
			parentDictItem = dictItem;
		}
	}

	#endregion

	#region PDictItemCollection

	public class PDictItemCollection {
		private readonly PDictItem ownerDictItem;
		private readonly List<PDictItem> dictItemList;

		public PDictItemCollection(PDictItem dictItem) {
			if (dictItem == null)
				throw new ArgumentNullException("Parameter name: dictItem");
			ownerDictItem = dictItem;
			dictItemList = new List<PDictItem>();
		}

		/// <summary>
		/// Returns false for a value already present, because Contains matches by value and not by
		/// reference. A null item throws when Contains reads its Value.
		/// </summary>
		public bool Add(PDictItem dictItem) {
			bool present = Contains(dictItem);
			if (!present) {
				dictItemList.Add(dictItem);
				dictItem.SetDictionary(ownerDictItem.Dictionary);
				dictItem.SetParentDictItem(ownerDictItem);
			}
			return !present;
		}

		/// <summary>
		/// Only the first child with an equal value is removed, and its detached subtree is left
		/// with no dictionary.
		/// </summary>
		public void Remove(string dictItemValue) {
			PDictItem dictItem = GetDictItem(dictItemValue);
			if (dictItem != null) {
				dictItem.SetParentDictItem(null);
				dictItem.SetDictionary(null);
				dictItemList.Remove(dictItem);
			}
		}

		public PDictItem this[int index] {
			get {
				// An index out of range returns null instead of throwing.
				return (index >= 0 && index < dictItemList.Count)
					? dictItemList[index]
					: null;
			}
		}

		public PDictItem GetDictItem(string dictItemValue) {
			foreach (PDictItem dictItem in dictItemList) {
				// String.Equals is ordinal and case-sensitive, and a null argument matches no
				// item.
				if (dictItem.Value.Equals(dictItemValue))
					return dictItem;
			}
			return null;
		}

		public int Count {
			get {
				return dictItemList.Count;
			}
		}

		public bool Contains(PDictItem dictItem) {
			return (GetDictItem(dictItem.Value) != null);
		}
	}

	#endregion
}
