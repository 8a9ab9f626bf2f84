/*
 * Four-state result enum; its default value, zero, is None.
 */
namespace Mk5LibCom.COP
{
    public enum COPUpdate
    {
        None,
        NotRequired,
        Required,
        Fault
    }
}
