/*
 * Pairs a non-empty link name with a 64-bit value that may be null. The constructor rejects a null
 * or empty name.
 */
using System;

using PortretDatabaseStructure;

namespace PortretFoundation
{
  public class PLinkData
  {
    public readonly string Name;
    public readonly UInt64? Value;

    public PLinkData(string name, UInt64? value)
    {
      if( name == null )
        throw new ArgumentNullException("Parameter name: name");
      if( name.Length == 0 )
        throw new ArgumentException("Parameter name: name");

      Name = name;
      Value = value;
      return;
    }
  }
}
