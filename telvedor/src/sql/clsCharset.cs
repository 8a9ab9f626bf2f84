/*
 * A character-set row with up to four font slots, each holding a size, bytes per line, an offset
 * table and bitmap data, plus the list of code points the set covers. Plain fields move through
 * the Parameters string array, while the tables and the code-point list go to binary columns
 * through TryToSaveBinParam and TryToReadBinParam. A character number becomes a code point by
 * subtracting the set's ID, and GetCharIndex turns a character back into a number by adding the
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace telvedor.sql
{
    public class ClsCharset : aClsSqlRow
    {
        public string Name;
        public ushort ID;
        /// <summary>
        /// Four parallel slots, indexed 0 to 3. Slot n uses the columns Size(n+1), BPLSize(n+1),
        /// bin_OTSize(n+1) and bin_BMPSize(n+1).
        /// </summary>
        public byte[] FontSize = new byte[4];
        public ushort[] BytesPerLine = new ushort[4];
        public ushort[][] OffsetTable = new ushort[4][];
        public byte[][] BitmapData = new byte[4][];

        /// <summary>
        /// Loaded on first use of Unicodes; the Parameters getter saves it only after it has been
        /// loaded.
        /// </summary>
        List<UInt16> m_Unicodes = null;

        internal override string[] ParamNames
        {
            get { return new string[20] { "Name", "Type", "ID", "Size1", "Size2", "Size3", "Size4", "BPLSize1", "BPLSize2", "BPLSize3", "BPLSize4", "bin_OTSize1", "bin_OTSize2", "bin_OTSize3", "bin_OTSize4", "bin_BMPSize1", "bin_BMPSize2", "bin_BMPSize3", "bin_BMPSize4", "Unicodes" }; }
        }

        internal override string[] Parameters
        {
            get
            {
                // Entries 11 to 19 stay null. The binary columns are written directly as a side
                // effect of reading this property, and only for slots with a non-zero size.
                string[] Result = new string[20];
                Result[0] = Name;
                Result[1] = FontType.ToString();
                Result[2] = ID.ToString();

                for (int fontnr = 0; fontnr < 4; fontnr++)
                {
                    Result[3 + fontnr] = FontSize[fontnr].ToString();
                    Result[7 + fontnr] = BytesPerLine[fontnr].ToString();
                    if (FontSize[fontnr] != 0)
                    {
                        TryToSaveBinParam("bin_OTSize" + (fontnr + 1).ToString(), Convert2.ToByteArray(OffsetTable[fontnr]));
                        TryToSaveBinParam("bin_BMPSize" + (fontnr + 1).ToString(), BitmapData[fontnr]);
                    }
                }

                Result[19] = null;

                if (m_Unicodes != null)
                    TryToSaveBinParam("Unicodes", Convert2.ToByteArray(this.Unicodes.ToArray()));

                return Result;
            }
            set
            {
                Name = value[0];
                // Enum.Parse accepts the name that the getter writes with FontType.ToString.
                FontType = (FontType)Enum.Parse(typeof(FontType), value[1]);
                ID = Convert.ToUInt16(value[2]);

                for (int fontnr = 0; fontnr < 4; fontnr++)
                {
                    FontSize[fontnr] = Convert.ToByte(value[3 + fontnr]);
                    BytesPerLine[fontnr] = Convert.ToUInt16(value[7 + fontnr]);
                    // Slots with size zero, and every slot of a row without a table (a copy),
                    // keep the 1024-entry offset table from the constructor and leave BitmapData
                    // null.
                    if (FontSize[fontnr] != 0 && Parent != null)
                    {
                        OffsetTable[fontnr] = Convert2.ToUshortArray(TryToReadBinParam("bin_OTSize" + (fontnr + 1).ToString()));

                        BitmapData[fontnr] = TryToReadBinParam("bin_BMPSize" + (fontnr + 1).ToString());
                    }
                }
            }
        }

        public ClsCharset()
        {
            for (int i = 0; i < 4; i++)
            {
                OffsetTable[i] = new UInt16[1024];
            }
        }

        public ClsFont GetFont(int number)
        {
            // Looks up the font file by the size stored in the given slot, through the owning
            // ClsTc5.
            return ((ClsTc5)Parent.Parent).FontFiles.GetFont(FontSize[number]);
        }

        public StrucCharData GetChar(int fontNr, int charNr)
        {
            // charNr is first turned into a code point, which then indexes the font's character
            // data.
            return GetFont(fontNr).CharSetData.TheChars[GetChar(charNr)];
        }

        public UInt16 GetChar(int charNr)
        {
            // A number at or above ID is taken as absolute and made relative, and a smaller one is
            // used as it is. Example: with ID 256, 260 becomes 4 and returns Unicodes[4].
            if (charNr >= ID) charNr = charNr - ID;
            if (charNr < Unicodes.Count)
                return Unicodes[charNr];
            else
                throw new Core5Exception(String.Format("Character not found in Characterset {0}\nChar = {1}", Name, charNr));
        }

        public override string ToString()
        {
            // The ID is shown in hexadecimal, so ID 256 with Name "X" gives "100 - X".
            return Convert.ToString(ID, 16) + " - " + Name;
        }

        /// <summary>
        /// Adds new unicode to this set.
        /// </summary>
        /// <param name="unicode">Unicode to add to set</param>
        public bool AddUniCode(UInt16 unicode)
        {
            // For Basic sets, a 0 is inserted whenever the count is a multiple of 256, and the
            // list is padded with zeros up to four entries. From empty, the first code lands at
            // index 4; at a count of 256, a 0 goes in first and the new code lands at 257. Changes
            // stay in memory until Parameters or the Unicodes setter saves them.
            if (this.FontType == FontType.Basic)
            {
                if (Unicodes.Count == 1024)
                {
                    MessageBox.Show(String.Format("Character set is full. Can't add new unicode {0}\nCount = {1}", unicode, Unicodes.Count));
                    return false;
                }
                if (Unicodes.Count % 256 == 0)
                    Unicodes.Add((ushort)0);
                while (Unicodes.Count < 4)
                    Unicodes.Add((ushort)0);
            }
            else
            {
                // Other types take up to 4096 entries, with no padding.
                if (Unicodes.Count == 4096)
                {
                    MessageBox.Show(String.Format("Character set is full. Can't add new unicode {0}\nCount = {1}", unicode, Unicodes.Count));
                    return false;
                }
            }
            Unicodes.Add(unicode);
            return true;
        }

        public List<UInt16> Unicodes
        {
            get
            {
                if (m_Unicodes == null)
                {
                    // Any exception while reading or converting gives an empty list, which is
                    // written back at once.
                    try
                    {
                        m_Unicodes = new List<ushort>(Convert2.ToUshortArray(TryToReadBinParam("Unicodes")));
                    }
                    catch
                    {
                        m_Unicodes = new List<ushort>();
                        TryToSaveBinParam("Unicodes", Convert2.ToByteArray(m_Unicodes.ToArray()));
                    }
                }
                return m_Unicodes;
            }
            set
            {
                // The new list is saved to the row at once.
                m_Unicodes = value;
                TryToSaveBinParam("Unicodes", Convert2.ToByteArray(Unicodes.ToArray()));
            }
        }

        public FontType FontType { get; set; }

        public ushort GetCharIndex(char character)
        {
            // Reverse of GetChar: the position plus ID, so ID 256 and position 4 give 260. A
            // character not in the list gives 0, and Convert.ToUInt16 throws if the sum exceeds
            // 65535.
            return Unicodes.IndexOf(character) == -1 ? (ushort)0 : Convert.ToUInt16(Unicodes.IndexOf(character) + ID);
        }

        /// <summary>
        /// The number of leading slots with a non-zero size. When all four are used, this returns 4.
        /// </summary>
        public Byte FontCount
        {
            get
            {
                // Example: sizes 8, 12, 0, 16 give 2, since counting stops at the first zero.
                for (int i = 0; i < 4; i++)
                {
                    if (FontSize[i] == 0)
                        return (byte)i;
                }
                return 4;
            }
        }
    }
}
