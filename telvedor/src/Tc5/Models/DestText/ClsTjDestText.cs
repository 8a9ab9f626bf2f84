/*
 * Holds one translated machine message row and decides whether it fits the display. Its values
 * move to and from the SQL row base as a string array in ParamNames order. The fit check measures
 * each line against PixelSize and caches the answer until Text changes.
 */
using System;
using telvedor.sql;
using telvedor.Tc5.Models.SourceText;

namespace telvedor.Tc5.Models.DestText
{
    //Translate_CNC_Messages
    //LANG_CODE,TEXT_TYPE, FONT, SEQ, PIXEL_SIZE, TEXT,LINES
    public class ClsTjDestText : aClsSqlRow, IDestTranslationText
    {
        /// <summary>
        /// Names pair with the Parameters array by position, so both must keep the same order and
        /// the same count of seven.
        /// </summary>
        internal override string[] ParamNames => new string[] { "LangCode", "TextType", "Font", "Seq", "PixelSize", "Text", "Lines" };
        internal override string[] Parameters
        {
            get
            {
                // Numbers are written as decimal strings so the setter can read them back, e.g.
                // FontSize 2 becomes "2".
                return new string[7] { LangCode, TextType, FontSize.ToString(), Seq.ToString(), PixelSize.ToString(), Text, Lines.ToString() };
            }
            set
            {
                LangCode = value[0];
                TextType = value[1];
                // Convert.ToInt32 turns a null string into 0 and throws on non-numeric text, so
                // each numeric slot needs a digit string.
                FontSize = Convert.ToInt32(value[2]);
                Seq = Convert.ToInt32(value[3]);
                PixelSize = Convert.ToInt32(value[4]);
                Text = value[5];
                Lines = Convert.ToInt32(value[6]);
            }
        }
        public string LangCode { get; set; }
        public string TextType { get; set; }
        public int FontSize { get; set; }
        public int Seq { get; set; }
        public int PixelSize { get; set; }
        //BaseFont: ByBaseFontIDs => FontSize
        //ExtendedFont = 2: ByExtFontIDs => FontSize
        //Linenumbers: Byte255
        private string text;
        public string Text
        {
            get => text;
            set
            {
                text = value;
                // Clearing the cache makes IsTooLong measure the new text on its next read.
                isTooLong = null;
            }
        }
        public int Lines { get; set; }
        public ClsTjInfo TjInfo => ((ClsTransLationDataBase)Parent.Parent).TjInfo;
        /// <summary>
        /// Null means not yet measured; only IsTooLong sets it and only the Text setter clears it.
        /// </summary>
        private bool? isTooLong = null;
        /// <summary>
        /// Text made only of newlines, such as "\n\n", counts as empty.
        /// </summary>
        public bool IsEmpty => Text.Trim('\n') == "";
        public bool IsTooLong
        {
            get
            {
                if (!isTooLong.HasValue)
                {
                    // Each newline-separated line is measured on its own, so the message is too
                    // long when any one line is wider than PixelSize, not when their total is.
                    foreach (var item in Text.Split('\n'))
                    {

                        // FontSize counts from one here, so FontSize 1 picks the first base and
                        // extended font IDs.
                        if (ClsMk5Unicode.GetTextSize(item, (int)TjInfo.BaseFontIDs[FontSize - 1], (int)TjInfo.ExtFontIDs[FontSize - 1], TjInfo.Unicodes) > PixelSize)
                        {
                            isTooLong = true;
                            return (true);
                        }
                    }
                    isTooLong = false;
                    return (false);
                }
                return (isTooLong.Value);
            }
        }
        public override string ToString()
        {
            // For example, type "ERR", Seq 12 and FontSize 2 give "ERR_12_2".
            return TextType + "_" + Seq.ToString() + "_" + FontSize.ToString();
        }
        public ClsTjSourceText GetSrcText(string langCode)
        {
            // Returns the first source text that matches language, type, sequence and font size,
            // or null when none does.
            foreach (var item in ((ClsTransLationDataBase)Parent.Parent).SourceTexts)
            {
                if (item.LangCode == langCode && item.Seq == Seq && item.TextType == TextType && item.FontSize == FontSize)
                {
                    return (item);
                }
            }
            return (null);
        }

    }
}
