/*
 * Describes one feature: its code, its description and the list of its allowed values. The feature
 * is loaded from an XML node whose children each become a value. Values are sorted by code after
 * loading and can be looked up by combo text or by raw code. ToXml writes an "F" element with F
 * and FD attributes and the values as children.
 */
using System;
using System.Linq;
using System.Xml;

namespace telvedor
{
    public class ClsFeature
    {
        public ClsFeatureValues FeatureValues;
        public string F { get; set; }
        public string Description { get; set; }

        public ClsFeature(XmlNode node, eFeatureSource featureSource)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }
            F = node.Attributes["F"].Value;
            // FDescription is preferred; without it, FD must exist, or reading it throws
            // NullReferenceException.
            if (node.Attributes.GetNamedItem("FDescription") != null)
            {
                Description = node.Attributes["FDescription"].Value;
            }
            else
            {
                Description = node.Attributes["FD"].Value;
            }
            FeatureValues = new ClsFeatureValues();
            foreach (XmlNode node1 in node.ChildNodes)
            {
                ClsFeatureValue clsFeatureValue = new ClsFeatureValue(node1, featureSource);
                FeatureValues.Add(clsFeatureValue);
            }
            // string.CompareTo is culture-sensitive, so the order follows the current culture's
            // rules rather than ordinal code order.
            FeatureValues.Sort(delegate(ClsFeatureValue featureValue1, ClsFeatureValue featureValue2)
            {
                return featureValue1.FV.CompareTo(featureValue2.FV);
            });
        }

        public ClsFeatureValue GetFV(string cboString)
        {
            // Matches the full "Description [FV]" text and returns null when nothing matches.
            return FeatureValues.Find((ClsFeatureValue featureValue) => featureValue.ToCboString() == cboString);
        }

        public ClsFeatureValue GetFV2(string featureValueString)
        {
            // Matches the raw code only and returns the first hit in sorted order, or null.
            return FeatureValues.Find((ClsFeatureValue featureValue) => featureValue.FV == featureValueString);
        }

        public XmlNode ToXml(XmlDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }
            XmlNode xmlNode = doc.CreateElement("F");
            foreach (ClsFeatureValue clsFeatureValue in FeatureValues)
            {
                xmlNode.AppendChild(clsFeatureValue.ToXml(doc));
            }
            XmlAttribute fAttribute = doc.CreateAttribute("F");
            XmlAttribute fdAttribute = doc.CreateAttribute("FD");
            fAttribute.Value = F;
            fdAttribute.Value = Description;
            // Because the output uses FD rather than FDescription, reloading this XML takes the
            // else branch in the constructor.
            xmlNode.Attributes.Append(fAttribute);
            xmlNode.Attributes.Append(fdAttribute);
            return xmlNode;
        }

        public override string ToString()
        {
            return $"F = {F}; Description = {Description}";
        }

        public string ToCboString()
        {
            return $"{Description} [{F}]";
        }
    }
}
