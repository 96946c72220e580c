// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: the Oracle
// types a parameter can be given (the values are those of the framework's enumeration).
namespace System.Data.OracleClient
{
    public enum OracleType
    {
        Blob = 2,
        Char = 3,
        Clob = 4,
        DateTime = 6,
        LongVarChar = 10,
        NChar = 11,
        Number = 13,
        NVarChar = 14,
        Raw = 15,
        Timestamp = 18,
        VarChar = 22,
        Int16 = 27,
        Int32 = 28,
        Float = 29,
        Double = 30
    }
}
