/*
 * Holds a set of feature-value lines. It loads the set from a "FeatVals" element whose children
 * are lines of value nodes, and ToXml writes it back in the same shape. Two sets compare equal by
 * line content, regardless of line order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telvedor
{
    public class ClsDsetFVLines
    {
        public List<ClsDsetFVLine> Lines { get; } = new List<ClsDsetFVLine>();

        public ClsDsetFVLines()
        {
        }

        public ClsDsetFVLines(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }
            // Any other root element is rejected before any children are read.
            if (node.Name != "FeatVals")
            {
                throw new Core5Exception("wrong node name");
            }
            foreach (XmlNode lineNode in node.ChildNodes)
            {
                ClsDsetFVLine dsetFVLine = new ClsDsetFVLine();
                foreach (XmlNode valueNode in lineNode.ChildNodes)
                {
                    string featureValue = valueNode.Attributes["FV"].Value;
                    // Values containing "gen." are split on " gen. " into two entries without
                    // descriptions; for example, "A gen. B" gives "A" and "B". If the split does
                    // not yield exactly two parts, as with "Agen.B", the value is skipped.
                    if (featureValue.Contains("gen."))
                    {
                        string[] parts = featureValue.Split(new string[1] { " gen. " }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length == 2)
                        {
                            dsetFVLine.Add(new ClsDsetFV(parts[0], string.Empty));
                            dsetFVLine.Add(new ClsDsetFV(parts[1], string.Empty));
                        }
                        continue;
                    }
                    // Other values go through the element constructor, which reads Val or FV
                    // together with FVD.
                    dsetFVLine.Add(new ClsDsetFV(valueNode));
                }
                Lines.Add(dsetFVLine);
            }
        }

        /// <summary>
        /// True when each line matches a distinct line of the other set, in any order.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !GetType().Equals(obj.GetType()))
            {
                return false;
            }
            ClsDsetFVLines dsetFVLines = (ClsDsetFVLines)obj;
            if (Lines.Count != dsetFVLines.Lines.Count)
            {
                return false;
            }
            // Two empty sets are equal.
            if (Lines.Count == 0)
            {
                return true;
            }
            // Each match is removed from a copy so that one line of the other set cannot satisfy
            // two lines here; for example, {[a],[a]} against {[a],[b]} fails because the second
            // [a] finds only [b] left.
            var rest = new List<ClsDsetFVLine>(dsetFVLines.Lines);
            foreach (var line in Lines)
            {
                int index = rest.FindIndex(dsetFVLine => line.IsSame(dsetFVLine));
                if (index < 0)
                {
                    return false;
                }
                rest.RemoveAt(index);
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (ClsDsetFVLine line in Lines)
            {
                hash = hash * 23 + line.GetHashCode();
            }
            return hash;
        }

        public XmlNode ToXml(XmlDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }
            XmlNode xmlNode = doc.CreateElement("FeatVals");
            foreach (ClsDsetFVLine line in Lines)
            {
                xmlNode.AppendChild(line.ToXml(doc));
            }
            return xmlNode;
        }
    }
}
