/*
 * One allowed value of a feature: its code, its description and the source passed in by the
 * caller, read from and written to an "FV" element.
 */
using System;
using System.Linq;
using System.Xml;

namespace telvedor
{
    public class ClsFeatureValue
    {
        public string FV;
        public string FVDescription;

        public eFeatureSource FVSource;

        public ClsFeatureValue(XmlNode node, eFeatureSource featureValueSource)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }
            FV = node.Attributes["FV"].Value;
            // FVDescription wins over FVD; with neither attribute, the description is empty rather
            // than null.
            if (node.Attributes.GetNamedItem("FVDescription") != null)
            {
                FVDescription = node.Attributes["FVDescription"].Value;
            }
            else if (node.Attributes.GetNamedItem("FVD") != null)
            {
                FVDescription = node.Attributes["FVD"].Value;
            }
            else
            {
                FVDescription = string.Empty;
            }
            FVSource = featureValueSource;
        }

        public XmlNode ToXml(XmlDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }
            XmlElement xmlElement = doc.CreateElement("FV");
            XmlAttribute fvAttribute = doc.CreateAttribute("FV");
            XmlAttribute fvdAttribute = doc.CreateAttribute("FVD");
            fvAttribute.Value = FV;
            // The description is written as FVD, so a reloaded value takes the second branch of
            // the constructor.
            fvdAttribute.Value = FVDescription;
            _ = xmlElement.Attributes.Append(fvAttribute);
            _ = xmlElement.Attributes.Append(fvdAttribute);
            return xmlElement;
        }

        public override string ToString()
        {
            return ToCboString();
        }

        public string ToCboString()
        {
            // Brackets are always added, so an empty description gives " [X]", unlike
            // ClsDsetFV.CboString, which gives "X"; text meant to match ClsFeature.GetFV must use
            // this form.
            return $"{FVDescription} [{FV}]";
        }
    }
}
