/*
 * Models the parts of a database structure. Every named entity must have a non-empty name.
 * Entities owned by a PObject get their back-reference only through the internal SetObject, which
 * the owner-aware collections call on add and remove. Each attribute kind overrides InvokeHandler
 * to pass itself to the PAttributeHandler overload for its own type, so code that holds only a
 * PAttribute still reaches the matching handler method without casting. Constructors replace
 * invalid sizes and null strings with defaults, while most setters keep the current value when
 * given one.
 */
using System;
using System.Collections.Generic;

namespace PortretDatabaseStructure {
	#region PEntity

	public abstract class PEntity {
		public PEntity() {
		}
	}

	public abstract class PNamedEntity : PEntity {
		private string name;

		/// <summary>
		/// The constructor throws on a null or empty name and the setter refuses them, so Name is
		/// never null or empty.
		/// </summary>
		public PNamedEntity(string name) {
			if (name == null)
				throw new ArgumentNullException("Parameter name: name");
			if (name.Length == 0)
				throw new ArgumentException("Parameter name: name");
			this.name = name;
		}

		public string Name {
			get {
				return name;
			}

			// A rejected value leaves the old name in place without an error. A new name is not
			// checked against the other members of any collection that already holds this entity.
			set {
				if (value != null && value.Length > 0)
					name = value;
			}
		}
	}

	public abstract class PEntityWithObjectOwner : PNamedEntity {
		/// <summary>
		/// Stays null until a PEntityWithObjectOwnerCollection adds this entity, and goes back to
		/// null when that collection removes it.
		/// </summary>
		private PObject obj;

		public PEntityWithObjectOwner(string name)
				: base(name) {
			obj = null;
		}

		public PObject Object {
			get {
				return obj;
			}
		}

		/// <summary>
		/// Internal so that only the owning collections in this assembly can change the owner.
		/// </summary>
		internal void SetObject(PObject obj) {
			this.obj = obj;
		}
	}

	#endregion

	#region Uniq

	public class PUniq : PEntityWithObjectOwner {
		public readonly PAttributeUniqItemCollection AttrUniqItems;
		public readonly PLinkUniqItemCollection LinkUniqItems;

		public PUniq(string name)
				: base(name) {
			// Both item collections are created with this uniq as their owner.
			AttrUniqItems = new PAttributeUniqItemCollection(this);
			LinkUniqItems = new PLinkUniqItemCollection(this);
		}
	}

	#endregion

	#region Form

	public class PForm : PEntityWithObjectOwner {
		private string body;

		public PForm(string name, string body)
				: base(name) {
			// A null body is stored as an empty string, so Body never returns null.
			this.body = (body != null) ? body : "";
		}

		public string Body {
			get {
				return body;
			}

			set {
				body = (value != null) ? value : "";
			}
		}
	}

	#endregion

	#region PAttribute

	public abstract class PAttribute : PEntityWithObjectOwner {
		/// <summary>
		/// Each concrete attribute implements this as attributeHandler.HandleAttribute(this). The
		/// compiler chooses the overload from the static type of this, which gives one handler call
		/// per attribute kind.
		/// </summary>
		public abstract void InvokeHandler(PAttributeHandler attributeHandler);

		public PAttribute(string name)
				: base(name) {
		}
	}

	#endregion

	#region PStringWithSizeAttribute

	public class PStringWithSizeAttribute : PStringAttribute {
		public const int DefaultSize = 300;

		private int size;
		private bool nullable;
		private bool multigroup;
		private readonly List<Preformat> preformatList;

		public PStringWithSizeAttribute(string name, int size, bool nullable, string defaultValue,
				bool multigroup, Preformat[] preformatArray)
				: base(name, defaultValue) {
			// A zero or negative size falls back to the default, for example 0 becomes 300 while
			// 50 stays 50.
			this.size = (size > 0) ? size : DefaultSize;
			this.nullable = nullable;
			this.multigroup = multigroup;
			// The array's elements are copied into a new list, so later changes to the caller's
			// array are not seen here. The list itself is exposed through PreformatList and can be
			// changed by callers.
			preformatList = (preformatArray != null)
				? new List<Preformat>(preformatArray)
				: new List<Preformat>();
		}

