/*
 * Holds one chosen feature value code (FV) with an optional description, builds its combo-box
 * text, and reads it from and writes it to an XML "FV" element. Instances compare by code alone.
 * Every constructor that sets data, and Clone, routes through SetFV, so the code always passes
 * through Convert2.ToCoreF and the marker rule that clears the description applies on all of these
 * paths.
 */
using System;
using System.Linq;
using System.Xml;

namespace telvedor
{
    public class ClsDsetFV: ICloneable
    {
        public string CboString
        {
            get
            {
                // Example: Description "Red" and FV "R" give "Red [R]", while an empty description
                // gives just "R".
                if (!string.IsNullOrEmpty(Description))
                    return $"{Description} [{FV}]";
                return FV;
            }
        }

        public string FV { get; private set; } = string.Empty;

        public string Description = string.Empty;

        public ClsDsetFV()
        {
        }

        public ClsDsetFV(string fv, string description)
        {
            SetFV(fv, description);
        }

        public ClsDsetFV(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // This text is kept as the description when the node has no FVD attribute.
            string description = "error";
            if (node.Attributes["FVD"] != null)
            {
                description = node.Attributes["FVD"].Value;
            }
            // A Val attribute takes precedence over FV; if neither exists, reading FV throws
            // NullReferenceException.
            if (node.Attributes["Val"] != null)
            {
                SetFV(node.Attributes["Val"].Value, description);
            }
            else
            {
                SetFV(node.Attributes["FV"].Value, description);
            }
        }

        public void SetFV(string featureValueString, string description)
        {
            FV = Convert2.ToCoreF(featureValueString);
            // The marker value never carries a description, so whatever description was passed is
            // dropped.
            if (FV == "?????")
            {
                Description = string.Empty;
                return;
            }
            Description = description;
        }

        public void SetFV(string cboString)
        {
            SetFV(Convert2.ToCoreF(cboString), Convert2.ToCoreFD(cboString));
        }

        public override bool Equals(object dsetFV)
        {
            if (dsetFV == null)
            {
                throw new ArgumentNullException(nameof(dsetFV));
            }
            if (dsetFV is ClsDsetFV clsDsetFV)
            {
                // Only the codes are compared, so two values with different descriptions are
                // equal; GetHashCode likewise hashes the code alone, and List.Contains relies on
                // this equality.
                return clsDsetFV.FV == FV;
            }
            throw new Core5Exception($"Can't compare type '{dsetFV.GetType()}' to a DsetFV");
        }

        public override int GetHashCode()
        {
            return 391 + FV.GetHashCode();
        }

        public override string ToString()
        {
            return CboString;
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
            fvdAttribute.Value = Description;
            xmlElement.Attributes.Append(fvAttribute);
            xmlElement.Attributes.Append(fvdAttribute);
            return xmlElement;
        }

        public object Clone()
        {
            // Building the copy through the constructor runs SetFV again on the copied values.
            return new ClsDsetFV(FV.Clone() as string, Description.Clone() as string);
        }
    }
}
