/*
 * Row classes for display texts kept in SQL tables, keyed by language code, type, sequence, font
 * size and pixel size. Most properties load their column from the row on first use while the row
 * belongs to a table, and cache it; setters write through TryToSaveParam and then update the
 * cache. ParamNames and Parameters give the column order used to move a whole row as a string
 * array, and ClsMk5Text and ClsMk5sText extend both lists and add XML export. Character checks and
 * length measurement go through the ClsLanguage whose Code matches LangCode in the owning ClsTc5,
 * cached until LangCode changes.
 */
using System;
using System.Collections.Generic;

namespace telvedor.sql
{
    public class ClsText : aClsSqlRow
    {
        /// <summary>
        /// Cached column values. Null or 0 means not yet read, so a getter goes to the row while
        /// the field still holds that value.
        /// </summary>
        string m_LangCode = null;
        string m_Type = null;
        int m_Seq = 0;
        byte m_FontSize = 0;
        int m_PixelSize = 0;
        /// <summary>
        /// Last result of GetLength or GetMk5sLength; the Text setter resets it to null.
        /// </summary>
        int? m_Length = null;
        string m_Text = null;
        /// <summary>
        /// Language found by GetLanguage for the current LangCode; cleared whenever LangCode is
        /// set.
        /// </summary>
        ClsLanguage m_Language = null;

        /// <summary>
        /// Names in the same order as the Parameters array. Text is not part of this list, so a
        /// base row moves only these five columns as an array, while Text is read and saved on its
        /// own through its property.
        /// </summary>
        internal override string[] ParamNames
        {
            get
            {
                return new string[] { "Language", "Type", "TypeSeq", "FontSize", "PixelSize" };
            }
        }
        internal override string[] Parameters
        {
            get
            {
                // Numbers go out as decimal strings and come back through Convert in the setter;
                // Convert.ToByte throws for a FontSize string above 255, e.g. "300".
                return new string[] { LangCode, Type, Seq.ToString(), FontSize.ToString(), PixelSize.ToString() };
            }
            set
            {
                // Each assignment runs the property setter, which also saves the value to the row
                // when attached.
                LangCode = value[0];
                Type = value[1];
                Seq = Convert.ToInt32(value[2]);
                FontSize = Convert.ToByte(value[3]);
                PixelSize = Convert.ToInt32(value[4]);
            }
        }

        public string LangCode
        {
            get
            {
                // Reads the column only while the cache is empty and the row belongs to a table; a
                // detached row just returns the field.
                if (m_LangCode == null && Parent != null)
                    m_LangCode = TryToReadParam("Language");
                return m_LangCode;
            }
            set
            {
                // The value is saved before the cache changes; clearing m_Language makes the next
                // GetLanguage search again with the new code.
                TryToSaveParam("Language", value);
                m_LangCode = value;
                m_Language = null;
            }
        }

        public string Type
        {
            get
            {
                if (m_Type == null && Parent != null)
                    m_Type = TryToReadParam("Type");
                return m_Type;
            }
            set
            {
                TryToSaveParam("Type", value);
                m_Type = value;
            }
        }

        public int Seq
        {
            get
            {
                // Zero doubles as the not-loaded mark, so a stored sequence of 0 is read again on
                // every get while attached.
                if (m_Seq == 0 && Parent != null)
                    m_Seq = Convert2.ToInt32(TryToReadParam("TypeSeq"));
                return m_Seq;
            }
            set
            {
                TryToSaveParam("TypeSeq", value.ToString());
                m_Seq = value;
            }
        }

        public byte FontSize
        {
            get
            {
                // Same rule as Seq: a FontSize of 0 is read again on each get.
                if (m_FontSize == 0 && Parent != null)
                    m_FontSize = Convert2.ToByte(TryToReadParam("FontSize"));
                return m_FontSize;
            }
            set
            {
                TryToSaveParam("FontSize", value.ToString());
                m_FontSize = value;
            }
        }

        public int PixelSize
        {
            get
            {
                // Same rule: a PixelSize of 0 is read again on each get.
                if (m_PixelSize == 0 && Parent != null)
                    m_PixelSize = Convert2.ToInt32(TryToReadParam("PixelSize"));
                return m_PixelSize;
            }
            set
            {
                TryToSaveParam("PixelSize", value.ToString());
                m_PixelSize = value;
            }
        }

