/*
 * Describes one character by its width, its data-byte count and its pixels as bits.
 */
using System.Collections;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    public struct StrucCharData
    {
        public byte ByWidth;
        public byte ByDataBytes;
        public BitArray Pixels;
    }
}
