/*
 * Models text resource blocks as lists of ClsTextParams keys, with each block chained to its
 * predecessor so that a text's global ID is the block's start position plus its slot.
 * ClsMk5TextResBlock uses a fixed number of reserved slots pre-filled with null, and its IDs start
 * at 1. ClsMk5sTextResBlock grows with each added text, and its IDs start at 0. In both, AddText
 * returns the existing ID for a matching key or stores the key and returns a new ID, with 0xFFFF
 * marking not found or full. ClsMk5ResCharSet serializes a character set and its fonts into one
 * binary stream.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using telvedor.sql;
using System.IO;
using telvedor.PF.Mk5_Source.Upgrade_SDO;

namespace telvedor.PF.Mk5_Source
{
    #region TextResourceBlock and Helper classes

    #region class aClsTextResBlock
    /// <summary>
    /// Base list of text keys. BlockStartPos, BlockEndPos and BlockSize place the block within the
    /// global ID range, and CountUsed tells how many slots hold texts.
    /// </summary>
    public abstract class aClsTextResBlock : List<ClsTextParams>
    {
        public abstract ushort BlockSize
        {
            get;
        }

        public abstract ushort BlockStartPos
        {
            get;
        }

        public abstract ushort BlockEndPos
        {
            get;
        }

        public abstract int CountUsed
        {
            get;
        }

        public abstract ushort AddText(string _TextType, int _Seq, byte _FontSize);

        public abstract ushort IndexOfTextInThisBlock(string _Type, int _Seq, byte _Size);
    }
    #endregion class TextResourceBlock

    #region class ClsMk5TextResBlock
    // Represents an MK5 Text Resource Block
    // I.e. an animation, an error text, or a digital output state text
    // These Culture Independent Text IDs (similar to DDA Address)
    // point into these fixed sized text resource blocks (which have a reserved memory in the stock firmware)
    public class ClsMk5TextResBlock : aClsTextResBlock
    {
        #region Prechecks
        /// <summary>
        /// Null for the first block of a chain. Start positions are computed recursively through
        /// this link, so each call walks back to the first block.
        /// </summary>
        ClsMk5TextResBlock Previous;

        public override UInt16 BlockSize
        {
            get
            {
                // A reserved size of 0 falls back to Count, so an unreserved block is sized by its
                // entries.
                return Convert.ToUInt16(ReservedSize == 0 ? Count : ReservedSize);
            }
        }

        public UInt16 ReservedSize { get; private set; }

        public override UInt16 BlockStartPos
        {
            get
            {
                // Reserved sizes 10 and 20 give IDs 1 to 10 for the first block and 11 to 30 for
                // the second. A sum above 65535 makes Convert.ToUInt16 throw.
                return Convert.ToUInt16(Previous == null ? 1 : (Previous.BlockStartPos + Previous.BlockSize));
            }
        }

        public override UInt16 BlockEndPos
        {
            get
            {
                return Convert.ToUInt16(BlockStartPos + BlockSize - 1);
            }
        }

        public override int CountUsed
        {
            get
            {
                // Counts the leading non-null slots. Slots are filled from the front, so the first
                // null marks the end of the used part.
                for (int i = 0; i < Count; i++)
                {
                    if (this[i] == null)
                    {
                        return i;
                    }
                }
                return Count;
            }
        }
        #endregion

        public ClsMk5TextResBlock(ClsMk5TextResBlock _Previous, UInt16 _ReservedSize)
        {
            Previous = _Previous;
            ReservedSize = _ReservedSize;
            // Pre-fills every reserved slot with null so that AddText can place texts through the
            // indexer instead of growing the list.
            for (int i = 0; i < _ReservedSize; i++)
            {
                this.Add(null);
            }
        }

        /// <summary>Adds new element to Text Resource Block</summary>
        /// <returns>Culture Independant Text ID: Use this ID in Prog flow etc</returns>
        public override UInt16 AddText(string _TextType, int _Seq, byte _FontSize)
        {
            UInt16 resultPos = this.IndexOfTextInThisBlock(_TextType, _Seq, _FontSize);

            if (resultPos == 0xFFFF)
            {//not found so far
                // The first block appends after any existing slots, so the new ID is the start
                // position plus the new last index. With start 1 and an empty list, the first text
                // gets ID 1.
                if (Previous == null)
                {//first block
                    this.Add(new ClsTextParams(_TextType, _Seq, _FontSize));
                    return Convert.ToUInt16((BlockStartPos + Count - 1));
                }
                else
                {
                    // Later blocks take the first null slot. Once the scan reaches ReservedSize,
                    // the block is full and 0xFFFF is returned.
                    int i = 0;
                    while (this[i] != null)
                    {
                        i++;
                        if (i == ReservedSize)
                        {
                            return 0xFFFF;
                        }
                    }

                    this[i] = new ClsTextParams(_TextType, _Seq, _FontSize);
                    return Convert.ToUInt16((BlockStartPos + i));
                }
            }
            else
            {
                return Convert.ToUInt16((BlockStartPos + resultPos));
            }
        }

        /// <summary>searches for text in this block only</summary>
        /// <returns>CID</returns>
        public override UInt16 IndexOfTextInThisBlock(string _Type, int _Seq, byte _Size)
        {
            // Stops at the first null slot because slots beyond it are unused. The index found is
            // a local slot, not a global ID, and AddText adds BlockStartPos to it.
            for (UInt16 i = 0; i < this.Count; i++)
            {
                if (this[i] == null)
                {
                    return 0xFFFF;
                }

                if (this[i].TextType == _Type && this[i].Seq == _Seq && this[i].FontSize == _Size)
                {
                    return i;
                }
            }
            return 0xFFFF;
        }
    }
    #endregion

    #region class ClsMk5sTextResBlock
    // Represents an MK5s Text Resource Block
    // I.e. an animation, an error text, or a digital output state text
    public class ClsMk5sTextResBlock : aClsTextResBlock
    {
        ClsMk5sTextResBlock Previous;

        /// <summary>
        /// The size follows the entry count, so adding a text to one block moves the start
        /// position, and therefore the IDs, of every block after it.
        /// </summary>
        public override UInt16 BlockSize
        {
            get
            {
                return Convert.ToUInt16(Count);
            }
        }

        public override UInt16 BlockStartPos
        {
            get
            {
                // IDs start at 0 here, unlike Mk5 blocks, which start at 1.
                return Convert.ToUInt16(Previous == null ? 0 : (Previous.BlockStartPos + Previous.BlockSize));
            }
        }

        public override UInt16 BlockEndPos
        {
            get
            {
                return Convert.ToUInt16(BlockStartPos + BlockSize - 1);
            }
        }

        /// <summary>
        /// No placeholder slots exist, so every entry counts as used.
        /// </summary>
        public override int CountUsed
        {
            get
            {
                return Count;
            }
        }

        public ClsMk5sTextResBlock(ClsMk5sTextResBlock _Previous)
        {
            Previous = _Previous;
        }

        /// <summary>Adds new element to Text Resource Block</summary>
        /// <returns>Culture Independant Text ID: Use this ID in Prog flow etc</returns>
        public override UInt16 AddText(string _TextType, int _Seq, byte _FontSize)
        {
            UInt16 resultPos = this.IndexOfTextInThisBlock(_TextType, _Seq, _FontSize);
            if (resultPos == 0xFFFF)
            {
                this.Add(new ClsTextParams(_TextType, _Seq, _FontSize));
                // A block starting at 12 that already holds 3 texts gives the new text ID 15.
                return Convert.ToUInt16(BlockStartPos + Count - 1);
            }
            else
            {
                return Convert.ToUInt16((BlockStartPos + resultPos));
            }
        }

        public override UInt16 IndexOfTextInThisBlock(string _Type, int _Seq, byte _Size)
        {
            // Matches on all three of type, sequence and font size, so the same text at another
            // size gets its own entry.
            int res = this.FindIndex(delegate (ClsTextParams TP) { return (TP.TextType == _Type && TP.Seq == _Seq && TP.FontSize == _Size); });
            if( res >= 0)
            {
                return (UInt16)res;
            } else
            {
                return 0xFFFF;
            }
        }
    }
    #endregion

    #region class ClsTextParams
    /// <summary>
    /// The triple TextType, Seq and FontSize identifies a text within a block. ToString joins them,
    /// so "X", 3 and 12 give "X_3_s12".
    /// </summary>
    public class ClsTextParams
    {
        public string TextType;
        public int Seq;
        public Byte FontSize;

        public ClsTextParams(string _TextType, int _Seq, byte _FontSize)
        {
            TextType = _TextType;
            Seq = _Seq;
            FontSize = _FontSize;
        }

        public override string ToString()
        {
            return TextType + "_" + Seq.ToString() + "_s" + FontSize.ToString();
        }

    }
    #endregion

    #region class ClsWebAppText
    public class ClsWebAppText
    {
        public string TextType;
        public int Seq;

        public ClsWebAppText(string _TextType, int _Seq)
        {
            TextType = _TextType;
            Seq = _Seq;
        }
    }
    #endregion

    #region class ClsWebMplText
    public class ClsWebMplText
    {
        public string TextType;
        public int Seq;
        public int OpenSeq;//speciality for the MPL text resource: open and closed "patterns" for the animation text
        public int ClosedSeq;//speciality for the MPL text resource: open and closed "patterns" for the animation text

        public ClsWebMplText(string _TextType, int _Seq, int _OpenSeq, int _ClosedSeq)
        {
            TextType = _TextType;
            Seq = _Seq;
            OpenSeq = _OpenSeq;
            ClosedSeq = _ClosedSeq;
        }
    }
    #endregion

    #endregion TextResourceBlock and Helper classes

    #region class ClsMk5ResCharSet
    /// <summary>
    /// Builds the binary image of one character set, resolving the set by its ID from ResMem.Tc5
    /// once at construction.
    /// </summary>
    public class ClsMk5ResCharSet
    {
        ClsCharset CharSet;
        int CharCount { get { return CharSet.Unicodes.Count; } }
        ClsMk5ResMem ResMem;

        /// <summary>
        /// Layout: an 8-byte header (2-byte ID, 2-byte character count, a font count byte, then
        /// three zero bytes), a table of 4-byte font start offsets, then each font block appended
        /// in turn. Multi-byte values use BitConverter's machine byte order.
        /// </summary>
        public MemoryStream RawData
        {
            get
            {
                MemoryStream MS = new MemoryStream();
                // Sizing the stream to the header plus the offset table first makes MS.Length the
                // start of the first font; two fonts put the first font start at 16.
                MS.SetLength(8 + CharSet.FontCount * 4);
                MS.Write(BitConverter.GetBytes(CharSet.ID), 0, 2);
                MS.Write(BitConverter.GetBytes((UInt16)CharCount), 0, 2);//number of characters
                MS.WriteByte((byte)CharSet.FontCount);
                MS.WriteByte(0);//reserved
                MS.WriteByte(0);//reserved
                MS.WriteByte(0);//reserved
                for (int i = 0; i < CharSet.FontCount; i++)
                {
                    ClsFont F = CharSet.GetFont(i);
                    // Goes back to write this font's start into its table slot, then returns to
                    // the end to append the font block.
                    MS.Position = 8 + (i * 4);
                    MS.Write(BitConverter.GetBytes((UInt32)MS.Length), 0, 4);//start position
                    MS.Position = MS.Length;
                    MS.WriteByte(F.Ascent);//ascent
                    MS.WriteByte(F.Descent);//descent
                    MS.WriteByte((byte)(F.Ascent - F.Descent));//height
                    MS.WriteByte(0);
                    MS.Write(BitConverter.GetBytes((UInt16)CharSet.BytesPerLine[i]), 0, 2);//bytes per line
                    MS.WriteByte(0);;//reserved
                    MS.WriteByte(0);

                    // The bitmap offset counts from the font start: a 12-byte font header plus one
                    // 2-byte offset per character and one for the fallback character. For example,
                    // 10 characters give 12 + 22 = 34.
                    MS.Write(BitConverter.GetBytes((UInt32)(12 + ((CharCount + 1) * 2))), 0, 4);//offset bitmap

                    for (int k = 0; k < (CharCount + 1); k++)//+1 for charset fallback character
                    {
                        MS.Write(BitConverter.GetBytes(CharSet.OffsetTable[i][k]), 0, 2);//character offset
                    }
                    foreach (byte B in CharSet.BitmapData[i])
                    {
                        MS.WriteByte(B);
                    }
                }
                // Every write finishes at the end of the stream, so the stream is returned
                // positioned at its length; readers must rewind it or use ToArray.
                return MS;
            }
        }

        public ClsMk5ResCharSet(int _CharSetID, ClsMk5ResMem _ResMem)
        {
            ResMem = _ResMem;
            // The cast keeps only the low 16 bits of _CharSetID.
            CharSet = ResMem.Tc5.CharSets.GetCharSet((ushort)_CharSetID);
        }

    }
    #endregion class ClsMk5ResCharSet
}
