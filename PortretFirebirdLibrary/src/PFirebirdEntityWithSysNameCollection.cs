/*
 * Keeps an ordered list of entities that have both a Name and a SysName, and refuses any entity
 * whose SysName or Name already matches one in the list. Lookups are linear scans using exact,
 * case-sensitive Equals and return the first match, or null if none matches. The index getter also
 * returns null instead of throwing when the index is out of range.
 */
using System;
using System.Collections.Generic;

namespace PortretFirebirdLibrary
{
    class PFirebirdEntityWithSysNameCollection<PFirebirdType> where PFirebirdType : PFirebirdEntityWithSysName
    {
        private readonly List<PFirebirdType> fbEntityList;

        public PFirebirdEntityWithSysNameCollection()
        {
            fbEntityList = new List<PFirebirdType>();
        }

        public Boolean Add(PFirebirdType fbEntity)
        {
            Boolean res = Contains(fbEntity);

            if (!res)
                fbEntityList.Add(fbEntity);

            // Returns true only when the entity was appended; a duplicate is skipped without an
            // error.
            return !res;
        }

        public PFirebirdType Remove(String fbEntitySysName)
        {
            PFirebirdType fbEntity = GetFbEntityBySysName(fbEntitySysName);

            // An unknown SysName leaves the list unchanged and returns null.
            if (fbEntity != null)
                fbEntityList.Remove(fbEntity);

            return fbEntity;
        }

        public PFirebirdType this[Int32 index]
        {
            get
            {
                if ((index < 0) || (index >= fbEntityList.Count))
                    return default(PFirebirdType);

                return fbEntityList[index];
            }
        }

        public PFirebirdType GetFbEntityBySysName(String fbEntitySysName)
        {
            foreach (PFirebirdType fbEntity in fbEntityList)
            {
                if (fbEntity.SysName.Equals(fbEntitySysName))
                    return fbEntity;
            }

            return default(PFirebirdType);
        }

        public PFirebirdType GetFbEntityByName(String entityName)
        {
            foreach (PFirebirdType fbEntity in fbEntityList)
            {
                if (fbEntity.Name.Equals(entityName))
                    return fbEntity;
            }

            return default(PFirebirdType);
        }

        public Int32 Count
        {
            get { return fbEntityList.Count; }
        }

        public Boolean Contains(PFirebirdType fbEntity)
        {
            // Either match counts, so an entity with a new SysName but an existing Name is still
            // treated as already present.
            return ((GetFbEntityBySysName(fbEntity.SysName) != null) || (null != GetFbEntityByName(fbEntity.Name)));
        }
    }
}
