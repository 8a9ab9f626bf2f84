/*
 * Holds one source-language text row with the same eight-column layout as the destination row.
 * Slot 4 holds Description where the destination row keeps PixelSize. The Parameters getter and
 * setter must keep ParamNames order.
 */
using System;

namespace telvedor.Tc5.Models.SourceText
{
    public class ClsTjSourceMk5sText : telvedor.sql.aClsSqlRow,ISourceTranslationText
    {
        internal override string[] ParamNames =>
            new string[] { "LangCode", "TextType", "Font", "Seq", "Description", "Text", "Alignment", "Direction" };
        internal override string[] Parameters
        {
            // Numbers are written with ToString, so the setter's Convert calls can read them back.
            get { return new string[] {  this.LangCode, this.TextType,this.FontSize.ToString(), this.Seq.ToString(), this.Description, this.Text, this.Alignment.ToString(), this.Direction.ToString() }; }
            // The array needs at least eight entries; non-numeric Font or Seq text, or an
            // Alignment or Direction outside 0 to 255, makes Convert throw.
            set {
                this.LangCode = value[0];
                this.TextType = value[1];
                this.FontSize = Convert.ToInt32(value[2]);
                this.Seq = Convert.ToInt32(value[3]);
                this.Description = value[4];
                this.Text = value[5];
                this.Alignment = Convert.ToByte(value[6]);
                this.Direction = Convert.ToByte(value[7]);
            }
        }
        public string LangCode { get; set; }
        public string TextType { get; set; }
        public int FontSize { get; set; }
        public int Seq { get; set; }
        public string Description { get; set; }
        public string Text { get; set; }
        public byte Alignment { get; set; }
        public byte Direction { get; set; }
    }
}
