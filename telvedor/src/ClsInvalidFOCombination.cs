/*
 * Holds one invalid feature/option combination: an ordered list of FO names plus lines of feature
 * values whose positions line up with that list. It is built empty or read from a <Comb> XML node.
 * It can prune lines whose values the owning family no longer uses, and writes itself back as a
 * <Comb> with FeatVals before FeatOpts. The family passed to the constructor is used only for that
 * pruning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telvedor
{
    /// <summary>
    /// Contains a single invalid feature/option (FO) combination, which consists of an XML &lt;FeatOpts&gt; node listing the FOs, and an &lt;FeatVals&gt; node.
    /// 
    /// The "FVs" in the &lt;FeatVals&gt; relate to the list of FOs prefixing this combination.
    /// </summary>
    public class ClsInvalidFOCombination
    {
        private aClsFamily family;
        /// <summary>
        /// Each line holds one value per entry of FeatAndOptions, matched by position.
        /// </summary>
        public ClsDsetFVLines FVsLines;          // contains a list of FVLine objects
        public List<string> FeatAndOptions = new List<string>();

        public ClsInvalidFOCombination(aClsFamily family)
        {
            this.FVsLines = new ClsDsetFVLines();
            this.family = family;
        }

        /// <summary>
        /// Any child other than FeatVals or FeatOpts raises a plain Exception; the two may come in
        /// either order because FeatVals is looked up on the parent node.
        /// </summary>
        internal ClsInvalidFOCombination(aClsFamily family, XmlNode node) : this(family)
        {
            //     <InvalidFOCombinations>
            //       <Comb>
            //         <FeatVals>
            //           <LL>
            //             <FV FV="Imperial" />
            //           </LL>
            //         </FeatVals>
            //         <FeatOpts>
            //           <FO FO="WHEEL.TYPE" />
            //         </FeatOpts>
            //       </Comb>
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "FeatVals")
                    FVsLines = new ClsDsetFVLines(child);
                else if (child.Name == "FeatOpts")
                {
                    XmlNode featureValues = node.SelectSingleNode("FeatVals");

                    FeatAndOptions = new List<string>();
                    foreach (XmlNode option in child)
                    {
                        string featOpt = option.Attributes["FO"].Value;
                        FeatAndOptions.Add(featOpt);
                        // When a MODEL option is read and any FV under the FeatVals lists contains
                        // " gen. ", GENERATION is appended straight after MODEL, so options MODEL
                        // and WHEEL.TYPE become MODEL, GENERATION, WHEEL.TYPE.
                        if (featOpt == "MODEL" && featureValues != null)
                        {
                            if (featureValues.SelectNodes(".//LL//FV").Cast<XmlNode>().Any(n => n.Attributes["FV"].Value.Contains(" gen. ")))
                            {
                                FeatAndOptions.Add("GENERATION");
                            }
                        }
                    }
                }
                else
                    throw new Exception();
            }
        }


        /// <summary>
        /// Drops lines whose value in a column is unknown to the family: the MODEL column must name
        /// one of family.Models, and other columns must appear among the used feature values for
        /// that FO. FOs missing from the used map, or with no value list, filter nothing. The
        /// column is found with IndexOf, so the first occurrence of an FO name decides.
        /// </summary>
        public void RemoveRedundantLines()
        {
            var usedFOs = family.GetAllUsedFOs(true, false).FOs;
            foreach (string FO in FeatAndOptions)
            {
                if (FO == "MODEL")
                {
                    FVsLines.Lines.RemoveAll(item => !family.Models.Any(model => model.ModelName == item[FeatAndOptions.IndexOf(FO)].FV));
                }
                else if (usedFOs.ContainsKey(FO))
                {
                    List<ClsDsetFV> usedFeatureValues = usedFOs[FO]?.FeatureValues;
                    if (usedFeatureValues != null)
                        FVsLines.Lines.RemoveAll(item => !usedFeatureValues.Any(fv => fv.FV == item[FeatAndOptions.IndexOf(FO)].FV));
                }
            }
        }


        /// <summary>
        /// Reports whether another line in this combination matches the given one; the reference
        /// check stops a line already in the list from matching itself.
        /// </summary>
        public bool IsDouble(ClsDsetFVLine fvLineCheck)
        {
            foreach (ClsDsetFVLine fvLine in FVsLines.Lines)
            {
                if (fvLineCheck != fvLine && fvLineCheck.IsSame(fvLine))
                    return true;
            }
            return false;
        }

        internal XmlNode ToXml(XmlDocument Doc)
        {
            XmlNode featOpts = Doc.CreateElement("FeatOpts");

            foreach(string sFO in FeatAndOptions)
            {
                XmlNode fo = Doc.CreateElement("FO");
                XmlAttribute attr = Doc.CreateAttribute("FO");
                attr.Value = sFO;
                fo.Attributes.Append(attr);
                featOpts.AppendChild(fo);
            }

            // FeatVals is appended before FeatOpts, the same layout the XML constructor reads.
            XmlElement element = Doc.CreateElement("Comb");
            element.AppendChild(FVsLines.ToXml(Doc));
            element.AppendChild(featOpts);

            return element;
        }

        public override string ToString()
        {
            string sResult = "";
            FeatAndOptions.ForEach(sFO => sResult = sResult + sFO + "; ");
            if (sResult == "")
                sResult = "Empty Group";
            return sResult;
        }

    }
}
