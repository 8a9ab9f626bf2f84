using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using telvedor.PF.Mk5_Source;
using telvedor.PF.Mk5_Source.Upgrade_SDO;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.sql;

namespace telvedor
{
    /// <summary>
    /// Abstract class to be the base for all head functions.
    /// </summary>
    public abstract class aClsHeadFunction : List<ClsSdo>, IFunctionOrBaseFunction
    {
        /// <summary>
        /// Mk5 Source
        /// </summary>
        protected aClsMk5Source mk5Source;

        /// <summary>
        /// Property Text must be overridden to specify the headFunction value shown in the treeview.
        /// </summary>
        public abstract string Text
        {
            get;
            set;
        }
        
        /// <summary>
        /// Property Name must be overridden to specify the internal head function name.
        /// This is the member name in aClsMk5Source, e.g. 'Counters'.
        /// </summary>
        public abstract string Name
        {
            get;
        }

        /// <summary>
        /// Must be overriden to specify (derived from the Name) the path used in NodeLevel determination.
        /// </summary>
        public abstract string Path
        {
            get;
        }

        /// <summary>
        /// The sdo definition of this object.
        /// </summary>
        public abstract ClsSdoDef SdoDefinition { get; }

        /// <summary>
        /// The list of Features and Options of this head function.
        /// </summary>
        public List<string> FeatAndOptions { get; set; }

        /// <summary>
        /// Number of dataset upgrades during loading of the XML config.
        /// </summary>
        public int SdoUpgrades { get; protected set; }

