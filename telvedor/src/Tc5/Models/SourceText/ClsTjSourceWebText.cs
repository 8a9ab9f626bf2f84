/*
 * Holds one source web text row with five columns. It has no Font column, so FontSize is neither
 * written nor read through Parameters.
 */
using System;

namespace telvedor.Tc5.Models.SourceText
{
    public class ClsTjSourceWebText : telvedor.sql.aClsSqlRow, ISourceTranslationText
    {
        internal override string[] ParamNames
        {
            get { return new string[] { "LangCode", "TextType", "Seq", "Description", "Text" }; }
        }
        internal override string[] Parameters
        {
            get { return new string[] { this.LangCode, this.TextType, this.Seq.ToString(), this.Description, this.Text }; }
            set
            {
                this.LangCode = value[0];
                this.TextType = value[1];
                // The array needs at least five entries; index 2 is Seq here, not Font.
                this.Seq = Convert.ToInt32(value[2]);
                this.Description = value[3];
                this.Text = value[4];
            }
        }
        public string LangCode { get; set; }
        public string TextType { get; set; }
        public int Seq { get; set; }
        public string Description { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Outside Parameters, so it stays 0 unless code sets it directly.
        /// </summary>
        public int FontSize { get; set; }
    }
}
