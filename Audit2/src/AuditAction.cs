/*
 * Declares two enum values, System and Database, in Audit2.
 */
namespace Audit2
{
    public enum AuditAction
    {
        System, Database
    }
}