        /// <summary>
        /// The constructor of this base class.
        /// </summary>
        protected aClsHeadFunction(aClsMk5Source mk5Src)
            : base()
        {
            FeatAndOptions = new List<string>();
            this.mk5Source = mk5Src;
        }
        //-------------------------------------------------        
        internal aClsHeadFunction()
            : base()
        {
            // used by object migration
        }
        //-------------------------------------------------        
        internal aClsHeadFunction(XmlNode node, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
        {           
            // (1) Initializations
            mk5Source = mk5Src;

            // (2) Evaluate the xml node of the Object
            foreach (XmlNode subNode in node.ChildNodes)
            {
                if (subNode.Name == "Sdo") // Sdo node
                {
                    ClsSdo newSdo = mk5Src.App.Dc5.CreateSdo(subNode, mk5Src, null, this, texts);
                    if (this is ClsServicePlans)
                    {
                        string upgradeText = string.Empty;
                        ClsSdoDef servicePlanDef = mk5Src.App.Hardware.GetServicePlan();
                        int servicePlanVersion = servicePlanDef.Version;
                        // Only service plans are version-checked; a negative definition version
                        // disables the check. The saved SdoVersion attribute is compared as text,
                        // so a missing attribute throws here.
                        if (servicePlanVersion >= 0 && subNode.Attributes["SdoVersion"].Value != servicePlanVersion.ToString())
                        {
                            // The upgraded dataset keeps the saved dataset's index offset and
                            // takes its values through LoadFromAndSaveMe, so the old dataset must
                            // be fully created first.
                            ClsSdo upgradedSdo = servicePlanDef.CreateNewSdo(newSdo.Indexoffset, mk5Src, null, this, texts);
                            upgradedSdo.Init();
                            upgradedSdo.LoadFromAndSaveMe(newSdo, true, mk5Src.AppSettings.PFM_Modus);
                            UpgradeResult upgradeResult = UpgradeResult.Upgrade;
                            UpgradeSDOHelper upgradeHelper = new UpgradeSDOHelper(mk5Src, newSdo, upgradedSdo);

                            // count SDO upgrades during loading of the xml config
                            SdoUpgrades++;

                            // When the upgrade form is skipped, upgradeResult stays Upgrade and
                            // the new dataset is always taken.
                            if (!Cte.SkipDatasetUpgradeForm)
                            {
                                upgradeResult = upgradeHelper.CheckSDOUpgrade(mk5Src.AppSettings.PFM_Modus, upgradedSdo.SdoDef.Index, "Service Plan");
                                if (upgradeResult == UpgradeResult.UpgradeSkip)
                                {
                                    // Text is collected only for skipped upgrades and reported
                                    // only in PFM mode.
                                    upgradeText += string.Format("   - {0} from version {1} to {2}\n", newSdo.Text, newSdo.SdoDef.Version, servicePlanVersion);
                                }
                            }

                            // Outside PFM mode the upgrade is applied even when the user chose to
                            // skip it; only PFM mode can keep the old dataset.
                            if (upgradeResult == UpgradeResult.Upgrade || !mk5Src.AppSettings.PFM_Modus)
                            {
                                newSdo = upgradedSdo;
                            }

                            if (!string.IsNullOrEmpty(upgradeText) && mk5Source.AppSettings.PFM_Modus)
                            {
                                MessageBox.Show("Upgraded dataset(s) from " + Path + ":\n" + upgradeText + "\nPlease check out manually if this upgrade(s) are correct!",
                                    "Dataset updates " + mk5Src.App.FileName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        // Runs for every service plan dataset, upgraded or not, so the displayed
                        // text matches the definition in use.
                        newSdo.UpdateText();
                    }
                    Add(newSdo);
                }
                else if (subNode.Name == "FeatOpts") // Feature and Options node
                {
                    // FeatVals is searched anywhere below the head function node, not only below
                    // FeatOpts, so a GENERATION entry can come from any dataset's feature values.
                    UpdateFeatureAndOptions(subNode, node.SelectSingleNode("*//FeatVals"));
                }
                else
                {
                    // Any child node other than Sdo or FeatOpts aborts loading of the whole head
                    // function.
                    throw new NotImplementedException();
                }
            }
        }
        //-------------------------------------------------        
        internal aClsHeadFunction(XmlNode node, aClsMk5Source mk5Src, aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs)
        {
            // (1) Initializations
            mk5Source = mk5Src;

            // (2) Evaluate the xml node of the Object
            foreach (XmlNode subNode in node.ChildNodes)
            {
                if (subNode.Name == "Sdo") // Sdo node
                {
                    // Same flow as the text-based constructor, but the datasets are created
                    // against a resource memory and the free CSI list.
                    ClsSdo newSdo = mk5Src.App.Dc5.CreateSdo(subNode, mk5Src, null, this, resourceMemory, freeCSIs);
                    if (this is ClsServicePlans)
                    {
                        string upgradeText = string.Empty;
                        ClsSdoDef servicePlanDef = mk5Src.App.Hardware.GetServicePlan();
                        int servicePlanVersion = servicePlanDef.Version;
                        // Same version check as above: a negative version disables it, and a
                        // missing SdoVersion attribute throws.
                        if (servicePlanVersion >= 0 && subNode.Attributes["SdoVersion"].Value != servicePlanVersion.ToString())
                        {
                            ClsSdo upgradedSdo = servicePlanDef.CreateNewSdo(newSdo.Indexoffset, mk5Src, null, this, resourceMemory, freeCSIs);
                            upgradedSdo.Init();
                            upgradedSdo.LoadFromAndSaveMe(newSdo, true, mk5Src.AppSettings.PFM_Modus);
                            UpgradeResult upgradeResult = UpgradeResult.Upgrade;
                            UpgradeSDOHelper upgradeHelper = new UpgradeSDOHelper(mk5Src, newSdo, upgradedSdo);

                            // count SDO upgrades during loading of the xml config
                            SdoUpgrades++;

                            if (!Cte.SkipDatasetUpgradeForm)
                            {
                                upgradeResult = upgradeHelper.CheckSDOUpgrade(mk5Src.AppSettings.PFM_Modus, upgradedSdo.SdoDef.Index, "Service Plan");
                                if (upgradeResult == UpgradeResult.UpgradeSkip)
                                {
                                    upgradeText += string.Format("   - {0} from version {1} to {2}\n", newSdo.Text, newSdo.SdoDef.Version, servicePlanVersion);
                                }
                            }

                            // Outside PFM mode the upgraded dataset replaces the loaded one
                            // whatever the user chose.
                            if (upgradeResult == UpgradeResult.Upgrade || !mk5Src.AppSettings.PFM_Modus)
                            {
                                newSdo = upgradedSdo;
                            }

                            if (!string.IsNullOrEmpty(upgradeText) && mk5Source.AppSettings.PFM_Modus)
                            {
                                MessageBox.Show("Upgraded dataset(s) from " + Path + ":\n" + upgradeText + "\nPlease check out manually if this upgrade(s) are correct!",
                                    "Dataset updates " + mk5Src.App.FileName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        newSdo.UpdateText();
                    }
                    Add(newSdo);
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
        /// <summary>
        /// Returns the dataset of this object's datasets that has the specified dataset number.
        /// </summary>
        /// <param name="datasetNr">The dataset number.</param>
        /// <param name="ignore">The dataset this search needs to ignore. Can be null.</param>
        /// <returns>The requested dataset, or null, if an error occurred.</returns>
        public ClsSdo GetDataset(int datasetNr, ClsSdo ignore)
        {
            foreach (ClsSdo dataset in this)
            {
                // Returns the first match in list order; passing a dataset as ignore lets a caller
                // check a number against all other datasets.
                if (dataset.DataSetNr == datasetNr && (ignore != dataset))
                {
                    return dataset;
                }
            }
            return null;
        }
        //-------------------------------------------------
        /// <summary>
        /// Returns all datasets of this object as a dataset array.
        /// </summary>
        /// <returns>The array of datasets of this object.</returns>
        public ClsSdo[] GetAllDatasets()
        {
            var allDatasets = new ClsSdo[Count];
            CopyTo(allDatasets, 0);
            return allDatasets;
        }
        //------------------------------------------------- 
        /// <summary>
        /// Replaces the dataset datasetOld with datasetNew in this oject.
        /// </summary>
        /// <param name="datasetOld">The dataset to replace.</param>
        /// <param name="datasetNew">The substitute.</param>
        /// <returns>True if the replace has succeeded.</returns>        
        public bool Replace(ClsSdo datasetOld, ClsSdo datasetNew)
        {
            // Contains uses the type's equality, so datasetOld must be an element of this list;
            // the substitute is appended at the end, not put at the old position.
            if (Contains(datasetOld))
            {
                Remove(datasetOld);
                Add(datasetNew);
                return true;
            }
            return false;
        }
        //------------------------------------------------- 
        /// <summary>
        /// Returns true if the combination of subtype and value is already used for another sdo.
        /// </summary>
        public bool FVLineIsDouble(ClsDsetFVLine featureValueLineToCheck)
        {
            if (featureValueLineToCheck == null)
            {
                throw new ArgumentNullException("featureValueLineToCheck");
            }

            foreach (ClsSdo sdo in this)
            {
                foreach (ClsDsetFVLine featureValueLine in sdo.FVLines.Lines)
                {
                    // Reference comparison skips the line being checked itself, so a line never
                    // counts as its own duplicate.
                    if (featureValueLine != featureValueLineToCheck)
                    {
                        if (featureValueLineToCheck.IsSame(featureValueLine))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        //------------------------------------------------- 
        /// <summary>
        /// Returns true if the combination of subtype and value is constraint by another sdo.        
        /// </summary>
        public bool FVLineIsConstraint(ClsDsetFVLine featureValueLine, aClsFamily family)
        {
            if (featureValueLine == null)
            {
                throw new ArgumentNullException("featureValueLine");
            }
            if (family == null)
            {
                throw new ArgumentNullException("family");
            }

            // Checks against this head function's feature/option list, not the one of the dataset
            // owning the line.
            return family.InvalidFOCombinations.IsInvalid(FeatAndOptions, featureValueLine);
        }
        //-------------------------------------------------
        /// <summary>
        /// Solve the specified solution.
        /// </summary>
        /// <param name="solution">The solution</param>
        /// <returns>The text to be added to the solution change list.</returns>
        internal string Solve(ClsSolution solution)
        {
            string ret = string.Empty;
            // Iterates backwards so RemoveAt does not shift the indexes still to be visited.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (!solution.SatisfiesMe(FeatAndOptions, this[i].FVLines))
                {
                    ret += "\nHF    Removed HeadFunction (=Counter/Service plan) " + this[i].Text;
                    // Goes through the hiding RemoveAt below, so the feature/option list is reset
                    // once the last dataset is gone.
                    RemoveAt(i);
                }
            }
            return ret;
        }
        //-------------------------------------------------
        /// <summary>
        /// Remove the specified dataset.
        /// </summary>
        /// <param name="dataset">The dataset to be removed.</param>
        public void Remove(ClsSdo dataset)
        {
            if (dataset == null)
            {
                throw new ArgumentNullException("dataset");
            }

            // Tree update
            if (dataset.TreeView != null)
            {
                // The dataset is detached from the tree first, so the tree never shows a dataset
                // that is no longer in the list.
                dataset.TreeView.Nodes.Remove(dataset);
            }

            base.Remove(dataset);

            // An empty head function keeps no features/options; every removal path below keeps
            // this rule.
            if (Count == 0)
            {
                FeatAndOptions = new List<string>();
            }
        }

        //-------------------------------------------------
        /// <summary>
        /// Remove the element at the specified index of the List.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public new void RemoveAt(int index)
        {
            base.RemoveAt(index);
            if (Count == 0)
            {
                FeatAndOptions = new List<string>();
            }
        }
        //-------------------------------------------------
        /// <summary>
        /// Removes all the elements that match the conditions defined by the specified predicate.
        /// </summary>
        /// <param name="match">The System.Predicate delegate that defines the conditions of the elements to remove.</param>
        public new void RemoveAll(Predicate<ClsSdo> match)
        {
            base.RemoveAll(match);

            if (Count == 0)
            {
                FeatAndOptions = new List<string>();
            }
        }
        //-------------------------------------------------
        /// <summary>
        /// Removes a range of elements from the List.
        /// </summary>
        /// <param name="index">The zero-based List index at which the range of elements to remove starts.</param>
        /// <param name="count">The number of elements to remove.</param>
        public new void RemoveRange(int index, int count)
        {
            base.RemoveRange(index, count);
 
            if (Count == 0)
            {
                FeatAndOptions = new List<string>();
            }
        }
        //-------------------------------------------------
        /// <summary>
        /// Update the Feature And Options collection.
        /// </summary>
        /// <param name="featureOptionsNode">Feature and options xml node.</param>
        /// <param name="featureValuesNode">Feature values xml node.</param>
        /// <remarks>
        /// For PF purpuses (PF5 head functions) the featureValuesNode can be null.
        /// </remarks>
        public void UpdateFeatureAndOptions(XmlNode featureOptionsNode, XmlNode featureValuesNode)
        {
            // Develop step 0 can encounter these situations.
            if (featureOptionsNode == null)
            {
                return;
            }

            // The list is replaced, not merged, so entries from an earlier call are dropped; a
            // null node leaves the current list unchanged.
            this.FeatAndOptions = new List<string>();

            foreach (XmlNode node in featureOptionsNode)
            {
                // Every child must carry an FO attribute, otherwise this throws.
                var featureAndOption = node.Attributes["FO"].Value;
                this.FeatAndOptions.Add(featureAndOption);

                // Add also a GENERATION FO if one of the model FVs contain appendix gen.
                if (featureAndOption == "MODEL" && featureValuesNode != null)
                {
                    // The leading // makes the search start at the document root, so it can find
                    // FV nodes outside featureValuesNode.
                    var allFVs = featureValuesNode.SelectNodes("//LL//FV").Cast<XmlNode>();
                    // Every FV node found must carry an FV attribute. GENERATION is added once per
                    // MODEL entry, so a repeated MODEL gives a duplicate.
                    if (allFVs.Any(fvNode => fvNode.Attributes["FV"].Value.Contains(" gen. ")))
                    {
                        this.FeatAndOptions.Add("GENERATION");
                    }
                }
            }
        }
        //-------------------------------------------------
    }
}
