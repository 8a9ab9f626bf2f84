using System;
using System.Collections.Generic;
using System.Xml;
using telvedor.sql;

namespace telvedor.Ixnera
{
    /// <summary>
    /// A text the data core defines, keyed by type, sequence and font size, with its English and
    /// Dutch source texts. Lists sort by type, then sequence, then font size.
    /// </summary>
    public class ClsTextDef : IComparable
    {
        public string Type;
        public int Seq;
        public byte FontSize;
        public int PixelSize;
        public string English = string.Empty;
        public string Dutch = string.Empty;
        public string Description = string.Empty;
        public bool DoNotTranslate;
        public bool Locked;

        public int CompareTo(object obj)
        {
            ClsTextDef other = (ClsTextDef)obj;
            int result = string.CompareOrdinal(Type, other.Type);
            if (result == 0) result = Seq.CompareTo(other.Seq);
            if (result == 0) result = FontSize.CompareTo(other.FontSize);
            return result;
        }

        /// <summary>
        /// Reads the attributes both kinds of definition share; missing ones keep their defaults.
        /// </summary>
        protected void ReadXml(XmlNode Node)
        {
            Type = Node.Attributes["Type"].Value;
            Seq = Core5Funcs.getAttValueInt(Node, "Seq");
            FontSize = (byte)Core5Funcs.getAttValueInt(Node, "FontSize");
            PixelSize = Core5Funcs.getAttValueInt(Node, "PixelSize");
            English = Core5Funcs.getAttValue(Node, "English");
            Dutch = Core5Funcs.getAttValue(Node, "Dutch");
            Description = Core5Funcs.getAttValue(Node, "Description");
            DoNotTranslate = Core5Funcs.getAttValueBool(Node, "DoNotTranslate");
            Locked = Core5Funcs.getAttValueBool(Node, "Locked");
        }

        /// <summary>
        /// From format 7 on, empty texts and false flags are left out, as for web texts.
        /// </summary>
        protected XmlNode ToXml(XmlDocument Doc, string ns, int _Dc5Format, string name)
        {
            XmlNode node = Doc.CreateElement(name, ns);
            Core5Funcs.AppendAtt(Doc, node, "Type", Type);
            Core5Funcs.AppendAtt(Doc, node, "Seq", Seq.ToString());
            Core5Funcs.AppendAtt(Doc, node, "FontSize", FontSize.ToString());
            Core5Funcs.AppendAtt(Doc, node, "PixelSize", PixelSize.ToString());
            Core5Funcs.AppendAtt(Doc, node, "English", English);
            if (_Dc5Format < 7 || !string.IsNullOrEmpty(Dutch))
                Core5Funcs.AppendAtt(Doc, node, "Dutch", Dutch);
            if (_Dc5Format < 7 || !string.IsNullOrEmpty(Description))
                Core5Funcs.AppendAtt(Doc, node, "Description", Description);
            if (_Dc5Format < 7 || DoNotTranslate)
                Core5Funcs.AppendAtt(Doc, node, "DoNotTranslate", DoNotTranslate.ToString());
            if (_Dc5Format < 7 || Locked)
                Core5Funcs.AppendAtt(Doc, node, "Locked", Locked.ToString());
            return node;
        }
    }

    public class ClsTextDefList<T> : List<T> where T : ClsTextDef
    {
        public List<T> GetTexts(string type) => FindAll(t => t.Type == type);
    }

    /// <summary>
    /// A text of the Mk5 display, which may span several lines.
    /// </summary>
    public class ClsMk5TextDef : ClsTextDef
    {
        public int Lines = 1;

        public ClsMk5TextDef(string description, string type, int seq, byte fontSize, string english, string dutch)
        {
            Description = description;
            Type = type;
            Seq = seq;
            FontSize = fontSize;
            English = english;
            Dutch = dutch;
        }

        internal ClsMk5TextDef(XmlNode Node)
        {
            ReadXml(Node);
            Lines = Math.Max(1, Core5Funcs.getAttValueInt(Node, "Lines"));
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns, int _Dc5Format)
        {
            XmlNode node = ToXml(Doc, ns, _Dc5Format, "TextDef");
            Core5Funcs.AppendAtt(Doc, node, "Lines", Lines.ToString());
            return node;
        }
    }

    public class ClsMk5TextDefList : ClsTextDefList<ClsMk5TextDef>
    {
        /// <summary>
        /// Returns the first match in list order, or null when none matches.
        /// </summary>
        public ClsMk5TextDef this[string Type, int Seq, byte FontSize] => Find(d => d.Seq == Seq && d.Type == Type && d.FontSize == FontSize);

        public ClsMk5TextDefList()
        {
        }

        public ClsMk5TextDefList(XmlNode Node)
        {
            foreach (XmlNode Thisnode in Node.ChildNodes)
            {
                Add(new ClsMk5TextDef(Thisnode));
            }
        }