        public string Text
        {
            get
            {
                if (m_Text == null && Parent != null)
                {
                    // Text has no entry in the base ParamNames and is fetched here by its column
                    // name.
                    m_Text = TryToReadParam("Text");
                }
                return m_Text;
            }
            set
            {
                TryToSaveParam("Text", value);
                m_Text = value;
                // Any length measured for the old text no longer applies.
                m_Length = null;
            }
        }

        /// <summary>
        /// Parent is the table holding this row and its Parent the owner, cast to ClsTc5; this
        /// works only while the row sits in a table owned by a ClsTc5.
        /// </summary>
        ClsTc5 Tc5
        {
            get { return (ClsTc5)Parent.Parent; }
        }

        /// <summary>
        /// Builds a new string. A character found in inData is replaced by the entry at the same
        /// position in outData, code points from 65281 up to 65374 are moved down by 65248, and
        /// every other character is copied unchanged.
        /// </summary>
        public static string ReplaceChars(string s)
        {
            string result = "";
            // The two lists are parallel and must keep the same length and order. Lookup uses
            // IndexOf, so a code listed twice would use only its first position.
            List<UInt16> inData = new List<ushort>(new UInt16[] { 894, 913, 914, 917, 918, 919, 921, 922, 924, 925, 927, 929, 932, 933, 935, 938, 956, 957, 959, 970, 1029, 1032, 1040, 1042, 1045, 1052, 1053, 1054, 1056, 1057, 1058, 1061, 1072, 1077, 1086, 1088, 1089, 1091, 1093, 1109, 1112, 12288 });
            List<UInt16> outData = new List<ushort>(new UInt16[] { 59, 65, 66, 69, 90, 72, 73, 75, 77, 78, 79, 80, 84, 89, 88, 207, 181, 118, 111, 239, 83, 74, 65, 66, 69, 77, 72, 79, 80, 67, 84, 88, 97, 101, 111, 112, 99, 121, 120, 115, 106, 32 });

            foreach (char c in s)
            {
                // Convert.ToUInt16 on a char gives its UTF-16 code unit, so a character outside
                // the basic plane is handled as two separate surrogate units.
                UInt16 uc = Convert.ToUInt16(c);
                // The table is checked before the range rule.
                if (inData.Contains(uc))
                {
                    result += Convert.ToChar(outData[inData.IndexOf(uc)]).ToString();
                }
                else if (uc >= 65281 && uc < 65375)
                {
                    // Range rule, upper bound exclusive at 65375: for example, 65281 minus 65248
                    // gives 33.
                    result += Convert.ToChar(uc - 65248).ToString();
                }
                else
                {
                    result += c.ToString();
                }
            }
            return result;
        }

        public ClsLanguage GetLanguage()
        {
            // Returns the cached match first; the LangCode setter clears it.
            if (m_Language != null) return m_Language;
            // Linear, case-sensitive search of the owner's Languages by code. The first match is
            // cached. With no match the method returns null and caches nothing, so the next call
            // searches again.
            foreach (ClsLanguage lang in Tc5.Languages)
            {
                if (lang.Code == this.LangCode)
                {
                    m_Language = lang;
                    return lang;
                }
            }
            return null;
        }

        public bool IsValidChars()
        {
            // Delegates to the matched language; needs a language whose Code equals LangCode.
            return GetLanguage().StringIsValid(Text);
        }

        public bool IsValidChars(string s)
        {
            // Checks any string, still by this text's language.
            return GetLanguage().StringIsValid(s);
        }

        public bool IsSensorText
        {
            get
            {
                // True only for these exact, case-sensitive Type values; any other value,
                // including null, falls to default and gives false.
                switch (Type)
                {
                    case "ALARM":
                    case "DIGIN":
                    case "DIGOUT":
                    case "IDATA":
                    case "PERCT":
                    case "PRESS":
                    case "TEMP":
                    case "VELOCITY":
                    case "VIBRA":
                        return true;
                    default:
                        return false;
                }
            }
        }

