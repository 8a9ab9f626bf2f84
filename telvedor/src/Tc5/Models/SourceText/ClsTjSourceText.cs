/*
 * Holds one source text row with six columns: language, type, font size, sequence, description and
 * text. It has no Alignment or Direction. Parameters maps these fields to and from a string array
 * in ParamNames order.
 */
using System;

namespace telvedor.Tc5.Models.SourceText
{
    public class ClsTjSourceText : telvedor.sql.aClsSqlRow, ISourceTranslationText
    {
        internal override string[] ParamNames
        {
            get { return new string[] { "LangCode", "TextType", "Font", "Seq", "Description", "Text" }; }
        }
        internal override string[] Parameters
        {
            get { return new string[] { this.LangCode, this.TextType,this.FontSize.ToString(), this.Seq.ToString(), this.Description, this.Text }; }
            set
            {
                this.LangCode = value[0];
                this.TextType = value[1];
                // Non-numeric Font or Seq text makes Convert.ToInt32 throw.
                this.FontSize = Convert.ToInt32(value[2]);
                this.Seq = Convert.ToInt32(value[3]);
                this.Description = value[4];
                this.Text = value[5];
            }
        }
        public string LangCode { get; set; }
        public string TextType { get; set; }
        public int FontSize { get; set; }
        public int Seq { get; set; }
        public string Description { get; set; }
        public string Text { get; set; }
    }
}
