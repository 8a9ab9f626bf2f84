using System;
using System.Xml;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using telvedor.PF.Mk5_Source.Upgrade_SDO;
using System.Windows.Forms;
using telvedor.Ixnera;

namespace telvedor
{
    /// <summary>
    /// Class that handles all counters of Mk5.
    /// </summary>
    public class ClsCounters : aClsHeadFunction
    {
        /// <summary>
        /// Property Text must be overridden to specify the headFunction value shown in the treeview.
        /// </summary>
        public override string Text
        {
            get
            {
                return "Counters";
            }
            set
            {
                // Setting this always throws.
                throw new NotImplementedException("Counter names are not supposed to change!");                
            }
        }
        //-------------------------------------------------        
        /// <summary>
        /// Property Name must be overridden to specify the internal head function name.
        /// This is the member name in aClsMk5Source, e.g. 'Counters'.
        /// </summary>
        public override string Name
        {
            get
            {
                return "Counters";
            }
        }
        //-------------------------------------------------        
        /// <summary>
        /// Must be overriden to specify (derived from the Name) the path used in NodeLevel determination.
        /// </summary>
        public override string Path
        {
            get
            {
                return "Counters > " + Text;
            }
        }
        //-------------------------------------------------        
        /// <summary>
        /// The sdo definition of this object.
        /// </summary>
        public override ClsSdoDef SdoDefinition
        {
            get
            {
                // 2607 is always the counter sdo
                return mk5Source.App.Dc5.SdoDefs["2607", 0];
            }
        }
        //-------------------------------------------------
        internal ClsCounters(aClsMk5Source mk5Src) : base(mk5Src) {}
        //-------------------------------------------------
        internal ClsCounters(XmlNode node, aClsMk5Source mk5Src)
        {
            // (1) Initializations
            mk5Source = mk5Src;

            // (2) Evaluate the xml node of the object
            foreach (XmlNode subNode in node.ChildNodes)
            {
                //<Counters><Sdo Name="G1 Hour Count" DatasetNr="0">=SDOdefinition for COUNTERS
                if (subNode.Name == "Sdo") // Sdo node
                {
                    // The counter dataset definition is looked up by its fixed number; all
                    // counters use the same definition.
                    ClsSdoDef counterSdoDef = mk5Src.App.Dc5.SdoDefs["2607", 0];

                    // counter from development file 
                    ClsSdoCounter counter = new ClsSdoCounter(counterSdoDef, mk5Src, this);
                    counter.Name = subNode.Attributes["Name"].Value;
                    counter.DataSetNr = Convert.ToInt32(subNode.Attributes["DatasetNr"].Value);
                    counter.FVLines = new ClsDsetFVLines((XmlNode)subNode["FeatVals"]);                    

                    // counter from the package                    
                    if (counter.DataSetNr >= 0)
                    {
                        // A negative dataset number skips the package data, so the old counter
                        // keeps only the values from the saved file.
                        ClsDatasetLoader dsl = mk5Src.AppSettings.Ds5.DataSets["2607", 0, counter.DataSetNr];
                        if (dsl != null)
                        {
                            counter.InitFromDataset(dsl.Data);
                        }
                    }

                    // new counter from positioning DB 
                    ClsSdoCounter counterNew = new ClsSdoCounter(counterSdoDef, mk5Src, this);
                    counterNew.Name = subNode.Attributes["Name"].Value;
                    counterNew.DataSetNr = Convert.ToInt32(subNode.Attributes["DatasetNr"].Value);
                    counterNew.FVLines = new ClsDsetFVLines((XmlNode)subNode["FeatVals"]);
                    // The new counter is built from the current definitions and is the one added
                    // to the list; the old one is used only for the comparison.
                    counterNew.Init();


                    int tmpUpgradeResult = 0;
                    string tmpText = "Application counter definitions have changed !";

                    // compare old counter from development with new counter from positioning
                    for (int idx = 0; idx < counter.Counters?.Length; idx++)
                    {
                        const int cMinorUpgrade = 1;
                        const int cMajorUpgrade = 2;

                        // counter from the package
                        ClsSdoCounter.CtrField tmpCounter = counter.Counters[idx];

                        // counter from the positioning DB 
                        ClsSdoCounter.CtrField tmpCounterNew = null;
                        try
                        {
                            // An index beyond the new array leaves tmpCounterNew null, which then
                            // counts as a moved or removed counter.
                            tmpCounterNew = counterNew.Counters[idx];
                        } catch { }

                        // Check for counters changes in positioning DB
                        // - from Counter Number (different position, old position deleted) --> Major/Manual
                        // - from Internal Unit (change in internal counter) --> dics message
                        // - from Activated Status (counter not activated) --> Major/Manual
                        // - from Resetable Status (counter not resettable) --> dics message
                        if (tmpCounterNew == null || tmpCounter.MPL.Int64Value != tmpCounterNew.MPL.Int64Value) 
                        {
                            // Counter not found or different position in DB
                            tmpUpgradeResult = cMajorUpgrade;

                            // search for alternative counter in DB
                            tmpCounterNew = counterNew.FindCounter((ushort)tmpCounter.MPL.Int64Value);
                            if (tmpCounterNew == null) 
                            {
                                // counter not found in DB
                                tmpText += $"\r\n -Counter {tmpCounter.MPL.Int64Value} removed.";
                                continue;
                            } else
                            {
                                // counter found on another DB position 
                                tmpText += $"\r\n -Counter {tmpCounter.MPL.Int64Value} moved.";
                            }
                        }

                        if (tmpCounter.Unit.Int64Value != tmpCounterNew.Unit.Int64Value)
                        {
                            // Internal unit changed
                            tmpUpgradeResult = Math.Max(tmpUpgradeResult, cMinorUpgrade);
                            tmpText += $"\r\n -Counter {tmpCounter.MPL.Int64Value} internal unit changed.";
                        }

                        if (tmpCounter.Status.Int64Value == 0 && tmpCounterNew.Status.Int64Value == 1)
                        {
                            // counter activation status changed to key counter (always activated)
                            tmpUpgradeResult = cMajorUpgrade;
                            tmpText += $"\r\n -Counter {tmpCounter.MPL.Int64Value} was not active and now 'key'.";
                        } 
                        else if (tmpCounter.Status.Int64Value == 2 && tmpCounterNew.Status.Listing.Version == 0)
                        {
                            // resettable counter (A9341)
                            tmpUpgradeResult = cMajorUpgrade;
                            tmpText += $"\r\n -Counter {tmpCounter.MPL.Int64Value} is no longer resettable.";
                            // The matched new counter gets its status from the rules here: it is
                            // forced to 1 when resetting is no longer supported, otherwise it
                            // takes the old status.
                            tmpCounterNew.Status.Value = 1; // set status counter to "not resettable"
                        }
                        else
                        {
                            tmpCounterNew.Status.Value = tmpCounter.Status.Value;
                        }

                    }

                    // check new counters
                    for (int idx = 0; idx < counterNew.Counters.Length; idx++)
                    {
                        if (counter.FindCounter((ushort)counterNew.Counters[idx].MPL.Int64Value) == null)
                        {
                            const int cMajorUpgrade = 2;
                            // counter is new in DB (counter not used in development)
                            tmpUpgradeResult = cMajorUpgrade;
                            tmpText += $"\r\n -Counter {counterNew.Counters[idx].MPL.Int64Value} is new.";
                            // Assumes the visual parameters are in the same order as Counters, so
                            // idx marks the matching entry as new.
                            counterNew.Visuals.GetAllVisPars()[idx].IsNew = true;
                        }
                    }

                    UpgradeSDOHelper resHandler = new UpgradeSDOHelper(mk5Src, counter, counterNew);


                    // Counted once per dataset, however many counters changed.
                    if (tmpUpgradeResult > 0)
                    {
                        // count SDO upgrades during loading of the xml config
                        SdoUpgrades++;
                    }


                    if (!Cte.SkipDatasetUpgradeForm)
                    {
                        // The upgrade prompt is asked for only in PFM mode when something changed;
                        // tmpText is passed as the description.
                        if (resHandler.CheckSDOUpgrade(mk5Src.AppSettings.PFM_Modus && tmpUpgradeResult > 0, counterNew.SdoDef.Index, tmpText)
                            == UpgradeResult.UpgradeSkip)
                        {
                            // The warning is shown only for major changes, and only when that key
                            // is not found by Mk5trukenDoosContains.
                            if (tmpUpgradeResult > 1 && !Core5Funcs.Mk5trukenDoosContains("Ik_haat_SDO_Upgrades"))
                                MessageBox.Show(tmpText, "Warning...", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    // The new counter is always added, whatever the user chose in the upgrade
                    // prompt.
                    Add(counterNew);
                }
                else if (subNode.Name == "FeatOpts") // Feature and Options node
                {
                    UpdateFeatureAndOptions(subNode, node.SelectSingleNode("*//FeatVals"));
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
        }
        //-------------------------------------------------        
        internal XmlNode ToXml(XmlDocument doc, eXmlExcludes excludes)
        {
            // (1) Create the Counters node
            XmlNode ret = doc.CreateElement(Name);

            // (2) Add all counters (=sdo's)?
            if ((excludes & eXmlExcludes.FuncSdo) == 0)
            {

                foreach (ClsSdo ctr in this)
                {
                    ret.AppendChild(ctr.ToXml(doc, excludes));
                }
            }

            // (3) Add the feature and options?
            if ((excludes & eXmlExcludes.FuncFeatOptions) == 0)
            {
                XmlNode featOptions = doc.CreateElement("FeatOpts");

                foreach (string featOption in FeatAndOptions)
                {
                    XmlNode child = doc.CreateElement("FO");
                    XmlAttribute atr = doc.CreateAttribute("FO");
                    atr.Value = featOption;
                    child.Attributes.Append(atr);
                    featOptions.AppendChild(child);
                }

                // FeatOpts is written even when the list is empty, and it always comes after the
                // datasets.
                ret.AppendChild(featOptions);
            }
            return ret;
        }
    }
}
