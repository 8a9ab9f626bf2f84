/*
 * Keeps one editable database document in memory, backed by a gzip-compressed SQL file on disk
 * that is unpacked to a working file which the Sql connection opens. Loading unzips the file (or
 * copies it if unzipping fails), opens it, starts a transaction, checks format and core
 * compatibility, and then builds each table wrapper from that connection in a fixed order. Edits
 * collect in the loaded objects and the open transaction. Saving writes the loaded rows back to
 * the working file, commits, and gzips a copy to the target path. Close commits, closes the
 * connection and clears old unzipped files from the temp folder. The class can also export
 * families and model linkings to XML, build a conflict report, and write the change log to Excel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace telvedor.sql
{
    /// <summary>
    /// Each instance owns one working file and one Sql connection. Build a new database with the
    /// public constructor, or load one with FromSql.
    /// </summary>
    public class ClsDs5 : IClsDs5
    {
        #region class members

        #region database tables

        /// <summary>
        /// Text core used to stamp edition and revision on save. May be null, in which case the
        /// stored values are kept.
        /// </summary>
        public ClsTc5 Tc5;

        /// <summary>
        /// Set only by the cores constructor, which FromSql uses, and null otherwise. Save and
        /// Export read it, and Export dereferences it without a check, so exporting needs an
        /// instance loaded with cores.
        /// </summary>
        private readonly ClsCores cores;

        /// <summary>
        /// Holds a single row that backs the Info property. Both the creating constructor and the
        /// loading path must fill it before Info is read.
        /// </summary>
        private SqlTable<ClsDs5_Info> info;

        public ClsDatasetLoaders DataSets;

        public ClsFamilyLoaders Families;

        public ClsFreeCSIs FreeCSIs;

        /// <summary>
        /// Holds zero or one row. The count is the only test for whether a product connect file is
        /// attached.
        /// </summary>
        private SqlTable<ClsProdConnXML> prodConnXml;

        public ClsModelLinkings ModelLinkings;

        public ClsModelSources ModelSources;


        #endregion

        #region private fields

        /// <summary>
        /// Path of the uncompressed SQL file opened by Sql. Saves change this file and then
        /// compress a copy of it, so the original file is written only through GZip.
        /// </summary>
        private string workingFileName;
        /// <summary>
        /// Data core build seen when the database was loaded, or -1 when it was loaded without
        /// cores. It stays 0 for a database created new, because only LoadDs5 sets it.
        /// </summary>
        private int openedDc5Build;

        #endregion

        #endregion

        #region class properties

        public ClsDs5_Info Info
        {
            // Reads row 0 directly, so it depends on the info table having been created or read
            // with its row.
            get { return info[0]; }
        }

        public ClsAs5s Applications { get; set; }
        public ClsBs5s OperatingSystems { get; set; }
        public ClsWs5s WebApps { get; set; }
        public ClsDownloadCombinations Download_Combinations { get; set; }
        /// <summary>
        /// Initialised inline so that every constructor, including the parameterless one, has a
        /// connection object before DB_Open or DB_CreateNew is called.
        /// </summary>
        public ClsSQL Sql { get; set; } = new ClsSQL();
        public SqlTable<ClsProdConnXML> ProdConnXml
        {
            get { return prodConnXml; }
        }

        public bool XMLFileAvailable
        {
            get { return prodConnXml.Count > 0; }
        }

        public ClsProductConnect ProdConn
        {
            get
            {
                // When the file is attached, returns the parsed product connect object from row 0.
                if (XMLFileAvailable)
                {
                    return prodConnXml[0].prodConn;
                }

                // Without the file, the user is prompted. On OK, Save shows its own file dialog
                // and then the process exits, whether or not a file was picked. Otherwise null is
                // returned.
                if (MessageBox.Show("XML ProductConnect file is not available!, Save File and add XML file (contact Elektronikon team)") == DialogResult.OK)
                {
                    Save();
                    Environment.Exit(1986);
                }
                return null;
            }
        }

        /// <summary>
        /// Set only by FromSql, so it is null for a database created with the public constructor.
        /// SaveToSql falls back to it when no path is given.
        /// </summary>
        public string OrigFileName { get; private set; }

        /// <summary>
        /// Set by SetChanged and cleared only at the end of SaveToTempDB.
        /// </summary>
        public bool IsChanged { get; private set; }

        #endregion

        #region constructors

        /// <summary>
        /// Used by GetFileInfo, which needs nothing but a connection and the info table.
        /// </summary>
        protected ClsDs5()
        {
        }

        protected ClsDs5(ClsTc5 tc5)
        {
            Tc5 = tc5;
        }

        /// <summary>
        /// Tolerates null cores, leaving both Tc5 and cores null. This is how FromSql can load
        /// without compatibility checks.
        /// </summary>
        protected ClsDs5(ClsCores cores)
        {
            Tc5 = cores?.Tc5;
            this.cores = cores;
        }

        /// <summary>
        /// Creates an empty database in a fresh temp file: every table is created new, and a single
        /// info row gets the name, a new GUID and an empty history.
        /// </summary>
        public ClsDs5(ClsTc5 tc5, string name) : this(tc5)
        {
            workingFileName = Path.GetTempFileName();
            Sql.DB_CreateNew(workingFileName);
            // The transaction starts before any table is created, so table creation and all later
            // edits stay uncommitted until a save or Close commits them.
            Sql.TransAction_StartNew();

            info = new SqlTable<ClsDs5_Info>("Ds5_Info", Sql, SqlTableAction.CreateNewTable, this);
            Applications = new ClsAs5s(SqlTableAction.CreateNewTable, this);
            Families = new ClsFamilyLoaders(SqlTableAction.CreateNewTable, this);
            DataSets = new ClsDatasetLoaders(SqlTableAction.CreateNewTable, this);
            FreeCSIs = new ClsFreeCSIs(SqlTableAction.CreateNewTable, this);
            prodConnXml = new SqlTable<ClsProdConnXML>("ProductConnectXML", Sql, SqlTableAction.CreateNewTable, this);
            ModelLinkings = new ClsModelLinkings(SqlTableAction.CreateNewTable, this);
            
            Download_Combinations = new ClsDownloadCombinations(SqlTableAction.CreateNewTable, this);
            WebApps = new ClsWs5s(SqlTableAction.CreateNewTable, this);
            OperatingSystems = new ClsBs5s(SqlTableAction.CreateNewTable, this);
            ModelSources = new ClsModelSources(Sql, SqlTableAction.CreateNewTable, this);

            // The row must be added before the Info assignments below, because Info reads row 0.
            info.Add(new ClsDs5_Info());

            Info.Name = name;
            Info.Guid = Guid.NewGuid().ToString();
            Info.History = new ClsDs5History();
        }
        #endregion

        #region public methods

        /// <summary>
        /// Create Ds5 object from database. Because normal Db can't be read at once, the original file is unzipped to a temporary Sql database.
        /// </summary>
        /// <param name="cores">cores is only needed to check compatibility of data core in database with data core in cores object</param>
        /// <param name="fileName">path to zipped database file</param>
        /// <param name="showUpdateInfo">informational dialog show or not</param>
        /// <returns></returns>
        public static ClsDs5 FromSql(ClsCores cores, string fileName, bool showUpdateInfo)
        {
            // Loads without progress reporting.
            return FromSql(cores, fileName, showUpdateInfo, null);
        }

        /// <summary>
        /// Create Ds5 object from database. Because normal Db can't be read at once, the original file is unzipped to a temporary Sql database.
        /// </summary>
        /// <param name="cores">cores is only needed to check compatibility of data core in database with data core in cores object</param>
        /// <param name="fileName">path to zipped database file</param>
        /// <param name="showUpdateInfo">informational dialog show or not</param>
        /// <param name="progressBar">The logic managing ClsDs5 will give its current status to the progressbar. Value range 0..110 is
        /// in the progresbar. Value 0..100 come from the ZipFile that will write its status. 102 is set after the checks of the database
        /// format and the cores. 106 is set after the reading of the families, datasets and model linkings. 108 is set after the
        /// reading of the free CSIs and the ProductConnectXML table. The rest of the database is not checked by the status 
        /// bar.</param>
        /// <returns></returns>
        public static ClsDs5 FromSql(ClsCores cores, string fileName, bool showUpdateInfo, ProgressBar progressBar)
        {
            // Built through the cores constructor so that Tc5 and cores come from the same object
            // used for the checks.
            ClsDs5 ds5 = new ClsDs5(cores);
            ds5.OrigFileName = fileName;
            // A fresh GUID makes the name unique per load. The "_unzdb" ending does not match the
            // "*telvedor" pattern that Close sweeps, so this file is removed only when it is
            // closed with deleteUnzipped true.
            ds5.workingFileName = string.Format("{0}{1}_unzdb", Cte.TempPath, Guid.NewGuid());
            try
            {
                // The bar runs from 0 to 110. UnGzip fills 0..100 and LoadDs5 sets 102, 106 and
                // 108. SafeInvoke is used because the bar belongs to the UI thread while loading
                // may run elsewhere.
                if (progressBar != null)
                {
                    Core5Funcs.SafeInvoke(progressBar, new MethodInvoker(() =>
                    {
                        progressBar.Style = ProgressBarStyle.Continuous;
                        progressBar.Maximum = 110;
                    }));
                }
                ClsZip.UnGzip(fileName, ds5.workingFileName, progressBar);
                // Lets the UI repaint after the long unzip before the database work starts.
                Application.DoEvents();
            }
            catch (ThreadAbortException) { throw; }
            catch
            {
                // Any other unzip failure is treated as a plain uncompressed database and copied
                // as is. Because SaveToSql always gzips, the next save writes it compressed.
                File.Copy(fileName, ds5.workingFileName, true);
                MessageBox.Show("\"" + fileName + "\" is not zipped!!! Next save will zip it.", "Old Database");
            }
            File.SetAttributes(ds5.workingFileName, FileAttributes.Temporary);

            // The connection opens the working copy, never the original file. The transaction
            // started right after covers all reads and later edits.
            ds5.Sql.DB_Open(ds5.workingFileName);
            try
            {
                ds5.Sql.TransAction_StartNew();
            }
            catch { throw; }

            return LoadDs5(cores, ds5, progressBar, showUpdateInfo);
        }

        /// <summary>
        /// The order matters. Info and Applications are read first because the format and core
        /// checks need them. Each check closes the database and throws on an incompatibility, so a
        /// failed load returns nothing. Families are read only after their column count has been
        /// sampled, and ModelSources come last because old formats rebuild them from the product
        /// connect file.
        /// </summary>
        static ClsDs5 LoadDs5(ClsCores cores, ClsDs5 ds5, ProgressBar progressBar, bool showUpdateInfo)
        {
            // Kept for Log, which records the higher of this build and the stored one.
            ds5.openedDc5Build = cores == null ? -1 : cores.Dc5Build;

            ds5.info = new SqlTable<ClsDs5_Info>("Ds5_Info", ds5.Sql, SqlTableAction.Read, ds5);
            ds5.Applications = new ClsAs5s(SqlTableAction.Read, ds5);

            CheckDatabaseFormat(ds5, showUpdateInfo);

            // Without cores, both core checks and the family type update are skipped.
            if (cores != null) //only when cores are available
            {
                CheckDataCore(ds5, cores);
                CheckTextCore(ds5, cores.Tc5);
            }

            Core5Funcs.SetPBarValThreadsafe(progressBar, 102);

            // May add a column to an old Families table before it is read below.
            CheckTableCount(ds5);

            // Example: a table with 2 columns that was just extended to 3 by CheckTableCount still
            // counts as old here, so its family types are derived when cores are present.
            bool needToUpdateFamilyTypes = ds5.Sql.GetColCount("Families") <= 3; //families type was added and no table nedded for update

            ds5.Families = new ClsFamilyLoaders(SqlTableAction.Read, ds5);

            if (needToUpdateFamilyTypes && cores != null)
            {
                UpdateFamilyTypes(ds5, cores.Dc5);
            }

            ds5.DataSets = new ClsDatasetLoaders(SqlTableAction.Read, ds5);
            ds5.ModelLinkings = new ClsModelLinkings(SqlTableAction.Read, ds5);
            
            Core5Funcs.SetPBarValThreadsafe(progressBar, 106);

            ds5.FreeCSIs = new ClsFreeCSIs(SqlTableAction.Read, ds5);
            ds5.prodConnXml = new SqlTable<ClsProdConnXML>("ProductConnectXML", ds5.Sql, SqlTableAction.Read, ds5);

            Core5Funcs.SetPBarValThreadsafe(progressBar, 108);

            ds5.WebApps = new ClsWs5s(SqlTableAction.Read, ds5);
            ds5.OperatingSystems = new ClsBs5s(SqlTableAction.Read, ds5);
            ds5.Download_Combinations = new ClsDownloadCombinations(SqlTableAction.Read, ds5);

            // Newer formats keep model sources in their own table. Older ones rebuild the PC
            // models from every value of the MODEL feature in the product connect file.
            if (ds5.Info.Format >= eDs5Format.F07_Autumn2009)
            {
                ds5.ModelSources = new ClsModelSources(ds5.Sql, SqlTableAction.Read, ds5);
            }
            else
            {
                foreach (ClsFeatureValue fv in ds5.ProdConn.Features["MODEL", eSearchF.Val].FeatureValues)
                {
                    ds5.ModelSources.SetPCModel(fv.FV);
                }
            }

            // Switching to marquee marks the end of the measured part. Any later work shows no
            // percentage.
            progressBar?.Invoke(new MethodInvoker(() =>
            {
                progressBar.Style = ProgressBarStyle.Marquee;
            }));

            Application.DoEvents();
            return ds5;
        }

        /// <summary>
        /// Compares the stored format with Cte.Ds5Format. A newer format closes the database and
        /// throws, giving both numbers. For an older format, below F04 only a message is shown and
        /// loading goes on, and below F07 the database updater runs. A format equal to the constant
        /// passes untouched.
        /// </summary>
        static void CheckDatabaseFormat(ClsDs5 ds5, bool showUpdateInfo)
        {
            if (ds5.Info.Format > Cte.Ds5Format)
            {
                // Closing before the throw commits, closes and deletes the working copy, since the
                // caller never receives this instance.
                ds5.Close();
                throw new Exception(string.Format("This database is stored in a newer database format and can't be opened.{0}Format = {1}{2}Highest supported format = {3}",
                    Environment.NewLine, (int)ds5.Info.Format, Environment.NewLine, Cte.Ds5Format));
            }

            if (ds5.Info.Format < Cte.Ds5Format)
            {
                if (ds5.Info.Format < eDs5Format.F04_Winter2007)
                {
                    MessageBox.Show("Old database format! Conversion with PFM 1.7 required!");
                }
                if (ds5.Info.Format < eDs5Format.F07_Autumn2009)
                {
                    FrmDatabaseUpdater.UpdateDatabase(ds5, showUpdateInfo);
                }
            }
        }

        /// <summary>
        /// An installed build lower than the stored one closes the database and throws, because the
        /// file needs a newer data core. A higher installed build builds a warning, which is shown
        /// only when the database holds an unofficial application or the installed core is not
        /// official. Example: installed 120, stored 115, no application file name starting with
        /// "0", official core, so no dialog appears. The stored build itself is raised only later,
        /// by SaveToSql.
        /// </summary>
        static void CheckDataCore(ClsDs5 ds5, ClsCores cores)
        {
            var dc5 = cores.Dc5;
            if (dc5 != null && cores.Dc5Build < ds5.Info.Dc5_Build) //are CSI's stored in database ?
            {
                ds5.Close();
                throw new Exception(string.Format(String.Concat("This database is created with a newer Data_Core! Please update your software!{0}Min required " +
                                                    "Data_Core = {1}{0}Installed Data_Core = {2}"), Environment.NewLine, ds5.Info.Dc5_Build, cores.Dc5Build));
            }
            
            // The whole warning branch is skipped when Core5Funcs.Mk5trukenDoosContains returns
            // true for the given key.
            if (dc5 != null && cores.Dc5Build > ds5.Info.Dc5_Build && !Core5Funcs.Mk5trukenDoosContains("Ik_haat_purper")) //are CSI's stored in database ?
            {
                string warn = "Your Data Core is higher than the one used to create this database. After save, all users must upgrade their Data Core!";
                    
                if (ContainsUnofficialApplications(ds5))
                {
                    if (!dc5.IsOfficial)
                    {
                        warn += Environment.NewLine + Environment.NewLine + "Attention: Current Data Core is not spread to the field!";
                    }
                    // Only the first unofficial application is named, together with the installed
                    // core's version.
                    warn += string.Format("{0}{1}Application {2} is still in development. Data Core {3} can implement UNREPAIRABLE INCOMPATIBILITIES in resources and settings!",
                        Environment.NewLine , Environment.NewLine , GetFirstUnofficialApplicationNumber(ds5), dc5.History.Version);

                    using (var warning = new Toolbox.ScaryWarning(warn, "Data Core upgrade warning"))
                    {
                        warning.ShowDialog();
                    }
                }
                else if (!dc5.IsOfficial)
                {
                    using (var warning = new Toolbox.ScaryWarning(warn, "Data Core upgrade warning"))
                    {
                        warning.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Compatibility is decided by tc5.Info.IsCompatible, using the edition and revision stored
        /// in the database. On failure the database is closed and an exception gives both pairs.
        /// </summary>
        static void CheckTextCore(ClsDs5 ds5, ClsTc5 tc5)
        {
            if (tc5 != null && !tc5.Info.IsCompatible(ds5.Info.Tc5_Edition, ds5.Info.Tc5_Revision)) //are CSI's stored in database ?
            {
                ds5.Close();
                throw new Exception(string.Format(String.Concat("This database is created with a newer Text_Core! Please update your software!{0}Min required ", 
                                                "Text_Core = {1}.{2}{0}Installed Text_Core = {3}.{4}"), Environment.NewLine, ds5.Info.Tc5_Edition, ds5.Info.Tc5_Revision, 
                                                tc5.Info.Edition, tc5.Info.Revision));
            }
        }

        /// <summary>
        /// An application counts as unofficial when its file name starts with "0". Example: "0123"
        /// counts and "1234" does not. An empty list returns false.
        /// </summary>
        static bool ContainsUnofficialApplications(ClsDs5 ds5)
        {
            for (int i = 0; i < ds5.Applications.Count; i++)
            {
                if (ds5.Applications[i].FileName.StartsWith("0"))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Uses the same "0" prefix test and returns the first match, or an empty string when none
        /// matches. It is only called after ContainsUnofficialApplications returned true.
        /// </summary>
        static string GetFirstUnofficialApplicationNumber(ClsDs5 ds5)
        {
            string _apps;

            for (int i = 0; i < ds5.Applications.Count; i++)
            {
                if (ds5.Applications[i].FileName.StartsWith("0"))
                {
                    _apps = ds5.Applications[i].FileName;
                    return _apps;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Only a Families table with exactly 2 columns triggers the prompt. On Yes, the
        /// UsedFeatOptions column is added inside the open transaction. On No, the table stays as
        /// it is and is read with 2 columns.
        /// </summary>
        static void CheckTableCount(ClsDs5 ds5)
        {
            if (ds5.Sql.GetColCount("Families") == 2 &&
                MessageBox.Show("Definition of table Families is old. Update?", string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Error) ==
                DialogResult.Yes)
            {
                ds5.Sql.ExecuteQuery("Alter Table Families ADD UsedFeatOptions LONGTEXT AFTER XML");
            }
        }

        /// <summary>
        /// Only families whose type is still Unknown are resolved, by loading their application
        /// from the data core and mapping its controller type. An application missing from the data
        /// core closes the database and throws. Controller types other than Mk5 and Mk5s leave the
        /// family Unknown, so it is tried again on the next load.
        /// </summary>
        static void UpdateFamilyTypes(ClsDs5 ds5, telvedor.Ixnera.ClsDc5 dc5)
        {
            if (dc5 == null)
                return;
            
            foreach (ClsFamilyLoader family in ds5.Families.Cast<ClsFamilyLoader>())
            {
                if (family.FamilyType != eFamilyType.Unknown) //not necessary to determine anymore
                    continue;

                string appNumber = family.GetAppNr();
                var app = dc5.LoadApplication(appNumber);
                if (app == null)
                {
                    ds5.Close();
                    throw new Exception($"The application {appNumber} is not known in the Data Core! Please update your Data Core!");
                }

                switch (app.ControllerType)
                {
                    case eControllerType.Mk5:
                        family.FamilyType = eFamilyType.Mk5;
                        break;
                    case eControllerType.Mk5s:
                        family.FamilyType = eFamilyType.Mk5s;
                        break;
                    default:
                        family.FamilyType = eFamilyType.Unknown;
                        break;
                }
            }
        }

        /// <summary>
        /// Unzips database and return it dbInfo object. 
        /// </summary>
        /// <param name="fileName">ds5 file name to read info from</param>
        /// <returns></returns>
        public static ClsDs5FileInfo GetFileInfo(string fileName)
        {
            // The "_telvedor" suffix makes this unzipped copy match the "*telvedor" pattern that Close
            // sweeps, since this method never deletes it itself.
            string workingFileName = Path.GetTempFileName() + "_telvedor";

            // The throwaway ProgressBar only receives UnGzip's progress and is never shown. Only
            // the info table is read from the unzipped copy, and its edition, revision and core
            // numbers are copied out.
            ClsZip.UnGzip(fileName, workingFileName, new ProgressBar());

            // No transaction is started here, because the method only reads.
            ClsDs5 ds5 = new ClsDs5();
            ds5.Sql.DB_Open(workingFileName);
            ClsDs5FileInfo fileInfo = new ClsDs5FileInfo();
            ds5.info = new SqlTable<ClsDs5_Info>("Ds5_Info", ds5.Sql, SqlTableAction.Read, ds5);
            fileInfo.Dc5Version = ds5.Info.Dc5_Build;
            fileInfo.Tc5Edition = ds5.Info.Tc5_Edition;
            fileInfo.Tc5Revision = ds5.Info.Tc5_Revision;
            fileInfo.Ds5Edition = ds5.Info.Edition;
            fileInfo.Ds5Revision = ds5.Info.Revision;

            // DB_Close is called directly rather than Close, so nothing is committed and the
            // unzipped copy is left for the temp-folder sweep.
            ds5.Sql.DB_Close();

            return fileInfo;
        }

        /// <summary>
        /// Commits the open transaction into the working file only; the original file changes only
        /// through SaveToSql. A failure while closing is shown but not rethrown, so the file
        /// deletion and the sweep still run.
        /// </summary>
        public void Close(bool deleteUnzipped)
        {
            Sql.Transaction_Commit();
            try
            {
                Sql.DB_Close();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }

            if (deleteUnzipped)
            {
                Core5Funcs.DeleteFile(workingFileName);
            }

            //remove old files in temporary folder
            var unzippedFiles = Directory.GetFiles(Path.GetTempPath(), "*telvedor");
            // Cleanup only starts once more than ten files ending in "telvedor" sit in the temp
            // folder, and it also removes leftovers from earlier sessions, not just this
            // instance's file.
            if (unzippedFiles.Length > 10)
            {
                // Last-access times are sorted ascending, and the 10th newest is the cutoff. Files
                // accessed strictly before it are deleted, which keeps the ten newest, or more
                // when times tie. Example: with 13 files the cutoff is timestamps[3], so the three
                // oldest are removed.
                List<long> timestamps = new List<long>();
                foreach (var unzippedFile in unzippedFiles)
                {
                    timestamps.Add(new FileInfo(unzippedFile).LastAccessTime.Ticks);
                }
                timestamps.Sort();
                foreach (var unzippedFile in unzippedFiles)
                {
                    if (new FileInfo(unzippedFile).LastAccessTime.Ticks < timestamps[timestamps.Count - 10])
                    {
                        Core5Funcs.DeleteFile(unzippedFile);
                    }
                }
            }

        }

        /// <summary>
        /// Closes and also deletes the working copy.
        /// </summary>
        public void Close()
        {
            Close(true);
        }

        ///<summary>
        /// Save database to sql compact database.
        /// Data core build is updated it is bigger than stored build.
        ///</summary>
        ///<param name="dc5Build">Data core build number of opened data core by logic, must be positive</param>
        ///<returns>True if database was saved successfully, other false</returns>
        public bool SaveToSql(int dc5Build)
        {
            // A null path makes the save overwrite OrigFileName, and the format is always raised
            // to Cte.Ds5Format.
            return SaveToSql(null, dc5Build, Cte.Ds5Format);
        }
        /// <summary>
        /// For formats up to F05, obsolete text tables are dropped first and the file is compacted.
        /// Then the change log is flushed and committed, and Info is stamped with the format, core
        /// versions and save time. Loaded rows are written into the working file, and a copy of it
        /// is compressed to the target. The method returns true on every path that finishes;
        /// failures surface as exceptions.
        /// </summary>
        public bool SaveToSql(string path, int dc5Build, eDs5Format format)
        {
            if (Info.Format <= eDs5Format.F05_Winter2008)
            {
                FrmBusy frmBusy = new FrmBusy("Updating...", "Removing and defragmenting");
                frmBusy.Show();
                Sql.ExecuteQuery("drop table if exists Charset2");
                Sql.ExecuteQuery("drop table if exists Font");
                Sql.ExecuteQuery("drop table if exists Languages");
                Sql.ExecuteQuery("drop table if exists Texts2");
                Sql.ExecuteQuery("drop table if exists WebTexts");
                // The commit comes before VACUUM because it runs outside a transaction, and a new
                // transaction is started right after, so the connection is back in its usual
                // state.
                Sql.Transaction_Commit();
                Sql.ExecuteQuery("VACUUM Texts2");
                Sql.TransAction_StartNew();
                frmBusy.Close();
            }

            // The table is created only when missing, so log rows from earlier saves stay.
            // CsvLogger.SaveLog then writes through the same connection.
            Sql.ExecuteQuery(@"
                    CREATE TABLE IF NOT EXISTS csvLog (
                        timestamp NVARCHAR(50),
                        editor NVARCHAR(100),
                        sdoName NVARCHAR(100),
                        sdoIndex NVARCHAR(50),
                        valueName NVARCHAR(100),
                        oldvalue NVARCHAR(255),
                        newvalue NVARCHAR(255),
                        type NVARCHAR(50)
                    );
                ");
            PFM_5.Helpers.CsvLogger.SaveLog(Sql);

            Sql.Transaction_Commit();
            // Info is changed after this commit but before SaveToTempDB, so info.SaveAllLoaded
            // writes these values.
            Info.Format = format;

            // The test uses the path argument, so a save with a null path, which writes to
            // OrigFileName, makes no ".old" backup.
            if (path == OrigFileName)
            {
                File.Copy(OrigFileName, OrigFileName + ".old", true); //make backup of original Ds5
            }

            if (Tc5 != null)
            {
                Info.Tc5_Edition = Tc5.Info.Edition;
                Info.Tc5_Revision = Tc5.Info.Revision;
            }

            // The stored build only grows. Example: stored 115 with 120 gives 120, with 110 it
            // stays 115, and -1 leaves it untouched.
            if (dc5Build > 0)
            {
                Info.Dc5_Build = Math.Max(Info.Dc5_Build, dc5Build); //store min required data core
            }
            Info.LastSave = DateTime.Now;

            // Everything must be committed to the working file before it is copied below, or the
            // copy would miss the latest edits.
            SaveToTempDB();

            //now huge database
            string unzippedPath = Path.GetTempFileName();
            // The working file stays open in Sql. A copy of it is compressed to path, or to
            // OrigFileName when path is null, and the copy is then deleted.
            File.Copy(workingFileName, unzippedPath, true);
            ClsZip.GZip(path ?? OrigFileName, unzippedPath);
            Core5Funcs.DeleteFile(unzippedPath);
            PFM_5.Helpers.CsvLogger.DeleteFile();
            return true;
        }

        /// <summary>
        /// Writes each wrapper's loaded rows into the working file; ModelSources is included only
        /// for formats from F07 on, which have that table. The commit and immediate new transaction
        /// keep the rule that the connection always has an open transaction.
        /// </summary>
        private void SaveToTempDB()
        {
            info.SaveAllLoaded();
            Applications.SaveAllLoaded();
            OperatingSystems.SaveAllLoaded();
            Download_Combinations.SaveAllLoaded();
            WebApps.SaveAllLoaded();
            Families.SaveAllLoaded();
            ModelLinkings.SaveAllLoaded();
            FreeCSIs.SaveAllLoaded();
            if (Info.Format >= eDs5Format.F07_Autumn2009)
            {
                ModelSources.SaveAllLoaded();
            }

            // Committing here makes the working file complete for the copy that SaveToSql or
            // SaveAsTc5AndClose compresses next.
            Sql.Transaction_Commit();
            Sql.TransAction_StartNew();

            IsChanged = false;
        }

        /// <summary>
        /// Reached from ProdConn when no product connect file is attached. Filter index 1 maps to
        /// F10, 2 to F09 and 3 to F08. The current format preselects its entry, and other formats
        /// keep the dialog's default. Example: a database in F09 opens with index 2; if the user
        /// picks index 1, it is saved as F10. Cancelling saves nothing.
        /// </summary>
        private void Save()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = "Mk5 Database format 10 (*.ds5)|*.ds5|Mk5 Database format 9 (*.ds5)|*.ds5|Mk5 Database format 8 (*.ds5)|*.ds5",
            };

            switch (Info.Format)
            {
                case eDs5Format.F08_Winter2010:
                    saveFileDialog.FilterIndex = 3;
                    break;
                case eDs5Format.F09_Spring2010:
                    saveFileDialog.FilterIndex = 2;
                    break;
                case eDs5Format.F10_Spring2011:
                    saveFileDialog.FilterIndex = 1;
                    break;
            }

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                Properties.Settings.Default.Save();

                eDs5Format format = Info.Format;
                switch (saveFileDialog.FilterIndex)
                {
                    case 3:
                        format = eDs5Format.F08_Winter2010;
                        break;
                    case 2:
                        format = eDs5Format.F09_Spring2010;
                        break;
                    case 1:
                        format = eDs5Format.F10_Spring2011;
                        break;
                }

                // The report is only shown; the save goes ahead even when conflicts are found.
                string error = CreateErrorReport();
                if (error != null && error.Length > 0)
                {
                    FrmReport.Show("Database errors", error);
                }

                // Without cores (or before the data core is loaded) the build is -1, which leaves
                // the stored build as it is.
                SaveToSql(saveFileDialog.FileName, cores?.Dc5Build ?? -1, format);
            }
        }

        /// <summary>
        /// Uses an empty catalog and a token from a fresh source that is never cancelled, so the
        /// export always runs to the end.
        /// </summary>
        public void Export(string filePath, string partNumber, ClsAppSettings appSettings)
        {
            Export(filePath, partNumber, string.Empty, appSettings, new CancellationTokenSource().Token);
        }

        /// <summary>
        /// Writes the header attributes from Info, then one element per family, then the model
        /// linkings, and saves to filePath only at the end. Cancelling returns before anything is
        /// written. Each family's application is loaded into the data core before its family object
        /// is built from cores.Dc5.Apps.
        /// </summary>
        public void Export(string filePath, string partNumber, string catalog, ClsAppSettings appSettings, CancellationToken cancellationToken)
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };

            XmlNode nodeElektronikonDatabase = doc.CreateElement("ElektronikonDatabase");
            Core5Funcs.AppendAtt(nodeElektronikonDatabase, doc, "Name", Info.Name);
            Core5Funcs.AppendAtt(nodeElektronikonDatabase, doc, "GUID", Info.Guid);
            Core5Funcs.AppendAtt(nodeElektronikonDatabase, doc, "PartNumber", partNumber);
            Core5Funcs.AppendAtt(nodeElektronikonDatabase, doc, "Edition", Info.Edition.ToString());
            Core5Funcs.AppendAtt(nodeElektronikonDatabase, doc, "Revision", Info.Revision.ToString());
            Core5Funcs.AppendAtt(nodeElektronikonDatabase, doc, "DataCore", Info.Dc5_Build.ToString());
            Core5Funcs.AppendAtt(nodeElektronikonDatabase, doc, "TextCore",
                string.Concat(Info.Tc5_Edition, ".", Info.Tc5_Revision));
            Core5Funcs.AppendAtt(nodeElektronikonDatabase, doc, "Catalog", catalog);

            XmlNode nodeFamilies = doc.CreateElement("Families");
            // The flag is reset however the loop ends; cancelling returns early without writing
            // any file.
            Cte.SkipDatasetUpgradeForm = true;
            try
            {
                foreach (ClsFamilyLoader family in Families)
                {
                    if (cancellationToken.IsCancellationRequested)
                        return;     //exit function

                    string appNr = family.GetAppNr();
                    // The application must be in cores.Dc5.Apps before CreateFamily reads it from
                    // there.
                    cores.Dc5.LoadApplication(appNr);
                    aClsFamily cFamily = family.CreateFamily(cores.Dc5.Apps, appSettings);
                    XmlNode nodeFamilyNew = cFamily.ToXml(doc, eXmlExcludes.None);
                    nodeFamilies.AppendChild(nodeFamilyNew);
                }
            }
            finally
            {
                Cte.SkipDatasetUpgradeForm = false;
            }
            nodeElektronikonDatabase.AppendChild(nodeFamilies);


            // The deduplication changes the ModelLinkings table itself, not just the exported XML,
            // and does not mark the database as changed.
            ModelLinkings.RemoveDuplicateRowsAndRenumber();

            nodeElektronikonDatabase.AppendChild(ModelLinkings.ToXml(doc));

            doc.AppendChild(nodeElektronikonDatabase);

            doc.Save(filePath);
        }

        public void SetChanged()
        {
            IsChanged = true;
        }

        /// <summary>
        /// Writes all loaded rows, then drops the ten listed tables, so only the remaining tables
        /// end up in the compressed file at path. VACUUM again runs between a commit and a new
        /// transaction. OrigFileName is never written. Close then commits and deletes the working
        /// copy, so the instance must not be used afterwards.
        /// </summary>
        public void SaveAsTc5AndClose(string path)
        {
            SaveToTempDB();

            Sql.ExecuteQuery("drop table Applications");
            Sql.ExecuteQuery("drop table DataSets");
            Sql.ExecuteQuery("drop table Download_Combinations");
            Sql.ExecuteQuery("drop table Ds5_Info");
            Sql.ExecuteQuery("drop table Families");
            Sql.ExecuteQuery("drop table FreeCSI");
            Sql.ExecuteQuery("drop table ModelLinking");
            Sql.ExecuteQuery("drop table OperatingSystems");
            Sql.ExecuteQuery("drop table ProductConnectXML");
            Sql.ExecuteQuery("drop table WebApps");
            Sql.Transaction_Commit();

            Sql.ExecuteQuery("vacuum Applications");
            Sql.TransAction_StartNew();

            //Now huge database
            string unzippedPath = Path.GetTempFileName();
            File.Copy(workingFileName, unzippedPath, true);
            ClsZip.GZip(path, unzippedPath);

            Core5Funcs.DeleteFile(unzippedPath);

            Close();
        }

        /// <summary>
        /// Compares each pair of active model linkings (i &lt; j) once. With 0 or 1 linkings the
        /// outer loop does not run. For pairs with the same Model and Generation, each feature or
        /// option key used by both families must have the same FType. Example: if linkings 0 and 2
        /// both point to model X, generation 1, and key "F" has one FType in family A and another
        /// in family B, one conflict text is added. ModelLinkings.GetErrors is appended last, and
        /// an empty string means no errors.
        /// </summary>
        public string CreateErrorReport()
        {
            string sErrors = string.Empty;
            string sError;
            for (int i = 0; i < ModelLinkings.Count - 1; i++)
            {
                if (ModelLinkings[i].Active)
                {
                    for (int j = i + 1; j < ModelLinkings.Count; j++)
                    {
                        if (ModelLinkings[j].Active)
                        {
                            if (ModelLinkings[i].Model == ModelLinkings[j].Model &&
                                ModelLinkings[i].Generation == ModelLinkings[j].Generation)
                            {
                                // A linking's Family value is used as the index into Families.
                                var fam1 = Families[ModelLinkings[i].Family];
                                var fam2 = Families[ModelLinkings[j].Family];
                                var fos1 = fam1.UsedFOs;
                                var fos2 = fam2.UsedFOs;

                                foreach (string f in fos1.FOs.Keys)
                                {
                                    if (fos2.FOs.ContainsKey(f) && fos2.FOs[f].FType != fos1.FOs[f].FType)
                                    {
                                        sErrors += $"Feature/Option conflict between 2 families:\nFamily 1 = '{fam1.FamName}' --> '{f}' is declared as {fos1.FOs[f].FType}'\nFamily 2 = '{fam2.FamName}' --> '{f}' is declared as {fos2.FOs[f].FType}";

                                    }
                                }
                            }
                        }
                    }
                }
            }

            sError = ModelLinkings.GetErrors();
            if (!string.IsNullOrEmpty(sError))
            {
                sErrors += sError + "\n\n";
            }

            return sErrors;
        }

        /// <summary>
        /// Needs the csvLog table that SaveToSql creates. The header goes to row 0 and each log row
        /// to the next row, with columns read by position 0..7 in the order of that table's
        /// definition. Cancelling the dialog writes nothing.
        /// </summary>
        public void CreateLogReport()
        {
            if (!Sql.TableExists("csvLog"))
            {
                MessageBox.Show("Database does not contain any logs yet!");
                return;
            }

            DataSet ds = Sql.GetDataSet("csvLog");


            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.Filter = "Excel file (*.xlsx)|*.xlsx";
                saveDialog.FileName = "Database Log";

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    Common.ExcelWriter excel = new Common.ExcelWriter();

                    excel.CreateSheet("Log");

                    string[] headers = { "TimeStamp", "Editor", "SdoName", "SdoIndex", "ValueName", "OldValue", "NewValue", "Type" };
                    excel.AddTableEntry("Log", 0, headers, Common.ExcelWriter.eTableEntryType.normal, 0, headers.Length - 1,
                        false, false, Common.ExcelWriter.eCellAlignmentType.left, true, -1, true, true);

                    int row = 1; // start below header
                    foreach (DataRow dr in ds.Tables["csvLog"].Rows)
                    {
                        string[] logs = { dr.ItemArray.GetValue(0).ToString(),
                        dr.ItemArray.GetValue(1).ToString(),
                        dr.ItemArray.GetValue(2).ToString(),
                        dr.ItemArray.GetValue(3).ToString(),
                        dr.ItemArray.GetValue(4).ToString(),
                        dr.ItemArray.GetValue(5).ToString(),
                        dr.ItemArray.GetValue(6).ToString(),
                        dr.ItemArray.GetValue(7).ToString()};

                        excel.AddTableEntry("Log", row, logs, Common.ExcelWriter.eTableEntryType.normal, 0, logs.Length - 1,
                                        false, false, Common.ExcelWriter.eCellAlignmentType.left, true, -1, false, false);
                        row++;
                    }

                    using (var fs = File.Create(saveDialog.FileName))
                    {
                        // Autosizes the header row plus every data row, since rows run from 0 to
                        // the row count.
                        excel.SetAutoSize("Log", 0, ds.Tables["csvLog"].Rows.Count);
                        excel.SaveExcel(fs);
                    }
                }
            }
        }

        /// <summary>
        /// Set product connectes xml file in database.
        /// The content of the file is copied toe ModelSources table.
        /// </summary>
        /// <param name="xmlFile">Global path to productfile.xml</param>
        public void SetProdConnXml(string xmlFile)
        {
            if (prodConnXml.Count == 0)
            {
                prodConnXml.Add(new ClsProdConnXML());
            }
            prodConnXml[0].XmlFile = xmlFile;

            ModelSources.RemoveAllPcModels();
            foreach (ClsFeatureValue fv in ProdConn.Features["MODEL", eSearchF.Val].FeatureValues)
            {
                ModelSources.SetPCModel(fv.FV);
            }
        }

        /// <summary>
        /// Edition is labelled Release and Revision is labelled Build. Example: edition 2, revision
        /// 3 gives "Build = 3\nRelease = 2", plus the filter date when the database is
        /// model-filtered.
        /// </summary>
        public string GetInfo()
        {
            return string.Format("Build = {0}\nRelease = {1}{2}", Info.Revision, Info.Edition,
                                 Info.IsModelfiltered
                                     ? "\nMF5 filtered @ " + Info.ModelFilterDate.ToLongDateString() + "  " +
                                       Info.ModelFilterDate.ToShortTimeString()
                                     : string.Empty);
        }

        ///<summary>
        /// Show information about database.
        ///</summary>
        public void ShowInfoDialog(Ixnera.ClsDc5 dc5, ClsTc5 tc5)
        {
            // Both cores are checked before the modal form opens, so a null argument throws
            // instead of opening an incomplete dialog.
            if (dc5 == null)
                throw new ArgumentNullException(nameof(dc5));
            if (tc5 == null)
                throw new ArgumentNullException(nameof(tc5));

            (new FrmShowDbInfo(dc5, tc5, this)).ShowDialog();
        }

        /// <summary>
        /// Adds log to the DS5 history
        /// </summary>
        /// <param name="item">item that the logging is about</param>
        /// <param name="subItem">details about the logging</param>
        /// <param name="program">name of the program [Scissors | Dataset_Common | ...]</param>
        public void Log(ClsDs5HistoryItem.eItem item, string subItem, string program)
        {
            // remove old version_update items in the history
            if (item == ClsDs5HistoryItem.eItem.VersionUpdate && Info.History.Count > 0 && Info.History[Info.History.Count - 1].Item == ClsDs5HistoryItem.eItem.VersionUpdate)
                Info.History.RemoveAt(Info.History.Count - 1);
            
            // add history item
            Info.History.Add(new ClsDs5HistoryItem
            {
                Item = item,
                SubItem = subItem,
                Program = program,
                Ds5EdRev = Info.Edition + "." + Info.Revision,
                Tc5EdRev = (Tc5 != null ? Tc5.Info.Edition + "." + Tc5.Info.Revision : Info.Tc5_Edition + "." + Info.Tc5_Revision),
                Dc5Build = Math.Max(openedDc5Build, Info.Dc5_Build),
            });
        }
        #endregion
    }

    /// <summary>
    /// Plain holder filled by GetFileInfo. Dc5Version holds the stored Dc5_Build value. The
    /// internal constructor keeps creation inside this assembly.
    /// </summary>
    public class ClsDs5FileInfo
    {
        public int Dc5Version;
        public int Tc5Edition;
        public int Tc5Revision;
        public int Ds5Edition;
        public int Ds5Revision;

        internal ClsDs5FileInfo()
        {
        }
    }
}
