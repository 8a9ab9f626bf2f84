/*
 * Says how a datapoint value is shown, from None = 0 onward.
 */
namespace telvedor.Common.Enums
{
    public enum DatapointFormatType
    {
        None,
        Analog,
        BitEncoding,
        Enumeration,
        Boolean
    }
}
