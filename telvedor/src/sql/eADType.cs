/*
 * Two-valued enumeration in which Analog is the default value, zero.
 */
namespace telvedor.sql
{
    public enum eADType
    {
        Analog,
        Digital
    }
}
