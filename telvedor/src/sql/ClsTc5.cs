/*
 * Loads a compressed TextCore file into a temporary SQL database, exposes its tables, and writes
 * the data back as a compressed file. FromSql decompresses the file to a unique working copy,
 * opens it inside a transaction, and reads or creates the Tc5Info row, charsets, fonts, languages
 * and web texts. The Mk5 and Mk5s text collections are built on first request and cached.
 * SaveToSql commits and recompresses the working copy, and Close commits, closes the database and
 * deletes the working copy.
 */
using System;
using System.Windows.Forms;
using System.IO;
using telvedor.Ixnera;

namespace telvedor.sql
{
  /// <summary>
  /// ClsTc5 is the code needed to open, save, and create TextCore files as written in the SQL format.
  /// </summary>
  public sealed class ClsTc5
  {
    /// <summary>
    /// Holds the single info row, which Info reads at index 0; FromSql always fills it, so Info
    /// must not be used before loading.
    /// </summary>
    private SqlTable<ClsTc5Info> tc5InfoTable;
    public ClsTc5Info Info { get { return tc5InfoTable[0]; } }

    public ClsCharsets CharSets;
    public ClsFonts FontFiles;
    public ClsLanguages Languages;

    /*****************************************************************************/
    /*  TEXTS:  eTextType.Mk5:                                                   */
    /*****************************************************************************/
    private ClsTexts<ClsText> mk5Texts;
    private ClsTexts<ClsText> mk5sTexts;
    private ClsMk5Texts mk5Texts2;
    private ClsMk5sTexts mk5sTexts2;
    public ClsWebTexts WebTexts;

    /// <summary>
    /// Returns the cached collection for the type, or rebuilds it from Mk5Texts or Mk5sTexts when
    /// the cache is null or empty, so an empty collection is rebuilt on every call; any other type
    /// throws.
    /// </summary>
    public ClsTexts<ClsText> Texts(eTextType textType)
    {
      switch (textType)
      {
        case eTextType.Mk5:
          if (mk5Texts != null && mk5Texts.Count > 0)
            return mk5Texts;
          mk5Texts = CreateTexts(Mk5Texts);
          return mk5Texts;
        case eTextType.Mk5s:
          if (mk5sTexts != null && mk5sTexts.Count > 0)
            return mk5sTexts;
          mk5sTexts = CreateTexts(Mk5sTexts);
          return mk5sTexts;
        default:
          throw new Exception("Could not retrieve the texts. Unknown Text Type.");
      }
    }
    /// <summary>
    /// Passes the owning ClsDs5 or ClsTc5, tried in that order, with the table name and action into
    /// the new collection; any other parent throws.
    /// </summary>
    static ClsTexts<ClsText> CreateTexts(ClsMk5Texts mk5Texts)
    {
      var ds5 = mk5Texts.Parent as ClsDs5;
      if (ds5 != null)
        return new ClsTexts<ClsText>(mk5Texts.TableName, mk5Texts.Action, ds5);
      var tc5 = mk5Texts.Parent as ClsTc5;
      if (tc5 != null)
        return new ClsTexts<ClsText>(mk5Texts.TableName, mk5Texts.Action, tc5);
      throw new Exception("Could not retrieve the texts.");
    }
    //determine whether ds5 or tc5 is the parent. 
    static ClsTexts<ClsText> CreateTexts(ClsMk5sTexts mk5sTexts)
    {
      var ds5 = mk5sTexts.Parent as ClsDs5;
      if (ds5 != null)
        return new ClsTexts<ClsText>(mk5sTexts.TableName, mk5sTexts.Action, ds5);
      var tc5 = mk5sTexts.Parent as ClsTc5;
      if (tc5 != null)
        return new ClsTexts<ClsText>(mk5sTexts.TableName, mk5sTexts.Action, tc5);
      throw new Exception("Could not retrieve the texts.");
    }
    /// <summary>
    /// Replaces the cache unconditionally, unlike Texts; unknown types are ignored rather than
    /// thrown.
    /// </summary>
    public void ReloadTexts(eTextType textType)
    {
      switch (textType)
       {
        case eTextType.Mk5:
            mk5Texts = CreateTexts(Mk5Texts);
            break;
        case eTextType.Mk5s:
            mk5sTexts = CreateTexts(Mk5sTexts);
            break;
       }
    }

    public ClsMk5Texts Mk5Texts
    {
      get
      {
        // Created lazily with ReadWithParameters and owned by this instance; the setter can swap
        // it before Texts or ReloadTexts rebuilds from it.
        if (mk5Texts2 == null)
          mk5Texts2 = new ClsMk5Texts(SqlTableAction.ReadWithParameters, this);
        return mk5Texts2;
      }
      set { mk5Texts2 = value; }
    }
    public ClsMk5sTexts Mk5sTexts
    {
      get
      {
        if (mk5sTexts2 == null)
          mk5sTexts2 = new ClsMk5sTexts(SqlTableAction.ReadWithParameters, this);
        return mk5sTexts2;
      }
      set { mk5sTexts2 = value; }
    }
    public string OrigFileName { get; private set; }
    public bool IsChanged { get; private set; }
    public ClsSQL Sql = new ClsSQL();
    string workingFileName;

