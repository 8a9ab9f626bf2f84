/*
 * Measures the pixel width of display text and loads a bitmap character set. ClsUnicode turns a
 * string into UTF-16 code units, which the width routines use as indexes into per-character width
 * tables held as resources or loaded fonts. ClsMk5Unicode picks a basic and an extended table from
 * charsets or font ids and sums one byte per character. ClsMk5sUnicode reads two-byte widths from
 * one table per font size. Multi-line text is measured as its widest non-empty line, and
 * ClsCharSetData separately reads a glyph file into widths and bit arrays.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

namespace telvedor
{
    public class ClsCharSetData
    {
        public byte ByCharHeight;
        /// <summary>
        /// One entry per code point from 0 to 65534; the file must describe every one of them.
        /// </summary>
        public StrucCharData[] TheChars = new StrucCharData[65535];

        /// <summary>
        /// File layout: byte 0 is the character height, then for each of the 65535 characters a
        /// width byte, a data-length byte and that many glyph bytes; a shorter file throws
        /// IndexOutOfRangeException.
        /// </summary>
        public ClsCharSetData(String path)
        {
            byte[] bytes = System.IO.File.ReadAllBytes(path);
            int memIndex = 1;

            ByCharHeight = bytes[0];

            for (int i = 0; i < 65535; i++)
            {
                TheChars[i].ByWidth = bytes[memIndex++];
                TheChars[i].ByDataBytes = bytes[memIndex++];

                byte[] tmpCharBytes = new byte[TheChars[i].ByDataBytes];

                for (int j = 0; j < TheChars[i].ByDataBytes; j++)
                {
                    // BitArray takes bits from each byte starting at the least significant one, so
                    // each byte is reversed first to make the byte's most significant bit come
                    // first in Pixels.
                    tmpCharBytes[j] = BitSwap(bytes[memIndex++]);
                }

                TheChars[i].Pixels = new BitArray(tmpCharBytes);
            }
        }

        /// <summary>
        /// Reverses the bit order by shifting the lowest bit of the input into the result eight
        /// times: 0x06 (00000110) becomes 0x60 (01100000), and 0x01 becomes 0x80.
        /// </summary>
        private static byte BitSwap(byte byValue)
        {
            byte byRes = 0;
            for (int Idx = 0; Idx < 8; Idx++)
            {
                byRes = Convert.ToByte((byRes << 1) | (byValue & 0x1));
                byValue = Convert.ToByte(byValue >> 1);
            }
            return byRes;
        }
    }

    public class ClsUnicode
    {
        /// <summary>
        /// Protected, so the class is used only through its static members or by derived classes.
        /// </summary>
        protected ClsUnicode()
        {
        }

        /// <summary>
        /// Gets the unicodes of the given string as an array of UInt16.
        /// </summary>
        public static UInt16[] GetUnicodeNrs(string text)
        {
            // Encoding.Unicode is UTF-16 little-endian, so each code unit is low byte then high
            // byte: "A" gives bytes 0x41, 0x00 and the value 65. A character outside the basic
            // plane yields two surrogate values.
            byte[] unicodesByte = Encoding.Unicode.GetBytes(text);
            UInt16[] unicodesArr = new UInt16[unicodesByte.Length/2];
            for (int i = 0; i < (unicodesByte.Length/2); i++)
                unicodesArr[i] = Convert.ToUInt16(Convert.ToUInt16(unicodesByte[i*2]) + (Convert.ToUInt16(unicodesByte[i*2 + 1]) << 8));
            return unicodesArr;
        }
    }

    public class ClsMk5Unicode : ClsUnicode
    {
        /// <summary>
        /// Code points listed here are never measured with the basic charset, even when it contains
        /// them; they fall through to the extended charset.
        /// </summary>
        private static List<ushort> LanguageCharacters = new List<ushort>(new ushort[] { 20013, 25991, 33521, 35486, 50689, 50612 });

        /// <summary>
        /// Calculates the width of all characters in a string.
        /// </summary>
        /// <returns>width of all characters</returns>
        public static int CalcWidth(string s, sql.ClsCharset charSetBasic, sql.ClsCharset charSetExt, int fontSize, sql.ClsFonts fonts)
        {
            // fontSize is 1-based: with no basic charset it picks a table directly, and otherwise
            // it indexes the charsets' FontSize arrays at fontSize - 1. Returns -1 as soon as one
            // character fits neither charset.
            int width = 0;

            byte[] basicWidths = null;
            // Without a basic charset only font sizes 1, 2 and 3 select a table, and 2 and 3 share
            // Font_16.
            if (charSetBasic == null)
            {
                switch (fontSize)
                {
                    case 1:
                        basicWidths = Properties.Resources.Font_12;
                        break;
                    case 2:
                    case 3:
                        basicWidths = Properties.Resources.Font_16;
                        break;
                }
            }
            else
            {
                // fonts is needed only for font ids without a built-in table, but it is required
                // whenever a basic charset is given.
                if (fonts == null)
                {
                    throw new ArgumentNullException("fonts");
                }

                //determine width file
                byte basicFontId = charSetBasic.FontSize[fontSize - 1];
                // Font ids 1, 2 and 4 map to built-in width tables; any other id is read from the
                // loaded fonts.
                switch (basicFontId)
                {
                    case 1:
                        basicWidths = Properties.Resources.Font_12;
                        break;

                    case 2:
                        basicWidths = Properties.Resources.Font_13;
                        break;

                    case 4:
                        basicWidths = Properties.Resources.Font_16;
                        break;

                    default:
                        basicWidths = fonts.GetFont(basicFontId).FileWidth;
                        break;
                }
            }

            byte[] extWidths = null;
            if (charSetExt != null)
            {
                //determine width file
                switch (charSetExt.FontSize[fontSize - 1])
                {
                    case 1:
                        extWidths = Properties.Resources.Font_12;
                        break;

                    case 2:
                        extWidths = Properties.Resources.Font_13;
                        break;

                    case 4:
                        extWidths = Properties.Resources.Font_16;
                        break;

                    default:
                        extWidths = fonts.GetFont(charSetExt.FontSize[fontSize - 1]).FileWidth;
                        break;
                }
            }

            ushort[] unicodeNrs = GetUnicodeNrs(s);
            foreach (ushort unicodeNr in unicodeNrs)
            {
                // With no charsets every character uses the basic table. Otherwise a character
                // uses the basic table if the basic charset has it and it is not in
                // LanguageCharacters, and the extended table if the extended charset has it. A
                // code point beyond the chosen table's length throws.
                if (charSetBasic == null && charSetExt == null)
                {
                    if (unicodeNr < basicWidths.Length)
                    {
                        width += basicWidths[unicodeNr];
                    }
                    else
                    {
                        throw new Exception(String.Format("Unicode character {0} not found in basic font file.", unicodeNr));
                    }
                }
                else if (charSetBasic != null && charSetBasic.Unicodes.Contains(unicodeNr) && !LanguageCharacters.Contains(unicodeNr))
                {
                    if (unicodeNr < basicWidths.Length)
                    {
                        width += basicWidths[unicodeNr];
                    }
                    else
                    {
                        throw new Exception(String.Format("Unicode character {0} not found in basic font file.", unicodeNr));
                    }
                }
                else if (charSetExt != null && charSetExt.Unicodes.Contains(unicodeNr))
                {
                    if (unicodeNr < extWidths.Length)
                    {
                        width += extWidths[unicodeNr];
                    }
                    else
                    {
                        throw new Exception(String.Format("Unicode character {0} not found in extended font file.", unicodeNr));
                    }
                }
                else
                {
                    // -1 means at least one character is in neither charset.
                    return -1;
                }
            }

            return width;
        }

        /// <summary>
        /// Unlike the public overload, every character not taken by the basic list goes to the
        /// extended table, so no -1 is returned; only ids 1, 2 and 4 select a table.
        /// </summary>
        private static int CalcWidth(string s, int fontIdBasic, int fontIdExt, List<ushort> unicodesBasic)
        {
            int width = 0;

            byte[] basicWidths = null;
            switch (fontIdBasic)
            {
                case 1: //12px
                    basicWidths = Properties.Resources.Font_12;
                    break;
                case 2: //13px
                    basicWidths = Properties.Resources.Font_13;
                    break;
                case 4: //16px
                    basicWidths = Properties.Resources.Font_16;
                    break;
            }

            byte[] extWidths = null;
            switch (fontIdExt)
            {
                case 1: //12px
                    extWidths = Properties.Resources.Font_12;
                    break;
                case 2: //13px
                    extWidths = Properties.Resources.Font_13;
                    break;
                case 4: //16px
                    extWidths = Properties.Resources.Font_16;
                    break;
            }

            ushort[] unicodeNrs = GetUnicodeNrs(s);
            foreach (ushort unicodeNr in unicodeNrs)
            {
                // With 'A' (65) in unicodesBasic and 'B' (66) absent, font ids 1 and 4 measure
                // "AB" as Font_12[65] plus Font_16[66].
                if (unicodesBasic.Contains(unicodeNr) && !LanguageCharacters.Contains(unicodeNr))
                {
                    if (unicodeNr < basicWidths.Length)
                    {
                        width += basicWidths[unicodeNr];
                    }
                    else
                    {
                        throw new Exception(String.Format("Unicode character {0} not found in basic font file.", unicodeNr));
                    }
                }
                else
                {
                    if (unicodeNr < extWidths.Length)
                    {
                        width += extWidths[unicodeNr];
                    }
                    else
                    {
                        throw new Exception(String.Format("Unicode character {0} not found in extended font file.", unicodeNr));
                    }
                }
            }

            return width;
        }

        /// <summary>
        /// Calculates the width of all characters in a string.
        /// </summary>
        /// <returns>the width of the string</returns>
        public static int GetTextSize(string text, sql.ClsCharset charSetBasic, sql.ClsCharset charSetExt, int fontSize, sql.ClsFonts fonts)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            int width = 0;
            // Empty lines are dropped and the widest line wins, so "ab\ncde" measures as the width
            // of "cde" and an empty string gives 0. A line with a character in neither charset
            // makes the whole text -1.
            string[] lines = text.Split(new string[] { "\n", "\r", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string str in lines)
            {
                int lineWidth = CalcWidth(str, charSetBasic, charSetExt, fontSize, fonts);
                if (lineWidth < 0)
                    return -1;
                width = Math.Max(width, lineWidth);
            }

            return width;
        }

        /// <summary>
        /// Returns size in pixels of a string with respect to the font.
        /// </summary>
        /// <param name="text">Input a string.</param>
        /// <returns>the width of the string</returns>
        public static int GetTextSize(string text, int fontIdBasic, int fontIdExt, List<ushort> unicodesBasic)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            if (unicodesBasic == null)
                throw new ArgumentNullException("unicodesBasic");

            int width = 0;
            // Lines are split at \n or \r, and RemoveEmptyEntries drops the empty piece a \r\n
            // pair may leave, so the result is the widest non-empty line and an empty text gives
            // 0.
            string[] lines = text.Split(new string[] { "\n", "\r", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string str in lines)
                width = Math.Max(width, CalcWidth(str, fontIdBasic, fontIdExt, unicodesBasic));

            return width;
        }
    }

    public class ClsMk5sUnicode : ClsUnicode
    {
        /// <summary>
        /// Each table holds two bytes per code point, low byte first; sizes 1 to 5 pick their own
        /// tables and any other size uses Font_Mk5s_14.
        /// </summary>
        private static int CalcWidth(string text, int fontSize)
        {
            byte[] widths = null;
            switch (fontSize)
            {
                case 1:
                    widths = Properties.Resources.Font_Mk5s_16;
                    break;

                case 2:
                    widths = Properties.Resources.Font_Mk5s_20;
                    break;

                case 3:
                    widths = Properties.Resources.Font_Mk5s_30;
                    break;

                case 4:
                    widths = Properties.Resources.Font_Mk5s_40;
                    break;

                case 5:
                    widths = Properties.Resources.Font_Mk5s_10;
                    break;

                default:
                    widths = Properties.Resources.Font_Mk5s_14;
                    break;
            }

            int width = 0;
            ushort[] unicodeNrs = GetUnicodeNrs(text);
            foreach (ushort unicodeNr in unicodeNrs)
            {
                // For code point 65 the width is read from bytes 130 and 131 as byte131 << 8 |
                // byte130; the table must cover every code point in the text, or the index throws.
                width += (widths[unicodeNr * 2 + 1] << 8) | widths[unicodeNr * 2];
            }

            return width;
        }

        public static int GetTextSize(string text, int fontSize)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            int width = 0;
            // Same line handling as in ClsMk5Unicode: the widest non-empty line wins, and an empty
            // text gives 0.
            string[] lines = text.Split(new string[] { "\n", "\r", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string str in lines)
                width = Math.Max(width, CalcWidth(str, fontSize));

            return width;
        }
    }
}
