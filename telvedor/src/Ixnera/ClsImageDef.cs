using System;
using System.Collections.Generic;
using System.Xml;

namespace telvedor.Ixnera
{
    /// <summary>
    /// An image of the data core: W x H pixels, with Data holding the raw pixel bytes the
    /// controller takes (two bytes per pixel). Data is stored as Base64 in the XML.
    /// </summary>
    public class ClsImageDef
    {
        public string Id;
        public int W;
        public int H;
        public byte[] Data = Array.Empty<byte>();

        public ClsImageDef()
        {
        }

        internal ClsImageDef(XmlNode Node)
        {
            Id = Node.Attributes["Id"].Value;
            W = Core5Funcs.getAttValueInt(Node, "W");
            H = Core5Funcs.getAttValueInt(Node, "H");
            Data = Convert.FromBase64String(Core5Funcs.getAttValue(Node, "Data"));
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns)
        {
            XmlNode node = Doc.CreateElement("ImageDef", ns);
            Core5Funcs.AppendAtt(Doc, node, "Id", Id);
            Core5Funcs.AppendAtt(Doc, node, "W", W.ToString());
            Core5Funcs.AppendAtt(Doc, node, "H", H.ToString());
            Core5Funcs.AppendAtt(Doc, node, "Data", Convert.ToBase64String(Data));
            return node;
        }
    }

    public class ClsImageDefList : List<ClsImageDef>
    {
        /// <summary>
        /// Returns the first image with this Id, or null.
        /// </summary>
        public ClsImageDef this[string id] => Find(i => i.Id == id);

        public ClsImageDefList()
        {
        }

        public ClsImageDefList(XmlNode Node)
        {
            foreach (XmlNode Thisnode in Node.ChildNodes)
            {
                Add(new ClsImageDef(Thisnode));
            }
        }
    }
}