		/// <summary>
		/// Uses size 300, nullable, no default value, no multigroup and no preformats.
		/// </summary>
		public PStringWithSizeAttribute(string name)
				: this(name, DefaultSize, true, null, false, null) {
		}

		public int Size {
			get {
				return size;
			}

			set {
				if (value > 0)
					size = value;
			}
		}

		public bool Nullable {
			get {
				return nullable;
			}

			set {
				nullable = value;
			}
		}
			
		public bool Multigroup {
			get {
				return multigroup;
			}

			set {
				multigroup = value;
			}
		}

		public List<Preformat> PreformatList {
			get {
				return preformatList;
			}
		}

		public override void InvokeHandler(PAttributeHandler attributeHandler) {
			attributeHandler.HandleAttribute(this);
		}
	}

	#endregion

	#region Dictionary

	public class PDictionaryAttribute : PStringWithSizeAttribute {
		private PDictionary dictionary;
		private bool inlist;

		public PDictionaryAttribute(string name, int size, bool nullable, string defaultValue,
				bool multigroup, Preformat[] preformatArray, PDictionary dictionary, bool inlist)
				: base(name, size, nullable, defaultValue, multigroup, preformatArray) {
			// A dictionary is required here, and the Dictionary setter ignores null, so the
			// reference is never null.
			if (dictionary == null)
				throw new ArgumentNullException("Parameter name: dictionary");
			this.dictionary = dictionary;
			this.inlist = inlist;
		}

		public PDictionaryAttribute(string name, PDictionary dictionary)
				: this(name, DefaultSize, true, null, false, null, dictionary, false) {
		}

		public PDictionary Dictionary {
			get {
				return dictionary;
			}

			set {
				if (value != null)
					dictionary = value;
			}
		}

		public bool Inlist {
			get {
				return inlist;
			}

			set {
				inlist = value;
			}
		}

		/// <summary>
		/// This override is needed because the inherited one would call the
		/// PStringWithSizeAttribute overload instead of the dictionary one.
		/// </summary>
		public override void InvokeHandler(PAttributeHandler attributeHandler) {
			attributeHandler.HandleAttribute(this);
		}
	}

	#endregion

	#region Number

	public class PNumberAttribute : PAttribute {
		protected const byte DefaultSize = 10;

		private byte size;
		private byte precision;
		private bool nullable;
		private Decimal? defaultValue;

		public PNumberAttribute(string name, byte size, byte precision,
				bool nullable, Decimal? defaultValue)
				: base(name) {
			// A zero size becomes 10, and precision is capped at the resulting size: size 5 with
			// precision 8 stores precision 5.
			this.size = (size > 0) ? size : DefaultSize;
			this.precision = (precision <= this.size) ? precision : this.size;
			this.nullable = nullable;
			this.defaultValue = defaultValue;
		}

		public PNumberAttribute(string name)
				: this(name, DefaultSize, 0, true, null) {
		}

		public byte Size {
			get {
				return size;
			}

			set {
				size = value;
			}
		}

		public byte Precision {
			get {
				return precision;
			}

			set {
				// A value larger than the current Size is ignored, so with size 10 a precision of
				// 12 is rejected and the old one is kept.
				if (value <= size)
					precision = value;
			}
		}

		public bool Nullable {
			get {
				return nullable;
			}

			set {
				nullable = value;
			}
		}
		
		public Decimal? DefaultValue {
			get {
				return defaultValue;
			}

			set {
				defaultValue = value;
			}
		}

		public override void InvokeHandler(PAttributeHandler attributeHandler) {
			attributeHandler.HandleAttribute(this);
		}
	}

	#endregion

	#region Date

	public class PDateAttribute : PAttribute {
		private bool nullable;
		private bool todayDefaultValue;
		private DateTime? defaultValue;

