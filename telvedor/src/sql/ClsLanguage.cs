// ReSharper disable UnusedMember.Global

#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mk5_Source = telvedor.PF.Mk5_Source;

namespace telvedor.sql
{
    /// <summary>
    /// Database row for one language: a display name, a one-byte ID, a two-letter code and the IDs
    /// of a basic and an optional extended character set. It looks those sets up through the
    /// grandparent ClsTc5, checks text against them, and converts text to and from the raw index
    /// bytes of a text resource.
    /// </summary>
    public class ClsLanguage : aClsSqlRow
    {
        public byte ID;
        private string m_Code;
        public int BasicMapCharSet;
        /// <summary>
        /// -1 means "no extended set": TotalCharSet then adds nothing, and GetExtendedCharSet
        /// returns null for any negative value.
        /// </summary>
        public int ExtendedCharSet = -1;

        /// <summary>
        /// These names line up by position with the array that Parameters returns and accepts.
        /// </summary>
        internal override string[] ParamNames => new[] { "Name", "ID", "Code", "Basic_Charset", "Extended_Charset" };

        internal override string[] Parameters
        {
            get
            {
                return new[] { Name, ID.ToString(), Code, BasicMapCharSet.ToString(), ExtendedCharSet.ToString() };
            }
            set
            {
                // Name is set before Code so that the Code setter's error message can include the
                // language name.
                Name = value[0];
                // Convert.ToByte throws on text that is not a number or is above 255.
                ID = Convert.ToByte(value[1]);
                Code = value[2];
                BasicMapCharSet = Convert.ToInt32(value[3]);
                // int.TryParse writes 0 to its out argument when it fails, so an empty or
                // non-numeric value leaves ExtendedCharSet at 0, not -1.
                int.TryParse(value[4], out ExtendedCharSet);
            }
        }

        #region Properties
        public string Name { get; set; }

        public string Code
        {
            get => m_Code;
            set
            {
                // Only the length is checked: any two characters pass, and a null value fails on
                // .Length before the check can throw.
                if (value.Length != 2) throw new Core5Exception("The code of language " + Name + " has to be 2 characters.\nCurrent Code: " + value);
                m_Code = value;
            }
        }

        /// <summary>
        /// Example: basic 256 and extended -1 gives 256; basic 256 and extended 128 gives 384.
        /// </summary>
        public int TotalCharSet => BasicMapCharSet + (ExtendedCharSet == -1 ? 0 : ExtendedCharSet);
        #endregion

        public override string ToString()
        {
            // The ID is shown in uppercase hex, padded to two places: ID 10 becomes " A", so the
            // result reads " A - en - English".
            return $"{Convert.ToString(ID, 16).PadLeft(2, ' ').ToUpperInvariant()} - {Code} - {Name}";
        }

        public ClsCharset GetBasicMapCharSet()
        {
            if (BasicMapCharSet < 0) return null;
            // Parent.Parent must be a ClsTc5, or the cast throws. The int ID is narrowed with
            // Convert.ToUInt16, which throws above 65535.
            return ((ClsTc5)Parent.Parent).CharSets.GetCharSet(Convert.ToUInt16(BasicMapCharSet));
        }

        public ClsCharset GetExtendedCharSet()
        {
            if (ExtendedCharSet < 0) return null;
            return ((ClsTc5)Parent.Parent).CharSets.GetCharSet(Convert.ToUInt16(ExtendedCharSet));
        }

        public ClsFonts GetFonts()
        {
            return ((ClsTc5)Parent.Parent).FontFiles;
        }

        public int GetLength(string s, int fontSize)
        {
            // Zero is rejected here, but GetMk5sLength below rejects only negative sizes. The
            // result comes from ClsMk5Unicode together with the language's own charsets and the
            // fonts of the ClsTc5.
            if (fontSize <= 0) return -1;
            var CharSet = GetBasicMapCharSet();
            var X_CharSet = GetExtendedCharSet();

            return ClsMk5Unicode.GetTextSize(s, CharSet, X_CharSet, fontSize, GetFonts());
        }

        public int GetMk5sLength(string s, int fontSize)
        {
            if (fontSize < 0) return -1;
            return ClsMk5sUnicode.GetTextSize(s, fontSize);
        }

        public bool StringIsValid(string s)
        {
            return StringIsValid(s, out _);
        }

        public bool StringIsValid(string s, out string InvalidChars)
        {
            InvalidChars = "";
            var CharSet = GetBasicMapCharSet();
            var X_CharSet = GetExtendedCharSet();
            // With no basic set the method returns false while InvalidChars stays empty, so
            // callers cannot tell this case from a rejected character by the string alone.
            if (CharSet == null) { return false; }

            // A code point is invalid only if it is in neither set. Repeated invalid characters
            // are appended once for each occurrence.
            foreach (var c in ClsUnicode.GetUnicodeNrs(s))
                if (!CharSet.Unicodes.Contains(c))
                    if (X_CharSet == null)
                        InvalidChars += Convert.ToChar(c);
                    else if (!X_CharSet.Unicodes.Contains(c))
                        InvalidChars += Convert.ToChar(c);
            return InvalidChars == "";
        }

