/*
 * Collections keyed by name. Add rejects an entity whose name is already present, lookups scan the
 * list using case-sensitive Equals, and an index out of range returns default instead of throwing.
 * The owner-aware subclass also sets or clears each entity's owning PObject on a successful add or
 * remove.
 */
using System;
using System.Collections.Generic;

namespace PortretDatabaseStructure {
	#region PNamedEntityCollection

	public class PNamedEntityCollection<PType> where PType : PNamedEntity {
		private readonly List<PType> entityList;

		public PNamedEntityCollection() {
			entityList = new List<PType>();
		}

		public virtual bool Add(PType entity) {
			// Matching is by name, not by reference, so a separate instance with an existing name
			// is rejected and Add returns false.
			bool present = Contains(entity);
			if (!present)
				entityList.Add(entity);
			return !present;
		}

		public virtual PType Remove(string entityName) {
			PType entity = GetEntity(entityName);
			if (entity != null)
				entityList.Remove(entity);
			return entity;
		}

		public PType this[int index] {
			get {
				return (index >= 0 && index < entityList.Count)
					? entityList[index]
					: default(PType);
			}
		}

		public PType GetEntity(string entityName) {
			foreach (PType entity in entityList) {
				if (entity.Name.Equals(entityName))
					return entity;
			}
			return default(PType);
		}

		public int Count {
			get {
				return entityList.Count;
			}
		}

		public bool Contains(PType entity) {
			// A null entity throws when its Name is read.
			return (GetEntity(entity.Name) != null);
		}
	}

	#endregion

	#region PEntityWithObjectOwnerCollection

	public class PEntityWithObjectOwnerCollection<PType> : PNamedEntityCollection<PType>
			where PType : PEntityWithObjectOwner {
		private readonly PObject obj;

		public PEntityWithObjectOwnerCollection(PObject obj)
				: base() {
			if (obj == null)
				throw new ArgumentNullException("Parameter name: obj");
			this.obj = obj;
		}

		public override bool Add(PType entity) {
			bool added = base.Add(entity);
			// The owner is set only when the base Add succeeded, so a rejected duplicate keeps its
			// previous owner.
			if (added)
				entity.SetObject(obj);
			return added;
		}

		public override PType Remove(string entityName) {
			PType entity = base.Remove(entityName);
			// The owner is cleared only when an entity with that name was found and removed.
			if (entity != null)
				entity.SetObject(null);
			return entity;
		}
	}

	#endregion
}
