/*
 * Represents one record of a named object, identified by a 64-bit Id. Its attribute and link
 * values go in collections that the constructor creates empty and callers fill afterwards. An
 * empty or null object name is rejected.
 */
using System;

using PortretDatabaseStructure;

namespace PortretFoundation
{
  public class PDataInstance
  {
    public readonly string ObjectName;
    public readonly UInt64 Id;
    public readonly PAttributeDataCollection AttributeData;
    public readonly PLinkDataCollection LinkData;

    public PDataInstance(string objectName, UInt64 id)
    {
      if( objectName == null )
        throw new ArgumentNullException("Parameter name: objectName");
      if( objectName.Length == 0 )
        throw new ArgumentException("Parameter name: objectName");

      ObjectName = objectName;
      Id = id;
      AttributeData = new PAttributeDataCollection();
      LinkData = new PLinkDataCollection();
      return;
    }
  }
}
