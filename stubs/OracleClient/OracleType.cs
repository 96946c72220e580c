// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: the Oracle
// types the project gives a parameter (the values are those of the framework's enumeration).
namespace System.Data.OracleClient
{
    public enum OracleType
    {
        VarChar = 22,
        Int32 = 28
    }
}