        public List<ClsLanguage.strucIllegalChar> GetIllegalChars()
        {
            // Illegal characters in Text, as judged by this text's language.
            return GetLanguage().GetIllegalChars(Text);
        }

        public int GetLength()
        {
            // Measured with the current FontSize; the result is kept in m_Length and returned.
            m_Length = GetLanguage().GetLength(Text, FontSize);
            return m_Length.Value;
        }

        public int GetLength(string s)
        {
            // Measures another string without touching m_Length.
            return GetLanguage().GetLength(s, FontSize);
        }

        public int GetMk5sLength()
        {
            // Uses the same cache field as GetLength, so m_Length holds whichever of the two ran
            // last.
            m_Length = GetLanguage().GetMk5sLength(Text, FontSize);
            return m_Length.Value;
        }

        public int GetMk5sLength(string s)
        {
            // Measures another string the same way, leaving m_Length as it was.
            return GetLanguage().GetMk5sLength(s, FontSize);
        }

        public override string ToString()
        {
            // Example: Seq 3 and Text "Hello" give "[3] Hello".
            return "[" + Seq.ToString() + "] " + Text;
        }

        public string ToMediumString()
        {
            // Example: Type "TEMP", Seq 2, FontSize 1 and Text "Hi" give "TEMP_2_s1  Hi", with two
            // spaces before the text.
            return Type + "_" + Seq.ToString() + "_s" + FontSize.ToString() + "  " + Text;
        }

        public string[] GetAllParameters()
        {
            // Raw column values of this row, fetched straight from the database by table name and
            // row number. This bypasses every cached field.
            return Parent.Sql.GetRow(Parent.TableName, RowNr);
        }
    }


    /// <summary>
    /// Text for MK5
    /// </summary>
    public class ClsMk5Text : ClsText
    {
        /// <summary>
        /// Cached Lines; 0 means not yet read.
        /// </summary>
        int m_Lines = 0;

        /// <summary>
        /// Adds Lines, Text and Description after the five key columns; this order must match both
        /// sides of Parameters.
        /// </summary>
        internal override string[] ParamNames
        {
            get { return new string[] { "Language", "Type", "TypeSeq", "FontSize", "PixelSize", "Lines", "Text", "Description" }; }
        }
        internal override string[] Parameters
        {
            get
            {
                // Description is always written as an empty string.
                return new string[] { LangCode, Type, Seq.ToString(), FontSize.ToString(), PixelSize.ToString(), Lines.ToString(), Text, "" };
            }
            set
            {
                // The setters run in this order. value[7], the Description, is not read.
                LangCode = value[0];
                Type = value[1];
                Seq = Convert.ToInt32(value[2]);
                FontSize = Convert.ToByte(value[3]);
                PixelSize = Convert.ToInt32(value[4]);
                Lines = Convert.ToInt32(value[5]);
                Text = value[6];
            }
        }

        public int Lines
        {
            get
            {
                // A stored Lines of 0 is read again on each get while attached.
                if (m_Lines == 0 && Parent != null)
                    m_Lines = Convert2.ToInt32(TryToReadParam("Lines"));
                return m_Lines;
            }
            set
            {
                TryToSaveParam("Lines", value.ToString());
                m_Lines = value;
            }
        }

