/*
 * Declares three audit system states: Off, Regular and Extended.
 */
namespace Audit2
{
    public enum AuditSystemState
    {
        Off, Regular, Extended
    }
}