		public PDateAttribute(string name, bool nullable, bool todayDefaultValue, DateTime? defaultValue)
				: base(name) {
			this.nullable = nullable;
			this.todayDefaultValue = todayDefaultValue;
			// The two options are exclusive: when todayDefaultValue is true, any explicit default
			// passed in is dropped.
			this.defaultValue = (this.todayDefaultValue) ? null : defaultValue;
		}

		public PDateAttribute(string name)
				: this(name, true, false, null) {
		}

		public bool Nullable {
			get {
				return nullable;
			}

			set {
				nullable = value;
			}
		}
		
		public bool TodayDefaultValue {
			get {
				return todayDefaultValue;
			}

			// Switching the flag on clears the stored default, and switching it off again does not
			// restore that default.
			set {
				todayDefaultValue = value;
				if (todayDefaultValue)
					defaultValue = null;
			}
		}

		public DateTime? DefaultValue {
			get {
				return defaultValue;
			}

			set {
				// While the today flag is set, assignments are ignored, so the flag must be
				// cleared before setting an explicit date.
				if (!todayDefaultValue)
					defaultValue = value;
			}
		}

		public override void InvokeHandler(PAttributeHandler attributeHandler) {
			attributeHandler.HandleAttribute(this);
		}
	}

	#endregion

	#region Time

	public class PTimeAttribute : PAttribute {
		private bool nullable;
		private bool nowDefaultValue;
		private DateTime? defaultValue;

		public PTimeAttribute(string name, bool nullable, bool nowDefaultValue, DateTime? defaultValue)
				: base(name) {
			this.nullable = nullable;
			this.nowDefaultValue = nowDefaultValue;
			// Works the same way as the date attribute: nowDefaultValue being true discards the
			// explicit default.
			this.defaultValue = (this.nowDefaultValue) ? null : defaultValue;
		}

		public PTimeAttribute(string name)
				: this(name, true, false, null) {
		}

		public bool Nullable {
			get {
				return nullable;
			}

			set {
				nullable = value;
			}
		}
		
		public bool NowDefaultValue {
			get {
				return nowDefaultValue;
			}

			set {
				nowDefaultValue = value;
				if (nowDefaultValue)
					defaultValue = null;
			}
		}

		public DateTime? DefaultValue {
			get {
				return defaultValue;
			}

			set {
				// Ignored while nowDefaultValue is true.
				if (!nowDefaultValue)
					defaultValue = value;
			}
		}

		public override void InvokeHandler(PAttributeHandler attributeHandler) {
			attributeHandler.HandleAttribute(this);
		}
	}

	#endregion

	#region Image

	public class PImageAttribute : PAttribute {
		protected const int DefaultSize = 100;

		private int size;

		public PImageAttribute(string name, int size)
				: base(name) {
			// A zero or negative size falls back to 100.
			this.size = (size > 0) ? size : DefaultSize;
		}

		public PImageAttribute(string name)
				: this(name, DefaultSize) {
		}

		public int Size {
			get {
				return size;
			}

			set {
				if (value > 0)
					size = value;
			}
		}

		public override void InvokeHandler(PAttributeHandler attributeHandler) {
			attributeHandler.HandleAttribute(this);
		}
	}

	#endregion

	#region File

	public class PFileAttribute : PAttribute {
		protected const int DefaultSize = 100;

		private int size;

		public PFileAttribute(string name, int size)
				: base(name) {
			// A zero or negative size falls back to 100, and the Size setter ignores such values
			// later on.
			this.size = (size > 0) ? size : DefaultSize;
		}

		public PFileAttribute(string name)
				: this(name, DefaultSize) {
		}

		public int Size {
			get {
				return size;
			}

			set {
				if (value > 0)
					size = value;
			}
		}

		public override void InvokeHandler(PAttributeHandler attributeHandler) {
			attributeHandler.HandleAttribute(this);
		}
	}

	#endregion

	#region Gaby

	public class PGabyAttribute : PAttribute {
		/// <summary>
		/// Carries nothing beyond its name and owner.
		/// </summary>
		public PGabyAttribute(string name)
				: base(name) {
		}

		public override void InvokeHandler(PAttributeHandler attributeHandler) {
			attributeHandler.HandleAttribute(this);
		}
	}

	#endregion
}
