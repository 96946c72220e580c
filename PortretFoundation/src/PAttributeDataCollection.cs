/*
 * Keeps attribute data in insertion order with unique names. Add, Remove and Contains all find
 * entries by name through the linear scan in GetAttributeData, and the indexer returns null
 * instead of throwing when the index is out of range.
 */
using System.Collections.Generic;

namespace PortretFoundation
{
  public class PAttributeDataCollection
  {
    private readonly List<PAttributeData> attributeDataList;

    public PAttributeDataCollection()
    {
      attributeDataList = new List<PAttributeData>();
    }

    public bool Add(PAttributeData attributeData)
    {
      // Duplicates are judged by name only. A second entry named "Age" is refused whatever its
      // value, and Add returns false. A null argument throws here, because Contains reads its
      // Name.
      bool contains = Contains(attributeData);
      if( !contains )
        attributeDataList.Add(attributeData);

      return !contains;
    }

    public PAttributeData Remove(string attributeName)
    {
      PAttributeData attributeData = GetAttributeData(attributeName);
      if( attributeData != null )
        attributeDataList.Remove(attributeData);

      return attributeData;
    }

    public PAttributeData this[int index]
    {
      get
      {
        return ( index >= 0 ) && ( index < attributeDataList.Count ) ?
          attributeDataList[index] : null;
      }
    }

    public PAttributeData GetAttributeData(string attributeName)
    {
      foreach( PAttributeData attributeData in attributeDataList )
      {
        // string.Equals is ordinal and case-sensitive, so "Age" and "age" are different
        // attributes. A null attributeName matches nothing and yields null.
        if( attributeData.Name.Equals(attributeName) )
          return attributeData;
      }

      return null;
    }

    public int Count
    {
      get
      {
        return attributeDataList.Count;
      }
    }

    public bool Contains(PAttributeData attributeData)
    {
      return GetAttributeData(attributeData.Name) != null;
    }
  }
}
