/*
 * The flags overlap: CTS (14) contains every Mk5 bit (6), so HasFlag(Product.Mk5) is also true for
 * CTS.
 */
using System;

namespace telvedor.Common.ProductLicence
{
    [Flags]
    public enum Product
    {
        AirConnect = 0x01, Mk5 = 0x02 | 0x04, CTS = 0x02 | 0x04 | 0x08
    }
}
