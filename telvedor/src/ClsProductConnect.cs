/*
 * Loads a list of feature definitions from an XML node, writes them back out, and checks them for
 * duplicates with the user's help. The constructor fills Features from the node's children and
 * sorts them by F. ToXml writes the features in the list's current order. CheckFile walks the same
 * list and, for each conflict, asks through FrmRepairFeature which entry to drop, editing Features
 * in place, so a later ToXml call writes the repaired list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace telvedor
{
    public class ClsProductConnect
    {
        /// <summary>
        /// Sorted by F after construction; CheckFile may remove entries from it.
        /// </summary>
        public ClsFeatureList Features { get; set; }

        public ClsProductConnect(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            Features = new ClsFeatureList();
            // Every child must be an element named "Feature" or "F". Any other child, including
            // text or comment nodes whose Name is "#text" or "#comment", aborts loading with
            // Core5Exception.
            foreach (XmlNode xmlNode in node.ChildNodes)
            {
                if (xmlNode.Name == "Feature" || xmlNode.Name == "F")
                {
                    Features.Add(new ClsFeature(xmlNode, eFeatureSource.ProdConn));
                }
                else
                {
                    throw new Core5Exception(xmlNode.Name + " is unknown xml-tag. Xml-file can't be used.");
                }
            }
            // Sorts with string.CompareTo, which is culture-sensitive, so the order can differ
            // from an ordinal sort for mixed case or non-ASCII F values.
            Features.Sort((feature1, feature2) => feature1.F.CompareTo(feature2.F));
        }

        public XmlNode ToXml(XmlDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            XmlNode node = doc.CreateElement("ProductConnect");
            // Children are written in list order, which is the sorted order unless CheckFile or
            // other code has since changed the list.
            foreach (ClsFeature feature in Features)
            {
                node.AppendChild(feature.ToXml(doc));
            }
            return node;
        }

        /// <summary>
        /// Returns true once a full pass finds no conflict, and false as soon as the user leaves a
        /// repair dialog without choosing a repair. Every whole-feature removal jumps back to
        /// repeat and rescans from the first feature, because the indices a and b no longer point
        /// at the same items.
        /// </summary>
        public bool CheckFile()
        {
            // Features with these F values have duplicate values or descriptions handled by
            // removing the whole feature, without asking the user.
            List<string> excludedF = new List<string> {"AIRREC", "COSMOS", "FCK", "FLSEND", "SIZE", "SPCFRAME", "WMK"};

            repeat:
            for (int a = 0; a < Features.Count; a++)
            {
                ClsFeature feature = Features[a];

                //one F may not occur double (in the whole file - for any combination of HW versions)
                for (int b = a + 1; b < Features.Count; b++)
                {
                    // A pair with the same F is reported only as a duplicate F; the description
                    // check runs only when the F values differ.
                    if (feature.F == Features[b].F)
                    {
                        // repair found
                        FrmRepairFeature frm = new FrmRepairFeature("Duplicate F in feature", Features[a].ToString(),
                            Features[b].ToString());
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            // Index b is removed before a because b is greater than a; removing a
                            // first would shift the second item down to b - 1 and delete the wrong
                            // entry. If OK is pressed with neither box ticked, nothing is removed
                            // and the same pair is offered again after the restart.
                            if (frm.chk2.Checked)
                            {
                                Features.RemoveAt(b);
                            }
                            if (frm.chk1.Checked)
                            {
                                Features.RemoveAt(a);
                            }

                            goto repeat;
                        }

                        return false;
                    }
                    else if (feature.Description == Features[b].Description)
                    {
                        FrmRepairFeature frm = new FrmRepairFeature("Duplicate description in feature",
                            Features[a].ToString(), Features[b].ToString());
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            if (frm.chk2.Checked)
                            {
                                Features.RemoveAt(b);
                            }
                            if (frm.chk1.Checked)
                            {
                                Features.RemoveAt(a);
                            }

                            goto repeat;
                        }

                        return false;
                    }
                }

                //one FV and one Description may not occur doulbe within the same F
                for (int aFeature = 0; aFeature < feature.FeatureValues.Count; aFeature++)
                {
                    // Lets the window process pending messages while long value lists are
                    // compared.
                    Application.DoEvents();

                    for (int bFeature = aFeature + 1; bFeature < feature.FeatureValues.Count; bFeature++)
                    {

                        // Equal FV values are a conflict for every feature; equal FVDescription
                        // values are a conflict only when F is not "model", compared
                        // case-insensitively.
                        FrmRepairFeature frm = null;
                        if (feature.FeatureValues[aFeature].FV == feature.FeatureValues[bFeature].FV)
                        {
                            frm = new FrmRepairFeature(
                                "Duplicate featurevalue\nFeature = " + feature,
                                feature.FeatureValues[aFeature].ToString(),
                                feature.FeatureValues[bFeature].ToString());
                        }
                        else if (feature.F.ToLowerInvariant() != "model" &&
                                 feature.FeatureValues[aFeature].FVDescription ==
                                 feature.FeatureValues[bFeature].FVDescription)
                        {
                            frm = new FrmRepairFeature(
                                "Duplicate featuredescription\nFeature = " + feature,
                                feature.FeatureValues[aFeature].ToString(),
                                feature.FeatureValues[bFeature].ToString());
                        }

                        if (frm != null)
                        {
                            // For the listed F values the whole feature is dropped silently and
                            // the scan restarts from the first feature.
                            if (excludedF.Contains(feature.F))
                            {
                                Features.RemoveAt(a);
                                goto repeat;
                            }
                            else
                            {
                                // A Yes result removes the whole feature and restarts; any result
                                // other than OK or Yes ends the check with false.
                                frm.btnRemoveWholeFeature.Visible = true;
                                switch (frm.ShowDialog())
                                {
                                    case DialogResult.OK:
                                        if (frm.chk2.Checked)
                                        {
                                            feature.FeatureValues.RemoveAt(bFeature);
                                        }
                                        if (frm.chk1.Checked)
                                        {
                                            feature.FeatureValues.RemoveAt(aFeature);
                                        }
                                        // check again starting one value earlier
                                        aFeature = Math.Max(aFeature - 1, 0) - 1;
                                        // Removing bFeature before aFeature keeps the first index
                                        // valid, as at the feature level. Setting bFeature to
                                        // Count ends the inner loop, and with the rewind above the
                                        // outer increment lands one value earlier, never below 0:
                                        // aFeature 3 becomes 1, then 2; aFeature 0 becomes -1,
                                        // then 0.
                                        bFeature = feature.FeatureValues.Count;
                                        break;
                                    case DialogResult.Yes:
                                        Features.RemoveAt(a);
                                        goto repeat;
                                    default:
                                        return false;
                                }
                            }
                        }
                    }
                }
            }

            // Reached only when every feature and every pair of its values passed without a
            // conflict.
            return true;
        }
    }
}
