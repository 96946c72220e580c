/*
 * Pairs a non-empty attribute name with a non-null typed value. The constructor rejects a null or
 * empty name and a null value, so every instance holds both.
 */
using System;

using PortretDatabaseStructure;

namespace PortretFoundation
{
  public class PAttributeData
  {
    public readonly string Name;
    public readonly PAttributeValue Value;

    public PAttributeData(string name, PAttributeValue value)
    {
      if( name == null )
        throw new ArgumentNullException("Parameter name: name");
      if( name.Length == 0 )
        throw new ArgumentException("Parameter name: name");
      if( value == null )
        throw new ArgumentNullException("Parameter name: value");

      Name = name;
      Value = value;
      return;
    }
  }
}