        /// <summary>
        /// Builds a TextRecord element in the given namespace with seven attributes in fixed order.
        /// Each value comes through its getter, so anything not yet cached is loaded from the row
        /// first. Description is not exported. The node is created by xmldoc but not inserted, so
        /// the caller must append it.
        /// </summary>
        public System.Xml.XmlNode ToXml(System.Xml.XmlDocument xmldoc, string NameSpace)
        {
            System.Xml.XmlNode node = xmldoc.CreateNode(System.Xml.XmlNodeType.Element, "TextRecord", NameSpace);
            System.Xml.XmlAttribute attr_Language = xmldoc.CreateAttribute("Language");
            System.Xml.XmlAttribute attr_Type = xmldoc.CreateAttribute("Type");
            System.Xml.XmlAttribute attr_TypeSeq = xmldoc.CreateAttribute("TypeSeq");
            System.Xml.XmlAttribute attr_FontSize = xmldoc.CreateAttribute("FontSize");
            System.Xml.XmlAttribute attr_PixelSize = xmldoc.CreateAttribute("PixelSize");
            System.Xml.XmlAttribute attr_Lines = xmldoc.CreateAttribute("Lines");
            System.Xml.XmlAttribute attr_Text = xmldoc.CreateAttribute("Text");

            attr_Language.Value = this.LangCode;
            attr_Type.Value = this.Type;
            attr_TypeSeq.Value = this.Seq.ToString();
            attr_FontSize.Value = this.FontSize.ToString();
            attr_PixelSize.Value = this.PixelSize.ToString();
            attr_Lines.Value = this.Lines.ToString();
            attr_Text.Value = this.Text;

            node.Attributes.Append(attr_Language);
            node.Attributes.Append(attr_Type);
            node.Attributes.Append(attr_TypeSeq);
            node.Attributes.Append(attr_FontSize);
            node.Attributes.Append(attr_PixelSize);
            node.Attributes.Append(attr_Lines);
            node.Attributes.Append(attr_Text);

            return node;
        }
    }


    /// <summary>
    /// Text for the Mk5s
    /// </summary>
    public class ClsMk5sText : ClsText
    {
        /// <summary>
        /// Cached columns. The string and number fields use null or 0 as the not-read mark.
        /// Alignment through HasWildCards ignore their fields while attached and read the row on
        /// every get.
        /// </summary>
        string m_Name = null;
        byte m_Alignment = 0;
        byte m_Direction = 0;
        bool m_IsBasicText = false;
        bool m_IncludeForTest = false;
        bool m_HasWildCards = false;
        string m_BasedOnMk5Type = null;
        int m_BasedOnMk5Seq = 0;
        byte m_BasedOnMk5FontSize = 0;
        int m_BasicTextOTI = 0;

        /// <summary>
        /// Text is at index 5 and Description at 6 here, unlike ClsMk5Text where Lines takes index
        /// 5; the setter relies on these positions.
        /// </summary>
        internal override string[] ParamNames
        {
            get { return new string[] { "Language", "Type", "TypeSeq", "FontSize", "PixelSize", "Text", "Description", "Name", "Alignment", "Direction", "IsBasicText", "IncludeForTest", "HasWildCards", "BasedOnMk5Type", "BasedOnMk5Seq", "BasedOnMk5FontSize", "BasicTextOTI" }; }
        }
        internal override string[] Parameters
        {
            get
            {
                // Booleans are written by bool.ToString as "True" or "False", which
                // Convert.ToBoolean in the setter parses back. Description is always empty.
                return new string[] { LangCode, Type, Seq.ToString(), FontSize.ToString(), PixelSize.ToString(), Text, "", Name, Alignment.ToString(), Direction.ToString(), IsBasicText.ToString(), IncludeForTest.ToString(), HasWildCards.ToString(), BasedOnMk5Type, BasedOnMk5Seq.ToString(), BasedOnMk5FontSize.ToString(), BasicTextOTI.ToString() };
            }
            set
            {
                LangCode = value[0];
                Type = value[1];
                Seq = Convert.ToInt32(value[2]);
                FontSize = Convert.ToByte(value[3]);
                PixelSize = Convert.ToInt32(value[4]);
                Text = value[5];
                // value[6], the Description, is skipped.
                Name = value[7];
                Alignment = Convert.ToByte(value[8]);
                Direction = Convert.ToByte(value[9]);
                IsBasicText = Convert.ToBoolean(value[10]);
                IncludeForTest = Convert.ToBoolean(value[11]);
                HasWildCards = Convert.ToBoolean(value[12]);
                BasedOnMk5Type = value[13];
                BasedOnMk5Seq = Convert.ToInt32(value[14]);
                BasedOnMk5FontSize = Convert.ToByte(value[15]);
                BasicTextOTI = Convert.ToInt32(value[16]);
            }
        }

        public string Name
        {
            get
            {
                // Loaded once while the cache is null.
                if (m_Name == null && Parent != null)
                    m_Name = TryToReadParam("Name");
                return m_Name;
            }
            set
            {
                TryToSaveParam("Name", value.ToString());
                m_Name = value;
            }
        }

