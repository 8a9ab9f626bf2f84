/*
 * Holds one translated web message row, limited by a count of characters rather than pixels. Its
 * values move to and from the SQL row base as a six-string array in ParamNames order. The fit
 * check compares the longest newline-separated line with Length.
 */
using System;
using telvedor.sql;
using telvedor.Tc5.Models.SourceText;

namespace telvedor.Tc5.Models.DestText
{
    //TRANSLATE_WEB_MESSAGES
    //LANG_CODE, TEXT_TYPE,SEQ,LENGTH,TEXT, LINES
    public class ClsTjDestWebText : aClsSqlRow, IDestTranslationText
    {
        /// <summary>
        /// Names pair with Parameters by position, so both must keep the same six-slot order.
        /// </summary>
        internal override string[] ParamNames => new string[] { "LangCode", "TextType", "Seq", "Length", "Text", "Lines" };
        internal override string[] Parameters
        {
            get
            {
                return new string[6] { LangCode, TextType, Seq.ToString(), Length.ToString(), Text, Lines.ToString() };
            }
            set
            {
                LangCode = value[0];
                TextType = value[1];
                Seq = Convert.ToInt32(value[2]);
                Length = Convert.ToInt32(value[3]);
                Text = value[4];
                Lines = Convert.ToInt32(value[5]);
            }
        }
        public string LangCode { get; set; }
        public string TextType { get; set; }
        public int Seq { get; set; }
        public int Length { get; set; }
        public string Text { get; set; }
        public int Lines { get; set; }
        private int GetLength()
        {
            int res = 0;
            // Only the widest line counts, so "ab\ncde" gives 3.
            foreach (var item in Text.Split('\n'))
            {
                res = Math.Max(res, item.Length);
            }
            return res;
        }
        /// <summary>
        /// This is worked out again on every read, so a change to Text or Length shows at once.
        /// </summary>
        public bool IsTooLong => GetLength() > Length;
        public bool IsEmpty => Text.Trim('\n') == "";

        /// <summary>
        /// Web texts carry no pixel width or font, so these read as 0 and discard any value
        /// assigned.
        /// </summary>
        public int PixelSize { get { return 0; } set { } }
        public int FontSize { get { return 0; } set { } }
        public override string ToString()
        {
            // The key has no font size, e.g. "MENU_4".
            return TextType + "_" + Seq.ToString();
        }
        public ClsTjSourceWebText GetSrcWebText(string langCode)
        {
            // Returns the first source web text that matches language, sequence and type, or null;
            // font size is not compared.
            foreach (var item in ((ClsTransLationDataBase)Parent.Parent).SourceWebTexts)
            {
                if (item.LangCode == langCode && item.Seq == Seq && item.TextType == TextType)
                {
                    return (item);
                }
            }
            return (null);
        }
    }
}
