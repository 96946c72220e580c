using System;
using System.Collections.Generic;

namespace PortretFirebirdLibrary
{
    /// <summary>
    /// A list-backed collection that keeps entities unique by both Id and Name. Lookups are linear
    /// and case-sensitive.
    /// </summary>
    class PFirebirdEntityWithIdCollection<PFirebirdType> where PFirebirdType : PFirebirdEntityWithId
    {
        private readonly List<PFirebirdType> fbEntityList;

        public PFirebirdEntityWithIdCollection()
        {
            fbEntityList = new List<PFirebirdType>();
        }

        public Boolean Add(PFirebirdType fbEntity)
        {
            // If either the id or the name is already present, the existing entry is kept and
            // false is returned.
            Boolean res = fbEntityList.Exists(entity => entity.Id == fbEntity.Id || entity.Name.Equals(fbEntity.Name));

            if (!res)
                fbEntityList.Add(fbEntity);

            return !res;
        }

        public PFirebirdType GetFbEntityByName(String entityName)
        {
            return fbEntityList.Find(fbEntity => fbEntity.Name.Equals(entityName));
        }
    }
}