        public XmlNode ToXml(XmlDocument Xmldoc1, string NameSpace, int _Dc5Format)
        {
            XmlNode MainNode = Xmldoc1.CreateNode(XmlNodeType.Element, "TextDefs", NameSpace);
            foreach (ClsMk5TextDef TextDef in this)
            {
                MainNode.AppendChild(TextDef.ToXml(Xmldoc1, NameSpace, _Dc5Format));
            }
            return MainNode;
        }
    }

    /// <summary>
    /// A text of the Mk5s display. A basic text is always downloaded and gets its own number
    /// (BasicTextOTI); a text based on an Mk5 text names that text.
    /// </summary>
    public class ClsMk5sTextDef : ClsTextDef
    {
        public string Name = string.Empty;
        public byte Alignment;
        public byte Direction;
        public bool IsBasicText;
        public bool IncludeForTest;
        public bool HasWildCards;
        public string BasedOnMk5Type = string.Empty;
        public int BasedOnMk5Seq;
        public byte BasedOnMk5FontSize;
        public int BasicTextOTI;

        public ClsMk5sTextDef(bool locked, string type, int seq, byte fontSize, byte alignment, byte direction, bool isBasicText, bool includeForTest, bool hasWildCards, bool doNotTranslate,
            string name, int pixelSize, string english, string dutch, string description, string basedOnMk5Type, int basedOnMk5Seq, byte basedOnMk5FontSize)
        {
            Locked = locked;
            Type = type;
            Seq = seq;
            FontSize = fontSize;
            Alignment = alignment;
            Direction = direction;
            IsBasicText = isBasicText;
            IncludeForTest = includeForTest;
            HasWildCards = hasWildCards;
            DoNotTranslate = doNotTranslate;
            Name = name;
            PixelSize = pixelSize;
            English = english;
            Dutch = dutch;
            Description = description;
            BasedOnMk5Type = basedOnMk5Type;
            BasedOnMk5Seq = basedOnMk5Seq;
            BasedOnMk5FontSize = basedOnMk5FontSize;
        }

        /// <summary>
        /// Every format holds the same attributes; those an older file lacks keep their defaults.
        /// </summary>
        public ClsMk5sTextDef(XmlNode Node, int _Dc5Format)
        {
            ReadXml(Node);
            Name = Core5Funcs.getAttValue(Node, "Name");
            Alignment = (byte)Core5Funcs.getAttValueInt(Node, "Alignment");
            Direction = (byte)Core5Funcs.getAttValueInt(Node, "Direction");
            IsBasicText = Core5Funcs.getAttValueBool(Node, "IsBasicText");
            IncludeForTest = Core5Funcs.getAttValueBool(Node, "IncludeForTest");
            HasWildCards = Core5Funcs.getAttValueBool(Node, "HasWildCards");
            BasedOnMk5Type = Core5Funcs.getAttValue(Node, "BasedOnMk5Type");
            BasedOnMk5Seq = Core5Funcs.getAttValueInt(Node, "BasedOnMk5Seq");
            BasedOnMk5FontSize = (byte)Core5Funcs.getAttValueInt(Node, "BasedOnMk5FontSize");
            BasicTextOTI = Core5Funcs.getAttValueInt(Node, "BasicTextOTI");
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns, int _Dc5Format)
        {
            XmlNode node = ToXml(Doc, ns, _Dc5Format, "Mk5sTextDef");
            Core5Funcs.AppendAtt(Doc, node, "Name", Name);
            Core5Funcs.AppendAtt(Doc, node, "Alignment", Alignment.ToString());
            Core5Funcs.AppendAtt(Doc, node, "Direction", Direction.ToString());
            Core5Funcs.AppendAtt(Doc, node, "IsBasicText", IsBasicText.ToString());
            Core5Funcs.AppendAtt(Doc, node, "IncludeForTest", IncludeForTest.ToString());
            Core5Funcs.AppendAtt(Doc, node, "HasWildCards", HasWildCards.ToString());
            Core5Funcs.AppendAtt(Doc, node, "BasedOnMk5Type", BasedOnMk5Type);
            Core5Funcs.AppendAtt(Doc, node, "BasedOnMk5Seq", BasedOnMk5Seq.ToString());
            Core5Funcs.AppendAtt(Doc, node, "BasedOnMk5FontSize", BasedOnMk5FontSize.ToString());
            Core5Funcs.AppendAtt(Doc, node, "BasicTextOTI", BasicTextOTI.ToString());
            return node;
        }
    }

    /// <summary>
    /// The definition part (type, sequence, font size, pixel size) of a text-core text row.
    /// </summary>
    public class ClsTcTextDef : ClsTextDef
    {
        public static explicit operator ClsTcTextDef(ClsText text) =>
            text == null ? null : new ClsTcTextDef { Type = text.Type, Seq = text.Seq, FontSize = text.FontSize, PixelSize = text.PixelSize };
    }
}