        /// <summary>
        /// One rejected code point. AddToExtended is set when the language has an extended set, to
        /// show where the character could be added.
        /// </summary>
        public struct strucIllegalChar
        {
            public ClsLanguage Lang;
            public ushort IllChar;
            public bool AddToExtended;

            public strucIllegalChar(ClsLanguage _Lang, ushort _IllChar)
            {
                Lang = _Lang;
                IllChar = _IllChar;
                AddToExtended = _Lang.GetExtendedCharSet() != null;
            }
        }

        internal List<strucIllegalChar> GetIllegalChars(string s)
        {
            var BasicCharset = GetBasicMapCharSet();
            var ExtendedCharSet = GetExtendedCharSet();

            var result = new List<strucIllegalChar>();
            foreach (var c in ClsUnicode.GetUnicodeNrs(s))
                if (ExtendedCharSet == null)
                {
                    // This is checked inside the loop, so an empty string returns an empty list
                    // even when no charset is defined.
                    if (BasicCharset == null) throw new Core5Exception("No basic or extended characterset defined for language " + Name);
                    if (!BasicCharset.Unicodes.Contains(c))
                        result.Add(new strucIllegalChar(this, c));
                }
                else
                {
                    // Example: with basic {A,B} and extended {C}, "ABCD" yields one entry, for
                    // 'D'.
                    if (!BasicCharset.Unicodes.Contains(c))
                        if (!ExtendedCharSet.Unicodes.Contains(c))
                            result.Add(new strucIllegalChar(this, c));
                }

            return result;
        }

        /// <summary>
        /// Encodes each character as its charset index, ending with one zero byte, or two when an
        /// extended set is given. The stream is left positioned at its end, so a reader must rewind
        /// it first.
        /// </summary>
        public MemoryStream GetRawTextData(string _Text, ClsCharset _BasicChrs, ClsCharset _ExtndChrs, Mk5_Source.eTextResFormat TRF)
        {
            var ResMemStream = new MemoryStream();

            if (_ExtndChrs == null)
            {
                if (_Text != null) //if _Text = null then "empty" is returned
                    foreach (var c in _Text)
                    {
                        // Index 0 counts as "not found" because a 0 byte ends the text, so no
                        // character can be stored at index 0.
                        var CharIndex = _BasicChrs.GetCharIndex(c);
                        if (CharIndex == 0) throw new Core5Exception("GetRawTextData  _Text contains unsupported characters\nText = " + _Text);
                        // Indexes up to 255 take one byte here; larger ones take two, in the order
                        // AddCharToStream picks for TRF.
                        AddCharToStream(ResMemStream, CharIndex, TRF, false);
                    }

                //add a terminating code
                ResMemStream.WriteByte(0);
            }
            else
            {
                if (_Text != null) //if _Text = null then "empty" is returned
                    foreach (var c in _Text)
                    {
                        // The extended set is searched first, and the basic set is used only when
                        // the extended set has no index for the character.
                        var CharIndex = _ExtndChrs.GetCharIndex(c); //X_Char
                        if (CharIndex == 0)
                        {
                            CharIndex = _BasicChrs.GetCharIndex(c);
                            if (CharIndex == 0) throw new Core5Exception("GetRawTextData  _Text contains unsupported characters\nText = " + _Text);
                        }
                        AddCharToStream(ResMemStream, CharIndex, TRF, true);
                    }

                //add a terminating code
                ResMemStream.WriteByte(0);
                // The second zero byte is needed because the extended form uses 16-bit units, and
                // the reader ends on a 16-bit zero.
                ResMemStream.WriteByte(0);
            }

            return ResMemStream;
        }

