/*
 * Keeps the web texts of the data core, each identified by a text type and a sequence number and
 * carrying its text, length, description, line count and lock flag. ClsWebTextDefs builds one
 * definition per child of an XML node and finds entries by sequence and type. It also writes them
 * back under a WebTexts element and sorts them.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace telvedor.Ixnera
{
    public class ClsWebTextDef
    {
        public int Seq;
        public string TextType;
        public string Text;
        public int Length;
        public string Description = "";
        public int Lines;
        public bool Locked;
        public ClsWebTextDef() { }
        internal ClsWebTextDef(XmlNode Node)
        {
            Seq = Convert.ToInt32(Node.Attributes["Seq"].Value);
            TextType = Node.Attributes["Type"].Value;
            Text = Node.Attributes["Text"].Value;
            Length = Core5Funcs.getAttValueInt(Node, "Length");
            Description = Core5Funcs.getAttValue(Node, "Description");
            // Lines is never below 1, whatever the attribute holds.
            Lines = Math.Max(1, Core5Funcs.getAttValueInt(Node, "Lines"));
            Locked = Core5Funcs.getAttValueBool(Node, "Locked");
        }
        internal XmlNode ToXml(XmlDocument Doc, string ns, int _Dc5Format)
        {
            XmlNode webText = Doc.CreateElement("txt", ns);
            Core5Funcs.AppendAtt(Doc, webText, "Seq", Seq.ToString());
            Core5Funcs.AppendAtt(Doc, webText, "Type", TextType);
            Core5Funcs.AppendAtt(Doc, webText, "Text", Text);
            Core5Funcs.AppendAtt(Doc, webText, "Length", Length.ToString());
            // From format 7 on, Description, Lines and Locked are written only when they differ
            // from their defaults (empty, 1, false); older formats always get all three.
            if (_Dc5Format < 7 || !string.IsNullOrEmpty(Description))
            {
                Core5Funcs.AppendAtt(Doc, webText, "Description", Description);
            }

            if (_Dc5Format < 7 || Lines != 1)
            {
                Core5Funcs.AppendAtt(Doc, webText, "Lines", Lines.ToString());
            }

            if (_Dc5Format < 7 || Locked)
            {
                Core5Funcs.AppendAtt(Doc, webText, "Locked", Locked.ToString());
            }

            return webText;
        }
        public override string ToString() => TextType + "_" + Seq.ToString() + "=" + Text;
    }
    public class ClsWebTextDefs : List<ClsWebTextDef>
    {
        /// <summary>
        /// Returns the first entry matching both the sequence and the type, or null.
        /// </summary>
        public ClsWebTextDef this[int _Seq, string _type] => Find(t => t.Seq == _Seq && t.TextType == _type);

        public ClsWebTextDefs() { }
        public ClsWebTextDefs(XmlNode Node)
        {
            // Every child node becomes a definition; child names are not checked.
            foreach (XmlNode el in Node.ChildNodes)
            {
                Add(new ClsWebTextDef(el));
            }
        }
        public XmlNode ToXml(XmlDocument Doc, string ns, int _Dc5Format)
        {
            XmlNode Node = Doc.CreateElement("WebTexts", ns);
            foreach (ClsWebTextDef wt in this)
            {
                _ = Node.AppendChild(wt.ToXml(Doc, ns, _Dc5Format));
            }

            return Node;
        }

        /// <summary>
        /// The type comparison is weighted by 10000 so it decides the order, and the sequence only
        /// breaks ties. Type A with seq 5 against type B with seq 1 gives -10000 + 1, so A comes
        /// first.
        /// </summary>
        public void Sort() => Sort((t1, t2)
                => t1.TextType.CompareTo(t2.TextType) * 10000 + t1.Seq.CompareTo(t2.Seq));
    }
}
