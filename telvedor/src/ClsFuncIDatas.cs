/*
 * Rebuilds the IData SDOs from saved XML and writes them back out. For each saved SDO, one copy is
 * filled from the stored dataset and a second is initialised fresh from the current definition of
 * SDO "2619". The two are compared entry by entry to collect a severity level and a change
 * message. The fresh copy, carrying the saved status values where allowed, is the one that ends up
 * in the list. A FeatOpts element feeds the feature and option lines, which ToXml writes back
 * beside the SDOs.
 */
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source.Upgrade_SDO;
using telvedor.sql;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telvedor
{
    public class ClsFuncIDatas : aClsHeadFunction
    {
        public override string Text
        {
            get { return "IDatas"; }
            // The name is fixed, so any attempt to rename throws.
            set { throw new NotImplementedException("IData names are not supposed to change!"); }
        }
        public override string Name
        {
            get { return "IDatas"; }
        }
        public override string Path
        {
            get
            {
                // Because Text is constant, the path is always "IDatas > IDatas".
                return "IDatas" + " > " + Text;
            }
        }
        public override ClsSdoDef SdoDefinition
        {
            get
            {
                // The same definition index and subindex are used when SDOs are rebuilt in the XML
                // constructor, so both stay in step.
                return mk5Source.App.Dc5.SdoDefs["2619", 0];
            }
        }

        internal ClsFuncIDatas(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {
        }



        internal ClsFuncIDatas(XmlNode node, aClsMk5Source mk5Src)
        {
            this.mk5Source = mk5Src;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "Sdo")
                {
                    var sdoDef = mk5Src.App.Dc5.SdoDefs["2619", 0];
                    // This copy holds the saved state. It is filled from the stored dataset only
                    // when DatasetNr is zero or more and a dataset is found for it.
                    ClsSdoIData bsdo = new ClsSdoIData(sdoDef, mk5Src, this);
                    bsdo.Name = child.Attributes["Name"].Value;
                    bsdo.DataSetNr = Convert.ToInt32(child.Attributes["DatasetNr"].Value);
                    bsdo.FVLines = new ClsDsetFVLines(child["FeatVals"]);
                    if (bsdo.DataSetNr >= 0)
                    {
                        ClsDatasetLoader dsl = (mk5Src.AppSettings.Ds5.DataSets["2619", 0, bsdo.DataSetNr]);
                        if (dsl != null)
                        {
                            bsdo.InitFromDataset(dsl.Data);
                        }
                    }

                    // This copy is built from the same attributes but through Init, so it holds
                    // the current definition's defaults and entry order.
                    ClsSdoIData csdo = new ClsSdoIData(sdoDef, mk5Src, this);
                    csdo.Name = child.Attributes["Name"].Value;
                    csdo.DataSetNr = Convert.ToInt32(child.Attributes["DatasetNr"].Value);
                    csdo.FVLines = new ClsDsetFVLines(child["FeatVals"]);
                    csdo.Init();

                    // The value of ret is a severity level: 0 means no change, 1 means only a unit
                    // changed, and 2 means an entry was removed, moved, added or became 'key'.
                    int ret = 0;
                    string msgText = "Application internal data definitions have changed !";


                    if (bsdo.IDatas != null)
                    {
                        for (int rcount = 0; rcount < bsdo.IDatas.Length; rcount++)
                        {
                            ClsSdoIData.IDataField rf = bsdo.IDatas[rcount];
                            ClsSdoIData.IDataField cf = null;
                            // If the current SDO has fewer entries, indexing throws, the exception
                            // is swallowed, and cf stays null so the lookup by MPL below takes
                            // over.
                            try
                            {
                                cf = csdo.IDatas[rcount];
                            }
                            catch { }

                            // Entries are matched by position first. For example, if saved entry 3
                            // has MPL 17 and current entry 3 has MPL 18, FindIData(17) searches
                            // the whole SDO. A hit is reported as moved; a miss is reported as
                            // removed, and the unit and status checks are skipped.
                            if (cf == null || rf.MPL.Int64Value != cf.MPL.Int64Value)
                            {
                                ret = 2;
                                cf = csdo.FindIData((ushort)rf.MPL.Int64Value);
                                if (cf == null)
                                {
                                    msgText += string.Format("\r\n -IData {0} removed.", rf.MPL.Int64Value);
                                    continue;
                                }
                                else
                                {
                                    msgText += string.Format("\r\n -IData {0} moved.", rf.MPL.Int64Value);
                                }
                            }

                            if (rf.Unit.Int64Value != cf.Unit.Int64Value)
                            {
                                // Math.Max keeps a level of 2 that was set earlier from dropping
                                // back to 1.
                                ret = Math.Max(ret, 1);
                                msgText += string.Format("\r\n -IData {0} internal unit changed.", rf.MPL.Int64Value);
                            }
                            // An entry that was inactive and is now 'key' keeps its new status. In
                            // every other case the saved status is copied over, so the stored
                            // activation survives.
                            if (rf.Status.Int64Value == 0 && cf.Status.Int64Value == 1)
                            {
                                ret = 2;
                                msgText += string.Format("\r\n -IData {0} was not active and now 'key'.", rf.MPL.Int64Value);
                            }
                            else
                            {
                                // take over from SDO
                                cf.Status.Value = rf.Status.Value;
                            }
                        }
                    }

                    // The reverse pass flags entries that exist only in the current definition.
                    // The visual parameter at the same index is marked as new.
                    for (int rcount = 0; rcount < csdo.IDatas.Length; rcount++)
                    {
                        var zae = bsdo.FindIData((ushort)csdo.IDatas[rcount].MPL.Int64Value);
                        if (zae == null)
                        {
                            ret = 2;
                            msgText += string.Format("\r\n -IData {0} is new.", csdo.IDatas[rcount].MPL.Int64Value);
                            csdo.Visuals.GetAllVisPars()[rcount].IsNew = true;
                        }
                    }

                    UpgradeResult res = UpgradeResult.Upgrade;

                    UpgradeSDOHelper upgHelper = new UpgradeSDOHelper(mk5Src, bsdo, csdo);

                    // There is at least one IData that needs an SDO upgrade
                    if (ret > 0)
                    {
                        // The counter rises at most once per Sdo element, however many entries
                        // changed.
                        SdoUpgrades++;
                    }
                    // When the form is skipped, res stays Upgrade. The warning appears only after
                    // a skipped upgrade with level 2 changes.
                    if (!Cte.SkipDatasetUpgradeForm)
                    {
                        res = upgHelper.CheckSDOUpgrade(mk5Src.AppSettings.PFM_Modus && ret > 0, csdo.SdoDef.Index, msgText);
                        if (res == UpgradeResult.UpgradeSkip && ret > 1 && !Core5Funcs.Mk5trukenDoosContains("Ik_haat_SDO_Upgrades"))
                        {
                            MessageBox.Show(msgText, "Warning...", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    // The fresh copy is added whatever the check returned.
                    Add(csdo);
                }
                else if (child.Name == "FeatOpts")
                {
                    // The feature values passed here are the first FeatVals element found anywhere
                    // below the node.
                    UpdateFeatureAndOptions(child, node.SelectSingleNode("*//FeatVals"));
                }
                else
                {
                    // Any child element other than Sdo or FeatOpts aborts loading.
                    throw new NotImplementedException();
                }
            }
        }

        internal XmlNode ToXml(XmlDocument Doc, eXmlExcludes Excludes)
        {
            XmlNode node = Doc.CreateElement("IDatas");
            // Each exclusion flag removes its whole section, so the output can hold only SDOs,
            // only FeatOpts, or neither.
            if ((Excludes & eXmlExcludes.FuncSdo) == 0)
            {
                foreach (ClsSdo sdo in this)
                {
                    node.AppendChild(sdo.ToXml(Doc, Excludes));
                }
            }
            if ((Excludes & eXmlExcludes.FuncFeatOptions) == 0)
            {
                XmlNode featOptsNode = Doc.CreateElement("FeatOpts");


                foreach (string Line in FeatAndOptions)
                {
                    XmlNode foNode = Doc.CreateElement("FO");
                    XmlAttribute attr = Doc.CreateAttribute("FO");
                    attr.Value = Line;
                    foNode.Attributes.Append(attr);
                    featOptsNode.AppendChild(foNode);
                }
                node.AppendChild(featOptsNode);
            }
            return node;
        }

    }
}
