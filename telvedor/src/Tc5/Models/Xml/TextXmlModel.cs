/*
 * Defines the XML shape used to exchange translations with XmlSerializer. The root element holds a
 * header with language information and a flat list of Element entries, one per text. Each entry
 * hides its plain strings and exposes them as XmlCDataSection properties so they are written as
 * CDATA. It also maps its bool Translatable to a string attribute.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace telvedor.Tc5.Models.Xml
{
    public class LanguageInfoModel
    {
        [XmlElement("SourceLanguage")]
        public string SourceLanguage { get; set; }
        [XmlElement("TranslatedLanguage")]
        public string TranslatedLanguage { get; set; }
        [XmlElement("TranslationType")]
        public string TranslationType { get; set; }
    }
    public class TextXmlModel
    {

        [XmlAttribute("translatable")]
        public string TranslatableString
        {
            get
            {
                // Always written in upper case, while reading accepts any case.
                return Translatable ? "TRUE" : "FALSE";
            }
            set
            {
                // "true" and "false" in any case are handled directly; any other value goes to
                // XmlConvert.ToBoolean, which also accepts "1" and "0" and throws FormatException
                // on anything else; a null value throws at ToLower.
                if (value.ToLower().Equals("true")){
                    Translatable=true;
                }
                else if (value.ToLower().Equals("false"))
                {
                    Translatable = false;
                }
                else
                {
                    Translatable = XmlConvert.ToBoolean(value);
                }
            }
        }
        [XmlIgnore]
        public bool Translatable { get; set; }
        [XmlElement("ID")]
        public int Id { get; set; }
        [XmlElement("Category")]
        public string Category { get; set; }
        [XmlElement("MaxPixels")]
        public int MaxPixels { get; set; }
        [XmlElement("FontSize")]
        public int FontSize { get; set; }
        [XmlIgnore]
        public string SourceString { get; set; }
        [XmlElement("SourceString")]
        public XmlCDataSection SourceStringCdata
        {
            get
            {
                // The new XmlDocument only serves to create the CDATA node; the string is kept in
                // SourceString.
                return (new XmlDocument()).CreateCDataSection(this.SourceString);
            }
            set
            {
                // On deserialization the serializer passes the CDATA node, and only its text is
                // kept.
                this.SourceString = value.Value;
            }
        }
        [XmlIgnore]
        public string TranslatedString { get; set; }
        [XmlElement("TranslatedString")]
        public XmlCDataSection TranslatedStringCdata
        {
            get
            {
                return (new XmlDocument()).CreateCDataSection(this.TranslatedString);
            }
            set
            {
                this.TranslatedString = value.Value;
            }
        }
        [XmlIgnore]
        public string Info { get; set; }
        [XmlElement("Info")]
        public XmlCDataSection InfoCdata
        {
            get
            {
                return (new XmlDocument()).CreateCDataSection(this.Info);
            }
            set
            {
                this.Info = value.Value;
            }
        }
    }
    [XmlRoot("root")]
    public class XmlTranslationModel
    {
        [XmlElement("header")]
        public LanguageInfoModel Info { get; set; }
        [XmlElement("Element")]
        public List<TextXmlModel> Datas { get; set; }
    }
}
