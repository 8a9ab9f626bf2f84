/*
 * Builds and parses the Mk5 resource memory image: languages with their texts, character sets and
 * images. One constructor starts empty for a compile, and AddLanguage, AddCharSet, AddImage and
 * the AddText overloads then fill it. Another reads a compiled image back from a stream or file. A
 * third rebuilds language texts from a controller's language web files taken from an HTTP stream.
 * RawData writes the layout the stream constructor reads: a 12-byte header, an offset table, the
 * language and character set blocks, then an image block that is either built from image names or
 * copied from a compiled image, and exactly one of these two sources must be set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using telvedor.Ixnera;
using telvedor.sql;

namespace telvedor.PF.Mk5_Source;

/// <summary>
/// Holds the per-language text lists, the character sets and either image names or raw image bytes;
/// the inherited Texts collection holds the per-OTI text parameters that all languages index into.
/// </summary>
public class ClsMk5ResMem : aClsResMem
{
    /// <summary>
    /// Character sets to be written, keyed by id; AddCharSet ignores ids already present, so each
    /// one appears once.
    /// </summary>
    public Dictionary<int, ClsMk5ResCharSet> UniqueCharSets = new();
    /// <summary>
    /// Raw image block copied from a compiled resource image; when set, RawData appends these bytes
    /// instead of building the block from Images.
    /// </summary>
    internal byte[] bsImages;
    /// <summary>
    /// Image names in the order AddImage received them, which is also the order of the image table
    /// RawData writes; set to null once a compiled image block has been read.
    /// </summary>
    private List<string> Images = new();
    /// <summary>
    /// Low byte of Info; the stream constructor recovers it as the first header word modulo 256.
    /// </summary>
    private Xs5.eResMemFormat Format;

    /// <summary>
    /// Rebuilds the whole image on every read and updates RawDataLength as a side effect.
    /// </summary>
    public override MemoryStream RawData
    {
        get
        {
            var strm = new MemoryStream();
            // Reserves the 12-byte header plus one 4-byte offset slot per language and per
            // character set; with 2 languages and 1 character set the length is 24, so the first
            // language block starts at offset 24.
            strm.SetLength(12 + UniqueLanguages.Count * 4 + UniqueCharSets.Count * 4);
            // Header: bytes 0-1 Info, byte 2 language count, byte 3 character set count, bytes 4-7
            // image block offset, bytes 8-11 total length. The counts are cast to byte, so only
            // counts up to 255 fit.
            strm.Write(BitConverter.GetBytes(Info), 0, 2);
            strm.WriteByte((byte)UniqueLanguages.Count);
            strm.WriteByte((byte)UniqueCharSets.Count);
            // Language block
            var cnt = 0;
            foreach (ClsMk5ResLang langBlock in UniqueLanguages.Values)
            {
                // A block's absolute start is the current stream length, which is written into its
                // slot before the block is appended at the end.
                strm.Position = 12 + cnt * 4;
                // BitConverter gives eight bytes for the long length; only the first four are
                // written into the slot.
                strm.Write(BitConverter.GetBytes(strm.Length), 0, 4);
                strm.Position = strm.Length;
                langBlock.RawData.WriteTo(strm);
                cnt += 1;
            }
            // Characterset block
            cnt = 0;
            foreach (ClsMk5ResCharSet CharSet in UniqueCharSets.Values)
            {
                // Character set slots follow all the language slots in the offset table.
                strm.Position = 12 + UniqueLanguages.Count * 4 + cnt * 4;
                strm.Write(BitConverter.GetBytes(strm.Length), 0, 4);
                strm.Position = strm.Length;
                CharSet.RawData.WriteTo(strm);
                cnt += 1;
            }
            // Records where the image block begins; the stream constructor reads this back as
            // imgPos.
            strm.Position = 4;
            strm.Write(BitConverter.GetBytes(strm.Length), 0, 4);
            strm.Position = strm.Length;

            if (Images != null && bsImages == null)
            {
                var imgPos = strm.Position;
                // Image info is a 2-byte length and a 2-byte count plus one 4-byte offset per
                // image, so 3 images give 4 + 12 = 16 bytes. Convert.ToUInt16 throws if the size
                // passes 65535.
                var imgInfoLength = Convert.ToUInt16(4 + Images.Count * 4);
                strm.SetLength(strm.Length + imgInfoLength);
                strm.Write(BitConverter.GetBytes(imgInfoLength), 0, 2);
                strm.Write(BitConverter.GetBytes((ushort)Images.Count), 0, 2);
                var cntImg = 0;
                foreach (var imgName in Images)
                {
                    // Image offsets are relative to the start of the image block, not to the start
                    // of the stream.
                    strm.Position = imgPos + 4 + cntImg * 4;
                    strm.Write(BitConverter.GetBytes(strm.Length - imgPos), 0, 4);
                    strm.Position = strm.Length;
                    strm.WriteByte(1); //compressed
                    strm.WriteByte(0); //---
                    strm.WriteByte(0); //---
                    strm.WriteByte(0); //---
                    // Image data is looked up by name in the data core; a missing name aborts the
                    // whole serialisation.
                    var imgDef = Dc5.Images[imgName];
                    if (imgDef == null)
                        throw new Core5Exception("Image not found in Data_Core!\nImage = " + imgName +
                                                 "\nFunction: aClsResMem.RawData");
                    strm.Write(BitConverter.GetBytes(imgDef.Data.Length + 4), 0, 4); //length of image + 4 bytes
                    // Width and height are each cast to 16 bits.
                    strm.Write(BitConverter.GetBytes((ushort)imgDef.W), 0, 2);
                    strm.Write(BitConverter.GetBytes((ushort)imgDef.H), 0, 2);
                    strm.Write(imgDef.Data, 0, imgDef.Data.Length);
                    cntImg += 1;
                }
            }
            else if (bsImages != null && Images == null)
            {
                //copy from resourcememory file
                strm.Write(bsImages, 0, bsImages.Length);
            }
            else
            {
                // Reached when both image sources are set or neither is.
                throw new Core5Exception("The images from the resourcememory are retreived on two conflicting ways:\n" +
                                         " 1) From a solve instruction (uncompiled)\n" +
                                         " 2) From a resource stream (compiled)");
            }

            // The total length is written last, once the image block is in place, and is also
            // cached in RawDataLength.
            strm.Position = 8;
            strm.Write(BitConverter.GetBytes(strm.Length), 0, 4);
            RawDataLength = (int)strm.Length;
            return strm;
        }
    }

    /// <summary>
    /// Set by the RawData getter, and by the stream constructor from the header; the controller
    /// reload constructor sets it to 0.
    /// </summary>
    public override int RawDataLength { get; protected set; }

    /// <summary>
    /// True when a compiled or controller image block is held; the reload constructor's one-byte
    /// placeholder makes it true there as well. The setter ignores its value.
    /// </summary>
    public override bool ImAController { get { return bsImages != null && bsImages.Length > 0; } protected set { } }

    /// <summary>
    /// Packs the text resource format into the high byte and Format into the low byte: text format
    /// 2 with format value 1 gives 2 * 256 + 1 = 513.
    /// </summary>
    public ushort Info => Convert.ToUInt16((Xs5.eResMemFormat)((byte)Texts.TRF * 256 + (int)Format));

    /// <summary>
    /// Starts an empty resource; languages, texts and images are added afterwards.
    /// </summary>
    internal ClsMk5ResMem(Xs5.eResMemFormat _Format,
        eTextResFormat _TRFormat, ClsCores _Cores) : base(_Cores)
    {
        Format = _Format;
        Texts = new ClsMk5TextResources(_TRFormat);
    }

    //this constructor is used when static graphs are ready-made
    internal ClsMk5ResMem(aClsMk5Source _Source,
        Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> _MplOtiTexttypeMap, int resourceVerifierLength,
        string _fileName) : this(_Source, _MplOtiTexttypeMap, resourceVerifierLength,
        new StreamReader(_fileName).BaseStream)
    {
    }

    //this constructor is used when compiling control program (is called by Hardware -> Write_Resources_5())
    internal ClsMk5ResMem(aClsMk5Source _Source,
        Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> _MplOtiTexttypeMap, int resourceVerifierLength,
        Stream _ResMemStream) : base(_Source.AppSettings.Cores)
    {

        // Reads the header that RawData writes from the start of the stream, whatever the stream's
        // current position.
        _ResMemStream.Position = 0;
        var tmp = Core5Funcs.ReadInt16(_ResMemStream);
        // The low byte of the first header word is the format. Its high byte, the text resource
        // format, is applied only after the character sets are handled.
        Format = (Xs5.eResMemFormat)(tmp % 256);
        var cntLang = (byte)_ResMemStream.ReadByte();
        var cntCharSet = (byte)_ResMemStream.ReadByte();
        var imgPos = Core5Funcs.ReadInt32(_ResMemStream); //new graphics memory position
        RawDataLength = Core5Funcs.ReadInt32(_ResMemStream);


        // The offset table follows in the order it was written: all language offsets, then all
        // character set offsets, each an absolute stream position.
        var LangPosition = new int[cntLang];
        var CharSetPosition = new int[cntCharSet];
        for (var cnt = 0; cnt < cntLang; cnt++)
        {
            LangPosition[cnt] = Core5Funcs.ReadInt32(_ResMemStream);
        }

        for (var cnt = 0; cnt < cntCharSet; cnt++)
        {
            CharSetPosition[cnt] = Core5Funcs.ReadInt32(_ResMemStream);
        }

        //handle characterset block

        foreach (var CharSetPos in CharSetPosition)
        {
            // Each character set block starts with its id and the number of unicodes it uses.
            // Text_Core must know the id and supply at least that many unicodes, otherwise loading
            // stops with an exception.
            _ResMemStream.Position = CharSetPos;
            var CharSetID = Core5Funcs.ReadInt16(_ResMemStream);
            var unicodeCnt = Core5Funcs.ReadInt16(_ResMemStream);
            var CharSet = _Source.AppSettings.Cores.Tc5.CharSets.GetCharSet((ushort)CharSetID);
            if (CharSet == null)
                throw new Core5Exception("Text_Core is outdated and doesn't know characterset " + CharSetID +
                                         ".\nPlease install a new Text_Core.");


            if (CharSet.Unicodes.Count < unicodeCnt)
                throw new Core5Exception("Characterset " + CharSet.Name + " is out of time. Please install a new Text_Core.");
            // Only the id is kept; the character set contents are not copied from the stream.
            AddCharSet(CharSetID);
        }

        //handle language block
        Texts = new ClsMk5TextResources((eTextResFormat)(tmp / 256)); //important before creating languages

        foreach (var LangPos in LangPosition)
        {
            _ResMemStream.Position = LangPos;
            //Fixed to unsigned to prevent invalid code 132
            var LangCode = (byte)_ResMemStream.ReadByte();
            _ResMemStream.ReadByte(); //skip "not used"
            ClsCharset ExtendedCharSet = null;
            ClsLanguage lang;
            // The special language from GetLangLang is matched first and gets no extended
            // character set; any other code must exist in Text_Core.
            if (LangCode == ClsLanguage.GetLangLang().ID)
            {
                lang = ClsLanguage.GetLangLang();
            }
            else
            {
                lang = Tc5.Languages.Find(LangCode);
                if (lang == null)
                    throw new Core5Exception("Unknown language.\nLang.Id = " + LangCode);
                ExtendedCharSet = lang.GetExtendedCharSet();
            }

            // Registered under the language code, so a code that appears twice in the stream makes
            // Dictionary.Add throw.
            var resLang = new ClsMk5ResLang(lang.Code, false, this);
            UniqueLanguages.Add(lang.Code, resLang);
            // After the two code bytes the language header holds its size, the texts offset
            // relative to the block start, Qlock, a reserved byte, a checksum and the text count;
            // only the offset and the count are used.
            Core5Funcs.ReadInt16(_ResMemStream); //skip langSize
            var langTextsPos = Core5Funcs.ReadInt32(_ResMemStream);
            Core5Funcs.ReadInt16(_ResMemStream); //skip Qlock
            _ResMemStream.ReadByte(); //skip resbyte
            _ResMemStream.ReadByte(); //skip checksum
            var langTextCount = Core5Funcs.ReadInt32(_ResMemStream);

            _ResMemStream.Position = LangPos + langTextsPos; //go to start of texts block of this language
            var textPos = 0;
            // GetTextFromRawData advances textPos through its ref argument, so the loop ends once
            // textPos reaches langTextCount.
            while (textPos < langTextCount)
            {
                //the length of the texts is determined here (langTextCount)
                resLang.Texts.Add(lang.GetTextFromRawData(_ResMemStream, Tc5.CharSets[0], ExtendedCharSet, ref textPos,
                    _Source.App.Hardware.TextResformat));
            }
        }

        //Boundary texts
        AddAppDefTexts(_Source, resourceVerifierLength);
        //And MPL/OTI texts
        foreach (var kvp in _MplOtiTexttypeMap)
        {
            foreach (var MplOti in kvp.Value)
            {
                // Registers each MPL/OTI pair in its text block, with the MPL number as sequence
                // and font size 1.
                AddText((int)MplOti.OTI, kvp.Key, (int)MplOti.MPL, 1);
            }
        }

        // Everything from the image block offset to the end of the stream is kept as raw bytes,
        // and Images is cleared so RawData copies these bytes back.
        bsImages = new byte[_ResMemStream.Length - imgPos];
        _ResMemStream.Position = imgPos;
        _ResMemStream.Read(bsImages, 0, bsImages.Length);
        Images = null;
    }

    //this constructor is only used in reload app (controller) mode.
    internal ClsMk5ResMem(aClsMk5Source _Source,
        Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> _MplOtiTexttypeMap, int resourceVerifierLength, Stream _HttpStream,
        List<string> _Languages) : base(_Source.AppSettings.Cores)
    {
        // Texts use the hardware's text resource format, since no header is read here.
        Texts = new ClsMk5TextResources(_Source.App.Hardware.TextResformat);
        // The one-byte placeholder makes ImAController true; no image data is read from the
        // controller.
        bsImages = new byte[1]; //imagefile 'itself' is false.

        AddAppDefTexts(_Source, resourceVerifierLength);
        foreach (var lang in Tc5.Languages)
        {
            // Only Text_Core languages named in _Languages get an entry, in Text_Core's order.
            if (_Languages.Contains(lang.Code))
            {
                var resLang = new ClsMk5ResLang(lang.Code, false, this);
                UniqueLanguages.Add(lang.Code, resLang);

                //first add language dependent texts (grey header and footer)
                foreach (ClsAppDefText Text in _Source.App.Texts)
                {
                    // Each app text gets one entry, so positions match the order of
                    // _Source.App.Texts; only ALARM and COUNT texts are looked up, and the rest
                    // stay null.
                    if ((Text.Type == "ALARM") || (Text.Type == "COUNT"))
                    {
                        resLang.Texts.Add(Tc5.Texts(eTextType.Mk5)[lang.Code, Text.Type, Text.Seq, Text.FontSize].Text);
                    }
                    else //language independent texts are not needed here.
                        resLang.Texts.Add(null);
                }
            }
        }

        foreach (ClsMk5ResLang resLang in UniqueLanguages.Values)
        {
            // A language's texts come from \languages\<WebFile>.txt inside the HTTP stream; when
            // that file is missing it is reported, and the language keeps only the entries added
            // so far.
            var HttpFileStream = Xs5.HTMLsplit.GetFile("\\languages\\" + resLang.WebFile + ".txt", _HttpStream);
            if (HttpFileStream == null)
            {
                System.Windows.Forms.MessageBox.Show(resLang.Language.Name + " texts can't be read from controller!");
            }
            else
            {
                var resLines = Convert2.GetString(HttpFileStream);
                var resBytes = Convert2.ToByteArray(HttpFileStream);
                // The text that gets parsed is the UTF-8 decoding of the file's bytes.
                resLines = System.Text.Encoding.UTF8.GetString(resBytes);
                // Holds one text per MPL number across both line formats below, so a number found
                // twice is reported and the first text is kept.
                var mplNrLocalTexts = new Dictionary<ushort, string>();
                // Matches lines of the form MPL_<n>_<open>_<closed>$$<text> that follow a newline;
                // a first line with no newline before it is not matched. For
                // \nMPL_12_On_Off$$Door, mpl is 12 and text is Door.
                foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(resLines, "\nMPL_[1-9][0-9]*_.*[$][$][^\n]*"))
                {
                    var mpl = Convert.ToUInt16(System.Text.RegularExpressions.Regex.Match(match.Value, "[1-9][0-9]*").Value);
                    var textIndex = match.Value.IndexOf("$$");
                    var text = match.Value.Substring(textIndex + 2).TrimEnd('\n', '\r');
                    if (mplNrLocalTexts.ContainsKey(mpl))
                    {
                        System.Windows.Forms.MessageBox.Show("Unexpected error: MPL number " + mpl + " is defined twice:\n" +
                                                             "  1) " + mplNrLocalTexts[mpl] + "\n" +
                                                             "  2) " + text);
                    }
                    else
                    {
                        mplNrLocalTexts.Add(mpl, text);
                    }

                    // Splitting on underscores must give exactly four parts. The example gives
                    // \nMPL, 12, On and Off$$Door, so the open text is On and the closed text is
                    // Off. An underscore inside a text changes the count, and the line is reported
                    // instead.
                    var items = match.Value.Split('_');
                    if (items.Length != 4)
                    {
                        System.Windows.Forms.MessageBox.Show("Impossible line at website: \\languages\\" + resLang.WebFile + ".txt\n" +
                                                             "Line = " + match.Value);
                    }
                    else
                    {
                        var textOpen = items[2];
                        var textClosed = items[3].Split('$')[0];
                        // The open and closed texts go to the OTIs stored in the first digital
                        // input or output with this MPL number; the language list is padded with
                        // nulls so that both 1-based OTIs fit.
                        foreach (var BF in _Source.Hardware.GetAllBaseFunctions())
                        {
                            if ((BF is ClsBFDigIn) || (BF is ClsBFDigOut))
                            {
                                if (BF.MPLNumber == mpl)
                                {
                                    var textOpenOti = (ushort)((FieldOTI)BF.Dataset["Text open", true]).Value;
                                    var textClosedOti = (ushort)((FieldOTI)BF.Dataset["Text closed", true]).Value;
                                    while (resLang.Texts.Count < textOpenOti || resLang.Texts.Count < textClosedOti)
                                        resLang.Texts.Add(null);
                                    resLang.Texts[textOpenOti - 1] = textOpen;
                                    resLang.Texts[textClosedOti - 1] = textClosed;
                                    break;
                                }
                            }
                        }
                    }
                }

                // The second format, MPL_<n>$$<text>, has no state texts: \nMPL_7$$Pump gives mpl
                // 7 and text Pump, taken from two characters past the number.
                foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(resLines, "\nMPL_[1-9][0-9]*[$][$][^\n]*"))
                {
                    var it = System.Text.RegularExpressions.Regex.Match(match.Value, "[1-9][0-9]*");
                    var mpl = Convert.ToUInt16(it.Value);
                    var text = match.Value.Substring(it.Index + it.Length + 2).TrimEnd('\n', '\r');
                    if (mplNrLocalTexts.ContainsKey(mpl))
                    {
                        System.Windows.Forms.MessageBox.Show("Unexpected error: MPL number " + mpl + " is defined twice:\n" +
                                                             "  1) " + mplNrLocalTexts[mpl] + "\n" +
                                                             "  2) " + text);
                    }
                    else
                    {
                        mplNrLocalTexts.Add(mpl, text);
                    }
                }

                // A pair whose MPL has a web text gets that text in this language. Every pair is
                // registered in its text block either way, with the MPL number as sequence and
                // font size 1.
                foreach (var kvp in _MplOtiTexttypeMap)
                {
                    foreach (var MplOti in kvp.Value) //MplOti is either 1 or 2 entries
                    {
                        var isMplLocated = false;
                        foreach (var mpl in mplNrLocalTexts.Keys)
                        {
                            var text = mplNrLocalTexts[mpl];
                            if (MplOti.MPL == mpl)
                            {
                                resLang.AddText(MplOti.OTI, text);

                                AddText((int)MplOti.OTI, kvp.Key, mpl, 1);
                                isMplLocated = true;
                                break;
                            }
                        }

                        if (isMplLocated == false)
                        {
                            AddText((int)MplOti.OTI, kvp.Key, (int)MplOti.MPL, 1);
                        }
                    }
                }

                //add DIGSN or DIGCAT or CANSN language texts
                for (var i = 0; i < Texts[eTextResBlock.DigStateTexts].Count; i++)
                {
                    // Each registered digital state text fills this language's slot from Text_Core
                    // unless a web text already set it. The OTI is the block start plus the index,
                    // and a missing Text_Core entry leaves null.
                    var textParam = Texts[eTextResBlock.DigStateTexts][i];
                    if (textParam != null)
                    {
                        var oti = ((ClsMk5TextResBlock)Texts[eTextResBlock.DigStateTexts]).BlockStartPos + i;
                        while (resLang.Texts.Count < oti)
                        {
                            resLang.Texts.Add(null);
                        }

                        if (resLang.Texts[oti - 1] == null)
                        {
                            {
                                var withBlock = textParam;
                                var text = Tc5.Texts(eTextType.Mk5)[resLang.Language.Code, withBlock.TextType
                                    , withBlock.Seq, withBlock.FontSize];
                                resLang.Texts[oti - 1] = text != null ? text.Text : null;
                            }
                        }
                    }
                }
            }
        }

        // The resource length stays unknown until RawData runs.
        RawDataLength = 0;
        foreach (var kvp in _MplOtiTexttypeMap)
        {
            // CSIAN and CSIDIG are matched case-insensitively. Their empty slots in every language
            // except XX are filled from Text_Core, and each filled text is shown in a message box.
            var texttype = kvp.Key.ToUpperInvariant();
            if ((texttype == "CSIAN") || (texttype == "CSIDIG"))
            {
                foreach (ClsMk5ResLang rl in UniqueLanguages.Values)
                {
                    if (rl.Language.Code != "XX")
                    {
                        foreach (var MplOti in kvp.Value)
                        {
                            while (rl.Texts.Count < MplOti.OTI)
                                rl.Texts.Add((string)null);
                            if (rl.Texts[MplOti.OTI - 1] == null)
                            {
                                var tcText = Tc5.Texts(eTextType.Mk5)[rl.Language.Code, kvp.Key, (int)MplOti.MPL, 1];
                                rl.Texts[MplOti.OTI - 1] = tcText != null ? tcText.Text : null;
                                System.Windows.Forms.MessageBox.Show("Text added: " + rl.Texts[MplOti.OTI - 1]);
                            }
                        }
                    }
                }
            }
        }

        // Drops texts that no controller entry uses: when a registered text's slot in FirstLang is
        // null, its block entry is removed and a null is appended, so the block keeps its size.
        // Blocks starting below OTI 2 are left alone.
        foreach (ClsMk5TextResBlock block in Texts.Values)
        {
            if (block.BlockStartPos >= 2) //Do not remove temp OTI
            {
                // Walking backwards leaves the indices still to visit in place while the later
                // entries shift down.
                for (var i = block.Count - 1; i >= 0; i--)
                {
                    if (block[i] != null)
                    {
                        var oti = block.BlockStartPos + i;
                        if (FirstLang.Texts[oti - 1] == null) //but the text is not used in the controller
                        {
                            block.RemoveAt(i); //then we don't need any specific texts
                            block.Add(null); //(The list should remain the same size.)

                            foreach (ClsMk5ResLang rl in UniqueLanguages.Values)
                            {
                                if (rl.Language.Code != "XX") //then we don't need questionmarks
                                {
                                    // Every language except XX drops the text at oti - 1. A null
                                    // inserted first at BlockEndPos keeps the entries from there
                                    // on at their index, while those in between shift down one, as
                                    // the block entries do.
                                    if (rl.Texts.Count > block.BlockEndPos)
                                        rl.Texts.Insert((int)block.BlockEndPos, null);
                                    rl.Texts.RemoveAt(oti - 1);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>Adds a text to the resource memory.</summary>
    /// <param name="_OTI" >OverallTextIndex (integer) is a totally different story from MPL_NUMBER. This should only be
    ///     set by the order of appearance in the hardware config.</param>
    /// <param name="_TextType">TextType (eg. alarm) (= 'Texttype')</param>
    /// <param name="_Seq">Seq (integer) (line number in database) (= 'TextTypeSeq')</param>
    /// <param name="_FontSize">FontSize (integer) (= 'Fontsize').</param>
    public override void AddText(int _OTI, string _TextType, int _Seq, byte _FontSize)
    {
        // Finds the block whose range holds the OTI, start inclusive and end exclusive, and stores
        // the parameters at the offset inside it: with start 10 and end 20, OTI 12 goes to index
        // 2. An OTI outside every block is ignored.
        foreach (aClsTextResBlock block in Texts.Values)
        {
            if ((_OTI >= block.BlockStartPos) && (_OTI < block.BlockEndPos))
            {
                block[_OTI - block.BlockStartPos] = new ClsTextParams(_TextType, _Seq, _FontSize);
                return;
            }
        }
    }


    public override ushort AddText(eTextResBlock _TRB, string _TextType, int _Seq, byte _FontSize)
    {
        // Throws when the current text resource format has no such block; otherwise returns the
        // OTI the block assigns, or 0xFFFF when the block is not an Mk5 block.
        if (!Texts.ContainsKey(_TRB))
            throw new Exception("This application uses resource encoding " + Texts.TRF + " which does not support " +
                                _TRB);
        return (Texts[_TRB] as ClsMk5TextResBlock)?.AddText(_TextType, _Seq, _FontSize) ?? 0xFFFF;
    }

    public override void AddTextModi5(eTextResBlock _TRB, string _TextType, int _Seq)
    {
        // Registers the text with font size 1, then writes its Text_Core text at that OTI in every
        // language except XX, padding shorter lists with empty strings rather than nulls.
        var OTI = AddText(_TRB, _TextType, _Seq, 1);
        foreach (ClsMk5ResLang LangTexts in UniqueLanguages.Values)
        {
            if (LangTexts.Language.Code == "XX") continue;
            while (OTI > LangTexts.Texts.Count)
                LangTexts.Texts.Add("");
            LangTexts.Texts[OTI - 1] = Tc5.Texts(eTextType.Mk5)[LangTexts.Language.Code, _TextType, _Seq, 1].Text;
        }
    }

    internal override void AddAll_DIGSN_Texts()
    {
        // Only text resource formats 2 and above carry digital state texts. The English DIGSN rows
        // decide which sequence numbers are added, in TypeSeq order.
        if ((byte)Texts.TRF >= 2)
        {
            var digsns = Tc5.Texts(eTextType.Mk5)
                .QueryObjects("WHERE Type='" + eTextTypes.DIGSN + "' AND Language='EN' ORDER BY TypeSeq + 1");
            foreach (var DigSN in digsns)
                AddText(eTextResBlock.DigStateTexts, eTextTypes.DIGSN.ToString(), DigSN.Seq, 1);
        }
    }


    private void AddAppDefTexts(aClsMk5Source _Source, int resourceVerifierLength)
    {
        // A mismatch between the count recorded in the resource and the app's text count only
        // raises a warning; resourceVerifierLength entries are added regardless.
        var cntAppDefTexts = resourceVerifierLength;
        if (cntAppDefTexts != _Source.App.Texts.Count)
            System.Windows.Forms.MessageBox.Show("Text resource violation 156!\n" + _Source.App.Texts.Count +
                                                 " apptexts expected, but " + cntAppDefTexts +
                                                 " are available in resource memory!", "Resource warning",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        {
            var withBlock = Texts[eTextResBlock.AppDefTexts];
            for (var i = 0; i < cntAppDefTexts; i++)
            {
                //Could be that cntAppDefTexts > Source.App.Texts.Count.
                var APPDEFText = _Source.App.Texts[Math.Min(_Source.App.Texts.Count - 1, i)];
                withBlock.Add(new ClsTextParams(APPDEFText.Type, APPDEFText.Seq, APPDEFText.FontSize));
            }
        }
    }

    public override void AddLanguage(string _LangCode, bool isTestLanguage)
    {
        // A code already present is ignored. Language XX gets no character sets; any other
        // language adds its basic and extended sets, and AddCharSet skips an id of -1.
        if (!UniqueLanguages.ContainsKey(_LangCode))
        {
            UniqueLanguages.Add(_LangCode, new ClsMk5ResLang(_LangCode, isTestLanguage, this));
            //Add characterset
            if (_LangCode != "XX")
            {
                AddCharSet(Tc5.Languages[_LangCode].BasicMapCharSet);
                AddCharSet(Tc5.Languages[_LangCode].ExtendedCharSet);
            }
        }
    }


    public override aClsTextResBlock GetTextResBlock(int _OTI)
    {
        // Both lookups rely on Texts holding Mk5 text resources; the cast throws otherwise.
        return ((ClsMk5TextResources)Texts).GetTextResBlock(_OTI);
    }

    public override ClsTextParams GetTextParams(int _OTI)
    {
        return ((ClsMk5TextResources)Texts).GetTextParams(_OTI);
    }


    public void AddCharSet(int _ID)
    {
        // An id of -1 adds nothing, and each id is added only once.
        if (_ID == -1)
            return;
        if (!UniqueCharSets.ContainsKey(_ID))
        {
            UniqueCharSets.Add(_ID, new ClsMk5ResCharSet(_ID, this));
        }
    }

    public void AddImage(string _ID)
    {
        // A name added twice throws, so every entry in the image table is unique.
        if (Images.Contains(_ID))
            throw new Core5Exception("Image '" + _ID + "' multiple occurence ! Check application .cic file !");
        Images.Add(_ID);
    }

    public override void UpdateTc5Text(string langCode, string type, int typeSeq, string text)
    {
        // A null or empty text leaves Text_Core unchanged; otherwise the Mk5 text is overwritten
        // and the Mk5 text set is reloaded.
        if (string.IsNullOrEmpty(text))
            return;

        Tc5.Mk5Texts[langCode, type, typeSeq].Text = text;
        Tc5.ReloadTexts(eTextType.Mk5);
    }
}
