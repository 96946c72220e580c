/*
 * An ordered list of entities with ids that refuses duplicates by id or by name. It finds members
 * by id, name or position with linear scans, and returns null instead of throwing when nothing
 * matches.
 */
using System;
using System.Collections.Generic;

namespace PortretXmlLibrary
{
    internal class PXmlEntityWithIdCollection<PXmlType> where PXmlType : PXmlEntityWithId
    {
        #region public constructors

        public PXmlEntityWithIdCollection()
        {
            xmlEntityList = new List<PXmlType>();
        } 

        #endregion

        #region public methods

        /// <summary>
        /// Returns true only when the entity was appended; a clash on either key leaves the list
        /// unchanged. Example: with {A, 5} stored, {B, 5} is refused by id and {A, null} is refused
        /// by name.
        /// </summary>
        public bool Add(PXmlType xmlEntity)
        {
            bool contains = Contains(xmlEntity);
            if (!contains)
            {
                xmlEntityList.Add(xmlEntity);
            }
            return !contains;
        }

        /// <summary>
        /// Removes and returns the first entity with this id, or returns null and changes nothing.
        /// </summary>
        public PXmlType Remove(uint xmlEntityId)
        {
            PXmlType xmlEntity = GetXmlEntityById(xmlEntityId);
            if (xmlEntity != null)
            {
                xmlEntityList.Remove(xmlEntity);
            }

            return xmlEntity;
        }

        #endregion

        #region public properties

        public PXmlType this[int index]
        {
            // An index out of range yields null rather than an exception.
            get { return (index >= 0 && index < xmlEntityList.Count) ? xmlEntityList[index] : null; }
        }

        public PXmlType GetXmlEntityById(uint xmlEntityId)
        {
            foreach (PXmlType xmlEntity in xmlEntityList)
            {
                // Entities without an id never match, so an id lookup cannot reach them.
                if (xmlEntity.Id != null && xmlEntity.Id.Value == xmlEntityId)
                    return xmlEntity;
            }
            return null;
        }

        public PXmlType GetXmlEntityByName(string entityName)
        {
            foreach (PXmlType xmlEntity in xmlEntityList)
            {
                // The comparison is ordinal and case-sensitive, and the first match wins.
                if (xmlEntity.Name.Equals(entityName))
                    return xmlEntity;
            }
            return null;
        }

        public int Count
        {
            get { return xmlEntityList.Count; }
        }

        public bool Contains(PXmlType xmlEntity)
        {
            // The name check still runs when the id finds nothing, so a match on either key counts
            // as a duplicate.
            if (xmlEntity.Id != null && GetXmlEntityById(xmlEntity.Id.Value) != null)
                return true;
            return null != GetXmlEntityByName(xmlEntity.Name);
        } 
        #endregion

        #region private fields

        private readonly List<PXmlType> xmlEntityList;

        #endregion
    }
}
