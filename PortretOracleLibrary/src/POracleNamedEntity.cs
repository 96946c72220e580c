/*
 * Root of the Oracle structure entities. It holds a display Name, which must be non-null and
 * non-empty; the entity collection also uses Name to reject duplicates.
 */
using System;

namespace PortretOracleLibrary
{
    abstract class POracleNamedEntity
    {
        public readonly String Name;

        //c-tor
        public POracleNamedEntity(String name)
        {
            if(null == name)
                throw new ArgumentNullException("Parameter name: name");
            if (0 == name.Length)
                throw new ArgumentException("Parameter name: name");

            this.Name = name;
        }

    }
}