    private ClsTc5()
    {
    }

    /// <summary>
    /// This is the preferred method to open the current active textcore .
    /// </summary>
    /// <param name="progressBar"></param>
    /// <returns></returns>
    public static ClsTc5 LoadCurrInstalled(ProgressBar progressBar)
    {
      // Starts from the first path; when the marker check fails, the second path is preferred if
      // it is not null.
      var fileName = Cte.Tc5PathObriTia;

      if (!Core5Funcs.Mk5trukenDoosContains("Ik_haat_AirPort"))
      {
        try
        {
          fileName = Cte.Tc5PathAirPort ?? Cte.Tc5PathObriTia;
        }
        catch (Exception ex)
        {
          // Lists the exception's Data keys under its message, then returns null instead of
          // opening anything.
          var sb = new System.Text.StringBuilder(ex.Message + "\n\n");
          foreach (string key in ex.Data.Keys)
            sb.Append(key).Append('\n');

          sb.Append("\nPlease run AIRPort to solve this !");
          MessageBox.Show(sb.ToString());
          return null;
        }
      }

      // When this marker is present, the switcher form supplies the path, and a null from it
      // cancels loading.
      if (Core5Funcs.Mk5trukenDoosContains("CoreChanger"))
      {
        fileName = FrmTc5Switcher.GetTc5Path();
        if (fileName == null) return null;
      }
      return FromSql(fileName, false, progressBar);
    }

    public static ClsTc5 FromSql(String fileName)
    {
      return FromSql(fileName, false);
    }

    /// <summary>
    /// Opens the SQL base textcore
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="showUpdateInfo">Shows a pop-up if the TC5 format is changed, DO NOT USE inside the TextCore.</param>
    /// <returns></returns>
    public static ClsTc5 FromSql(String fileName, Boolean showUpdateInfo)
    {
      return FromSql(fileName, showUpdateInfo, null);
    }

    public static ClsTc5 FromSql(String fileName, Boolean showUpdateInfo, ProgressBar progressBar)
    {
      if (!File.Exists(fileName))
      {
        MessageBox.Show("No TextCore at " + fileName);
        return null;
      }

      var tc5 = new ClsTc5();
      tc5.OrigFileName = fileName;
      // The working copy gets a new GUID in the temporary folder so that several instances never
      // share one database file.
      tc5.workingFileName = String.Format("{0}tc5_{1}", Cte.TempPath, Guid.NewGuid());

      if (progressBar != null)
        progressBar.Style = ProgressBarStyle.Continuous;

      if (progressBar != null) progressBar.Maximum = 110;
      ClsZip.UnGzip(fileName, tc5.workingFileName, progressBar);
      Application.DoEvents();
      File.SetAttributes(tc5.workingFileName, FileAttributes.Temporary);

      tc5.Sql.DB_Open(tc5.workingFileName);

      tc5.Sql.TransAction_StartNew();
      try
      {
        // A failed read is treated as a missing table: the table is created with one row holding a
        // fresh GUID and format 0.
        tc5.tc5InfoTable = new SqlTable<ClsTc5Info>("Tc5Info", tc5.Sql, SqlTableAction.Read, tc5);
      }
      catch
      {
        tc5.tc5InfoTable = new SqlTable<ClsTc5Info>("Tc5Info", tc5.Sql, SqlTableAction.CreateNewTable, tc5);
        tc5.tc5InfoTable.Add(new ClsTc5Info { GUID = Guid.NewGuid().ToString() });
      }

      // An older format only warns when asked; SaveToSql later stamps the current format.
      if (tc5.Info.Tc5Format < Cte.Tc5Format & showUpdateInfo)
        MessageBox.Show(string.Format("Text_Core is stored in an old format. Next save will update the file format from {0} to {1}!", tc5.Info.Tc5Format, Cte.Tc5Format));
      // A newer format than the program supports stops loading and returns null.
      if (tc5.Info.Tc5Format > Cte.Tc5Format)
      {
        MessageBox.Show("Can't open the Text_Core because it's in a new format. Please update your software!");
        return null;
      }

      if (progressBar != null)
        progressBar.Style = ProgressBarStyle.Marquee;
      Application.DoEvents();
      tc5.CharSets = new ClsCharsets(SqlTableAction.Read, tc5);
      tc5.FontFiles = new ClsFonts(SqlTableAction.Read, tc5);
      tc5.Languages = new ClsLanguages(SqlTableAction.Read, tc5);
      tc5.WebTexts = new ClsWebTexts(SqlTableAction.ReadWithParameters, tc5);
      Application.DoEvents();
      // A missing Mk5sTexts2 table is created with a unique index, so the database rejects two
      // rows sharing Type, TypeSeq, Language and FontSize.
      if (tc5.Sql.TableExists("Mk5sTexts2"))
        new ClsMk5sTexts(SqlTableAction.Read, tc5);
      else
      {
        var mk5Sec = new ClsMk5sTexts(SqlTableAction.CreateNewTable, tc5);
        mk5Sec.Sql.ExecuteQuery("CREATE UNIQUE INDEX idx_Mk5sTexts2 on Mk5sTexts2 (Type, TypeSeq, Language, FontSize)");
      }

      // Builds both text caches now so later Texts calls return them directly.
      tc5.Texts(eTextType.Mk5);
      tc5.Texts(eTextType.Mk5s);

      return tc5;
    }

