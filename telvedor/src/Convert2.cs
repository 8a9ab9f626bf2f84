/*
 * Static helpers that convert between hex strings, byte and ushort arrays, bit arrays, streams,
 * dotted IP strings and parsed numbers. The hex writers and the hex readers are built to undo each
 * other: a four-character chunk read back by HexStringToArray is trimmed, so the space-padded
 * ushort output parses again. The string and byte helpers map each char to one byte by its code,
 * so the stream, string and hex routines agree with one another. The parse helpers turn null or
 * empty input into a default value instead of throwing.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace telvedor
{
    public static class Convert2
    {
        public static string ArrayToHexString(ushort[] array)
        {
            // Four characters per value means the limit is never reached early, so the whole array
            // is written.
            return ArrayToHexString(array, array.Length * 4);
        }
        /// <summary>
        /// Converts an array of ushorts to an hex string
        /// </summary>
        /// <param name="array"></param>
        /// <param name="Length">Maximized length of the string representing the array</param>
        /// <returns></returns>
        public static string ArrayToHexString(ushort[] array, int Length)
        {
            string s = "";
            // Each value becomes lowercase hex, left-padded with spaces to four characters; {0x1A,
            // 0xBEEF} gives "  1abeef". The early return fires only when the length exactly equals
            // Length, so a limit that is not a multiple of 4 never stops the loop.
            foreach (ushort b in array)
            {
                s += Convert.ToString((int)b, 16).PadLeft(4, ' ');
                if (s.Length == Length) return s;
            }
            return s;
        }

        public static string ArrayToHexString(byte[] array)
        {
            if (array == null) return "";
            return ArrayToHexString(array, array.Length * 2);
        }

        /// <summary>
        /// Converts an array of bytes to an hex string       
        /// </summary>
        /// <param name="array"></param>
        /// <param name="Length">Maximized length of the string representing the array</param>
        /// <returns></returns>
        public static string ArrayToHexString(byte[] array, int Length)
        {
            StringBuilder s = new StringBuilder();

            foreach (byte b in array)
            {
                // Zero-padded lowercase pairs: {0x0A, 0xFF} gives "0aff". As in the ushort
                // version, an odd Length never matches and the whole array is written.
                s.Append(Convert.ToString(b, 16).PadLeft(2, '0'));
                if (s.Length == Length) return s.ToString();
            }
            return s.ToString();
        }

        /// <summary>
        /// Converts an hex string to an array of ushorts
        /// </summary>
        /// <param name="s"></param>
        public static void HexStringToArray(string s, out ushort[] Array)
        {
            Array = new ushort[s.Length / 4];

            if (s.Length % 4 != 0) throw new Core5Exception("Length error. Can't convert this string to ushort array.");

            for (int i = 0; i < s.Length / 4; i++)
            {
                // Trim removes the space padding that ArrayToHexString puts in front of short
                // values.
                Array[i] = Convert.ToUInt16(s.Substring(i * 4, 4).Trim(), 16);
            }
        }

        /// <summary>
        /// Converts an hex string to an array of bytes
        /// </summary>
        /// <param name="s"></param>
        public static void HexStringToArray(string s, out byte[] Array)
        {
            Array = new byte[s.Length / 2];

            if (s.Length % 2 != 0) throw new Core5Exception("Length error. Can't convert this string to byte array.");

            for (int i = 0; i < s.Length / 2; i++)
            {
                Array[i] = Convert.ToByte(s.Substring(i * 2, 2).Trim(), 16);
            }
        }

        public static string GetString(Stream _stream)
        {
            return GetString(ToByteArray(_stream));
        }

        public static string GetString(byte[] bs)
        {
            char[] ca = new char[bs.Length];

            // Each byte becomes the char with the same code (0 to 255), with no text encoding
            // applied.
            for (int i = 0; i < bs.Length; i++) ca[i] = Convert.ToChar(bs[i]);
            string res = new string(ca);

            return res;
        }

        public static byte[] GetBytes(string s)
        {
            byte[] bs = new byte[s.Length];

            // Convert.ToByte throws OverflowException for any char above 255, so only single-byte
            // characters convert.
            for (int i = 0; i < s.Length; i++) bs[i] = Convert.ToByte(s[i]);

            return bs;
        }

        public static byte[] GetIpAddress(string s)
        {
            string[] ss = s.Split('.');
            if (ss.Length != 4) throw new Exception("Invallid IP format: " + s);
            byte[] bs = new byte[4];

            for (int i = 0; i < 4; i++)
            {
                bs[3 - i] = Convert.ToByte(ss[i]);
            }
            return bs;
        }

        public static string GetIpAddress(byte[] bs)
        {
            if (bs.Length != 4) throw new Exception("Invallid IP format!");
            string s = "";

            for (int i = 0; i < 4; i++)
            {
                s += bs[3 - i].ToString() + (i < 3 ? "." : "");
            }
            return s;
        }

        public static byte[] ToByteArray(BitArray _BA, bool _Bit0_MSB, bool _Bit0_Byte0)
        {
            if (_BA.Length % 8 != 0) throw new Core5Exception("Size error. Size of bitarray must be a multiply of 8.");
            byte[] bs = new byte[_BA.Length / 8];
            // Bits i*8 to i*8+7 form byte i. With _Bit0_MSB set, bit i2 goes to position 7-i2;
            // otherwise it goes to position i2. So the bits 1,0,0,0,0,0,0,0 give 0x80 or 0x01.
            // When _Bit0_Byte0 is false, the bytes are stored in reverse order.
            for (int i = 0; i < _BA.Length / 8; i++)
            {
                byte B = 0;

                for (int i2 = 7; i2 >= 0; i2--)
                {
                    B += Convert.ToByte((_BA[i * 8 + i2] == true ? 1 : 0) << (_Bit0_MSB == true ? 7 - i2 : i2));
                }
                if (_Bit0_Byte0 == true)
                {
                    bs[i] = B;
                }
                else bs[_BA.Length / 8 - i - 1] = B;
            }
            return bs;
        }

        public static byte[] ToByteArray(System.IO.Stream stream)
        {
            if (stream == null) return null;
            byte[] Array = new byte[stream.Length];
            // The stream is rewound so it copies from the start whatever its current position.
            // This needs a seekable stream.
            stream.Position = 0;
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                Array = ms.ToArray();
            }
            return Array;
        }

        public static byte[] ToByteArray(ushort[] Array)
        {
            byte[] bs = new byte[Array.Length * 2];
            // BlockCopy copies raw memory in the machine's byte order. On a little-endian machine
            // 0x1234 becomes 0x34, 0x12.
            Buffer.BlockCopy(Array, 0, bs, 0, bs.Length);
            return bs;
        }

        public static ushort[] ToUshortArray(byte[] Array)
        {
            ushort[] us = new ushort[Array.Length / 2];
            Buffer.BlockCopy(Array, 0, us, 0, Array.Length);
            return us;
        }

        public static string ToHexString(string s)
        {
            string S2 = "";

            for (int i = 0; i < s.Length; i++)
            {
                // No padding is added, so a char below 0x10 gives a single digit ("\n" gives "a"),
                // and the result can't be split back into pairs. ToHexString2Chars is the padded
                // form.
                S2 += Convert.ToString(Convert.ToByte(Convert.ToChar(s[i])), 16);
            }
            return S2;
        }

        public static string ToHexString2Chars(string s)
        {
            System.Text.StringBuilder S2 = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                byte B = Convert.ToByte(Convert.ToChar(s[i]));
                S2.Append((B < 16 ? "0" : "") + Convert.ToString(B, 16));
            }
            return S2.ToString();
        }

        public static string FromHexString(string Hex)
        {
            string ret = "";
            // The string is read in pairs, with the first digit as the high nibble: "4142" gives
            // "AB". An odd trailing character is ignored.
            for (int i = 0; i < Hex.Length / 2; i++)
            {
                ret += Convert.ToChar((Convert.ToByte(Hex[2 * i].ToString(), 16) * 0x10) + Convert.ToByte(Hex[(2 * i) + 1].ToString(), 16)).ToString();
            }
            return ret;
        }

        public static bool ToBoolean(string s)
        {
            // Null or empty gives false. Any other text that isn't "True" or "False" makes
            // Convert.ToBoolean throw FormatException.
            if (s == null || s == "") return false;
            else return Convert.ToBoolean(s);
        }

        public static byte ToByte(string s)
        {
            if (s == null || s == "") return 0;
            else return Convert.ToByte(s);
        }

        public static int ToInt32(string s)
        {
            if (s == null || s == "") return 0;
            else return Convert.ToInt32(s);
        }

        /// <summary>
        /// Converts a cbo-string into the macro cathegory or id
        /// </summary>
        /// <param name="_CboString"></param>
        /// <returns></returns>
        public static string ToCoreF(string _CboString)
        {

            // "Desc [ID]" and "[ID] Desc" both give "ID". Text with no brackets is returned
            // unchanged. The first branch cuts at the first '[' in the string.
            if (_CboString.Contains(" [") && _CboString.Contains("]")) return _CboString.Substring(_CboString.IndexOf('[') + 1, _CboString.IndexOf(']') - _CboString.IndexOf('[') - 1);
            else if (_CboString.StartsWith("[") && _CboString.Contains("]")) return _CboString.Substring(1, _CboString.IndexOf(']') - 1);
            else return _CboString;

        }

        /// <summary>
        /// Converts a cbo-string into the macro description
        /// </summary>
        /// <param name="_CboString"></param>
        /// <returns></returns>
        public static string ToCoreFD(string _CboString)
        {
            // "Desc [ID]" gives "Desc" and "[ID] Desc" gives "Desc". Text with no brackets gives
            // "".
            if (_CboString.Contains(" [")) return _CboString.Substring(0, _CboString.IndexOf(" ["));
            else if (_CboString.StartsWith("[") && _CboString.Contains("]")) return _CboString.Substring(_CboString.IndexOf(']') + 1).TrimStart(' ');
            else return "";

        }

        /// <summary>
        /// Remember that WideText does not allow blanks, so split will not work
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static double ToDouble(string s)
        {
            // Convert.ToChar needs the culture's decimal separator to be exactly one character.
            char Decimal = Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            // The whole part and the fractional digits are parsed separately, and the digits are
            // then divided by 10 to the power of their count. With "." as the separator, "3.25"
            // gives 3 + 25/100 = 3.25.
            string[] st = s.Split(Decimal);
            double D = Convert.ToDouble(st[0]);

            if (st.Length > 1)
                D += Convert.ToDouble(st[1]) / Math.Pow(10, (double)st[1].Length);

            return D;
        }

        public static Stream ToStream(string s)
        {
            // The string goes through GetBytes, so it is one byte per char, and chars above 255
            // throw.
            return new MemoryStream(telvedor.Convert2.GetBytes(s)) ;
        }

        public static int IndexOf(this byte[] array, byte[] pattern)
        {
            int j = 0;
            // This is a naive search. On a mismatch, i steps back by the number of matched bytes,
            // so scanning resumes one past the start of the partial match. Searching for {1,2} in
            // {1,1,2} backs up at index 1 and returns 1.
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == pattern[j])
                    j++;
                else
                {
                    i -= j;
                    j = 0;
                }

                if (j == pattern.Length)
                    return i - pattern.Length + 1;
            }
            return -1;
        }

    }
}
