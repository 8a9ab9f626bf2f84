/*
 * Treats an ordered list of feature values as one line, with one entry per feature position. It
 * offers a fill check, position-wise comparison, XML output as an "LL" element of "FV" children,
 * semicolon-joined text and deep copying. Both membership and IsSame compare entries by code only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telvedor
{
    public class ClsDsetFVLine : List<ClsDsetFV>, ICloneable
    {
        public bool IsCompletelyFilledOut
        {
            get
            {
                return TrueForAll(delegate(ClsDsetFV dsetV)
                {
                    // A line is complete when every entry has a non-empty code; an empty line
                    // counts as complete because TrueForAll returns true on an empty list.
                    return !string.IsNullOrEmpty(dsetV.FV);
                });
            }
        }

        public ClsDsetFVLine()
        {
        }

        public ClsDsetFVLine(int count)
        {
            // Each placeholder starts with an empty code, so the line reports itself incomplete
            // until every position is set.
            for (int i = 0; i < count; i++)
            {
                Add(new ClsDsetFV());
            }
        }

        public bool ContainsItem(ClsDsetFV item)
        {
            if (item == null)
            {
                throw new ArgumentException("item is not a String");
            }
            // Contains uses ClsDsetFV.Equals, so any entry with the same code matches, whatever
            // its description.
            return Contains(item);
        }

        public bool IsSame(ClsDsetFVLine featureValueLine)
        {
            if (featureValueLine == null)
            {
                throw new ArgumentNullException(nameof(featureValueLine));
            }
            // Lines of different length never match; otherwise the codes are compared position by
            // position, ignoring descriptions.
            if (Count != featureValueLine.Count)
            {
                return false;
            }
            for (int i = 0; i < Count; i++)
            {
                if (this[i].FV != featureValueLine[i].FV)
                {
                    return false;
                }
            }
            return true;
        }

        public XmlNode ToXml(XmlDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }
            XmlNode xmlNode = doc.CreateElement("LL");
            foreach (ClsDsetFV dsetFV in this)
            {
                xmlNode.AppendChild(dsetFV.ToXml(doc));
            }
            return xmlNode;
        }

        public string ValuesToString()
        {
            // Example: codes "A", "" and "C" give "A;;C".
            return string.Join(";", this.Select((ClsDsetFV featureValue) => featureValue.FV));
        }

        public override string ToString()
        {
            return ValuesToString();
        }

        public string ToString(List<string> featureOptions)
        {
            if (featureOptions == null)
            {
                throw new ArgumentNullException(nameof(featureOptions));
            }
            string str = "Line: ";
            // Options are paired with entries by index, so the line needs at least as many entries
            // as there are options, or the indexer throws ArgumentOutOfRangeException.
            for (int i = 0; i < featureOptions.Count; i++)
            {
                str = str + featureOptions[i] + " = " + this[i].FV + "; ";
            }
            return str;
        }

        public object Clone()
        {
            ClsDsetFVLine clsDsetFVLine = new ClsDsetFVLine();
            foreach (ClsDsetFV item in this)
            {
                clsDsetFVLine.Add(item.Clone() as ClsDsetFV);
            }
            return clsDsetFVLine;
        }
    }
}
