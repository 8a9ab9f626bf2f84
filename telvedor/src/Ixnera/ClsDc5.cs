/*
 * Holds a whole data core in memory and moves it between an encrypted file on disk and typed
 * section objects. Loading decrypts the file into a new random temporary folder, and Load then
 * reads one XML file per section from that folder, guided by the StrucLoadParams flags. The folder
 * stays on disk until ClearTempFiles or the finalizer deletes it, because LoadApplication and
 * LoadAllApplications read application files from it later. Saving first settles the format and
 * the history, then writes either a zipped folder of per-section XML files or a single XML
 * document, depending on the format number. The static CreateNewSdo and the CreateSdo overloads
 * build SDO objects from the definitions in SdoDefs, and AddFields fills in their fields.
 */
using telvedor.Common;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace telvedor.Ixnera
{
    /// <summary>
    /// Most sections are public fields that Load replaces with fresh objects, so a reference taken
    /// before a load keeps pointing at the old list. Listings is different: Load fills it through
    /// FromXML on the instance that was passed to the constructor.
    /// </summary>
    public class ClsDc5
    {
        /// <summary>
        /// Empty for a core built without a path. It is set to the path when Load runs and again
        /// after each successful SaveDataCore.
        /// </summary>
        public string FileName;
        /// <summary>
        /// Null until Load reads dc5_history.xml or the constructor without a path creates one.
        /// TryToOpenDefault treats a null History as a failed open, and Save, IsReleased and
        /// ToXmlFile_DcInfo all dereference it.
        /// </summary>
        public ClsDc5History History;

        /// <summary>
        /// SdoDefs, Apps and Counters start empty from their initializers in every constructor, so
        /// they are not null even when Load skips them. Load replaces Apps with a new empty list on
        /// every run.
        /// </summary>
        public ClsSdoDefList SdoDefs = new ClsSdoDefList();
        public UcListings Listings;
        public ClsAppList Apps = new ClsAppList();
        public ClsCounterDefs Counters = new ClsCounterDefs();
        /// <summary>
        /// Starts at Cte.Dc5Format, the highest format Load accepts without refusing. Load
        /// overwrites it with the dc5_format attribute from dc5.xml, and CheckPathAndFormat
        /// overwrites it with the format of each save.
        /// </summary>
        public int Dc5_Format = Cte.Dc5Format;

        /// <summary>
        /// Built with a back reference to this core, both in the constructors and when Load
        /// replaces it.
        /// </summary>
        public ClsPercentageGroupList PercentageGroups;
        public ClsMk5TextDefList Mk5Texts;
        public ClsMk5sTextDefList Mk5sTexts;
        public ClsImageDefList Images;
        public ClsAdditionalUnits AdditionalUnits;
        public ClsUnitDefs2 UnitDefs;
        public ClsBitCodings BitCodings;
        public ClsMasterModuleTypes MasterModuleTypes;
        public ClsBrands Brands;
        public ClsWebTextDefs WebTexts;
        public ClsMemoryMaps MemoryMaps;
        public ClsIDataDefs IDatas;

        /// <summary>
        /// Set only by the constructors that take it; stays false otherwise. Load reads it only to
        /// let stores below format 5 through; the application and text filters read
        /// StrucLoadParams.ImIxnera instead.
        /// </summary>
        private readonly bool imIxnera;
        /// <summary>
        /// Same value as the default namespace that CreateXmlDoc and the single-document ToXml
        /// write on the root, so child nodes created with it belong to the root's namespace.
        /// </summary>
        private const string NameSpace = "urn:dc5-schema";

        /// <summary>
        /// Builds a new list on each call from the items of Mk5Texts or Mk5sTexts, so adding to or
        /// removing from the result leaves the stored list as it is. Any other text type throws.
        /// </summary>
        public ClsTextDefList<ClsTextDef> Texts(eTextType textType)
        {
            switch (textType)
            {
                case eTextType.Mk5:
                    ClsTextDefList<ClsTextDef> texts1 = new ClsTextDefList<ClsTextDef>();
                    foreach (ClsTextDef defMk5text in Mk5Texts)
                    {
                        texts1.Add(defMk5text);
                    }
                    return texts1;
                case eTextType.Mk5s:
                    ClsTextDefList<ClsTextDef> texts2 = new ClsTextDefList<ClsTextDef>();
                    foreach (ClsTextDef defMk5text in Mk5sTexts)
                    {
                        texts2.Add(defMk5text);
                    }
                    return texts2;
                default:
                    throw new Exception("Could not retrieve the texts. Unknown Text Type.");
            }
        }

        /// <summary>
        /// Sets invariant culture on the calling thread, where it stays after construction, and
        /// creates PercentageGroups bound to this instance. Used by the empty-core constructor and
        /// by the constructor that takes StrucLoadParams.
        /// </summary>
        private ClsDc5()
        {
            // Explicitly set the current culture to InvariantCulture
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            PercentageGroups = new ClsPercentageGroupList(this);
        }

        /// <summary>
        /// Loads the file at path on a worker thread with imIxnera false and every section and
        /// application read. The user string is passed to Load, which uses it when it reads the
        /// history.
        /// </summary>
        public ClsDc5(string user, string path)
            : this(new UcListings(), user, path, false)
        {
        }

        /// <summary>
        /// Same as the two-argument form, but the caller chooses whether applications are read
        /// during the load. imIxnera is passed as false, so stores below format 5 are refused.
        /// </summary>
        public ClsDc5(string user, string path, bool loadAllApplications)
            : this(new UcListings(), user, path, false, loadAllApplications)
        {
        }


        /// <summary>
        /// Builds an empty core without reading any file. Every section becomes a new empty object
        /// and History starts fresh for the given user, so the instance can be filled and then
        /// written with Save.
        /// </summary>
        public ClsDc5(UcListings listings, string user, bool imIxnera)
            : this()
        {
            this.imIxnera = imIxnera;

            Listings = listings;
            History = new ClsDc5History(user);
            // Empty, not null, until Save or SaveDataCore stores a real path.
            FileName = string.Empty;
            Mk5Texts = new ClsMk5TextDefList();
            Mk5sTexts = new ClsMk5sTextDefList();
            Images = new ClsImageDefList();
            AdditionalUnits = new ClsAdditionalUnits();
            BitCodings = new ClsBitCodings();
            UnitDefs = new ClsUnitDefs2();
            MasterModuleTypes = new ClsMasterModuleTypes();
            Brands = new ClsBrands();
            WebTexts = new ClsWebTextDefs();
            MemoryMaps = new ClsMemoryMaps();
            IDatas = new ClsIDataDefs();
        }


        /// <summary>
        /// Reads every application during the load.
        /// </summary>
        public ClsDc5(UcListings listings, string user, string path, bool imIxnera) : this(listings, user, path, imIxnera, true) { }
        /// <summary>
        /// This overload does not chain to the private constructor. The worker thread gets
        /// InvariantCulture on its own, and parts that Load does not read keep empty defaults.
        /// </summary>
        public ClsDc5(UcListings listings, string user, string path, bool imIxnera, bool loadAllApplications)
        {
            // These five sections are created up front because Load assigns them only when their
            // flag is set and their file exists. The sections Load always assigns, such as the
            // text lists, Images, WebTexts, MemoryMaps and IDatas, are left to Load.
            this.imIxnera = imIxnera;

            Listings = listings;
            PercentageGroups = new ClsPercentageGroupList(this);
            AdditionalUnits = new ClsAdditionalUnits();
            UnitDefs = new ClsUnitDefs2();
            BitCodings = new ClsBitCodings();
            MasterModuleTypes = new ClsMasterModuleTypes();
            Brands = new ClsBrands();

            // The lambda captures loadError and writes it on the worker thread. It is read here
            // only after the thread has ended.
            Exception loadError = null;
            Thread loadThread = new Thread(p => { try { Load(p); } catch (Exception ex) { loadError = ex; } });
            // Culture-dependent parsing and formatting inside Load then do not follow the regional
            // settings of the calling thread.
            loadThread.CurrentCulture = CultureInfo.InvariantCulture;

            // All section flags in StrucLoadParams default to true. Only Applications follows
            // loadAllApplications. When it is false, Apps stays empty and LoadApplication later
            // reads applications one at a time from the unzip folder.
            loadThread.Start(new StrucLoadParams() { Applications = loadAllApplications, Path = path, User = user, ImIxnera = imIxnera });

            // This busy loop returns only when Load finishes. Any exception thrown inside Load
            // is caught on the worker thread and thrown again here to this caller.
            while (loadThread.IsAlive)
            {
                // Keeps the calling thread's message queue moving, so its windows repaint and
                // respond while the load runs. User input handled here can run other code before
                // the constructor returns.
                System.Windows.Forms.Application.DoEvents();
            }
            // ExceptionDispatchInfo rethrows the worker's exception with its original stack trace
            // kept, instead of wrapping it.
            if (loadError != null)
                ExceptionDispatchInfo.Capture(loadError).Throw();
            // Reached only when Load did not throw. An early return from a format check still gets
            // here, leaving FileName set and History null.
            FileName = path;
        }

        /// <summary>
        /// Runs Load directly on the calling thread, with no worker and no message pumping, so
        /// exceptions reach the caller unchanged. The readonly imIxnera field stays false here, so
        /// stores below format 5 are refused whatever the ImIxnera flag in the parameters says.
        /// </summary>
        public ClsDc5(StrucLoadParams strucLoadParams)
            : this()
        {
            Listings = new UcListings();
            Load(strucLoadParams);
        }

        /// <summary>
        /// Deletes the temporary unzip folder when the object is collected. After that, application
        /// files can no longer be read from it.
        /// </summary>
        ~ClsDc5()
        {
            ClearTempFiles();
        }


        /// <summary>
        /// Accepts any object and uses its ToString as the program name. Null throws
        /// ArgumentNullException.
        /// </summary>
        public static ClsDc5 TryToOpenDefault(object programName)
        {
            if (programName == null)
                throw new ArgumentNullException(nameof(programName));

            return TryToOpenDefault(programName.ToString());
        }

        /// <summary>
        /// Reads every application during the load.
        /// </summary>
        public static ClsDc5 TryToOpenDefault(string programName) => TryToOpenDefault(programName, true);

        /// <summary>
        /// On every refusal a message box has already been shown and the method returns null, so
        /// callers only need to check for null.
        /// </summary>
        public static ClsDc5 TryToOpenDefault(string programName, bool loadAllApplications)
        {
            // Explicitly set the current culture to InvariantCulture
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Only drive letters A to G and the root of a Unix file system count as local here.
            // Any other first character of the executable path, such as a UNC path, only shows a
            // warning and does not stop the open.
            if (!"abcdefgABCDEFG/".Contains(System.Windows.Forms.Application.ExecutablePath.Substring(0, 1)))
            {
                MessageBox.Show("This application is installed on " + System.Windows.Forms.Application.ExecutablePath.Substring(0, 2) + "\nIt is highly recommended to install it on the c-drive or another local hard-disk");
            }
            // The path starts as Cte.Dc5PathObriTia. Unless Core5Funcs.Mk5trukenDoosContains finds
            // the key checked below, Cte.Dc5PathAirPort is tried and used when it is not null.
            string path = Cte.Dc5PathObriTia;
            if (!Core5Funcs.Mk5trukenDoosContains("Ik_haat_AirPort"))
            {
                try
                {
                    // Reading this value can throw. The catch shows the exception message plus
                    // every key of ex.Data on its own line, then returns null.
                    path = Cte.Dc5PathAirPort;
                    if (path == null) path = Cte.Dc5PathObriTia;
                }
                catch (Exception ex)
                {
                    StringBuilder sb = new StringBuilder(ex.Message + "\n\n");
                    foreach (string key in ex.Data.Keys)
                    {
                        sb.Append(key).Append('\n');
                    }
                    sb.Append("\nPlease run AIRPort to solve this !");
                    System.Windows.Forms.MessageBox.Show(sb.ToString());
                    return null;
                }
            }
            // When this key is present, the path chosen so far is replaced by whatever the
            // switcher form returns, and a null result stops the open.
            if (Core5Funcs.Mk5trukenDoosContains("CoreChanger"))
            {
                // The form runs on its own thread in a single-threaded apartment, which Windows
                // Forms dialogs need. Join blocks until the form closes, and the lambda writes the
                // captured path variable.
                Thread t = new Thread((ThreadStart)(() => { path = FrmDc5Switcher.GetDc5Path(); }));
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
                t.Join();
                if (path == null) return null;
            }
            // A path that does not exist only shows a message, titled with the program name, and
            // returns null.
            if (!File.Exists(path))
            {
                MessageBox.Show("No DataCore at " + path, programName,
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            // The program name becomes the user passed to the loader.
            ClsDc5 dc5 = new ClsDc5(programName, path, loadAllApplications);

            // History is null when Load stopped at a format check or found no dc5_history.xml.
            // That case is reported to the caller as a failed open.
            if (dc5.History == null)
                return null;
            return dc5;
        }

        #region Deserialization

        /// <summary>
        /// Takes object so it can be a ParameterizedThreadStart target. Any argument that is not a
        /// StrucLoadParams throws ArgumentException. Sections are read in a fixed order, and the
        /// texts must come before IDatas because the IData fallback reads both text lists.
        /// </summary>
        public void Load(object loadParams)
        {
            StrucLoadParams strucLoadParams = loadParams as StrucLoadParams;
            if (strucLoadParams == null)
                throw new ArgumentException("loadParams is not of the correct type");
            string path = strucLoadParams.Path;
            string user = strucLoadParams.User;


            // Throws for an empty file and leaves a new temporary folder behind on success. The
            // folder is kept in unzipFolder for later application loads and for ClearTempFiles.
            unzipFolder = DecryptAndUnzipDataCore(path);
            FileName = path;

            LoadingItem("Loading Data Core Info...");

            // Without dc5.xml both format checks are skipped, and Dc5_Format and IsOfficial keep
            // their current values.
            XmlDocument dcDoc = FromXmlFile(unzipFolder, "dc5.xml");
            if (dcDoc != null)
            {
                XmlNode nodeDc = dcDoc.GetElementsByTagName("dc5")[0];

                Dc5_Format = Core5Funcs.getAttValueInt(nodeDc, "dc5_format");
                IsOfficial = Core5Funcs.getAttValueBool(nodeDc, "IsOfficial");

                // Example: a file whose dc5_format is one above Cte.Dc5Format, loaded with default
                // flags, shows the message and returns. Built with StrucLoadParams(true),
                // ReadAnyData is false, so the same file passes and only the header values are
                // read. An early return leaves every later section unread.
                if (strucLoadParams.ReadAnyData() && Dc5_Format > Cte.Dc5Format)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format("The data core is stored in a higher format then currently supported.\nYou need to upgrade this program.\nFormat = {0}\nSupported Format = {1}", Dc5_Format, Cte.Dc5Format),
                        "Format error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }

                // Stores older than format 5 are refused unless this instance was created with
                // imIxnera set.
                if (Dc5_Format < 5 && !imIxnera)
                {
                    System.Windows.Forms.MessageBox.Show("The data core is of an old format. Please update your core files!");
                    return;
                }
            }

            // History is replaced only when this flag is set. GetHistory returns null when the
            // archive has no history file.
            if (strucLoadParams.History)
            {
                LoadingItem("Deserializing History...");
                History = GetHistory(user, unzipFolder);
            }

            // Unlike the other sections, listings are read into the existing Listings object, not
            // into a new one.
            if (strucLoadParams.Listings)
            {
                LoadingItem("Deserializing Listings...");
                XmlDocument listingsDoc = FromXmlFile(unzipFolder, "dc5_listings.xml");
                if (listingsDoc != null)
                {
                    XmlNode listings = listingsDoc.GetElementsByTagName("listings")[0];
                    Listings.FromXML(listings);
                }
            }

            if (strucLoadParams.SDODefinitions)
            {
                LoadingItem("Deserializing SDO Definitions...");
                XmlDocument sdoDefDoc = FromXmlFile(unzipFolder, "dc5_sdodefs.xml");
                if (sdoDefDoc != null)
                {
                    XmlNode sdoDefsNode = sdoDefDoc.GetElementsByTagName("definitions")[0];
                    // The definition list gets a back reference to this core.
                    SdoDefs = new ClsSdoDefList(sdoDefsNode, this);
                }
            }

            // Reset on every load whatever the flag says, so applications added earlier by
            // LoadApplication are dropped.
            Apps = new ClsAppList();
            if (strucLoadParams.Applications)
            {
                LoadingItem("Deserializing Applications...");
                // EnumerateFiles returns full paths, and Path.Combine in FromXmlFile returns the
                // second argument unchanged when it is rooted. File order follows the enumeration,
                // which the file system decides.
                string[] appFiles = Directory.EnumerateFiles(unzipFolder, "dc5_apps*.xml").ToArray();
                foreach (string appFile in appFiles)
                {
                    XmlDocument appsDoc = FromXmlFile(unzipFolder, appFile);
                    if (appsDoc != null)
                    {
                        foreach (XmlNode application in appsDoc.GetElementsByTagName("App"))
                        {
                            // When ImIxnera is set, every application is kept. Otherwise
                            // ApplicationNeedsToBeAdded applies the lite-load filter.
                            if (strucLoadParams.ImIxnera || ApplicationNeedsToBeAdded(application))
                                Apps.Add(new ClsApp(application, this));
                        }
                    }
                }
            }

            if (strucLoadParams.Counters)
            {
                LoadingItem("Deserializing Counters...");
                XmlDocument countersDoc = FromXmlFile(unzipFolder, "dc5_counters.xml");
                if (countersDoc != null)
                {
                    XmlNode counters = countersDoc.GetElementsByTagName("Counters")[0];
                    Counters = new ClsCounterDefs(counters);
                }
            }

            if (strucLoadParams.CounterGroups)
            {
                LoadingItem("Deserializing Counter Groups...");
                XmlDocument pGroupDoc = FromXmlFile(unzipFolder, "dc5_percentagegroups.xml");
                if (pGroupDoc != null)
                {
                    XmlNode percentageGroups = pGroupDoc.GetElementsByTagName("PercentageGroups")[0];
                    PercentageGroups = new ClsPercentageGroupList(percentageGroups, this);
                }
            }

            // Set to an empty list before the checks, so a skipped or missing section leaves an
            // empty list rather than null.
            Mk5Texts = new ClsMk5TextDefList();
            if (strucLoadParams.Mk5Texts)
            {
                // The section is skipped only when ImIxnera is false and both keys are present. If
                // either key is missing, the texts are read.
                if (strucLoadParams.ImIxnera || !Core5Funcs.Mk5trukenDoosContains("LoadDataCoreLite") || !Core5Funcs.Mk5trukenDoosContains("LoadNoTexts"))
                {
                    LoadingItem("Deserializing Mk5 Texts...");
                    XmlDocument mk5TextsDoc = FromXmlFile(unzipFolder, "dc5_mk5texts.xml");
                    if (mk5TextsDoc != null)
                    {
                        XmlNode mk5TextDefs = mk5TextsDoc.GetElementsByTagName("TextDefs")[0];
                        if (mk5TextDefs != null)
                        {
                            Mk5Texts = new ClsMk5TextDefList(mk5TextDefs);
                        }
                    }
                }
            }

            Mk5sTexts = new ClsMk5sTextDefList();
            if (strucLoadParams.Mk5sTexts)
            {
                if (strucLoadParams.ImIxnera || !Core5Funcs.Mk5trukenDoosContains("LoadDataCoreLite") || !Core5Funcs.Mk5trukenDoosContains("LoadNoTexts"))
                {
                    LoadingItem("Deserializing Mk5s Texts...");
                    XmlDocument mk5sTextsDoc = FromXmlFile(unzipFolder, "dc5_mk5stexts.xml");
                    if (mk5sTextsDoc != null)
                    {
                        XmlNode mk5sTextDefs = mk5sTextsDoc.GetElementsByTagName("Mk5sTextDefs")[0];
                        if (mk5sTextDefs != null)
                        {
                            // Receives the format already read from dc5.xml, or the default value
                            // when that file was absent.
                            Mk5sTexts = new ClsMk5sTextDefList(mk5sTextDefs, Dc5_Format);
                        }
                    }
                }
            }
            Images = new ClsImageDefList();
            if (strucLoadParams.Images)
            {
                // The same rule as for texts, but with the images key: skipped only when ImIxnera
                // is false and both keys are present.
                if (strucLoadParams.ImIxnera || !Core5Funcs.Mk5trukenDoosContains("LoadDataCoreLite") || !Core5Funcs.Mk5trukenDoosContains("LoadNoImages"))
                {
                    LoadingItem("Deserializing Images...");
                    XmlDocument imagesDoc = FromXmlFile(unzipFolder, "dc5_images.xml");
                    if (imagesDoc != null)
                    {
                        XmlNode imageDefs = imagesDoc.GetElementsByTagName("ImageDefs")[0];
                        if (imageDefs != null)
                        {
                            Images = new ClsImageDefList(imageDefs);
                        }
                    }
                }
            }

            // Units, unit definitions, bit codings, master module types and brands are not reset
            // here. When their flag is off or their file is absent, they keep the objects the
            // constructor created.
            if (strucLoadParams.Units)
            {
                LoadingItem("Deserializing Units...");
                XmlDocument addUnitsDoc = FromXmlFile(unzipFolder, "dc5_additionalunits.xml");
                if (addUnitsDoc != null)
                {
                    XmlNode addUnits = addUnitsDoc.GetElementsByTagName("Units")[0];
                    AdditionalUnits = new ClsAdditionalUnits(addUnits);
                }
            }

            if (strucLoadParams.UnitDefinitions)
            {
                LoadingItem("Deserializing Unit Definitions...");
                XmlDocument unitDefsDoc = FromXmlFile(unzipFolder, "dc5_unitdefs.xml");
                if (unitDefsDoc != null)
                {
                    XmlNode unitDefs = unitDefsDoc.GetElementsByTagName("UnitDefs")[0];
                    UnitDefs = new ClsUnitDefs2(unitDefs);
                }
            }
            if (strucLoadParams.BitCodings)
            {
                LoadingItem("Deserializing Bit Codings...");
                XmlDocument bitCodingsDoc = FromXmlFile(unzipFolder, "dc5_bitcodings.xml");
                if (bitCodingsDoc != null)
                {
                    XmlNode bitCodings = bitCodingsDoc.GetElementsByTagName("BitCodings")[0];
                    BitCodings = new ClsBitCodings(bitCodings);
                }
            }
            if (strucLoadParams.MasterModuleTypes)
            {
                LoadingItem("Deserializing Master Module Types...");
                XmlDocument mmtDoc = FromXmlFile(unzipFolder, "dc5_mastermoduletypes.xml");
                if (mmtDoc != null)
                {
                    XmlNode mmt = mmtDoc.GetElementsByTagName("MasterModuleTypes")[0];
                    MasterModuleTypes = new ClsMasterModuleTypes(mmt);
                }
            }
            if (strucLoadParams.Brands)
            {
                LoadingItem("Deserializing Brands...");
                XmlDocument brandDoc = FromXmlFile(unzipFolder, "dc5_brands.xml");
                if (brandDoc != null)
                {
                    XmlNode brand = brandDoc.GetElementsByTagName("Brands")[0];
                    // Brands gets a back reference to this core.
                    Brands = new ClsBrands(this, brand);
                }
            }
            WebTexts = new ClsWebTextDefs();
            if (strucLoadParams.WebTexts)
            {
                if (strucLoadParams.ImIxnera || !Core5Funcs.Mk5trukenDoosContains("LoadDataCoreLite") || !Core5Funcs.Mk5trukenDoosContains("LoadNoTexts"))
                {
                    LoadingItem("Deserializing Web Texts...");
                    XmlDocument webtextsDoc = FromXmlFile(unzipFolder, "dc5_webtexts.xml");
                    if (webtextsDoc != null)
                    {
                        XmlNode webtexts = webtextsDoc.GetElementsByTagName("WebTexts")[0];
                        if (webtexts != null)
                        {
                            WebTexts = new ClsWebTextDefs(webtexts);
                        }
                    }
                }
            }

            // When the file exists but has no MemMaps element, a message is shown and the empty
            // list created here stays.
            MemoryMaps = new ClsMemoryMaps();
            if (strucLoadParams.MemoryMap)
            {
                LoadingItem("Deserializing Memory Map...");
                XmlDocument memDoc = FromXmlFile(unzipFolder, "dc5_memorymaps.xml");
                if (memDoc != null)
                {
                    XmlNode mem = memDoc.GetElementsByTagName("MemMaps")[0];
                    if (mem != null)
                    {
                        MemoryMaps = new ClsMemoryMaps(mem, this);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Reset of memmaps!");
                    }
                }
            }


            // Empty by default. It stays empty when the flag is off or dc5_idatas.xml is absent.
            IDatas = new ClsIDataDefs();
            if (strucLoadParams.IDatas)
            {
                LoadingItem("Deserializing IDatas...");
                XmlDocument iDataDoc = FromXmlFile(unzipFolder, "dc5_idatas.xml");
                if (iDataDoc != null)
                {
                    XmlNode iDataDefsXml = iDataDoc.GetElementsByTagName("IData")[0];
                    if (iDataDefsXml != null)
                    {
                        IDatas = new ClsIDataDefs(iDataDefsXml, this);
                    }
                    else
                    {
                        // The fallback below runs for every format, but the message appears only
                        // from format 7 on.
                        if (Dc5_Format >= 7)
                            System.Windows.Forms.MessageBox.Show("IData is not defined and is initiated with the global text archive!!!");
                        // Builds one IData definition per text in the "IDATA" group of each text
                        // list, with Mpl taken from the text's Seq. Example: Seq 3 in Mk5Texts and
                        // Seq 5 in Mk5sTexts give two definitions with Mpl 3 and 5. If the text
                        // sections were skipped, their lists are empty and nothing is added.
                        foreach (ClsTextDef def in Mk5Texts.GetTexts("IDATA"))
                        {
                            IDatas.Add(new ClsIDataDef(this) { Mpl = (ushort)def.Seq });
                        }
                        foreach (ClsTextDef def in Mk5sTexts.GetTexts("IDATA"))
                        {
                            IDatas.Add(new ClsIDataDef(this) { Mpl = (ushort)def.Seq });
                        }
                    }
                }
            }

        }

        // Event definition
        public delegate void delLoadingItem(string text);
        /// <summary>
        /// Static, so it is shared by every instance and by DecryptAndUnzipDataCore. Handlers run
        /// on whichever thread does the load, which is the worker thread for the threading
        /// constructors, so handlers that touch controls must marshal to the UI thread.
        /// </summary>
        public static event delLoadingItem eLoadingItem;

        private static void LoadingItem(string text)
        {
            if (eLoadingItem != null)
                eLoadingItem(text);
        }

        /// <summary>
        /// Throws ArgumentException for a zero-length file; a path that does not exist makes
        /// FileInfo.Length throw FileNotFoundException. Each call creates a new folder under the
        /// temp path and returns it, and the caller owns deleting it.
        /// </summary>
        public static string DecryptAndUnzipDataCore(string path)
        {
            if (new FileInfo(path).Length == 0)
            {
                throw new ArgumentException("Empty FileSize");
            }
            LoadingItem("Decrypting Data Core...");

            MemoryStream msInput = Cryptography.DecryptFile(path);
            // GetRandomFileName produces a new name on each call, so the folder normally does not
            // exist yet and is created below.
            string unzipFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            if (!Directory.Exists(unzipFolder))
            {
                Directory.CreateDirectory(unzipFolder);
            }
            // Forwards progress text from the unzip step to the loading event.
            ZipFolder.eProcessed += LoadingItem;
            ZipFolder.UnZipToFolder(msInput.ToArray(), unzipFolder);
            return unzipFolder;
        }

        /// <summary>
        /// Set by Load. It stays null for a core built without a path, and then the application
        /// lookups below fail in Directory.EnumerateFiles once the requested application is not
        /// already in Apps.
        /// </summary>
        private string unzipFolder;
        /// <summary>
        /// Returns an application from Apps or from the unzip folder, adding it to Apps when it is
        /// read from disk. Null or empty input throws. The result is null when no file has a match.
        /// </summary>
        public ClsApp LoadApplication(string applicationNumber)
        {
            if (string.IsNullOrEmpty(applicationNumber))
                throw new ArgumentNullException("applicationNumber");

            ClsApp application = LoadApplicationInner(applicationNumber, unzipFolder);

            // Example: "0456" is not found, so "1456" is tried. If found, a copy is made through
            // ToXml with FileName set to "0456" and added too, and the "1456" application also
            // stays in Apps because the inner lookup added it.
            if (application == null && applicationNumber.StartsWith("0"))
            {
                ClsApp altApp = LoadApplicationInner("1" + applicationNumber.Substring(1), unzipFolder);
                if (altApp != null)
                {
                    application = new ClsApp(altApp.ToXml(new XmlDocument(), string.Empty, Cte.Dc5Format, false), altApp.Dc5) { FileName = applicationNumber };
                    Apps.Add(application);
                }
            }

            return application;
        }

        private ClsApp LoadApplicationInner(string applicationNumber, string searchFolder)
        {
            // A non-null result means the application was already loaded, so no file is opened.
            ClsApp application = Apps[applicationNumber];
            if (application != null)
                return application;

            XmlDocument doc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreProcessingInstructions = true,
                IgnoreWhitespace = true
            };

            // search the application files in descending order of their names
            IEnumerable<string> appFiles = Directory.EnumerateFiles(searchFolder, "dc5_apps*.xml").OrderByDescending(x => x);

            foreach (string appFile in appFiles)
            {
                // XmlReader streams the file, so only the matching App element is turned into a
                // DOM node.
                using (XmlReader reader = XmlReader.Create(appFile, settings))
                {
                    reader.MoveToContent();
                    while (!reader.EOF)
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "App")
                        {
                            string fileName = reader.GetAttribute("FileName");
                            if (fileName == applicationNumber)
                            {
                                // ReadNode consumes the whole element. Returning straight away
                                // avoids an extra Read that would skip a node.
                                application = new ClsApp(doc.ReadNode(reader), this);
                                Apps.Add(application);
                                return application;
                            }
                        }
                        // Advances one node at a time, so nested elements named App are tested as
                        // well.
                        reader.Read();
                    }
                }
            }

            return application;
        }

        /// <summary>
        /// Set only after a full pass succeeds, so LoadAllApplications reads the files once per
        /// instance. Load does not set it.
        /// </summary>
        private bool allApplicationsAreLoaded;
        public void LoadAllApplications()
        {
            if (allApplicationsAreLoaded) return;

            LoadAllApplicationsInner(unzipFolder);
            allApplicationsAreLoaded = true;
        }

        /// <summary>
        /// Applications already in Apps are kept, and any later one with an equal FileName is
        /// skipped. Unlike Load, this pass applies no lite-load filter.
        /// </summary>
        private void LoadAllApplicationsInner(string searchFolder)
        {
            string[] appFiles = Directory.EnumerateFiles(searchFolder, "dc5_apps*.xml").ToArray();
            foreach (string appFile in appFiles)
            {
                XmlDocument appsDoc = FromXmlFile(searchFolder, appFile);
                if (appsDoc != null)
                {
                    foreach (XmlNode application in appsDoc.GetElementsByTagName("App"))
                    {
                        ClsApp newApplication = new ClsApp(application, this);
                        if (!Apps.Exists(app => app.FileName.Equals(newApplication.FileName)))
                        {
                            Apps.Add(newApplication);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Static, so it can read a history from any unzipped folder. Returns null when
        /// dc5_history.xml is absent, and otherwise builds the history from the first History
        /// element.
        /// </summary>
        public static ClsDc5History GetHistory(string userName, string folder)
        {
            XmlDocument histDoc = FromXmlFile(folder, "dc5_history.xml");
            if (histDoc != null)
            {
                XmlNode nodeHist = histDoc.GetElementsByTagName("History")[0];
                return new ClsDc5History(userName, nodeHist);
            }
            return null;
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Saves without a way to cancel.
        /// </summary>
        public void Save(string path, string user, bool publish, int format, int version) => Save(path, user, publish, format, version, CancellationToken.None);

        /// <summary>
        /// The order matters. CheckPathAndFormat rejects an empty path before anything changes and
        /// logs any format change into History, and SaveHistory then updates the versions before
        /// SaveDataCore serializes History. Both entries therefore end up in the written file.
        /// </summary>
        public void Save(string path, string user, bool publish, int format, int version, CancellationToken cancellationToken)
        {
            CheckPathAndFormat(path, format);
            SaveHistory(user, publish, version);
            SaveDataCore(path, publish, format, cancellationToken);
        }

        /// <summary>
        /// Check if path is empty, if so, throw an exception
        /// Check if the format is changed, if so, add it to version history and update the current format value
        /// </summary>
        /// <param name="path"></param>
        /// <param name="dc5Format"></param>
        private void CheckPathAndFormat(string path, int dc5Format)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new Core5Exception("Can't save when the path isn't defined!");
            }
            // Example: Dc5_Format 16 saved at format 17 logs "Converted Data_Core from format 16
            // to format 17" and sets Dc5_Format to 17. A second call with 17, as SaveXml makes,
            // logs nothing.
            if (dc5Format != Dc5_Format)
            {
                History.Log("Converted Data_Core from format " + Dc5_Format + " to format " + dc5Format);
                Dc5_Format = dc5Format;
            }
        }

        /// <summary>
        /// Builds a User from the Windows login name and throws Core5Exception unless that user is
        /// an admin.
        /// </summary>
        private void CheckAdminUser()
        {
            User user = new User(Environment.UserName);
            if (!user.IsAdmin)
            {
                throw new Core5Exception("Can't save because of insufficient access rights");
            }
        }

        /// <summary>
        /// A normal save clears the current version's description and stores a version for the
        /// user. A publish records the user with History.Version - 1, and from then on IsReleased
        /// reports true.
        /// </summary>
        private void SaveHistory(string user, bool publish, int version)
        {
            if (!publish)
            {
                History.CurrentVersion.Description = string.Empty;
                History.SaveVersion(user, version);
            }
            else
            {
                History.Published = new ClsHistoryPublish(user, History.Version - 1);
            }
        }

        /// <summary>
        /// Encrypts the zip-ed xml data and saves it to disk.
        /// </summary>
        private void SaveDataCore(string path, bool publish, int format, CancellationToken cancellationToken)
        {
            // Three layouts by format. From 17, per-section files are zipped from a temp folder.
            // From 8 to 16, one XML document is zipped in memory. Below 8, one XML document goes
            // through a temp file. Example: format 12 takes the middle branch.
            if (format >= 17)
            {
                string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                try
                {
                    if (!Directory.Exists(tempFolder))
                    {
                        Directory.CreateDirectory(tempFolder);
                    }
                    // SaveXml calls CheckPathAndFormat again with the same format, so no second
                    // conversion entry is logged.
                    SaveXml(tempFolder, publish, format, cancellationToken);
                    // Forwards progress text from zipping to the saving event.
                    ZipFolder.eProcessed += SavingItem;
                    var msInput = ZipFolder.Zip(tempFolder);
                    // Cancellation is checked between steps only. The target path is written last,
                    // so a cancelled save leaves the existing file at the target path as it was.
                    cancellationToken.ThrowIfCancellationRequested();
                    SavingItem("Encrypting Data Core...");
                    byte[] encryptedData = Cryptography.Encrypt(msInput.ToArray());
                    cancellationToken.ThrowIfCancellationRequested();
                    SavingItem("Writing Data Core...");
                    File.WriteAllBytes(path, encryptedData);
                }
                finally
                {
                    // Failures while removing the temp folder are swallowed, so they cannot
                    // replace an exception thrown in the try block.
                    try
                    {
                        if (Directory.Exists(tempFolder))
                            Directory.Delete(tempFolder, true);
                    }
                    catch { }
                }
            }
            else if (format >= 8)
            {
                SavingItem("Saving Data Core...");
                XmlDocument xmlDoc = ToXml(publish, format);
                cancellationToken.ThrowIfCancellationRequested();
                SavingItem("Zipping Data Core...");
                var byteOut = ClsZip.Zip(xmlDoc.OuterXml);
                cancellationToken.ThrowIfCancellationRequested();
                SavingItem("Encrypting Data Core...");
                byte[] encryptedData = Cryptography.Encrypt(byteOut);
                cancellationToken.ThrowIfCancellationRequested();
                SavingItem("Writing Data Core...");
                File.WriteAllBytes(path, encryptedData);
            }
            else
            {
                SavingItem("Saving Data Core...");
                XmlDocument xmlDoc = ToXml(publish, format);
                cancellationToken.ThrowIfCancellationRequested();
                // A fixed name in the temp folder, overwritten on each save of this kind and not
                // deleted here.
                string tempPath = Path.GetTempPath() + "dc5_temp.xml";
                xmlDoc.Save(tempPath);
                cancellationToken.ThrowIfCancellationRequested();
                SavingItem("Encrypting and writing Data Core...");
                Cryptography.EncryptFile(tempPath, path);
            }
            // Reached only when writing succeeded, so a failed save keeps the previous FileName.
            FileName = path;
        }

        private void SavingItem(string text)
        {
            if (eSavingItem != null)
                eSavingItem(text);
        }

        public delegate void delSavingItem(string text);
        /// <summary>
        /// An instance event, unlike the static loading event, so handlers subscribe per core.
        /// </summary>
        public event delSavingItem eSavingItem;

        /// <summary>
        /// Writes one XML file per section into folder, creating the folder if needed. A publish
        /// leaves out the Mk5 texts but still writes the Mk5s texts, and extraAttributes reaches
        /// only the SDO definitions and the applications. Between the applications and the counters
        /// there is no cancellation check, but ToXmlFile_Apps checks before each file.
        /// </summary>
        public void SaveXml(string folder, bool publish, int format, CancellationToken cancellationToken, bool extraAttributes = false)
        {
            CheckPathAndFormat(folder, format);

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            SavingItem("Saving Data Core Info...");
            ToXmlFile_DcInfo(folder);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving History...");
            ToXmlFile_History(folder, publish);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving Listings...");
            ToXmlFile_Listings(folder, format);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving SDO Definitions...");
            ToXmlFile_SdoDefs(folder, publish, extraAttributes);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving Applications...");
            ToXmlFile_Apps(folder, format, cancellationToken, extraAttributes);

            SavingItem("Saving Counters...");
            ToXmlFile_Counters(folder, format);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving Counter Groups...");
            ToXmlFile_PercentageGroups(folder, format);

            cancellationToken.ThrowIfCancellationRequested();
            if (!publish)
            {
                SavingItem("Saving Mk5 Texts...");
                ToXmlFile_Mk5Texts(folder, format);
                cancellationToken.ThrowIfCancellationRequested();
            }

            SavingItem("Saving Mk5s Texts...");
            ToXmlFile_Mk5sTexts(folder, format);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving Images...");
            ToXmlFile_Images(folder, format);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving Units...");
            ToXmlFile_AdditionalUnits(folder);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving Unit Definitions...");
            ToXmlFile_UnitDefs(folder);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving Bit Codings...");
            ToXmlFile_BitCodings(folder, format);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving Master Module Types...");
            ToXmlFile_MasterModuleTypes(folder, format);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving Brands...");
            ToXmlFile_Brands(folder);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving Web Texts...");
            ToXmlFile_WebTexts(folder, format);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving Memory Map...");
            ToXmlFile_MemoryMaps(folder, format);

            cancellationToken.ThrowIfCancellationRequested();
            SavingItem("Saving IDatas...");
            ToXmlFile_IDatas(folder, format);

            cancellationToken.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// The name is inserted into the markup as given, so it must be a valid XML element name.
        /// The root carries the same default namespace as NameSpace.
        /// </summary>
        private static XmlDocument CreateXmlDoc(string name)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(
              "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" +
              "<" + name + " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"urn:dc5-schema\">" +
              "</" + name + ">");
            return xmlDoc;
        }

        /// <summary>
        /// Holds the format, the history version and IsOfficial. Load reads back only dc5_format
        /// and IsOfficial.
        /// </summary>
        private void ToXmlFile_DcInfo(string destinationFolder)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5");

            XmlNode nodeDc = xmlDoc.GetElementsByTagName("dc5")[0];

            Core5Funcs.AppendAtt(nodeDc, xmlDoc, "dc5_format", Dc5_Format.ToString());
            Core5Funcs.AppendAtt(nodeDc, xmlDoc, "dc5_version", History.Version.ToString());
            Core5Funcs.AppendAtt(nodeDc, xmlDoc, "IsOfficial", IsOfficial.ToString());

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5.xml"));
        }

        private void ToXmlFile_History(string destinationFolder, bool publish)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_history");

            XmlNode histNode = History.ToXml(xmlDoc, NameSpace, publish);

            xmlDoc.GetElementsByTagName("dc5_history")[0].AppendChild(histNode);

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_history.xml"));
        }

        private void ToXmlFile_Listings(string destinationFolder, int format)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_listings");

            XmlNode listingsNode = Listings.ToXML(xmlDoc, NameSpace, format);

            xmlDoc.GetElementsByTagName("dc5_listings")[0].AppendChild(listingsNode);

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_listings.xml"));
        }


        private void ToXmlFile_SdoDefs(string destinationFolder, bool publish, bool extraAttributes)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_sdodefs");

            XmlNode defsNode = SdoDefs.ToXml(xmlDoc, NameSpace, publish, extraAttributes);

            xmlDoc.GetElementsByTagName("dc5_sdodefs")[0].AppendChild(defsNode);

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_sdodefs.xml"));
        }

        /// <summary>
        /// Example: 600 applications give Math.Ceiling(2.4) = 3 files, dc5_apps0 to dc5_apps2,
        /// covering 0–250, 250–500 and 500–750. With no applications no file is written, and Load
        /// then finds none.
        /// </summary>
        private void ToXmlFile_Apps(string destinationFolder, int format, CancellationToken cancellationToken, bool extraAttributes)
        {
            //Every xml file holds at most 250 apps
            int aantal = (int)Math.Ceiling(Apps.Count / 250d);
            for (int i = 0; i < aantal; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                string nodeName = "dc5_apps" + i;
                XmlDocument xmlDoc = CreateXmlDoc(nodeName);
                // For the last file the end index can be larger than Apps.Count, such as 750 for
                // 600 applications.
                var e = Apps.ToXml(xmlDoc, NameSpace, format, i * 250, i * 250 + 250, extraAttributes);
                xmlDoc.GetElementsByTagName(nodeName)[0].AppendChild(e);
                xmlDoc.Save(Path.Combine(destinationFolder, nodeName + ".xml"));
            }
        }

        private void ToXmlFile_Counters(string destinationFolder, int format)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_counters");
            xmlDoc.GetElementsByTagName("dc5_counters")[0].AppendChild(Counters.ToXml(xmlDoc, NameSpace, format));

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_counters.xml"));
        }

        private void ToXmlFile_PercentageGroups(string destinationFolder, int format)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_percentagegroups");
            xmlDoc.GetElementsByTagName("dc5_percentagegroups")[0].AppendChild(PercentageGroups.ToXml(xmlDoc, NameSpace, format));

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_percentagegroups.xml"));
        }

        private void ToXmlFile_Mk5Texts(string destinationFolder, int format)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_mk5texts");

            XmlNode mk5Node = Mk5Texts.ToXml(xmlDoc, NameSpace, format);

            xmlDoc.GetElementsByTagName("dc5_mk5texts")[0].AppendChild(mk5Node);

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_mk5texts.xml"));
        }

        private void ToXmlFile_Mk5sTexts(string destinationFolder, int format)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_mk5stexts");

            XmlNode mk5sNode = Mk5sTexts.ToXml(xmlDoc, NameSpace, format);

            xmlDoc.GetElementsByTagName("dc5_mk5stexts")[0].AppendChild(mk5sNode);

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_mk5stexts.xml"));
        }

        /// <summary>
        /// Unlike the other sections, images are serialized item by item into an ImageDefs element
        /// built here.
        /// </summary>
        private void ToXmlFile_Images(string destinationFolder, int format)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_images");

            XmlNode imagesNode = xmlDoc.GetElementsByTagName("dc5_images")[0];
            XmlNode imgDefs = xmlDoc.CreateNode(XmlNodeType.Element, "ImageDefs", NameSpace);
            foreach (ClsImageDef img in Images)
            {
                imgDefs.AppendChild(img.ToXml(xmlDoc, NameSpace));
            }
            imagesNode.AppendChild(imgDefs);

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_images.xml"));
        }

        private void ToXmlFile_AdditionalUnits(string destinationFolder)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_additionalunits");

            XmlNode addUnitsNode = AdditionalUnits.ToXml(xmlDoc, NameSpace);


            xmlDoc.GetElementsByTagName("dc5_additionalunits")[0].AppendChild(addUnitsNode);

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_additionalunits.xml"));
        }

        private void ToXmlFile_UnitDefs(string destinationFolder)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_unitdefs");

            XmlNode unitDefsNode = UnitDefs.ToXml(xmlDoc, NameSpace);

            xmlDoc.GetElementsByTagName("dc5_unitdefs")[0].AppendChild(unitDefsNode);

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_unitdefs.xml"));
        }

        private void ToXmlFile_BitCodings(string destinationFolder, int format)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_bitcodings");

            XmlNode bitCodingsNode = BitCodings.ToXml(xmlDoc, NameSpace, format);

            xmlDoc.GetElementsByTagName("dc5_bitcodings")[0].AppendChild(bitCodingsNode);

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_bitcodings.xml"));
        }

        private void ToXmlFile_MasterModuleTypes(string destinationFolder, int format)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_mastermoduletypes");

            xmlDoc.GetElementsByTagName("dc5_mastermoduletypes")[0].AppendChild(MasterModuleTypes.ToXml(xmlDoc, NameSpace, format));

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_mastermoduletypes.xml"));
        }

        private void ToXmlFile_Brands(string destinationFolder)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_brands");

            xmlDoc.GetElementsByTagName("dc5_brands")[0].AppendChild(Brands.ToXml(xmlDoc, NameSpace));

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_brands.xml"));
        }

        private void ToXmlFile_WebTexts(string destinationFolder, int format)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_webtexts");

            xmlDoc.GetElementsByTagName("dc5_webtexts")[0].AppendChild(WebTexts.ToXml(xmlDoc, NameSpace, format));

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_webtexts.xml"));
        }

        private void ToXmlFile_MemoryMaps(string destinationFolder, int format)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_memorymaps");

            xmlDoc.GetElementsByTagName("dc5_memorymaps")[0].AppendChild(MemoryMaps.ToXml(xmlDoc, NameSpace, format));

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_memorymaps.xml"));
        }

        private void ToXmlFile_IDatas(string destinationFolder, int format)
        {
            XmlDocument xmlDoc = CreateXmlDoc("dc5_idatas");

            xmlDoc.GetElementsByTagName("dc5_idatas")[0].AppendChild(IDatas.ToXML(xmlDoc, NameSpace, format));

            xmlDoc.Save(Path.Combine(destinationFolder, "dc5_idatas.xml"));
        }

        /// <summary>
        /// Returns null when the file does not exist, which every section reader treats as "keep
        /// the default". Malformed XML makes Load throw XmlException, which is passed up to the
        /// caller.
        /// </summary>
        private static XmlDocument FromXmlFile(string folder, string filename)
        {
            string savePath = Path.Combine(folder, filename);
            if (!File.Exists(savePath))
                return null;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(savePath);
            return xmlDoc;
        }
        #endregion

        #region Upgrade Applications when loading data core

        /// <summary>
        /// Returns true for every application unless Core5Funcs.Mk5trukenDoosContains finds the
        /// LoadDataCoreLite key. When the filter is active, the node must have an info element with
        /// a CodeSource attribute, or a NullReferenceException is thrown.
        /// </summary>
        private static bool ApplicationNeedsToBeAdded(XmlNode application)
        {
            if (!Core5Funcs.Mk5trukenDoosContains("LoadDataCoreLite"))
                return true;

            string codeSource = application["info"].Attributes["CodeSource"].Value;

            //Check if source is Trunk
            if (codeSource.Equals("TRUNK", StringComparison.OrdinalIgnoreCase) &&
                Core5Funcs.Mk5trukenDoosContains("LoadAllTrunkApps"))
            {
                return true;
            }
            //Check if source is at least the required version
            string sRequiredVersion;
            // Accepted when a required version is configured and the application's version is
            // equal or higher. Example: CodeSource "5.2" against a required "5.1" is kept. Without
            // a configured version the application is dropped.
            if (Core5Funcs.Mk5trukenDoosLoadVersions(out sRequiredVersion) && Core5Funcs.CreateVersion(codeSource) >= Core5Funcs.CreateVersion(sRequiredVersion))
            {
                return true;
            }
            return false;
        }

        #endregion
        #region Old Serialization

        /// <summary>
        /// Builds the whole core as one dc5 document for formats below 17. Unlike dc5.xml, the root
        /// gets no dc5_version attribute. IDatas are included only from format 7, and Mk5 texts
        /// only when not publishing.
        /// </summary>
        private XmlDocument ToXml(bool publish, int dc5Format)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(
              "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" +
              "<dc5 xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"urn:dc5-schema\">" +
              "</dc5>");

            XmlNode nodeDc = xmlDoc.GetElementsByTagName("dc5")[0];

            XmlNode nodeHist = History.ToXml(xmlDoc, NameSpace, publish);
            nodeDc.AppendChild(nodeHist);

            // Listings use Dc5_Format while the other sections use dc5Format. On the Save path
            // CheckPathAndFormat has already made the two equal.
            XmlNode nodeListings = Listings.ToXML(xmlDoc, NameSpace, Dc5_Format);
            nodeDc.AppendChild(nodeListings);

            XmlNode nodeSdoDefs = SdoDefs.ToXml(xmlDoc, NameSpace, publish, false);
            nodeDc.AppendChild(nodeSdoDefs);

            XmlNode nodeApps = Apps.ToXml(xmlDoc, NameSpace, dc5Format);
            nodeDc.AppendChild(nodeApps);

            XmlNode nodeCounters = Counters.ToXml(xmlDoc, NameSpace, dc5Format);
            nodeDc.AppendChild(nodeCounters);

            XmlNode nodePGroups = PercentageGroups.ToXml(xmlDoc, NameSpace, dc5Format);
            nodeDc.AppendChild(nodePGroups);

            //Don't save the Texts of publishes
            if (!publish)
            {
                XmlNode nodeMk5texts = Mk5Texts.ToXml(xmlDoc, NameSpace, dc5Format);
                nodeDc.AppendChild(nodeMk5texts);
            }

            XmlNode nodeMk5stexts = Mk5sTexts.ToXml(xmlDoc, NameSpace, dc5Format);
            nodeDc.AppendChild(nodeMk5stexts);

            XmlNode nodeImgs = xmlDoc.CreateNode(XmlNodeType.Element, "ImageDefs", NameSpace);
            foreach (ClsImageDef img in Images)
            {
                nodeImgs.AppendChild(img.ToXml(xmlDoc, NameSpace));
            }
            nodeDc.AppendChild(nodeImgs);

            XmlNode addUnits = AdditionalUnits.ToXml(xmlDoc, NameSpace);
            nodeDc.AppendChild(addUnits);

            XmlNode nodeUnitDefs = UnitDefs.ToXml(xmlDoc, NameSpace);
            nodeDc.AppendChild(nodeUnitDefs);

            XmlNode bitCodingsNode = BitCodings.ToXml(xmlDoc, NameSpace, dc5Format);
            nodeDc.AppendChild(bitCodingsNode);

            nodeDc.AppendChild(MasterModuleTypes.ToXml(xmlDoc, NameSpace, dc5Format));

            nodeDc.AppendChild(Brands.ToXml(xmlDoc, NameSpace));

            nodeDc.AppendChild(WebTexts.ToXml(xmlDoc, NameSpace, dc5Format));

            nodeDc.AppendChild(MemoryMaps.ToXml(xmlDoc, NameSpace, dc5Format));
            if (Dc5_Format >= 7)
                nodeDc.AppendChild(IDatas.ToXML(xmlDoc, NameSpace, dc5Format));

            Core5Funcs.AppendAtt(nodeDc, xmlDoc, "dc5_format", Dc5_Format.ToString());
            Core5Funcs.AppendAtt(nodeDc, xmlDoc, "IsOfficial", IsOfficial.ToString());

            return xmlDoc;
        }

        /// <summary>
        /// Writes the history text first and clears it only afterwards. If the write throws,
        /// History is left as it was.
        /// </summary>
        public void HistoryDump(string file, string user)
        {
            File.WriteAllText(file, History.ToString());
            History.Clear(user);
        }

        #endregion
        #region Misc
        public void Officiallize()
        {
            // Takes effect on disk only at the next save, through the IsOfficial attribute.
            IsOfficial = true;
        }

        public void Unofficiallize()
        {
            IsOfficial = false;
        }

        public bool IsOfficial { get; private set; }
        /// <summary>
        /// Reads History, so it throws when History is null.
        /// </summary>
        public bool IsReleased => History.Published != null;

        /// <summary>
        /// Does nothing when the folder is already gone or was never created, so calling it again
        /// after the finalizer or a first call is harmless.
        /// </summary>
        public void ClearTempFiles()
        {
            if (Directory.Exists(unzipFolder))
            {
                Directory.Delete(unzipFolder, true);
            }
        }
        #endregion
        #region Delegate

        public delegate void DelegateClass();
        public event DelegateClass CurrentSdo_Changed;

        #endregion
        #region SDO
        private ClsSdoDef currSdoDef;
        /// <summary>
        /// The setter raises CurrentSdo_Changed on every assignment, even when the same definition
        /// is assigned again.
        /// </summary>
        public ClsSdoDef CurrSdoDef
        {
            get { return currSdoDef; }
            set
            {
                currSdoDef = value;
                if (CurrentSdo_Changed != null)
                    CurrentSdo_Changed();
            }
        }

        #endregion
        /// <summary>
        /// An unreleased definition only shows a warning and the SDO is still built; that warning
        /// is the only place mk5Source.App is read. A null textType throws for the five definitions
        /// that need a text type. Fields are added before LoadVisuals runs.
        /// </summary>
        public static ClsSdo CreateNewSdo(ClsSdoDef sdoDef, int offset, aClsMk5Source mk5Source, string textType, IFunctionOrBaseFunction parentFunction, ClsTexts<ClsText> texts)
        {
            if (sdoDef == null)
            {
                throw new ArgumentNullException("sdoDef");
            }

            if (!sdoDef.Released)
            {
                MessageBox.Show(string.Format("Application {0} references an unreleased SDO definition {1}v{2} !\n\nPlease verify this in the DataCore !", mk5Source.App.FileName, sdoDef.IndexAsString, sdoDef.Version),
                    "Error...", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (textType == null)
            {
                if (sdoDef.IndexAsString == "2010" || sdoDef.IndexAsString == "2150" || sdoDef.IndexAsString == "2090" || sdoDef.IndexAsString == "20B0" || sdoDef.IndexAsString == "2100")
                {
                    throw new Core5Exception("Can't create an Sdo of Sdodef " + sdoDef.IndexAsString + " if texttype is null");
                }
            }

            ClsSdo sdo;
            // The hexadecimal index string picks the subclass, and an unknown index gives a plain
            // ClsSdo. Example: "2100" yields ClsSdoDO. "2607" and "2619" take neither offset nor
            // texts.
            switch (sdoDef.IndexAsString)
            {
                case "2010":
                    sdo = new ClsSdoAI(sdoDef, offset, mk5Source, textType, parentFunction, texts);
                    break;
                case "2090":
                    sdo = new ClsSdoCAI(sdoDef, offset, mk5Source, textType, parentFunction, texts);
                    break;
                case "20B0":
                    sdo = new ClsSdoDI(sdoDef, offset, mk5Source, parentFunction, texts);
                    break;
                case "2100":
                    sdo = new ClsSdoDO(sdoDef, offset, mk5Source, parentFunction, texts);
                    break;
                case "2150":
                    sdo = new ClsSdoAO(sdoDef, offset, mk5Source, textType, parentFunction, texts);
                    break;
                case "2170":
                    sdo = new ClsSdoAPS(sdoDef, offset, mk5Source, parentFunction, texts);
                    break;
                case "2270":
                    sdo = new ClsSdoDPS(sdoDef, offset, mk5Source, parentFunction, texts);
                    break;
                case "22C0":
                    sdo = new ClsSdoAStartCheck(sdoDef, offset, mk5Source, parentFunction, texts);
                    break;
                case "22E0":
                    sdo = new ClsSdoDStartCheck(sdoDef, offset, mk5Source, parentFunction, texts);
                    break;
                case "2607":
                    sdo = new ClsSdoCounter(sdoDef, mk5Source, parentFunction);
                    break;
                case "2619":
                    sdo = new ClsSdoIData(sdoDef, mk5Source, parentFunction);
                    break;
                case "2602":
                    sdo = new ClsSdoServicePlan(sdoDef, offset, mk5Source, parentFunction);
                    break;
                case "260B":
                    sdo = new ClsSdoAnaInputUnit(sdoDef, offset, mk5Source, parentFunction);
                    break;
                case "260D":
                    sdo = new ClsSdoWeekTimer(sdoDef, offset, mk5Source, parentFunction);
                    break;
                case "2560":
                    sdo = new ClsSdoSPM(sdoDef, offset, mk5Source, parentFunction, texts);
                    break;
                case "2544":
                    sdo = new ClsSdoFITChannel(sdoDef, offset, mk5Source, parentFunction, texts);
                    break;
                case "2970":
                    sdo = new ClsSdoFitChannelProtection(sdoDef, offset, mk5Source, parentFunction, texts);
                    break;
                case "27C0":
                    sdo = new ClsSdoStepperMotor(sdoDef, offset, mk5Source, textType, parentFunction, texts);
                    break;
                default:
                    sdo = new ClsSdo(mk5Source, sdoDef, offset, parentFunction);
                    break;
            }
            sdo.OriginalTextType = textType;
            AddFields(sdo, sdoDef, offset, texts);

            sdo.LoadVisuals();
            return sdo;
        }

        /// <summary>
        /// Same selection as the texts overload, but fields draw on resourceMemory. The APS, DPS,
        /// start check and FIT protection types, plus CSI link fields, also receive freeCSIs.
        /// Unlike the other overload, a null mk5Source throws here.
        /// </summary>
        public static ClsSdo CreateNewSdo(ClsSdoDef sdoDef, int offset, aClsMk5Source mk5Source, string textType, IFunctionOrBaseFunction parentFunction, aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs)
        {

            if (sdoDef == null)
                throw new ArgumentNullException("sdoDef");
            if (mk5Source == null)
                throw new ArgumentNullException("mk5Source");

            if (!sdoDef.Released)
            {
                MessageBox.Show(string.Format("Application {0} references an unreleased SDO definition {1}v{2} !\n\nPlease verify this in the DataCore !", mk5Source.App.FileName, sdoDef.IndexAsString, sdoDef.Version),
                    "Error...", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (textType == null)
            {
                if (sdoDef.IndexAsString == "2010" || sdoDef.IndexAsString == "2150" || sdoDef.IndexAsString == "2090" || sdoDef.IndexAsString == "20B0" || sdoDef.IndexAsString == "2100")
                {
                    throw new Core5Exception("Can't create an Sdo of Sdodef " + sdoDef.IndexAsString + " if texttype is null");
                }
            }

            ClsSdo sdo;
            switch (sdoDef.IndexAsString)
            {
                case "2010":
                    sdo = new ClsSdoAI(sdoDef, offset, mk5Source, textType, parentFunction, resourceMemory);
                    break;
                case "2090":
                    sdo = new ClsSdoCAI(sdoDef, offset, mk5Source, textType, parentFunction, resourceMemory);
                    break;
                case "20B0":
                    sdo = new ClsSdoDI(sdoDef, offset, mk5Source, parentFunction, resourceMemory);
                    break;
                case "2100":
                    sdo = new ClsSdoDO(sdoDef, offset, mk5Source, parentFunction, resourceMemory);
                    break;
                case "2150":
                    sdo = new ClsSdoAO(sdoDef, offset, mk5Source, textType, parentFunction, resourceMemory);
                    break;
                case "2170":
                    sdo = new ClsSdoAPS(sdoDef, offset, mk5Source, parentFunction, resourceMemory, freeCSIs);
                    break;
                case "2270":
                    sdo = new ClsSdoDPS(sdoDef, offset, mk5Source, parentFunction, resourceMemory, freeCSIs);
                    break;
                case "22C0":
                    sdo = new ClsSdoAStartCheck(sdoDef, offset, mk5Source, parentFunction, resourceMemory, freeCSIs);
                    break;
                case "22E0":
                    sdo = new ClsSdoDStartCheck(sdoDef, offset, mk5Source, parentFunction, resourceMemory, freeCSIs);
                    break;
                case "2607":
                    sdo = new ClsSdoCounter(sdoDef, mk5Source, parentFunction);
                    break;
                case "2619":
                    sdo = new ClsSdoIData(sdoDef, mk5Source, parentFunction);
                    break;
                case "2602":
                    sdo = new ClsSdoServicePlan(sdoDef, offset, mk5Source, parentFunction);
                    break;
                case "260B":
                    sdo = new ClsSdoAnaInputUnit(sdoDef, offset, mk5Source, parentFunction);
                    break;
                case "260D":
                    sdo = new ClsSdoWeekTimer(sdoDef, offset, mk5Source, parentFunction);
                    break;
                case "2560":
                    sdo = new ClsSdoSPM(sdoDef, offset, mk5Source, parentFunction, resourceMemory);
                    break;
                case "2544":
                    sdo = new ClsSdoFITChannel(sdoDef, offset, mk5Source, parentFunction, resourceMemory);
                    break;
                case "2970":
                    sdo = new ClsSdoFitChannelProtection(sdoDef, offset, mk5Source, parentFunction, resourceMemory, freeCSIs);
                    break;
                case "27C0":
                    sdo = new ClsSdoStepperMotor(sdoDef, offset, mk5Source, textType, parentFunction, resourceMemory);
                    break;
                default:
                    sdo = new ClsSdo(mk5Source, sdoDef, offset, parentFunction);
                    break;
            }
            sdo.OriginalTextType = textType;
            AddFields(sdo, sdoDef, offset, resourceMemory, freeCSIs);

            sdo.LoadVisuals();
            return sdo;
        }

        /// <summary>
        /// Walks the parameter definitions in order and adds at most one field per parameter. A
        /// parameter flagged empty, or one without a name, gets a FieldEmpty of Width * 8; a width
        /// of 3 gives 24. MPL and CSI parameters, and types mapped to FieldEmpty, add nothing.
        /// </summary>
        private static void AddFields(ClsSdo sdo, ClsSdoDef sdoDef, int offset, aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs)
        {
            foreach (ClsParamInfo info in sdoDef.ParamInfos)
            {
                string paramName = info.Name;
                aClsField field = null;
                if (info.IsEmptyType || string.IsNullOrEmpty(paramName))
                {
                    field = new FieldEmpty(info.Width * 8);
                }
                else
                {
                    switch (info.Type)
                    {
                        case eParamType.MPL:
                        case eParamType.CSI:
                            field = null;
                            break;
                        case eParamType.FixedU8:
                            // The parameter name itself is the value. "200" parses, while "300" or
                            // a non-number makes Convert throw.
                            field = new FieldFixedU8(Convert.ToByte(paramName));
                            break;
                        case eParamType.Fixed_CSI:
                            field = new FieldCSIFixed(Convert.ToUInt16(paramName));
                            break;
                        case eParamType.Fix_CSI_os:
                            // The value is the SDO offset plus the number in the name. Example:
                            // offset 16 and name "4" give 20, and a sum above 65535 throws
                            // OverflowException.
                            field = new FieldCSIFixed(Convert.ToUInt16(offset + Convert.ToUInt16(paramName)));
                            break;
                        case eParamType.MPLink:
                            field = new FieldMPLink(resourceMemory);
                            break;
                        case eParamType.IDataLink:
                            field = new FieldIDataLink(resourceMemory);
                            break;
                        case eParamType.CounterLink:
                            field = new FieldCounterLink(resourceMemory);
                            break;
                        case eParamType.CSILink:
                            field = new FieldCSILink(resourceMemory, freeCSIs);
                            break;
                        case eParamType.Text:
                            string unit;
                            aClsVisInfo visInfo = info.GetVisInfo();
                            // Without visual info the field is still created, with an empty unit,
                            // after the warning.
                            if (visInfo == null)
                            {
                                MessageBox.Show(sdo.SdoDef.Name + " contains a text field without a visualization!");
                                unit = string.Empty;
                            }
                            else
                            {
                                unit = ((ClsVisInfoPar)visInfo).UnitOrType;
                            }
                            field = new FieldText(unit, resourceMemory);
                            break;
                        default:
                            // Reflection picks the constructor by field kind: list-based types get
                            // the parameter's listing, bit-coding types get its bit coding, and
                            // all others need a parameterless constructor or an exception is
                            // thrown.
                            Type type = FieldInstanceAttribute.FromEnum(info.Type).FieldType;
                            if (type == typeof(FieldEmpty))
                            {
                                field = null; //Empty fields don't need to be added for every type
                            }
                            else if (type.IsSubclassOfRawGeneric(typeof(aClsFieldSl<>)))
                            {
                                field = (aClsField)type.GetConstructor(new Type[] { typeof(ClsListing) }).Invoke(new object[] { info.Listing });
                            }
                            else if (type.IsSubclassOf(typeof(aClsFieldBc)))
                            {
                                field = (aClsField)type.GetConstructor(new Type[] { typeof(ClsBitCoding) }).Invoke(new object[] { info.BitCoding });
                            }
                            else
                            {
                                ConstructorInfo constructor = type.GetConstructor(Array.Empty<Type>());
                                if (constructor == null)
                                    throw new Exception("No parameterless constructor found for " + type);
                                field = (aClsField)constructor.Invoke(Array.Empty<object>());
                            }
                            // The default branch must never yield a FieldEmpty; that case is
                            // handled before the switch.
                            if (field is FieldEmpty)
                                throw new NotImplementedException();
                            break;
                    }
                }

                if (field != null)
                {
                    // The field is registered under the parameter name before its ParamInfo is
                    // set.
                    sdo.AddField(paramName, field);
                    field.ParamInfo = info;
                }
            }
        }

        /// <summary>
        /// Same mapping as the resource-memory overload, but link and text fields draw on the texts
        /// collection, and CSI links get no free CSI list.
        /// </summary>
        private static void AddFields(ClsSdo sdo, ClsSdoDef sdoDef, int offset, ClsTexts<ClsText> texts)
        {
            foreach (ClsParamInfo info in sdoDef.ParamInfos)
            {
                string paramName = info.Name;
                aClsField field = null;
                if (info.IsEmptyType || string.IsNullOrEmpty(paramName))
                {
                    field = new FieldEmpty(info.Width * 8);
                }
                else
                {
                    switch (info.Type)
                    {
                        case eParamType.MPL:
                        case eParamType.CSI:
                            field = null;
                            break;
                        case eParamType.FixedU8:
                            field = new FieldFixedU8(Convert.ToByte(paramName));
                            break;
                        case eParamType.Fixed_CSI:
                            field = new FieldCSIFixed(Convert.ToUInt16(paramName));
                            break;
                        case eParamType.Fix_CSI_os:
                            field = new FieldCSIFixed(Convert.ToUInt16(offset + Convert.ToUInt16(paramName)));
                            break;
                        case eParamType.MPLink:
                            field = new FieldMPLink(texts);
                            break;
                        case eParamType.IDataLink:
                            field = new FieldIDataLink(texts);
                            break;
                        case eParamType.CounterLink:
                            field = new FieldCounterLink(texts);
                            break;
                        case eParamType.CSILink:
                            field = new FieldCSILink(texts);
                            break;
                        case eParamType.Text:
                            string unit;
                            aClsVisInfo visInfo = info.GetVisInfo();
                            if (visInfo == null)
                            {
                                MessageBox.Show(sdo.SdoDef.Name + " contains a text field without a visualization!");
                                unit = string.Empty;
                            }
                            else
                            {
                                unit = ((ClsVisInfoPar)visInfo).UnitOrType;
                            }
                            field = new FieldText(unit, texts);
                            break;
                        default:
                            Type type = FieldInstanceAttribute.FromEnum(info.Type).FieldType;
                            if (type == typeof(FieldEmpty))
                            {
                                field = null; //Empty fields don't need to be added for every type
                            }
                            else if (type.IsSubclassOfRawGeneric(typeof(aClsFieldSl<>)))
                            {
                                field = (aClsField)type.GetConstructor(new Type[] { typeof(ClsListing) }).Invoke(new object[] { info.Listing });
                            }
                            else if (type.IsSubclassOf(typeof(aClsFieldBc)))
                            {
                                field = (aClsField)type.GetConstructor(new Type[] { typeof(ClsBitCoding) }).Invoke(new object[] { info.BitCoding });
                            }
                            else
                            {
                                ConstructorInfo constructor = type.GetConstructor(Array.Empty<Type>());
                                if (constructor == null)
                                    throw new Exception("No parameterless constructor found for " + type);
                                field = (aClsField)constructor.Invoke(Array.Empty<object>());
                            }
                            if (field is FieldEmpty)
                                throw new NotImplementedException();
                            break;
                    }
                }

                if (field != null)
                {
                    sdo.AddField(paramName, field);
                    field.ParamInfo = info;
                }
            }
        }

        /// <summary>
        /// Reads SdoIndex as hexadecimal ("2010" gives 8208) and SdoVersion and Offset as decimal.
        /// A missing attribute throws NullReferenceException. An unknown index and version pair
        /// falls back to the second indexer form and shows an obsolete warning, then builds the SDO
        /// with its name, optional data set number and FeatVals lines.
        /// </summary>
        public ClsSdo CreateSdo(XmlNode node, aClsMk5Source mk5Src, string textType, IFunctionOrBaseFunction parentFunction, ClsTexts<ClsText> texts)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            ushort index = Convert.ToUInt16(node.Attributes["SdoIndex"].Value, 16);
            int version = Convert.ToInt32(node.Attributes["SdoVersion"].Value);
            int offset = Convert.ToInt32(node.Attributes["Offset"].Value);

            ClsSdoDef sdoDef = SdoDefs[index, version];
            if (sdoDef == null)
            {
                //SDO-def not released
                sdoDef = SdoDefs[index, true];
                MessageBox.Show(string.Format("SDO Index {0} version {1} is obsolete!", index, version));
            }

            ClsSdo sdo = ClsDc5.CreateNewSdo(sdoDef, offset, mk5Src, textType, parentFunction, texts);
            sdo.Name = node.Attributes["Name"].Value;
            if (node.Attributes["DatasetNr"] != null)
            {
                sdo.DataSetNr = Convert.ToInt32(node.Attributes["DatasetNr"].Value);
            }
            sdo.FVLines = new ClsDsetFVLines(node["FeatVals"]);
            // LoadSdo runs after FVLines is set, and UpdateText after LoadSdo.
            sdo.LoadSdo();
            sdo.UpdateText();
            return sdo;
        }

        public ClsSdo CreateSdo(XmlNode node, aClsMk5Source mk5Src, string textType, IFunctionOrBaseFunction parentFunction, aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            ushort index = Convert.ToUInt16(node.Attributes["SdoIndex"].Value, 16);
            int version = Convert.ToInt32(node.Attributes["SdoVersion"].Value);
            int offset = Convert.ToInt32(node.Attributes["Offset"].Value);

            ClsSdoDef sdoDef = SdoDefs[index, version];
            if (sdoDef == null)
            {
                //SDO-def not released
                sdoDef = SdoDefs[index, true];
                MessageBox.Show(string.Format("SDO Index {0} version {1} is obsolete!", index, version));
            }

            ClsSdo sdo = ClsDc5.CreateNewSdo(sdoDef, offset, mk5Src, textType, parentFunction, resourceMemory, freeCSIs);
            sdo.Name = node.Attributes["Name"].Value;
            if (node.Attributes["DatasetNr"] != null)
            {
                sdo.DataSetNr = Convert.ToInt32(node.Attributes["DatasetNr"].Value);
            }
            sdo.FVLines = new ClsDsetFVLines(node["FeatVals"]);
            sdo.LoadSdo();
            sdo.UpdateText();
            return sdo;
        }

        /// <summary>
        /// Unlike the XML-node overloads there is no fallback: an unknown index and version pair
        /// leaves sdoDef null and the next call throws. The SDO is always named "Dataset" and
        /// starts with empty FVLines.
        /// </summary>
        public ClsSdo CreateSdo(ClsDatasetLoader datasetLoader, aClsMk5Source mk5Src, int offset, string textType, IFunctionOrBaseFunction parentFunction, ClsTexts<ClsText> texts)
        {
            if (datasetLoader == null)
            {
                throw new ArgumentNullException("datasetLoader");
            }

            ushort index = Convert.ToUInt16(datasetLoader.SdoIndex, 16);
            int version = datasetLoader.SdoVersion;

            ClsSdoDef sdoDef = SdoDefs[index, version];

            ClsSdo sdo = sdoDef.CreateNewSdo(offset, mk5Src, textType, parentFunction, texts);
            sdo.Name = "Dataset";
            sdo.DataSetNr = datasetLoader.DataSetNr;
            sdo.FVLines = new ClsDsetFVLines();
            sdo.LoadSdo();
            sdo.UpdateText();
            return sdo;
        }

        /// <summary>
        /// Resource-memory form of the dataset overload, with the same lookup and the same lack of
        /// a fallback.
        /// </summary>
        public ClsSdo CreateSdo(ClsDatasetLoader datasetLoader, aClsMk5Source mk5Src, int offset, string textType, IFunctionOrBaseFunction parentFunction, aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs)
        {
            if (datasetLoader == null)
            {
                throw new ArgumentNullException("datasetLoader");
            }

            ushort index = Convert.ToUInt16(datasetLoader.SdoIndex, 16);
            int version = datasetLoader.SdoVersion;

            ClsSdoDef sdoDef = SdoDefs[index, version];

            ClsSdo sdo = sdoDef.CreateNewSdo(offset, mk5Src, textType, parentFunction, resourceMemory, freeCSIs);
            sdo.Name = "Dataset";
            sdo.DataSetNr = datasetLoader.DataSetNr;
            sdo.FVLines = new ClsDsetFVLines();
            sdo.LoadSdo();
            sdo.UpdateText();
            return sdo;
        }

        /// <summary>
        /// Carries the load target and one flag per section. Every flag defaults to true, Path to
        /// empty and User to null. ImIxnera here controls the application and text filters, not the
        /// old-format check.
        /// </summary>
        public class StrucLoadParams
        {
            public string User;
            public bool ImIxnera;
            public string Path = string.Empty;

            public bool History = true;
            public bool Listings = true;
            public bool SDODefinitions = true;
            public bool Applications = true;
            public bool Counters = true;
            public bool CounterGroups = true;
            public bool Mk5Texts = true;
            public bool Mk5sTexts = true;
            public bool Images = true;
            public bool Units = true;
            public bool UnitDefinitions = true;
            public bool BitCodings = true;
            public bool MasterModuleTypes = true;
            public bool Brands = true;
            public bool WebTexts = true;
            public bool MemoryMap = true;
            public bool IDatas = true;

            public StrucLoadParams() { }
            /// <summary>
            /// Passing true clears every section flag. Load then still decrypts and reads dc5.xml,
            /// skips the newer-format stop because ReadAnyData is false, and resets Apps, the text
            /// lists, Images, WebTexts, MemoryMaps and IDatas to empty.
            /// </summary>
            public StrucLoadParams(bool readNoData)
            {
                if (readNoData)
                {
                    History = false;
                    Listings = false;
                    SDODefinitions = false;
                    Applications = false;
                    Counters = false;
                    CounterGroups = false;
                    Mk5Texts = false;
                    Mk5sTexts = false;
                    Images = false;
                    Units = false;
                    UnitDefinitions = false;
                    BitCodings = false;
                    MasterModuleTypes = false;
                    Brands = false;
                    WebTexts = false;
                    MemoryMap = false;
                    IDatas = false;
                }
            }

            /// <summary>
            /// True only when every section flag is set.
            /// </summary>
            public bool ReadAllData()
            {
                return History && Listings && SDODefinitions && Applications &&
                        Counters && CounterGroups && Mk5Texts && Mk5sTexts && Images && Units &&
                        UnitDefinitions && BitCodings && MasterModuleTypes && Brands
                        && WebTexts && MemoryMap && IDatas;

            }
            /// <summary>
            /// True when at least one section flag is set. Load uses it to decide whether a newer
            /// format must stop the load.
            /// </summary>
            public bool ReadAnyData()
            {
                return History || Listings || SDODefinitions || Applications ||
                        Counters || CounterGroups || Mk5Texts || Mk5sTexts || Images || Units ||
                        UnitDefinitions || BitCodings || MasterModuleTypes || Brands
                        || WebTexts || MemoryMap || IDatas;
            }
            public bool ReadNoData() { return !ReadAnyData(); }
        }
    }
}
