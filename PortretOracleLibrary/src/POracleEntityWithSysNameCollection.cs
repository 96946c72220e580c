using System;
using System.Collections.Generic;
using System.Linq;

namespace PortretOracleLibrary
{
    /// <summary>
    /// Ordered list of entities where neither SysName nor Name may repeat; lookups are linear
    /// scans.
    /// </summary>
    class POracleEntityWithSysNameCollection<POracleType> where POracleType : POracleEntityWithSysName
    {
        //pole
        private readonly List<POracleType> oraEntityList;

        //c-tor
        public POracleEntityWithSysNameCollection()
        {
            this.oraEntityList = new List<POracleType>();
        }

        //API
        /// <summary>
        /// Tries to add Oracle entity to collection
        /// </summary>
        /// <returns>true if success</returns>
        public bool Add(POracleType oraEntity)
        {
            //Oracle entity is present?
            bool alreadyExists = Contains(oraEntity);
            // Duplicates are rejected silently; callers learn of it only through the false return.
            if (!alreadyExists)
                oraEntityList.Add(oraEntity);

            return !alreadyExists;
        }

        /// <summary>
        /// Removes a OracleEntity if found, else returns null
        /// </summary>
        public POracleType Remove(String oraEntitySysName)
        {

            POracleType oraEntityForDelete = GetOraEntityBySysName(oraEntitySysName);

            if (null != oraEntityForDelete)
                oraEntityList.Remove(oraEntityForDelete);

            return oraEntityForDelete;
        }

        /// <summary>
        /// Returns Oracle entity from collection by index (if exists, else returns null)
        /// </summary>
        public POracleType this[int index]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing, so index loops must stay
                // within Count.
                if (index < 0 || index >= oraEntityList.Count)
                    return null;

                return oraEntityList[index];
            }
        }

        /// <summary>
        /// Returns Oracle entity if found, else returns null
        /// </summary>
        public POracleType GetOraEntityBySysName(String oraEntitySysName)
        {

            // String.Equals is ordinal and case-sensitive, so "OBJ" and "obj" are different
            // SysNames.
            foreach (POracleType oraEntity in oraEntityList)
                if (oraEntity.SysName.Equals(oraEntitySysName))
                    return oraEntity;

            return null;
        }

        public POracleType GetOraEntityByName(String entityName)
        {
            foreach (POracleType oraEntity in oraEntityList)
                if (oraEntity.Name.Equals(entityName))
                    return oraEntity;

            return null;
        }

        public Int32 Count
        {
            get { return oraEntityList.Count; }
        }

        /// <summary>
        /// An entity counts as present if either its SysName or its Name matches an existing entry.
        /// </summary>
        public bool Contains(POracleType oraEntity)
        {
            //1) try to find by SysName
            if (null != GetOraEntityBySysName(oraEntity.SysName)) return true;

            //2) try to find by Name
            return (null != GetOraEntityByName(oraEntity.Name));
        }

    }
}
