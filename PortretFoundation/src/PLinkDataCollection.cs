/*
 * Holds link data in insertion order with unique names. Add refuses a name that is already present
 * and returns false. Remove and Contains look names up through the linear scan in GetLinkValue,
 * and the indexer returns null for positions out of range.
 */
using System.Collections.Generic;

namespace PortretFoundation
{
  public class PLinkDataCollection
  {
    private readonly List<PLinkData> linkDataList;

    public PLinkDataCollection()
    {
      linkDataList = new List<PLinkData>();
    }

    public bool Add(PLinkData linkData)
    {
      bool contains = Contains(linkData);
      if( !contains )
        linkDataList.Add(linkData);

      return !contains;
    }

    public PLinkData Remove(string linkName)
    {
      PLinkData linkData = GetLinkValue(linkName);
      if( linkData != null )
        linkDataList.Remove(linkData);

      return linkData;
    }

    public PLinkData this[int index]
    {
      get
      {
        return ( index >= 0 ) && ( index < linkDataList.Count ) ?
          linkDataList[index] : null;
      }
    }

    public PLinkData GetLinkValue(string linkName)
    {
      foreach( PLinkData linkData in linkDataList )
      {
        // The comparison is ordinal and case-sensitive, so "Owner" and "owner" are separate links.
        // The first match is returned.
        if( linkData.Name.Equals(linkName) )
          return linkData;
      }

      return null;
    }

    public int Count
    {
      get
      {
        return linkDataList.Count;
      }
    }

    public bool Contains(PLinkData linkData)
    {
      return GetLinkValue(linkData.Name) != null;
    }
  }
}