        public byte Alignment
        {
            get
            {
                // No cache check: every get while attached reads the column, so the field counts
                // only for a detached row.
                if (Parent != null)
                    m_Alignment = Convert2.ToByte(TryToReadParam("Alignment"));
                return m_Alignment;
            }
            set
            {
                TryToSaveParam("Alignment", value.ToString());
                m_Alignment = value;
            }
        }

        public byte Direction
        {
            get
            {
                // Read from the row on every get while attached, like Alignment.
                if (Parent != null)
                    m_Direction = Convert2.ToByte(TryToReadParam("Direction"));
                return m_Direction;
            }
            set
            {
                TryToSaveParam("Direction", value.ToString());
                m_Direction = value;
            }
        }

        public bool IsBasicText
        {
            get
            {
                // Read from the row on every get while attached; the field is returned only when
                // detached.
                if (Parent != null)
                    m_IsBasicText = Convert2.ToBoolean(TryToReadParam("IsBasicText"));
                return m_IsBasicText;
            }
            set
            {
                TryToSaveParam("IsBasicText", value.ToString());
                m_IsBasicText = value;
            }
        }

        public bool IncludeForTest
        {
            get
            {
                // Same per-get read as IsBasicText.
                if (Parent != null)
                    m_IncludeForTest = Convert2.ToBoolean(TryToReadParam("IncludeForTest"));
                return m_IncludeForTest;
            }
            set
            {
                TryToSaveParam("IncludeForTest", value.ToString());
                m_IncludeForTest = value;
            }
        }

        public bool HasWildCards
        {
            get
            {
                // Same per-get read as IsBasicText.
                if (Parent != null)
                    m_HasWildCards = Convert2.ToBoolean(TryToReadParam("HasWildCards"));
                return m_HasWildCards;
            }
            set
            {
                TryToSaveParam("HasWildCards", value.ToString());
                m_HasWildCards = value;
            }
        }

        public string BasedOnMk5Type
        {
            get
            {
                // Loaded once while the cache is null.
                if (m_BasedOnMk5Type == null && Parent != null)
                    m_BasedOnMk5Type = TryToReadParam("BasedOnMk5Type");
                return m_BasedOnMk5Type;
            }
            set
            {
                TryToSaveParam("BasedOnMk5Type", value);
                m_BasedOnMk5Type = value;
            }
        }

        public int BasedOnMk5Seq
        {
            get
            {
                // A stored 0 is read again on each get while attached.
                if (m_BasedOnMk5Seq == 0 && Parent != null)
                    m_BasedOnMk5Seq = Convert2.ToInt32(TryToReadParam("BasedOnMk5Seq"));
                return m_BasedOnMk5Seq;
            }
            set
            {
                TryToSaveParam("BasedOnMk5Seq", value.ToString());
                m_BasedOnMk5Seq = value;
            }
        }

        public byte BasedOnMk5FontSize
        {
            get
            {
                // A stored 0 is read again on each get while attached.
                if (m_BasedOnMk5FontSize == 0 && Parent != null)
                    m_BasedOnMk5FontSize = Convert2.ToByte(TryToReadParam("BasedOnMk5FontSize"));
                return m_BasedOnMk5FontSize;
            }
            set
            {
                TryToSaveParam("BasedOnMk5FontSize", value.ToString());
                m_BasedOnMk5FontSize = value;
            }
        }

        public int BasicTextOTI
        {
            get
            {
                // A stored 0 is read again on each get while attached.
                if (m_BasicTextOTI == 0 && Parent != null)
                    m_BasicTextOTI = Convert2.ToInt32(TryToReadParam("BasicTextOTI"));
                return m_BasicTextOTI;
            }
            set
            {
                TryToSaveParam("BasicTextOTI", value.ToString());
                m_BasicTextOTI = value;
            }
        }

