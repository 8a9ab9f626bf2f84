/*
 * Common translation text fields: language code, type, font size, sequence, and the text itself.
 */
using System;

namespace telvedor.Tc5.Models
{
    public interface ITranslationText
    {
        String LangCode { get; set; }
        String TextType { get; set; }
        int FontSize { get; set; }
        int Seq { get; set; }
        String Text { get; set; }
    }
}
