/*
 * Writes and reads a resource memory image holding text resources per language. Create lays out a
 * 12-byte resource header, a texts header, one header per unique language and then each language's
 * data, setting each language header's pointers before anything is written. The static readers
 * parse such a stream at fixed offsets: format bytes at 0 and 1, total length at 8, language count
 * and IDs after the texts header, and per-language index and text tables. Each reader sets
 * Position itself, so the stream must be seekable, and learns header sizes by building empty
 * headers.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using telvedor;
using telvedor.Xs5;

namespace telvedor.PF.Mk5_Source
{
    public static class ClsMk5sResMemFactory
    {

        /// <summary>
        /// Languages and LanguageHeaders are filled in the same order, so entry i of each describes
        /// the same language; the headers start with zero pointers that are filled in below.
        /// </summary>
        public static MemoryStream Create(ClsMk5sResMem ResMem)
        {
            MemoryStream ResMemStream = new MemoryStream();

            ClsMk5sResMem_ResourceHeader ResHeader = new ClsMk5sResMem_ResourceHeader();

            ClsMk5sResMem_TextsHeader TextsHeader = new ClsMk5sResMem_TextsHeader();

            List<ClsMk5sResMem_LanguageHeader> LanguageHeaders = new List<ClsMk5sResMem_LanguageHeader>();

            List<ClsMk5sResMem_Language> Languages = new List<ClsMk5sResMem_Language>();

            foreach (aClsResLang ResLang in ResMem.UniqueLanguages.Values)
            {

                ClsMk5sResMem_Language ResMem_Lang = new ClsMk5sResMem_Language();

                ResMem_Lang.Create(ResMem, ResLang);

                Languages.Add(ResMem_Lang);

                ClsMk5sResMem_LanguageHeader ResMem_Header = new ClsMk5sResMem_LanguageHeader();

                ResMem_Header.Create(ResLang.Language.ID, ResLang.RealLanguageName, 0, 0, 0, ResLang.IsTestLanguage, ResMem_Lang);

                LanguageHeaders.Add(ResMem_Header);

            }

            // Basic texts are the used application-definition texts and the rest are additional,
            // e.g. 500 texts with 120 used gives 120 basic and 380 additional.
            uint BasicTextCount = (uint)ResMem.Texts[eTextResBlock.AppDefTexts].CountUsed;

            uint AddTextCount = (uint)(ResMem.Texts.AllTextCount - BasicTextCount);

            TextsHeader.Create(BasicTextCount, BasicTextCount, AddTextCount, (uint)ResMem.UniqueLanguages.Count);

            // The resource header stores the total length of the texts header, the language
            // headers and the language data, measured from the streams as they are now.
            ResHeader.Create((byte)ResMem.ResMemFormat, (byte)ResMem.TextResFormat, TextsHeader, LanguageHeaders, Languages);

            // Pointers are offsets from the end of the resource header. Example: with a 16-byte
            // texts header and two 100-byte language headers, the first language's index table
            // starts at 216, its texts at 216 plus the index table length, and the next language
            // starts after the whole first language.
            long LangIndexStartPos = TextsHeader.Header.Length;

            for (int i = 0; i < ResMem.UniqueLanguages.Count; i++)
                LangIndexStartPos += LanguageHeaders[i].Header.Length;

            for (int i = 0; i < ResMem.UniqueLanguages.Count; i++)
            {
                LanguageHeaders[i].SetPointers(
                    LangIndexStartPos,
                    LangIndexStartPos + Languages[i].Indexes.Length,
                    LangIndexStartPos + Languages[i].Indexes.Length + Languages[i].Texts.Length);
                LangIndexStartPos += Languages[i].Language.Length;
            }

            // The write order has to match the layout the pointers were computed for: resource
            // header, texts header, language headers, language data.
            ResMemStream.Write(ResHeader.Header.ToArray(), 0, (int)ResHeader.Header.Length);

            ResMemStream.Write(TextsHeader.Header.ToArray(), 0, (int)TextsHeader.Header.Length);

            foreach (ClsMk5sResMem_LanguageHeader LangHeader in LanguageHeaders)
                ResMemStream.Write(LangHeader.Header.ToArray(), 0, (int)LangHeader.Header.Length);

            foreach (ClsMk5sResMem_Language Lang in Languages)
                ResMemStream.Write(Lang.Language.ToArray(), 0, (int)Lang.Language.Length);

            // Position is left at the end of the written data, so a reader must rewind before use.
            return ResMemStream;
        }
        
        /// <summary>
        /// Skips offsets 0 to 7 and reads the length stored at offset 8, then adds the 12 header
        /// bytes that length leaves out; e.g. a stored 1000 gives 1012.
        /// </summary>
        public static int GetResMemLength(Stream ResMemStream)
        {
            ResMemStream.Position = 0;

            Core5Funcs.ReadInt32(ResMemStream);
            Core5Funcs.ReadInt32(ResMemStream);
            int Length = Core5Funcs.ReadInt32(ResMemStream);

            return Length + (int)(new ClsMk5sResMem_ResourceHeader().StartOfData);

        }

        /// <summary>
        /// Takes byte 0 of the two-byte value read at offset 0, where the resource header writes
        /// the ResMemFormat byte.
        /// </summary>
        public static telvedor.Xs5.eResMemFormat GetResMemFormat(Stream ResMemStream)
        {
            ResMemStream.Position = 0;
            byte[] Length = BitConverter.GetBytes(Core5Funcs.ReadInt16(ResMemStream));
            if (Length.Length >= 1)
                return (telvedor.Xs5.eResMemFormat)Length[0];
            else
                throw new Exception("Could not read the Resource Memory Format from the Resource Stream. The Stream is probably empty.");

        }

        /// <summary>
        /// Takes byte 1 of the same value, where the resource header writes the TextResFormat byte.
        /// </summary>
        public static eTextResFormat GetTextResFormat(Stream ResMemStream)
        {

            ResMemStream.Position = 0;
            byte[] Length = BitConverter.GetBytes(Core5Funcs.ReadInt16(ResMemStream));
            if (Length.Length >= 2)
                return (eTextResFormat)Length[1];
            else
                throw new Exception("Could not read the Text Resources Format from the Resource Stream. The Stream is probably empty.");
        }

        /// <summary>
        /// Skips the first three Int32 of the texts header and reads the fourth, which Create fills
        /// with the unique language count; each language header's first Int32 is taken as its ID
        /// and the rest of the header is skipped.
        /// </summary>
        public static List<int> GetLangIDs(Stream ResMemStream)
        {

            List<int> IDs = new List<int>();

            ClsMk5sResMem_ResourceHeader ResHeader = new ClsMk5sResMem_ResourceHeader();

            ResMemStream.Position = ResHeader.StartOfData;

            Core5Funcs.ReadInt32(ResMemStream);
            Core5Funcs.ReadInt32(ResMemStream);
            Core5Funcs.ReadInt32(ResMemStream);

            int NumberOfLanguages = Core5Funcs.ReadInt32(ResMemStream);

            for (int i = 0; i < NumberOfLanguages; i++)
            {

                IDs.Add(Core5Funcs.ReadInt32(ResMemStream));

                ClsMk5sResMem_LanguageHeader LangHeader = new ClsMk5sResMem_LanguageHeader();
                // The empty header is built only to learn the header length, so this relies on
                // every language header being the same size.
                LangHeader.Create(0, " ", 0, 0, 0, false, new ClsMk5sResMem_Language());

                ResMemStream.Position += LangHeader.Header.Length - 4;

            }

            return IDs;
        }

        /// <summary>
        /// Finds the language's header by skipping the texts header and the headers before it, then
        /// reads its pointers 92 bytes in. The texts start pointer is turned into an absolute
        /// position; the index table is walked until that position or a -1 entry.
        /// </summary>
        public static List<string> GetTexts(Stream ResMemStream, int LangID)
        {
            List<int> IDs = GetLangIDs(ResMemStream);
            int LangIndex = IDs.FindIndex(x => x == LangID);

            if (LangIndex >= 0)
            {
                ClsMk5sResMem_ResourceHeader ResHeader = new ClsMk5sResMem_ResourceHeader();
                ResMemStream.Position = ResHeader.StartOfData;
                ClsMk5sResMem_TextsHeader TextsHeader = new ClsMk5sResMem_TextsHeader();
                TextsHeader.Create(0, 0, 0, 0);
                ResMemStream.Position += TextsHeader.Header.Length;
                ClsMk5sResMem_LanguageHeader LangHeader = new ClsMk5sResMem_LanguageHeader();
                LangHeader.Create(0, " ", 0, 0, 0, false, new ClsMk5sResMem_Language());

                for (int i = 0; i < LangIndex; i++)
                {
                    ResMemStream.Position += LangHeader.Header.Length;
                }

                ResMemStream.Position += 92;

                int IndHeader = Core5Funcs.ReadInt32(ResMemStream);
                Core5Funcs.ReadInt32(ResMemStream);
                int TxtHeader = Core5Funcs.ReadInt32(ResMemStream) + (int)ResHeader.StartOfData;
                int TxtEnd = Core5Funcs.ReadInt32(ResMemStream);

                ResMemStream.Position = ResHeader.StartOfData + IndHeader;

                List<string> texts = new List<string>();

                while (ResMemStream.Position < TxtHeader)
                {
                    long Offset = Core5Funcs.ReadInt32(ResMemStream);
                    if (Offset == -1)
                        return texts;

                    long Start = ResMemStream.Position;
                    long Length = 0;

                    if (ResMemStream.Position < TxtHeader)
                    {
                        // Each text's length is the next index entry minus its own offset, and the
                        // last one is measured against the end pointer; e.g. offsets 0 and 12 give
                        // 12 bytes, of which the final 2 are dropped, leaving 5 UTF-16 characters.
                        Length = Core5Funcs.ReadInt32(ResMemStream) - Offset;
                    }
                    else
                    {
                        Length = TxtEnd - Offset;
                    }

                    // Entries of 2 bytes or less add nothing, so list positions do not always
                    // match index table positions.
                    if (Length > 2)
                    {
                        ResMemStream.Position = Offset + TxtHeader;
                        byte[] TextPart = new byte[Length - 2];
                        ResMemStream.Read(TextPart, 0, (int)Length - 2);

                        texts.Add(Encoding.Unicode.GetString(TextPart));
                    }
                    // Returns to the index table, which was left after the next offset was read,
                    // so each pass reads the following entry.
                    ResMemStream.Position = Start;
                }

                return texts;
            }
            else
            {
                throw new Exception("The language with ID = " + LangID.ToString() + " could not be found in the Resource Stream");
            }

        }

        public static bool IsTestLanguage(Stream ResMemStream, int LangID)
        {

            List<int> IDs = GetLangIDs(ResMemStream);
            int LangIndex = IDs.FindIndex(x => x == LangID);

            if (LangIndex >= 0)
            {

                ClsMk5sResMem_ResourceHeader ResHeader = new ClsMk5sResMem_ResourceHeader();

                ResMemStream.Position = ResHeader.StartOfData;

                ClsMk5sResMem_TextsHeader TextsHeader = new ClsMk5sResMem_TextsHeader();
                TextsHeader.Create(0, 0, 0, 0);

                ResMemStream.Position += TextsHeader.Header.Length;

                ClsMk5sResMem_LanguageHeader LangHeader = new ClsMk5sResMem_LanguageHeader();
                LangHeader.Create(0, " ", 0, 0, 0, false, new ClsMk5sResMem_Language());

                for (int i = 0; i < LangIndex; i++)
                {
                    ResMemStream.Position += LangHeader.Header.Length;
                }

                // Reads the Int32 88 bytes into the language's header; bit 0 set marks a test
                // language.
                ResMemStream.Position += 88;

                return ((Core5Funcs.ReadInt32(ResMemStream) & (int)0x0001) > 0);

            }
            else
            {
                throw new Exception("The language with ID = " + LangID.ToString() + " could not be found in the Resource Stream");
            }

        }

        /// <summary>
        /// Returns the second Int32 of the texts header; Create passes BasicTextCount there.
        /// </summary>
        public static int GetStartOfNonBasicTexts(Stream ResMemStream)
        {
            ResMemStream.Position = new ClsMk5sResMem_ResourceHeader().StartOfData;
            Core5Funcs.ReadInt32(ResMemStream);
            return Core5Funcs.ReadInt32(ResMemStream);
        }

    }

    /// <summary>
    /// The header is 12 bytes: one ResMemFormat byte, one TextResFormat byte, two zero bytes, the
    /// UInt32 StartOfData and four bytes of total length.
    /// </summary>
    class ClsMk5sResMem_ResourceHeader
    {
        // must be byte stream
        public MemoryStream Header;

        /// <summary>
        /// Matches the 1 + 1 + 2 + 4 + 4 bytes that Create writes, and the readers add it to stored
        /// offsets to get absolute positions.
        /// </summary>
        public UInt32 StartOfData
        {
            get
            {
                return 12;
            }
        }

        public ClsMk5sResMem_ResourceHeader()
        {
            Header = new MemoryStream();
        }

        /// <summary>
        /// Truncating the stream lets Create be called again without data from an earlier call
        /// staying behind.
        /// </summary>
        public void Clear()
        {
            try
            {
                Header.SetLength(0);
            }
            catch (Exception ex)
            {
                throw new Exception("Could not clear the Resource Header Memory Stream: " + ex.Message);
            }
        }

        /// <summary>
        /// The stored length counts everything after this header but not the header itself;
        /// GetBytes of a long yields eight bytes, of which only the first four are written.
        /// </summary>
        public void Create(byte ResMemFormat, byte TextResFormat, ClsMk5sResMem_TextsHeader TextsHeader, List<ClsMk5sResMem_LanguageHeader> LanguageHeaders, List<ClsMk5sResMem_Language> Languages)
        {

            try
            {
                Clear();

                byte[] ResMemFormatBytes = BitConverter.GetBytes((short)ResMemFormat);
                Header.Write(ResMemFormatBytes, 0, 1);

                byte[] TextResFormatBytes = BitConverter.GetBytes((short)TextResFormat);
                Header.Write(TextResFormatBytes, 0, 1);

                Header.Write(new byte[2], 0, 2);

                byte[] StartOfDataBytes = BitConverter.GetBytes(StartOfData);
                Header.Write(StartOfDataBytes, 0, 4);

                long Length = TextsHeader.Header.Length;
                foreach (ClsMk5sResMem_LanguageHeader LangHeader in LanguageHeaders) { Length += LangHeader.Header.Length; }
                foreach (ClsMk5sResMem_Language Lang in Languages) { Length += Lang.Language.Length; }

                byte[] LengthBytes = BitConverter.GetBytes(Length);
                Header.Write(LengthBytes, 0, 4);

            }
            catch (Exception ex)
            {
                throw new Exception("Could not create the Resource Header Memory Stream: " + ex.Message);
            }
        }
    }
}