        /// <summary>
        /// Builds an Mk5sTextRecord element with sixteen attributes in the listed order, loading
        /// each value through its getter. Description is not exported, and the node is returned
        /// without being inserted into xmldoc.
        /// </summary>
        public System.Xml.XmlNode ToXml(System.Xml.XmlDocument xmldoc, string NameSpace)
        {
            System.Xml.XmlNode node = xmldoc.CreateNode(System.Xml.XmlNodeType.Element, "Mk5sTextRecord", NameSpace);
            System.Xml.XmlAttribute attr_Language = xmldoc.CreateAttribute("Language");
            System.Xml.XmlAttribute attr_Type = xmldoc.CreateAttribute("Type");
            System.Xml.XmlAttribute attr_TypeSeq = xmldoc.CreateAttribute("TypeSeq");
            System.Xml.XmlAttribute attr_FontSize = xmldoc.CreateAttribute("FontSize");
            System.Xml.XmlAttribute attr_PixelSize = xmldoc.CreateAttribute("PixelSize");
            System.Xml.XmlAttribute attr_Text = xmldoc.CreateAttribute("Text");
            System.Xml.XmlAttribute attr_Name = xmldoc.CreateAttribute("Name");
            System.Xml.XmlAttribute attr_Alignment = xmldoc.CreateAttribute("Alignment");
            System.Xml.XmlAttribute attr_Direction = xmldoc.CreateAttribute("Direction");
            System.Xml.XmlAttribute attr_IsBasicText = xmldoc.CreateAttribute("IsBasicText");
            System.Xml.XmlAttribute attr_IncludeForTest = xmldoc.CreateAttribute("IncludeForTest");
            System.Xml.XmlAttribute attr_HasWildCards = xmldoc.CreateAttribute("HasWildCards");
            System.Xml.XmlAttribute attr_BasedOnMk5Type = xmldoc.CreateAttribute("BasedOnMk5Type");
            System.Xml.XmlAttribute attr_BasedOnMk5Seq = xmldoc.CreateAttribute("BasedOnMk5Seq");
            System.Xml.XmlAttribute attr_BasedOnMk5FontSize = xmldoc.CreateAttribute("BasedOnMk5FontSize");
            System.Xml.XmlAttribute attr_BasicTextOTI = xmldoc.CreateAttribute("BasicTextOTI");

            attr_Language.Value = this.LangCode;
            attr_Type.Value = this.Type;
            attr_TypeSeq.Value = this.Seq.ToString();
            attr_FontSize.Value = this.FontSize.ToString();
            attr_PixelSize.Value = this.PixelSize.ToString();
            attr_Text.Value = this.Text;
            attr_Name.Value = this.Name;
            attr_Alignment.Value = this.Alignment.ToString();
            attr_Direction.Value = this.Direction.ToString();
            attr_IsBasicText.Value = this.IsBasicText.ToString();
            attr_IncludeForTest.Value = this.IncludeForTest.ToString();
            attr_HasWildCards.Value = this.HasWildCards.ToString();
            // A null BasedOnMk5Type is written as an empty value.
            attr_BasedOnMk5Type.Value = this.BasedOnMk5Type;
            attr_BasedOnMk5Seq.Value = this.BasedOnMk5Seq.ToString();
            attr_BasedOnMk5FontSize.Value = this.BasedOnMk5FontSize.ToString();
            attr_BasicTextOTI.Value = this.BasicTextOTI.ToString();

            node.Attributes.Append(attr_Language);
            node.Attributes.Append(attr_Type);
            node.Attributes.Append(attr_TypeSeq);
            node.Attributes.Append(attr_FontSize);
            node.Attributes.Append(attr_PixelSize);
            node.Attributes.Append(attr_Text);
            node.Attributes.Append(attr_Name);
            node.Attributes.Append(attr_Alignment);
            node.Attributes.Append(attr_Direction);
            node.Attributes.Append(attr_IsBasicText);
            node.Attributes.Append(attr_IncludeForTest);
            node.Attributes.Append(attr_HasWildCards);
            node.Attributes.Append(attr_BasedOnMk5Type);
            node.Attributes.Append(attr_BasedOnMk5Seq);
            node.Attributes.Append(attr_BasedOnMk5FontSize);
            node.Attributes.Append(attr_BasicTextOTI);

            return node;
        }
    }
}
