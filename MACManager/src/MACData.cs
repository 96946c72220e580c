/*
 * Plain data holders passed between PMAC.GetMACData and PMAC.SetMACData: per-table control flags,
 * and per-user level and row-limit settings. Every value is fixed when the object is constructed.
 */
using System.Collections.Generic;

namespace MACManager
{
	public class MACData
	{
		public readonly List<ObjectInfo> ObjectsMAC;
		public readonly List<UserInfo> UsersMAC;

		public MACData( List<ObjectInfo> objectsMAC, List<UserInfo> usersMAC )
		{
			this.ObjectsMAC = objectsMAC;
			this.UsersMAC = usersMAC;
		}

		/// <summary>
		/// Starts with two empty lists, which GetMACData fills as it reads rows.
		/// </summary>
		public MACData( )
			: this( new List<ObjectInfo>(), new List<UserInfo>() )
		{
		}
	}

	public class ObjectInfo
	{
		public readonly string ObjectName;
		public readonly string TableName;
		public readonly bool MACIsOn;

		public ObjectInfo( string objectName, string tableName, bool macIsOn )
		{
			this.ObjectName = objectName;
			this.TableName = tableName;
			this.MACIsOn = macIsOn;
		}
	}

	public class UserInfo
	{
		public readonly string Name;
		/// <summary>
		/// GetMACData stores 100 here when the database value is null or outside
		/// MIN_MACL..MAX_MACL.
		/// </summary>
		public readonly int MACLevel;
		public readonly int MaxGetDataCount;

		public UserInfo( string name, int macLevel, int maxGetDataCount )
		{
			this.Name = name;
			this.MACLevel = macLevel;
			this.MaxGetDataCount = maxGetDataCount;
		}
	}
}
