/*
 * Holds one translated text row and exposes its fields as a string array, in the same order as
 * ParamNames, for the sql row base to read and write. Setting Text clears a cached result, so
 * IsTooLong measures the new text again. TjInfo and GetSrcText cast Parent.Parent to
 * ClsTransLationDataBase, so the row must sit two levels below that database. GetSrcText then uses
 * that database to find the matching source row.
 */
using System;

namespace telvedor.Tc5.Models.DestText
{
    public class ClsTjDestMk5sText : telvedor.sql.aClsSqlRow,IDestTranslationText
    {
        /// <summary>
        /// The names match Parameters by index; the "Font" slot carries FontSize.
        /// </summary>
        internal override string[] ParamNames =>
            new string[] { "LangCode", "TextType", "Font", "Seq", "PixelSize", "Text", "Alignment", "Direction" };
        internal override string[] Parameters
        {
            get { return new string[] { this.LangCode, this.TextType,this.FontSize.ToString(), this.Seq.ToString(),this.PixelSize.ToString(), this.Text, this.Alignment.ToString(), this.Direction.ToString() }; }
            // The array needs at least eight entries in ParamNames order; Convert throws
            // FormatException on non-numeric text and OverflowException when Alignment or
            // Direction fall outside 0 to 255.
            set {
                this.LangCode = value[0];
                this.TextType = value[1];
                this.FontSize = Convert.ToInt32(value[2]);
                this.Seq = Convert.ToInt32(value[3]);
                this.PixelSize = Convert.ToInt32(value[4]);
                this.Text = value[5];
                this.Alignment = Convert.ToByte(value[6]);
                this.Direction = Convert.ToByte(value[7]);
            }
        }
        /// <summary>
        /// Null means the width check has not been run for the current Text.
        /// </summary>
        bool? isTooLong = null;
        private string text;
        public string LangCode { get; set; }
        public string TextType { get; set; }
        public int FontSize { get; set; }
        public int Seq { get; set; }
        public int PixelSize { get; set; }
        public string Text {
            get => text;
            set {
                text = value;
                // Clearing the cache makes the next IsTooLong read measure the new text.
                isTooLong = null;
            }
        }
        public sql.ClsTjInfo TjInfo =>
            ((telvedor.sql.ClsTransLationDataBase)this.Parent.Parent).TjInfo;

        /// <summary>
        /// Only newlines are trimmed, so "\n\n" counts as empty but " " does not; a null Text
        /// throws.
        /// </summary>
        public bool IsEmpty =>
            this.Text.Trim('\n') == "";

        public bool IsTooLong
        {
            get
            {
                if(isTooLong==null)
                {
                    // The comparison is strict, so a measured size equal to PixelSize is not too
                    // long.
                    if (ClsMk5sUnicode.GetTextSize(Text, 1)>this.PixelSize)
                    {
                        isTooLong = true;
                        return true;
                    }else
                    {
                        isTooLong = false;
                        return false;
                    }
                }
                return (bool)isTooLong;
            }
        }

        public byte Alignment;
        public byte Direction;

        /// <summary>
        /// For example, TextType "Title", Seq 3 and FontSize 12 give "Title_3_12".
        /// </summary>
        public override string ToString()
        {
            return this.TextType + "_" + this.Seq+"_"+this.FontSize;
        }

        /// <summary>
        /// Scans the database's source texts in order and returns the first one whose language,
        /// Seq, TextType and FontSize all match, or null if none does.
        /// </summary>
        public Tc5.Models.SourceText.ClsTjSourceMk5sText GetSrcText(string langCode)
        {
            foreach (var item in ((telvedor.sql.ClsTransLationDataBase)this.Parent.Parent).SourceMk5sTexts)
            {
                if (item.LangCode==langCode&&item.Seq==this.Seq&&item.TextType==this.TextType&&item.FontSize==this.FontSize)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