    /// <summary>
    /// Compares edition1.revision1 with edition2.revision2; positive if the first is newer.
    /// </summary>
    /// <returns></returns>
    public static int CompareVersions(int edition1, int revision1, int edition2, int revision2)
    {
      // Edition decides first and revision only breaks ties: (2,5) against (2,3) gives
      // 5.CompareTo(3), positive; (3,0) against (2,9) is positive from the edition alone.
      int ed = edition1.CompareTo(edition2);
      return ed == 0 ? revision1.CompareTo(revision2) : ed;
    }

    public void Close()
    {
      // Pending changes are committed before closing; a close error is only shown, and the working
      // file is still deleted.
      Sql.Transaction_Commit();
      try
      {
        Sql.DB_Close();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
      Core5Funcs.DeleteFile(workingFileName);
    }

    /// <summary>
    /// Saves the info, charsets, fonts and languages to their SQLite tables and writes the compressed TextCore file.
    /// </summary>
    /// <returns></returns>
    public Boolean SaveToSql()
    {
      return SaveToSql(OrigFileName);
    }

    public Boolean SaveToSql(String path)
    {
      // Saving always upgrades the stored format to the current one.
      Info.Tc5Format = Cte.Tc5Format;
      tc5InfoTable.SaveAllLoaded();

      CharSets.SaveAllLoaded();
      FontFiles.SaveAllLoaded();
      Languages.SaveAllLoaded();

      // Committing before the copy puts the saved rows into the working file; a new transaction is
      // then opened so later edits still have one.
      Sql.Transaction_Commit();
      Sql.TransAction_StartNew();

      IsChanged = false;

      // The working file is copied and the copy compressed, so the open database file is not read
      // directly; the copy is deleted afterwards.
      var tc5PathCopy = Path.GetTempFileName();
      File.Copy(workingFileName, tc5PathCopy, true);
      ClsZip.GZip(path, tc5PathCopy);
      Core5Funcs.DeleteFile(tc5PathCopy);
      return true;
    }

    public void SetChanged()
    {
      IsChanged = true;
    }

    /// <summary>
    /// Holds one TextCore and one DataCore, each filled by its own loader; LoadTextCore ignores its
    /// argument.
    /// </summary>
    public class StrucTc5AndDc5
    {
      public ClsDc5 Dc5;
      public ClsTc5 Tc5;

      public void LoadTextCore(object o)
      {
        Tc5 = LoadCurrInstalled(null);
      }

      public void LoadDataCore(object programName)
      {
        // The argument is converted with ToString into the program name passed to
        // TryToOpenDefault.
        if (programName == null) throw new ArgumentNullException("programName");
        Dc5 = ClsDc5.TryToOpenDefault(programName.ToString());
      }
    }

  }

  public class ClsTc5Info : aClsSqlRow
  {
    public int Tc5Format;
    public int Edition;
    public int Revision;
    public DateTime LastSave;
    public string GUID;

    /// <summary>
    /// Names must stay in the same order as Parameters; XML is always written as an empty string.
    /// </summary>
    internal override string[] ParamNames { get { return new[] { "Tc5Format", "Edition", "Revision", "GUID", "LastSave", "XML" }; } }

    internal override string[] Parameters
    {
      // LastSave is written as the current time's ticks, not the field, so every save stamps the
      // moment it was written.
      get { return new[] { Tc5Format.ToString(), Edition.ToString(), Revision.ToString(), GUID, DateTime.Now.Ticks.ToString(), String.Empty }; }
      set
      {
        // An empty first value leaves every field unchanged.
        if (String.IsNullOrEmpty(value[0]))
          return;

        Tc5Format = Convert.ToInt32(value[0]);
        Edition = Convert.ToInt32(value[1]);
        Revision = Convert.ToInt32(value[2]);
        GUID = value[3];
        LastSave = new DateTime(Convert.ToInt64(value[4]));
      }
    }

    public string EdRev { get { return string.Format("{0}.{1}", Edition, Revision); } }

    /// <summary>
    /// True when this info's edition.revision is at least the given one: Edition 3, Revision 1
    /// accepts (2,9) and (3,1) but not (3,2).
    /// </summary>
    public bool IsCompatible(int edition, int revision)
    {
      if (Edition > edition)
        return true;

      if (Edition == edition && Revision >= revision)
        return true;

      return false;
    }

    public override string ToString()
    {
      return String.Format("Tc5: Format = {0}\n    Edition.Revision = {1}.{2}\n    Created at {3}", Tc5Format, Edition, Revision, LastSave.ToShortDateString());
    }
  }
}