        /// <summary>
        /// Decodes the bytes written by GetRawTextData until it reaches the terminator. NChars is
        /// increased once for each unit read, terminator included, so "AB" adds 3 to the caller's
        /// count.
        /// </summary>
        internal string GetTextFromRawData(Stream _ResMemStream, ClsCharset _BasicChrs, ClsCharset _ExtndChrs, ref int NChars, Mk5_Source.eTextResFormat TRF)
        {
            var charIndex = 1;
            var ResultText = new StringBuilder();
            while (true)
            {
                NChars++;
                if (_ExtndChrs == null)
                {
                    charIndex = (byte)_ResMemStream.ReadByte();
                    switch (TRF)
                    {
                        case Mk5_Source.eTextResFormat.TRF_00:
                            if (charIndex == 0) return ResultText.ToString();
                            // Mk4 form: a following byte of 1 to 3 is taken as a high part added
                            // as that value times 256; otherwise the byte is pushed back.
                            var highPart = (byte)_ResMemStream.ReadByte();
                            // Example: index 300 was written little-endian as 0x2C 0x01, so 44 is
                            // read first and then 1 * 256 is added, giving 300.
                            if (highPart >= 1 && highPart <= 3)
                                charIndex += highPart * 256;
                            else
                                _ResMemStream.Position -= 1;
                            break;
                        case Mk5_Source.eTextResFormat.TRF_01:
                        case Mk5_Source.eTextResFormat.TRF_02:
                        case Mk5_Source.eTextResFormat.TRF_03:
                        case Mk5_Source.eTextResFormat.TRF_04:
                            if (charIndex == 0) return ResultText.ToString();
                            // In these formats a first byte of 1 to 3 is the high byte of a
                            // big-endian pair, and any byte above 3 is a one-byte index. Example:
                            // 0x01 0x2C gives 1 * 256 + 44 = 300.
                            if (charIndex > 3) break;
                            var lowByte = (byte)_ResMemStream.ReadByte();
                            charIndex = (ushort)(charIndex * 256 + lowByte);
                            break;
                        default:
                            throw new Core5Exception("Not supported text resource format: " + TRF.ToString() + "\nFunction: ClsLanguage.GetTextFromRawData");
                    }
                }
                else
                {
                    // With an extended set every unit is 16 bits, matching the two-byte writes and
                    // the double-zero terminator used in that case.
                    charIndex = Core5Funcs.ReadUInt16(_ResMemStream);
                    if (charIndex == 0) return ResultText.ToString();
                }

                // The extended set's ID is the boundary: indexes at or above it are looked up in
                // the extended set, and lower ones in the basic set.
                if (_ExtndChrs != null && charIndex >= _ExtndChrs.ID)
                    ResultText.Append(Convert.ToChar(_ExtndChrs.GetChar(charIndex)));
                else
                    ResultText.Append(Convert.ToChar(_BasicChrs.GetChar(charIndex)));
            }
        }

        private void AddCharToStream(MemoryStream Stream, ushort CharIndex, Mk5_Source.eTextResFormat TRF, bool ExtIsPresent)
        {
            if (!ExtIsPresent)
            {
                // Without an extended set, indexes up to 255 are written as a single byte whatever
                // the format.
                if (CharIndex > 255) //>8 bit
                    switch (TRF)
                    {
                        case Mk5_Source.eTextResFormat.TRF_00:
                            // BitConverter gives the bytes in the machine's order, low byte first
                            // on little-endian hardware. The TRF_00 reader expects that order.
                            Stream.Write(BitConverter.GetBytes(CharIndex), 0, 2);
                            break;
                        case Mk5_Source.eTextResFormat.TRF_01:
                        case Mk5_Source.eTextResFormat.TRF_02:
                        case Mk5_Source.eTextResFormat.TRF_03:
                        case Mk5_Source.eTextResFormat.TRF_04:
                            var bytes = BitConverter.GetBytes(CharIndex);
                            // The high byte is written first, so the high byte of 1 to 3 is what
                            // the reader takes as the start of a pair.
                            Stream.WriteByte(bytes[1]);
                            Stream.WriteByte(bytes[0]);
                            break;
                        default:
                            throw new Core5Exception("Not supported text resource format: " + TRF.ToString() + "\nFunction: ClsLanguage.AddCharToStream");
                    }
                else
                {
                    Stream.WriteByte((byte)CharIndex);
                }
            }
            else
            {
                switch (TRF)
                {
                    case Mk5_Source.eTextResFormat.TRF_00:
                    case Mk5_Source.eTextResFormat.TRF_01:
                    case Mk5_Source.eTextResFormat.TRF_02:
                    case Mk5_Source.eTextResFormat.TRF_03:
                    case Mk5_Source.eTextResFormat.TRF_04:
                        // When an extended set is present, every index takes two bytes in
                        // BitConverter order, in every supported format.
                        Stream.Write(BitConverter.GetBytes(CharIndex), 0, 2);
                        break;
                    default:
                        throw new Core5Exception("Not supported text resource format: " + TRF.ToString() + "\nFunction: ClsLanguage.AddCharToStream");
                }
            }
        }

        internal static ClsLanguage GetLangLang()
        {
            // An in-memory language with ID 254 and code "XX". Its charset fields are left at
            // their defaults: basic 0 and extended -1.
            return new ClsLanguage
                   {
                       Code = "XX",
                       ID = 254,
                       Name = "LangLang"
                   };
        }
    }
}
#pragma warning restore CS1591
