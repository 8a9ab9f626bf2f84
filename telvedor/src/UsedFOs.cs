/*
 * Builds a per-family record of which features are used and which distinct values each one takes,
 * either by reading it back from XML or by walking the family's functions, head functions and
 * modules. Each walk first registers a node's declared features with empty value lists, then pairs
 * every value in its lines with the feature at the same position. Values are kept unique per
 * feature by their FV string, and MODEL and GENERATION are never stored. The record can be written
 * back to XML and reordered by type and name.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace telvedor
{
    /// <summary>
    /// One feature a family uses, its type, and the distinct values seen for it.
    /// </summary>
    public class ClsUsedFO
    {
        /// <summary>
        /// The feature's type, used as the primary key in Sort and written as the Type attribute by
        /// ToXml.
        /// </summary>
        public eFeatOpt FType;
        public string FO;
        public bool SetAsUsed;
        /// <summary>
        /// Distinct values in the order they were first added; uniqueness by FV is kept by the
        /// AddFeature overloads, not by this list.
        /// </summary>
        public List<ClsDsetFV> FeatureValues = new List<ClsDsetFV>();

        public ClsUsedFO(string featureOption)
        {
            FO = featureOption;
        }

        /// <summary>
        /// Linear scan that returns the first value whose FV matches exactly, or null when none
        /// does, which the AddFeature overloads treat as "new value".
        /// </summary>
        public ClsDsetFV GetFV(string featureValueString)
        {
            foreach (ClsDsetFV featureValue in FeatureValues)
            {
                if (featureValue.FV == featureValueString)
                {
                    return featureValue;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Collects the features and values a family actually uses, keyed by feature name.
    /// </summary>
    public class ClsUsedFOs
    {
        /// <summary>
        /// Keyed by feature name; a feature can be present with an empty value list when it was
        /// declared but no line supplied a value.
        /// </summary>
        public Dictionary<string, ClsUsedFO> FOs = new Dictionary<string, ClsUsedFO>();

        public ClsUsedFOs()
        {
        }

        /// <summary>
        /// Reads the shape that ToXml writes: each child element is a feature carrying F and Type
        /// attributes, and each of its children is one value.
        /// </summary>
        public ClsUsedFOs(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }
            // A feature element with no value children adds nothing, so a feature saved with an
            // empty value list does not come back from XML.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                foreach (XmlNode childNode2 in childNode.ChildNodes)
                {
                    // The Type attribute must parse to eFeatOpt, otherwise Enum.Parse throws.
                    AddFeature(childNode.Attributes["F"].Value, new ClsDsetFV(childNode2), (eFeatOpt)Enum.Parse(typeof(eFeatOpt), childNode.Attributes["Type"].Value));
                }
            }
        }

        /// <summary>
        /// Registers the declared features even when they have no values, then every value of the
        /// lines by position.
        /// </summary>
        internal void AddFuncFeatures(aClsFunction function, aClsFamily mk5Src)
        {
            // Declared features are registered first, so a value added later for one of them goes
            // through CheckFeatureValue, even if it is that feature's first value.
            AddOnlyFeatures(function.FeatAndOptions, mk5Src);
            foreach (ClsSdo node in function.Nodes)
            {
                foreach (ClsDsetFVLine line in node.FVLines.Lines)
                {
                    // Position i in a line is read as the value of the i-th declared feature, so
                    // lines are expected to be no longer than FeatAndOptions.
                    for (int i = 0; i < line.Count; i++)
                    {
                        AddFeature(function.FeatAndOptions[i], line[i], mk5Src);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as AddFuncFeatures, except that the head function itself is enumerated to get
        /// its nodes.
        /// </summary>
        internal void AddHeadFuncFeatures(aClsHeadFunction headFunction, aClsFamily mk5Src)
        {
            AddOnlyFeatures(headFunction.FeatAndOptions, mk5Src);
            foreach (ClsSdo node in headFunction)
            {
                foreach (ClsDsetFVLine line in node.FVLines.Lines)
                {
                    for (int i = 0; i < line.Count; i++)
                    {
                        AddFeature(headFunction.FeatAndOptions[i], line[i], mk5Src);
                    }
                }
            }
        }

        /// <summary>
        /// Walks every IO of the module, then each base function under it, then each function under
        /// that base function, adding features at each level.
        /// </summary>
        internal void AddModuleFeatures(aClsModule module, aClsFamily mk5Src)
        {
            foreach (aClsIo iO in module.IOs)
            {
                foreach (aClsBaseFunction node in iO.Nodes)
                {
                    // A base function keeps its own value lines in Dataset, separate from the
                    // functions it contains.
                    AddBFFeatures(node, mk5Src);
                    foreach (aClsFunction node2 in node.Nodes)
                    {
                        AddFuncFeatures(node2, mk5Src);
                    }
                }
            }
        }

        /// <summary>
        /// Declared features first, then values by position, as in AddFuncFeatures, with Dataset as
        /// the single source of lines.
        /// </summary>
        private void AddBFFeatures(aClsBaseFunction baseFunction, aClsFamily mk5Src)
        {
            AddOnlyFeatures(baseFunction.FeatAndOptions, mk5Src);
            foreach (ClsDsetFVLine line in baseFunction.Dataset.FVLines.Lines)
            {
                for (int i = 0; i < line.Count; i++)
                {
                    AddFeature(baseFunction.FeatAndOptions[i], line[i], mk5Src);
                }
            }
        }

        /// <summary>
        /// Adds without checking against the general list. MODEL and GENERATION are never recorded,
        /// and a value already present by FV is skipped.
        /// </summary>
        internal void AddFeature(string featureName, ClsDsetFV featureValue, eFeatOpt featureOption)
        {
            // Plain string comparison, so only these exact upper-case names are excluded.
            if (featureName == "MODEL" || featureName == "GENERATION")
            {
                return;
            }
            // An existing feature keeps its first FType; a later call with a different
            // featureOption does not change it.
            if (FOs.ContainsKey(featureName))
            {
                if (FOs[featureName].GetFV(featureValue.FV) == null)
                {
                    FOs[featureName].FeatureValues.Add(featureValue);
                }
            }
            else
            {
                ClsUsedFO clsUsedFO = new ClsUsedFO(featureName);
                clsUsedFO.FeatureValues.Add(featureValue);
                clsUsedFO.FType = featureOption;
                FOs.Add(featureName, clsUsedFO);
            }
        }

        /// <summary>
        /// Features missing from the general list are dropped silently. A value that is new to a
        /// known feature is checked first.
        /// </summary>
        internal void AddFeature(string featureName, ClsDsetFV featureValue, aClsFamily mk5Src)
        {
            // The general definition is looked up before the MODEL and GENERATION check, so that
            // lookup also happens for the excluded names.
            ClsFO clsFO = mk5Src.GenFeatOpts[featureName];
            if (featureName == "MODEL" || featureName == "GENERATION")
            {
                return;
            }
            // CheckFeature only tests for a null definition; its message is discarded here.
            var (isValid, _) = CheckFeature(featureName, clsFO);
            if (!isValid)
            {
                return;
            }
            // For a known feature, a value already present by FV returns early with no check, and
            // a new value is kept only if the general definition lists it.
            if (FOs.ContainsKey(featureName))
            {
                if (FOs[featureName].GetFV(featureValue.FV) == null)
                {
                    var (isValid2, _) = CheckFeatureValue(featureName, featureValue, clsFO);
                    if (!isValid2)
                    {
                        return;
                    }
                    FOs[featureName].FeatureValues.Add(featureValue);
                }
                return;
            }
            ClsUsedFO clsUsedFO = new ClsUsedFO(featureName);
            clsUsedFO.FType = clsFO.FType;
            // The first value of a new feature is added without a CheckFeatureValue call.
            clsUsedFO.FeatureValues.Add(featureValue);
            FOs.Add(featureName, clsUsedFO);
        }

        /// <summary>
        /// Registers names with empty value lists and the general FType; a null list is treated as
        /// no declared features.
        /// </summary>
        private void AddOnlyFeatures(List<string> featuresNames, aClsFamily mk5Src)
        {
            if (featuresNames == null)
            {
                return;
            }
            foreach (string featuresName in featuresNames)
            {
                // Existing entries are left untouched, so their values and FType survive repeated
                // walks.
                if (!FOs.ContainsKey(featuresName) && featuresName != "MODEL" && featuresName != "GENERATION")
                {
                    ClsFO clsFO = mk5Src.GenFeatOpts[featuresName];
                    var (isValid, _) = CheckFeature(featuresName, clsFO);
                    if (isValid)
                    {
                        FOs.Add(featuresName, new ClsUsedFO(featuresName) { FType = clsFO.FType });
                    }
                }
            }
        }

        /// <summary>
        /// Fails when the feature has no general definition. The message is meant for reporting.
        /// </summary>
        public static (bool isValid, string message) CheckFeature(string featureName, ClsFO generalFeature)
        {
            if (generalFeature == null)
            {
                return (false, $"The family uses a feature {featureName} which isn't defined in the general features and options.");
            }
            return (true, string.Empty);
        }

        /// <summary>
        /// Unlike CheckFeature, a null definition throws here, so callers run CheckFeature first,
        /// as AddFeature does.
        /// </summary>
        public static (bool isValid, string message) CheckFeatureValue(string featureName, ClsDsetFV featureValue, ClsFO generalFeature)
        {
            if (featureValue == null)
            {
                throw new ArgumentNullException(nameof(featureValue));
            }
            if (generalFeature == null)
            {
                throw new ArgumentNullException(nameof(generalFeature));
            }
            // "?????" always passes, whatever values are defined.
            if (featureValue.FV != "?????" && !generalFeature.FVs.Exists((ClsFOFV fv) => fv.FV == featureValue.FV))
            {
                return (false, $"The family uses a {generalFeature.FType} value {featureValue.FV} at {featureName} which isn't defined in the general features and options.");
            }
            return (true, string.Empty);
        }

        /// <summary>
        /// Returns false for an unknown feature; otherwise it searches the values by exact FV, as
        /// GetFV does.
        /// </summary>
        public bool Exists(string feature, string featureValue)
        {
            if (!FOs.ContainsKey(feature))
            {
                return false;
            }
            return FOs[feature].FeatureValues.Find(delegate(ClsDsetFV dsetFV) { return dsetFV.FV == featureValue; }) != null;
        }

        /// <summary>
        /// Writes one F element per feature, in the current dictionary enumeration order, so
        /// calling Sort first changes the order of the output.
        /// </summary>
        internal XmlNode ToXml(XmlDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }
            XmlNode xmlNode = doc.CreateElement("FOs");
            // Each value element comes from ClsDsetFV.ToXml, which matches the ClsDsetFV(XmlNode)
            // constructor used when reading.
            foreach (string key in FOs.Keys)
            {
                XmlNode featureNode = doc.CreateElement("F");
                XmlAttribute fAttribute = doc.CreateAttribute("F");
                XmlAttribute typeAttribute = doc.CreateAttribute("Type");
                fAttribute.Value = key;
                typeAttribute.Value = FOs[key].FType.ToString();
                featureNode.Attributes.Append(fAttribute);
                featureNode.Attributes.Append(typeAttribute);
                foreach (ClsDsetFV featureValue in FOs[key].FeatureValues)
                {
                    featureNode.AppendChild(featureValue.ToXml(doc));
                }
                xmlNode.AppendChild(featureNode);
            }
            return xmlNode;
        }

        /// <summary>
        /// Orders by type, then by name. For example, type 1 "A" comes before type 2 "A", because
        /// the difference of 1000 outweighs the name comparison when that result stays within
        /// ±1000. The rebuilt dictionary keeps this order for enumeration in practice.
        /// </summary>
        public void Sort()
        {
            // A new dictionary is filled in sorted order, not the existing one, because Dictionary
            // has no sort of its own.
            Dictionary<string, ClsUsedFO> dictionary = new Dictionary<string, ClsUsedFO>();
            List<KeyValuePair<string, ClsUsedFO>> list = new List<KeyValuePair<string, ClsUsedFO>>(FOs);
            list.Sort(delegate(KeyValuePair<string, ClsUsedFO> kvp1, KeyValuePair<string, ClsUsedFO> kvp2)
            {
                // Example: type 2 "B" against type 1 "A" gives 1000 * (2 - 1) + 1 = 1001, which is
                // positive, so the type 1 entry comes first. With equal types the result is just
                // the culture-sensitive string CompareTo.
                return 1000 * ((byte)kvp1.Value.FType - (byte)kvp2.Value.FType) + kvp1.Key.CompareTo(kvp2.Key);
            });
            foreach (KeyValuePair<string, ClsUsedFO> item in list)
            {
                dictionary.Add(item.Key, item.Value);
            }
            // The field is replaced rather than updated, so a reference to the old dictionary
            // taken before Sort keeps the old order.
            FOs = dictionary;
        }
    }
}
