/*
 * Defines a dictionary entity with no members of its own, built only from a name and id passed to
 * its base.
 */
using PortretDatabaseStructure;

namespace PortretFirebirdLibrary
{
    class PFirebirdDictionary : PFirebirdEntityWithId
    {
        public PFirebirdDictionary(string name, int id) : base(name, id)
        {
        }
    }
}
