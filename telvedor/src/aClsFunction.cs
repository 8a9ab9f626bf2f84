/*
 * Models a tree node for one function whose child nodes are its datasets (ClsSdo), together with a
 * list of feature and option codes. Two XML constructors, one backed by database texts and one by
 * a resource memory and free CSI list, read each "Sdo" child. They convert it to the requested
 * definition version and keep either the original or the converted dataset, then read any
 * "FeatOpts" child. ToXml writes the same element layout back, and the add, remove, replace and
 * query methods work directly on the TreeNode Nodes collection. GetSdoDef and GetOffset choose a
 * value by the concrete subtype, and GetNotUsedDsetsFromDB combines them to list stored datasets
 * that are not yet children.
 */
using PFM_5.Helpers;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telvedor
{
  public abstract class aClsFunction : TreeNode, IFunctionOrBaseFunction {

    /// <summary>
    /// Shared context for the application, its settings and the PFM_Modus flag, which is passed to
    /// every CSV log call and decides whether message boxes appear.
    /// </summary>
    protected aClsMk5Source mk5Source;
    /// <summary>
    /// Set only by the XML constructors; while it is null, skipped upgrades are collected for the
    /// warning message box.
    /// </summary>
    public    aClsBaseFunction BF;

    //----------------------------------------------------------
    public    abstract string TypeName { get; }
    public    abstract string Path { get; }

    /// <summary>
    /// Factory used by the AddDataset(texts) overload; its counterpart below serves the
    /// resource-memory overload.
    /// </summary>
    public    abstract ClsSdo CreateDataset(sql.ClsTexts<sql.ClsText> texts);
    public    abstract ClsSdo CreateDataset(telvedor.PF.Mk5_Source.aClsResMem resMem, List<sql.ClsFreeCSI> freeCSIs);

    /// <summary>
    /// Replaced as a whole by UpdateFeatureAndOptions, and read by ToXml, FVLineIsConstraint and
    /// Solve.
    /// </summary>
    public    List<string>   FeatAndOptions { get; set; }
    /// <summary>
    /// Counts Sdo children whose stored version or check-area item count differed from the target,
    /// including those upgraded without asking the user.
    /// </summary>
    public    int SdoUpgrades { get; private set; }

    //----------------------------------------------------------
    public aClsFunction(string _Name, aClsMk5Source mk5Src) {
      Name = Text = _Name;
      // TypeName is an abstract property called from the base constructor, so the subclass
      // override runs before the subclass constructor body and cannot rely on fields that body
      // sets.
      ImageKey = SelectedImageKey = TypeName;
      FeatAndOptions = new List<string>();
      mk5Source = mk5Src;
    }


    // -------------------------------------------------------------------
    // Create a new function from XML - Database
    internal aClsFunction( XmlNode node, int SdoVersion, aClsMk5Source mk5Src, string _textType, aClsBaseFunction _BF,
                          sql.ClsTexts<sql.ClsText> Texts )
    {
      // Reset field names from all Sdo children are merged with Union, so a name reset in several
      // datasets is listed once.
      IEnumerable<string> invisibleReset = Enumerable.Empty<string>();
      BF = _BF;
      mk5Source = mk5Src;
      // With no node, Name, Text and the image keys stay unset and only an empty feature list is
      // created.
      if (node == null) {
        FeatAndOptions = new List<string>();
        return;
      }

      string ResetString = "";
      Name = Text = node.Attributes[ "Name" ].Value;

      foreach ( XmlNode childNode in node.ChildNodes ) {
        if ( childNode.Name == "Sdo" ) {
          ClsSdo SdoFromFile = mk5Src.App.Dc5.CreateSdo( childNode, mk5Src, _textType, this, Texts );                 // create an instance of sdo with the values of the correct definetion version
          telvedor.Ixnera.ClsAppDefCheckArea areaDef_Org = SdoFromFile.GetCheckAreaAppDef();
          // Only check-area entries with a non-empty Description are counted; a missing check-area
          // definition counts as 0.
          int nrOfCheckareaItems_Org = areaDef_Org == null ? 0 : areaDef_Org.Count(x => x.Description != "");
          // When no definition exists for this index at the requested version, this Sdo child is
          // skipped and loading continues with the next child.
          if ( mk5Src.App.Dc5.SdoDefs[SdoFromFile.SdoDef.Index, SdoVersion] == null )
            continue; // if the gerenic interface is misconfigured ignore the sdo

          // Fresh dataset of the same index and offset, built from the definition for the target
          // version.
          ClsSdo SdoLatest_Org = mk5Src.App.Dc5.SdoDefs[SdoFromFile.SdoDef.Index,SdoVersion].CreateNewSdo( SdoFromFile.Indexoffset, mk5Src, _textType, this, Texts );            // convert to the current version
          telvedor.Ixnera.ClsAppDefCheckArea areaDef_New = SdoLatest_Org.GetCheckAreaAppDef();
          int nrOfCheckareaItems_New = areaDef_New == null ? 0 : areaDef_New.Count(x=>x.Description != "");

          // Example: a stored attribute "3" with SdoVersion 4 takes this branch. With SdoVersion
          // -1, the attribute is not read and only a change in the check-area item count takes
          // this branch.
          if ( ( SdoVersion >= 0 && childNode.Attributes["SdoVersion"].Value != SdoVersion.ToString()) || nrOfCheckareaItems_Org != nrOfCheckareaItems_New ) {

            SdoLatest_Org.Init();
            // The file values are copied into the new-version dataset before the user is asked, so
            // the converted copy is ready whichever answer comes back.
            SdoLatest_Org.LoadFromAndSaveMe( SdoFromFile, true, mk5Src.AppSettings.PFM_Modus);

            // The default is Upgrade, so when the upgrade form is skipped the converted dataset
            // replaces the original.
            var upgrade = PF.Mk5_Source.Upgrade_SDO.UpgradeResult.Upgrade;
            var helper = new PF.Mk5_Source.Upgrade_SDO.UpgradeSDOHelper(mk5Src, SdoFromFile, SdoLatest_Org);

            SdoUpgrades++;
            if (!Cte.SkipDatasetUpgradeForm)
            {

              // The helper's answer is stored in upgrade whether or not BF is null; only the
              // message line depends on BF.
              if ((upgrade = helper.CheckSDOUpgrade(mk5Src.AppSettings.PFM_Modus, SdoLatest_Org.SdoDef.Index, Text)) == PF.Mk5_Source.Upgrade_SDO.UpgradeResult.UpgradeSkip
                  && BF == null) // only for functions: messagebox that we will upgrade the version
              {
                ResetString = ResetString + "    - " + SdoFromFile.Text + " from version " + SdoFromFile.SdoDef.Version.ToString()
                                         + " to " + SdoVersion.ToString() + "\n";
              }
            }

            // Outside PFM mode, the converted dataset is taken whatever the helper answered; in
            // PFM mode, any other answer keeps the dataset read from the file.
            if (upgrade == PF.Mk5_Source.Upgrade_SDO.UpgradeResult.Upgrade || mk5Src.AppSettings.PFM_Modus==false)
            {
                SdoFromFile = SdoLatest_Org;         // ignore the original xml data if the values are different
            }
          }

          AddDataset( SdoFromFile );

          // This query is deferred, and so is the Union built from it, so the names are gathered
          // when the message box reads them at the end, using HasBeenReset at that moment.
          IEnumerable<string> thisInvisibleReset = from field in SdoFromFile.GetFields()
                                                   where field.Value.HasBeenReset
                                                   select field.Value.Name;

          if ( Cte.SkipDatasetUpgradeForm == false && thisInvisibleReset.Any() ) {
            // Only datasets with reset fields are written back here, and only in this
            // database-backed constructor.
            SdoFromFile.SaveInDb(null, true); // save sdo with reset to DB as well
            invisibleReset = invisibleReset.Union(thisInvisibleReset);
          }
        }
        else if ( childNode.Name == "FeatOpts" ) {
          // The FeatVals node is searched among descendants of this function's children, and it
          // may be null.
          UpdateFeatureAndOptions( childNode, node.SelectSingleNode( "*//FeatVals" ) );
        }
        else {
          // Any child element other than "Sdo" or "FeatOpts" aborts construction.
          throw new NotImplementedException();
        }
      }
      if ( ResetString != "" && mk5Src.AppSettings.PFM_Modus )
        MessageBox.Show( "Upgraded dataset(s) from " + Path + ":\n"
                         + ResetString + "\n"
                         + "Please check out manually if this upgrade(s) are correct!",
                         "Dataset updates " + mk5Src.App.FileName,
                         MessageBoxButtons.OK, MessageBoxIcon.Exclamation );

      if ( invisibleReset.Any() && mk5Src.AppSettings.PFM_Modus ) {
        // A missing Ix_OffSet attribute yields null, which the concatenation prints as nothing.
        MessageBox.Show( "Following invisible fields of function " + Name + " - "
                         + node.Attributes["Ix_OffSet"]?.Value
                         + " have been reset:\n" + string.Join( "\n", invisibleReset ),
                         "Invisible Fields Reset",
                         MessageBoxButtons.OK );
      }

      ImageKey = SelectedImageKey = TypeName; // for tree item icons
    }



    // -------------------------------------------------------------------
    // Create a new function from XML - file based
    internal aClsFunction(XmlNode node, int SdoVersion, aClsMk5Source mk5Src, string _textType, aClsBaseFunction _BF,
                          telvedor.PF.Mk5_Source.aClsResMem ResMem, List<sql.ClsFreeCSI> FreeCSIs)
    {
        // Follows the same steps as the database constructor, but builds datasets from ResMem and
        // FreeCSIs and does not track or save reset fields.
        BF = _BF;
        mk5Source = mk5Src;
        if (node == null)
        {
            FeatAndOptions = new List<string>();
            return;
        }

        string ResetString = "";
        Name = Text = node.Attributes["Name"].Value;

        foreach (XmlNode childNode in node.ChildNodes)
        {
            if ( childNode.Name == "Sdo") {
                ClsSdo SdoFromFile = mk5Src.App.Dc5.CreateSdo(childNode, mk5Src, _textType, this, ResMem, FreeCSIs);                 // create an instance of sdo with the values of the correct definetion version
                telvedor.Ixnera.ClsAppDefCheckArea areaDef_Org = SdoFromFile.GetCheckAreaAppDef();
                int nrOfCheckareaItems_Org = areaDef_Org == null ? 0 : areaDef_Org.Count(x => x.Description != "");
          
                // As in the database constructor, a missing definition skips this Sdo child.
                if (mk5Src.App.Dc5.SdoDefs[SdoFromFile.SdoDef.Index, SdoVersion] == null)
                    continue; // if the gerenic interface is misconfigured ignore the sdo
                ClsSdo SdoLatest = mk5Src.App.Dc5.SdoDefs[SdoFromFile.SdoDef.Index, SdoVersion].CreateNewSdo(SdoFromFile.Indexoffset, mk5Src, _textType, this, ResMem, FreeCSIs);            // convert to the current version
                telvedor.Ixnera.ClsAppDefCheckArea areaDef_New = SdoLatest.GetCheckAreaAppDef();
                int nrOfCheckareaItems_New = areaDef_New == null ? 0 : areaDef_New.Count(x=>x.Description != "");


                // The same test as in the database constructor: a version text mismatch when
                // SdoVersion is not negative, or a change in the check-area item count.
                if ((SdoVersion >= 0 && childNode.Attributes["SdoVersion"].Value != SdoVersion.ToString()) || nrOfCheckareaItems_Org != nrOfCheckareaItems_New)
                {
                    SdoLatest.Init();
                    SdoLatest.LoadFromAndSaveMe(SdoFromFile, true, mk5Src.AppSettings.PFM_Modus);

                    var upgrade = PF.Mk5_Source.Upgrade_SDO.UpgradeResult.Upgrade;

                    var helper = new PF.Mk5_Source.Upgrade_SDO.UpgradeSDOHelper(mk5Src, SdoFromFile, SdoLatest);
                    SdoUpgrades++;
                    if (!Cte.SkipDatasetUpgradeForm)
                    {

                        if ((upgrade = helper.CheckSDOUpgrade(mk5Src.AppSettings.PFM_Modus, SdoLatest.SdoDef.Index, Text)) == PF.Mk5_Source.Upgrade_SDO.UpgradeResult.UpgradeSkip
                            && BF == null) // only for functions: messagebox that we will upgrade the version
                        {
                            ResetString = ResetString + "    - " + SdoFromFile.Text + " from version " + SdoFromFile.SdoDef.Version.ToString()
                                                     + " to " + SdoVersion.ToString() + "\n";
                        }
                    }

                    // As above, the converted dataset wins outside PFM mode or when the helper
                    // answers Upgrade.
                    if (upgrade == PF.Mk5_Source.Upgrade_SDO.UpgradeResult.Upgrade || mk5Src.AppSettings.PFM_Modus == false)
                    {
                        SdoFromFile = SdoLatest;         // ignore the original xml data if the values are different
                    }
                }

                AddDataset(SdoFromFile);
            }
            else if (childNode.Name == "FeatOpts") {
                UpdateFeatureAndOptions(childNode, node.SelectSingleNode("*//FeatVals"));
            }
            else {
                throw new NotImplementedException();
            }
        }
        if (ResetString != "" && mk5Src.AppSettings.PFM_Modus)
            MessageBox.Show("Upgraded dataset(s) from " + Path + ":\n"
                             + ResetString + "\n"
                             + "Please check out manually if this upgrade(s) are correct!",
                             "Dataset updates " + mk5Src.App.FileName,
                             MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        ImageKey = SelectedImageKey = TypeName; // for tree item icons
    }


    //-----------------------------------------------------------
    internal virtual XmlNode ToXml(XmlDocument Doc, eXmlExcludes Excludes) {
      // Each flag in Excludes that is set leaves out the matching part: name and type attributes,
      // dataset children, or the FeatOpts element.
      XmlNode funcNode = Doc.CreateElement( "Function" );

      if ( ( Excludes & eXmlExcludes.FuncInfo ) == 0 ) {
        Core5Funcs.AppendAtt( funcNode, Doc, "Name", Text );
        Core5Funcs.AppendAtt( funcNode, Doc, "Type", TypeName );
      }

      // Add all datasets as nodes
      if ( (Excludes & eXmlExcludes.FuncSdo) == 0) {
        // Each child node is treated as a ClsSdo and serialised in tree order.
        foreach(ClsSdo DSet in Nodes) {
          funcNode.AppendChild(DSet.ToXml( Doc, Excludes ));
        }
      }

      // Add the feature and options as nodes
      if ((Excludes & eXmlExcludes.FuncFeatOptions) == 0)
      {
            // When feature options are not excluded, the element is written even if it is empty,
            // with one FO element carrying an FO attribute per entry, the layout
            // UpdateFeatureAndOptions reads back.
            XmlNode FeatOpts = Doc.CreateElement("FeatOpts");

            if (FeatAndOptions != null)
            {
                foreach (string c in FeatAndOptions)
                {
                    XmlNode FO = Doc.CreateElement("FO");
                    XmlAttribute att = Doc.CreateAttribute("FO");
                    att.Value = c;
                    FO.Attributes.Append(att);
                    FeatOpts.AppendChild(FO);
                }
            }
            funcNode.AppendChild(FeatOpts);
      }
      return funcNode;
    }

    //-----------------------------------------------------------
    public void AddDataset(ClsSdo dataSet, bool keepNameText = false) {
      // A negative DataSetNr marks a dataset not yet numbered, and it gets default names unless
      // keepNameText is set.
      if (dataSet.DataSetNr < 0 && !keepNameText)
      {
        dataSet.Name = "Dataset";
        dataSet.Text = "New Dataset";
      }
      Nodes.Add( dataSet );
      // Init runs after the dataset joins Nodes, so it already has this function as its parent.
      dataSet.Init();

    }

    // -----------------------------------------------------------
    public ClsSdo AddDataset(sql.ClsTexts<sql.ClsText> texts)  {
      ClsSdo newSdo = CreateDataset(texts);
      AddDataset(newSdo);
      return newSdo;
    }

    public ClsSdo AddDataset(PF.Mk5_Source.aClsResMem resMem, List<sql.ClsFreeCSI> freeCSIs) {
      ClsSdo newSdo = CreateDataset(resMem, freeCSIs);
      AddDataset(newSdo);
      return newSdo;
    }

    // -----------------------------------------------------------
    public void Remove(ClsSdo _DSet) {
      // A dataset that is found is logged as a manual removal before it is detached; otherwise the
      // message reads _DSet.Parent.Name.
      if (Nodes.Contains(_DSet)) {
        CsvLogger.Log(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Environment.UserName, _DSet.TreeView != null ? _DSet.FullPath : string.Empty, _DSet.IndexPlusOffset.ToString(), _DSet.ToString(), string.Empty, "Removed", "Manual", mk5Source.AppSettings.PFM_Modus);
        Nodes.Remove(_DSet);
      }
      else {
        MessageBox.Show( "Strange delete error of dataset : " + _DSet.Text + ". " + "Try removing the base/parent function : " + _DSet.Parent.Name);
      }
    }

    // -----------------------------------------------------------
    public bool Replace( ClsSdo _DSet_Old, ClsSdo _DSet_New )
    {
        // The new dataset is appended at the end rather than placed where the old one was; false
        // means the old one was not a child and nothing changed.
        if ( Nodes.Contains(_DSet_Old) ) {
            Nodes.Remove (_DSet_Old);
            Nodes.Add (_DSet_New);
            return true;
        }
        return false;
    }

    // -----------------------------------------------------------
    public void RemoveAllDatasets() {
      // Types are matched exactly rather than through inheritance, so only nodes of exactly these
      // runtime types get a log line, but the Clear below removes every node.
      foreach ( object dset in Nodes ) {
        if ( dset.GetType() == typeof(aClsFunction) ) {
          CsvLogger.Log( DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" ), Environment.UserName, ((aClsFunction)dset).TreeView != null ? ((aClsFunction)dset).FullPath : string.Empty, ((aClsFunction)dset).Index.ToString(), dset.ToString(), string.Empty, "Removed", "Manual", mk5Source.AppSettings.PFM_Modus );
        }
        else if ( dset.GetType() == typeof( ClsSdo ) ) {
          CsvLogger.Log( DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" ), Environment.UserName, ((ClsSdo)dset).TreeView != null ? ((ClsSdo)dset).FullPath : string.Empty, ((ClsSdo)dset).IndexPlusOffset.ToString(), dset.ToString(), string.Empty, "Removed", "Manual", mk5Source.AppSettings.PFM_Modus );
        }
        else if ( dset.GetType() == typeof( aClsBaseFunction ) ) {
          CsvLogger.Log( DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" ), Environment.UserName, ((aClsBaseFunction)dset).FullPath, ((aClsBaseFunction)dset).Dataset.IndexPlusOffset.ToString(), dset.ToString(), string.Empty, "Removed", "Manual", mk5Source.AppSettings.PFM_Modus );
        }
      }
      Nodes.Clear();
    }

    //------------------------------------------------------------
    public virtual ClsSdo[] GetAllDatasets() {
      // Snapshot array: later changes to Nodes do not affect it.
      ClsSdo[] list= new ClsSdo[ Nodes.Count ];
      Nodes.CopyTo( list, 0 ); 
      return list;
    }

    //------------------------------------------------------------
    public ClsSdo GetDataset(int _DatasetNr, ClsSdo _Ignore) {
      foreach ( ClsSdo DSet in Nodes ) {
        // Reference comparison lets a caller skip one dataset, for example the one being
        // renumbered; a null _Ignore skips none.
        if ( DSet.DataSetNr == _DatasetNr && (object)_Ignore != (object)DSet ) return DSet;
      }
      return null;
    }

    //-----------------------------------------------------------
    public Ixnera.ClsSdoDef GetSdoDef() {
      // Each supported subtype supplies its definition from its own source, and any other type
      // throws.
      if ( this is ClsFuncGenSett )
        return ((ClsFuncGenSett)this).GenSettDef.SdoDef;

      if ( this is ClsFuncSpecAlarm )
        return ((ClsFuncSpecAlarm)this).SADef.SdoDef;

      if ( this is ClsFuncWeekTimer )
        return mk5Source.App.Hardware.GetWeekTimer();

      if ( this is aClsFuncPSS )
          return ((aClsFuncPSS)this).GetSdoDef();

      if ( this is PF.Functions.ClsFunctionModuleSettings) {
        return ((PF.Functions.ClsFunctionModuleSettings)this).SdoDef;
      }
      throw new NotImplementedException( "GetSdoDef ==> type of function not implemented = " + this.GetType()?.ToString());
    }
    

    //-----------------------------------------------------------
    public int GetOffset() {
      if ( this is ClsFuncGenSett )
        return ((ClsFuncGenSett)this).GenSettDef.Offset;

      if ( this is ClsFuncSpecAlarm )
        return ((ClsFuncSpecAlarm)this).SADef.Offset;

      // WeekTimerNr counts from 1 and the offset from 0, so timer 3 gives offset 2.
      if ( this is ClsFuncWeekTimer )
        return ((ClsFuncWeekTimer)this).WeekTimerNr - 1;
      if ( this is aClsFuncPSS )
          return 0;
      if ( this is PF.Functions.ClsFunctionModuleSettings  )
        return 0;
 
      throw new NotImplementedException( "GetOffset ==> type of function not implemented = " + this.GetType()?.ToString() );
    }
    

    //-----------------------------------------------------------
    public DsetLoaderInfo GetNotUsedDsetsFromDB() {
      // GetSdoDef and GetOffset throw for unsupported subtypes before the null check below is
      // reached.
      Ixnera.ClsSdoDef SdoDef = GetSdoDef();
      int Offset = GetOffset();

      if ( SdoDef == null ) {
        MessageBox.Show( "DataCore doesn't contain any definition for datasets in this function" );
        return null;
      }
      // Stored datasets for this definition's index and version; those whose number already
      // matches a child are dropped below.
      sql.ClsDatasetLoader[] SDLs = mk5Source.AppSettings.Ds5.DataSets.SoftGetItems( SdoDef.IndexAsString, SdoDef.Version );
      List<sql.ClsDatasetLoader> res = new List<telvedor.sql.ClsDatasetLoader>();
      foreach ( sql.ClsDatasetLoader SDL in SDLs ) {
        if ( GetDataset( SDL.DataSetNr, null ) == null ) res.Add( SDL );
      }
      return new DsetLoaderInfo( mk5Source ) { DsetLoaders = res, Offset = Offset };
    }
    /// <summary>
    /// Carries the unused loaders together with the source and the offset the caller needs to
    /// create datasets from them.
    /// </summary>
    public class DsetLoaderInfo {
      public aClsMk5Source Mk5Src;
      public List<sql.ClsDatasetLoader> DsetLoaders;
      public int Offset;
      public DsetLoaderInfo( aClsMk5Source _Mk5Src ) { Mk5Src = _Mk5Src; }
    }



    // -----------------------------------------------------------
    public void InitAllDatasets(bool expandAll = false)
    {
      // Re-initialises every child dataset in place; ExpandAll is optional, for display only.
      foreach ( ClsSdo sdo in Nodes) {
        sdo.Init();
      }
      if(expandAll)
        ExpandAll();
    }

    //------------------------------------------------------------
    public bool FVLineIsDouble(ClsDsetFVLine _FvLine)  {
      // Every FV line of every dataset is compared, including the other lines of the dataset that
      // owns _FvLine; only that same line object is skipped.
      foreach ( ClsSdo DSet in Nodes ) {
        foreach ( ClsDsetFVLine FvLine in DSet.FVLines.Lines ) {
          if( (object)FvLine != (object)_FvLine && _FvLine.IsSame( FvLine ) ) return true;
        }
      }
      return false;
    }

    //------------------------------------------------------------
    public bool FVLineIsConstraint( ClsDsetFVLine _FvLine, aClsFamily Family ) {
      // The check is done by the family's invalid combination table against this function's
      // feature list.
      return Family.InvalidFOCombinations.IsInvalid( FeatAndOptions, _FvLine );
    }

    public void UpdateFeatureAndOptions( XmlNode featureOptionsNode, XmlNode featureValuesNode) {
      // A null node leaves the current list as it is; otherwise the list is rebuilt from the FO
      // attributes.
      if ( featureOptionsNode == null ) return;
      FeatAndOptions = new List<string>();
      foreach ( XmlNode node in featureOptionsNode ) {
        string fo = node.Attributes[ "FO" ].Value;
        FeatAndOptions.Add( fo );
        if ( fo == "MODEL" && featureValuesNode != null ) {
          // The path starts with //, so it searches the whole owning document rather than only
          // featureValuesNode. Example: a FV value "X gen. 2" adds GENERATION once for each MODEL
          // entry.
          if ( featureValuesNode.SelectNodes( "//LL//FV" ).Cast<XmlNode>().Any( fvNode => fvNode.Attributes[ "FV" ].Value.Contains( " gen. " ) ) ) {
            FeatAndOptions.Add( "GENERATION" );
          }
        }
      }
    }

    internal void Solve(ClsSolution solution)
    {
      if (solution == null)  return;

      // The loop runs backwards so that RemoveAt does not shift entries not yet visited. Example:
      // with 3 children, removing index 2 leaves indexes 1 and 0 unchanged.
      for (int i = Nodes.Count - 1; i >= 0; i--)
      {
          if (!solution.SatisfiesMe(FeatAndOptions, ((ClsSdo)Nodes[i]).FVLines))
            Nodes.RemoveAt(i);
      }
    }

    /// <summary>
    /// Explicit interface member that forwards to the TreeNode Text property.
    /// </summary>
    string IFunctionOrBaseFunction.Text { get => Text; set => Text = value; }
  }

}
