using telvedor;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telvedor.Ixnera
{
    public class ClsApp
    {
        public ClsDc5 Dc5;

        public string FileName;
        public eAppType AppType;

        public ClsAppDefInfo Info;
        public ClsAppDefHardware Hardware;
        public ClsAppDefGenSettings GenSettings;
        public ClsAppDefSpecAlarms SpecAlarms;
        public ClsAppDefRTDs RealTimeDatas;
        public ClsAppDefCheckArea CheckArea;
        public ClsAppDefFunctionArea FunctionArea;
        public ClsAppDefCounters Counters;
        public ClsAppCounterRuleList CounterRules;
        public ClsAppDefIDatas IDatas;
        ClsAppDefTextList texts = null;
        ClsAppDefImageList images = null;
        public ClsAppDefWeekTimers WeekTimers;

        public string FileNameAndDescription
        {
            get { return this.FileName + " - " + this.Info.Description; }
        }

        public ClsAppDefTextList Texts
        {
            get
            {
                // A fresh empty list is returned on each read while the field is null, so adding
                // to it through this getter is not kept; only the setter stores a list.
                if(this.texts == null)
                    return new ClsAppDefTextList(this.Dc5);
                return this.texts;
            }
            private set
            {
                this.texts = value;
            }
        }
        public ClsAppDefImageList Images
        {
            get
            {
                // A fresh empty list is returned on each read while the field is null, so
                // additions through this getter are not kept.
                if(this.images == null)
                    return new ClsAppDefImageList(this.Dc5);
                return this.images;
            }
            private set
            {
                this.images = value;
            }
        }

        public bool Released
        {
            get { return !string.IsNullOrEmpty(this.Info.ReleasedBy); }
        }

        eControllerType controllerType;
        public eControllerType ControllerType
        {
            get { return this.controllerType; }
            set
            {
                // Assigning the same type again returns here, so the confirmation dialog never
                // appears when the value does not change.
                if(this.controllerType == value)
                    return;
                // The new type is stored before asking, so Texts and Images are checked against
                // the Mk5s state; declining then falls back to Mk5, not to the previous value.
                this.controllerType = value;
                if(controllerType == eControllerType.Mk5s)
                {
                    // The question is only asked when there is something to lose; with no texts
                    // and no images the switch to Mk5s happens silently.
                    if(this.Texts.Count > 0 || this.Images.Count > 0)
                    {
                        // This setter can open a modal dialog, so it runs on the UI thread also
                        // when it is assigned from a constructor or while loading XML.
                        if(System.Windows.Forms.MessageBox.Show("Are you sure you want to change the application to Mk5s type? All text and image definitions will be lost!", "Convert to Mk5s", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                        {
                            this.Texts = new ClsAppDefTextList(this.Dc5);
                            this.Images = new ClsAppDefImageList(this.Dc5);
                        }
                        else
                            this.controllerType = eControllerType.Mk5;
                    }

                }
            }
        }
        public bool IsMk5
        {
            get { return ControllerType == eControllerType.Mk5; }
        }
        public bool IsMk5s
        {
            get { return ControllerType == eControllerType.Mk5s; }
        }
        /// <summary>
        /// An application counts as this kind when any real-time data item has this SDO index; the
        /// test depends only on the SDO index, not on hardware settings.
        /// </summary>
        public bool IsVsd { get => RealTimeDatas.Find(rtd => rtd.SdoDef.Index == 12306) != null; }
        /// <summary>
        /// The Flx test looks at special alarms, not at real-time data, and checks for SDO index
        /// 10394.
        /// </summary>
        public bool IsFlx { get => SpecAlarms.Find(sa => sa.SdoDef.Index == 10394) != null; }
        public bool IsTurbo { get => RealTimeDatas.Find(rtd => rtd.SdoDef.Index == 12389) != null; }
        /// <summary>
        /// File names starting with "0" mark test applications; a null FileName throws here.
        /// </summary>
        public bool IsTestApplication { get => FileName.StartsWith("0"); }

        #region ctor
        /// <summary>
        /// Members are built before Dc5 and ControllerType are set; ControllerType comes last
        /// because its setter reads Texts and Images.
        /// </summary>
        public ClsApp(ClsDc5 dc5, string createdBy, string fileName, string replaces, eControllerType controllerType)
        {
            this.FileName = fileName;
            this.Info = new ClsAppDefInfo(createdBy, replaces);
            this.Hardware = new ClsAppDefHardware(this);
            this.GenSettings = new ClsAppDefGenSettings();
            this.SpecAlarms = new ClsAppDefSpecAlarms();
            this.RealTimeDatas = new ClsAppDefRTDs();
            this.CheckArea = new ClsAppDefCheckArea();
            this.Counters = new ClsAppDefCounters();
            this.CounterRules = new ClsAppCounterRuleList();
            this.IDatas = new ClsAppDefIDatas();
            this.FunctionArea = new ClsAppDefFunctionArea();
            this.Texts = new ClsAppDefTextList(dc5);
            this.Images = new ClsAppDefImageList(dc5);
            WeekTimers = new ClsAppDefWeekTimers();


            // Dc5 is assigned after Texts and Images have already been created with the dc5
            // argument, so those two lists do not read this field.
            this.Dc5 = dc5;
            this.ControllerType = controllerType;
        }

        /// <summary>
        /// Opbygger et applikation med alle variabler udfra et XmlNode.
        /// </summary>
        /// <param name="node">Den XmlNode ClsDc5 skal udfra.</param>
        public ClsApp(XmlNode node, ClsDc5 dc5)
        {
            #region Kode
            //Kig lige om node er der eller dc5 er der.
            if(node == null)
                throw new ArgumentNullException("node");
            // Dc5 is set first because the child constructors and the format check below read
            // this.Dc5.
            if(dc5 == null)
                throw new ArgumentNullException("dc5");
            Dc5 = dc5;

            //Kigger på nodens Attribut FileName og gemmer denne.
            this.FileName = node.Attributes["FileName"].Value;

            //Kig i Xml efter node med Navn info og derefter koden i denne node.
            this.Info = new ClsAppDefInfo(node["info"]);

            //Kig i Xml efter node med Navn Hardware og derefter koden i denne node.
            this.Hardware = new ClsAppDefHardware(this, node["Hardware"]);

            //Opbyg en ClsAppDefGenSettings v. den specefikke node > ChildNodes[2] <
            //Herefter kig i SdoDefList for at se om sdoen er defineret i denne.
            // og derefter læg den valgte sdo til Sdos
            this.GenSettings = new ClsAppDefGenSettings();
            // Sections from index 2 onward are read by child position, so the child order written
            // by ToXml is what this constructor expects: Sdos, SpecialAlarms, CheckArea, Counters,
            // FunctionArea, texts, images, RTD. A comment or whitespace node would shift them.
            foreach(XmlElement nodeSelected in node.ChildNodes[2].ChildNodes)
            {
                this.GenSettings.Add(new ClsAppDefGenSetting(nodeSelected, dc5));
            }

            //Opbyg en ClsAppDefSpecAlarms v. den specefikke node > ChildNodes[3] <
            //Gør derefter noget samme som med GenSettings.
            this.SpecAlarms = new ClsAppDefSpecAlarms();
            foreach(XmlElement nodeSelected in node.ChildNodes[3].ChildNodes)
            {
                this.SpecAlarms.Add(new ClsAppDefSpecAlarm(nodeSelected, dc5));
            }

            //Opbyg en ClsCheckAreaItem v. den specefikke node > ChildNodes[4] <
            this.CheckArea = new ClsAppDefCheckArea(node.ChildNodes[4]);

            //Opbyg en ClsAppDefCounters v. den specefikke node > ChildNodes[5] <
            this.Counters = new ClsAppDefCounters(node.ChildNodes[5], dc5);

            //Opbyg en ClsAppDefFunctionArea v. den specefikke node > ChildNodes[6] <
            this.FunctionArea = new ClsAppDefFunctionArea(node.ChildNodes[6]);

            // Files older than format 16 carry no ControllerType attribute, so they load as Mk5. A
            // missing attribute in a newer file throws instead of falling through to the message.
            if(this.Dc5.Dc5_Format >= 16)
            {
                if(Enum.TryParse(node.Attributes["ControllerType"].Value, out eControllerType chosenControllerType))
                    ControllerType = chosenControllerType;
                else
                {
                    // ControllerType is set before Texts and Images are read from XML, so the Mk5s
                    // setter checks the constructor's still-null lists and asks nothing; the lists
                    // loaded next then replace them.
                    ControllerType = eControllerType.Unknown;
                    System.Windows.Forms.MessageBox.Show("Unknown Controller Type of app " + this.FileName + ": " + node.Attributes["ControllerType"].Value);
                }
            }
            else
                ControllerType = eControllerType.Mk5;

            //Opbyg ClsAppDefTextList og ClsAppDefImageList v. de specefikke noder > ChildNodes[7] + [8] <
            this.Texts = new ClsAppDefTextList(dc5, node.ChildNodes[7]);
            // Texts and Images load after ControllerType on purpose, so the texts stored in an
            // Mk5s file are not wiped by the setter's conversion.
            this.Images = new ClsAppDefImageList(dc5, node.ChildNodes[8]);

            //Opbyg en ClsAppDefRTDs v. den specefikke node > ChildNodes[9] <
            // og læg de i som den er givet RTD.
            this.RealTimeDatas = new ClsAppDefRTDs();
            foreach(XmlElement nodeSelected in node.ChildNodes[9].ChildNodes)
            {
                this.RealTimeDatas.Add(new ClsRTD(nodeSelected, dc5));
            }

            //Opbyg ClsAppDefWeekTimers v. noden WeekTimers
            this.WeekTimers = new ClsAppDefWeekTimers(node["WeekTimers"]);

            //Opbyg ClsAppDefIDatas v. noden IData
            this.IDatas = new ClsAppDefIDatas(node["IData"], dc5);

            //Prøv nu og kigge om at nodens attribut AppType kan sættes som AppType.
            try
            {
                // Enum.Parse also accepts numeric strings, so a number outside the enum loads
                // without the warning. A missing attribute makes the catch block itself throw when
                // it reads Value.
                this.AppType = (eAppType)Enum.Parse(typeof(eAppType), node.Attributes["AppType"].Value);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Unknown AppType of app " + this.FileName + ": " + node.Attributes["AppType"].Value);
                // An unrecognised AppType falls back to Compressor after the user is told, so
                // loading continues.
                this.AppType = eAppType.Compressor;
            }

            // CounterRules is optional because files below format 7 never write it (see ToXml).
            if(node["CounterRules"] == null)
                this.CounterRules = new ClsAppCounterRuleList();
            else
                this.CounterRules = new ClsAppCounterRuleList(node["CounterRules"]);
            #endregion
        }
        #endregion

        #region ToXml
        /// <summary>
        /// Overfører informationen i den nuværende ClsApp til en XmlNode.
        /// </summary>
        /// <param name="xmlDoc1">Den Xml filen der skal kigges på.</param>
        /// <param name="nameSpace">Namespacet som findes i .XML</param>
        /// <returns>Returnerer den samlede XmlNode med ClsApp informationen i.</returns>
        public XmlNode ToXml(XmlDocument xmlDoc1, string nameSpace, int dc5Format, bool extraAttributes = false)
        {
            #region Kode
            //Kig om xmlDoc1 ikke er tom.
            if(xmlDoc1 == null)
                throw new ArgumentNullException("xmlDoc1");
            // Child elements are appended in the fixed order the XmlNode constructor reads them by
            // index; reordering or inserting before RTD breaks loading.
            XmlNode appNode = xmlDoc1.CreateNode(XmlNodeType.Element, "App", nameSpace);
            Core5Funcs.AppendAtt(xmlDoc1, appNode, "FileName", this.FileName);
            Core5Funcs.AppendAtt(xmlDoc1, appNode, "AppType", this.AppType.ToString());

            appNode.AppendChild(this.Info.ToXml(xmlDoc1, nameSpace));
            appNode.AppendChild(this.Hardware.ToXml(xmlDoc1, nameSpace, this.FileName, dc5Format));

            //Konvertér alle ClsAppDefGenSettings til en XmlNode.
            //Læg denne i appNode.
            XmlNode xmlGenSettings = xmlDoc1.CreateNode(XmlNodeType.Element, "Sdos", nameSpace);
            foreach(ClsAppDefGenSetting newAppDefGenSetting in this.GenSettings)
            {
                xmlGenSettings.AppendChild(newAppDefGenSetting.ToXml(xmlDoc1, nameSpace, extraAttributes));
            }
            appNode.AppendChild(xmlGenSettings);

            //Konvertér alle ClsAppDefSpecAlarms til en XmlNode
            //Også her læg denne i appNode.
            XmlNode xmlSpecAlarms = xmlDoc1.CreateNode(XmlNodeType.Element, "SpecialAlarms", nameSpace);
            foreach(ClsAppDefSpecAlarm newAppSpecAlarms in this.SpecAlarms)
            {
                xmlSpecAlarms.AppendChild(newAppSpecAlarms.ToXml(xmlDoc1, nameSpace, extraAttributes));
            }
            appNode.AppendChild(xmlSpecAlarms);

            //Konvertér nu alle ClsAppDefCheckArea til en XmlNode + de andre.
            appNode.AppendChild(this.CheckArea.ToXml(xmlDoc1, nameSpace, dc5Format));
            appNode.AppendChild(this.Counters.ToXml(xmlDoc1, nameSpace));
            appNode.AppendChild(this.FunctionArea.ToXml(xmlDoc1, nameSpace));
            appNode.AppendChild(this.Texts.ToXml(xmlDoc1, nameSpace));
            appNode.AppendChild(this.Images.ToXml(xmlDoc1, nameSpace));

            //Konvertér nu alle ClsAppDefRTDs til en XmlNode og læg disse i appNode.
            XmlNode rtdNode = xmlDoc1.CreateNode(XmlNodeType.Element, "RTD", nameSpace);
            foreach(ClsRTD rtdApp in this.RealTimeDatas)
            {
                rtdNode.AppendChild(rtdApp.ToXml(xmlDoc1, nameSpace));
            }
            appNode.AppendChild(rtdNode);

            //Konvertér nu ClsAppDefWeekTimers til en XmlNode + de andre.
            appNode.AppendChild(this.WeekTimers.ToXml(xmlDoc1, nameSpace));
            // CounterRules and IData exist only from format 7; older formats drop them and warn
            // only if they held data.
            if(dc5Format >= 7)
            {
                appNode.AppendChild(this.CounterRules.ToXml(xmlDoc1, nameSpace));
                appNode.AppendChild(this.IDatas.ToXML(xmlDoc1, nameSpace));
            }
            else
            {
                //Advar brugeren hvis relevant informationen forsvinder.
                if(CounterRules.Count > 0)
                    System.Windows.Forms.MessageBox.Show("Information about counterrules is lost. Data_Core format 7 is needed!");
                if(IDatas.Count > 0)
                    System.Windows.Forms.MessageBox.Show("Information about Internal data is lost. Data_Core format 7 is needed!");
            }

            // The format check here uses the dc5Format argument, so the written ControllerType
            // follows the requested output format.
            if(dc5Format >= 16)
                Core5Funcs.AppendAtt(xmlDoc1, appNode, "ControllerType", ControllerType.ToString());
            else
                Core5Funcs.AppendAtt(xmlDoc1, appNode, "ControllerType", eControllerType.Mk5.ToString());

            //Return appNode / send den færdige node tilbage.
            return appNode;
            #endregion
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            return this.FileName;
        }
        #endregion

        #region GetInfo
        public string GetInfo()
        {
            // Hardware.MasterModule must be set, or this throws.
            return this.FileName + " - " + this.Info.Description + " " + this.Info.CodeSource + "\r\nType: " + this.AppType.ToString() + " - " + this.Hardware.MasterModule.ToString();
        }
        #endregion

        #region GetAiUnits
        /// <summary>
        /// Collects the listing of every sub-index parameter in the analog input units SDO that has
        /// IsSL set, in sub-index order.
        /// </summary>
        public List<ClsListing> GetAiUnits()
        {
            List<ClsListing> AiInputUnits = new List<ClsListing>();

            foreach(List<ClsParamInfo> paramInfoList in this.Hardware.GetAnaInputUnits().ParamInfos.GetSubIndexes())
            {
                foreach(ClsParamInfo paramInfo in paramInfoList)
                {
                    if(paramInfo.IsSL)
                        AiInputUnits.Add(paramInfo.Listing);
                }
            }

            return AiInputUnits;
        }
        #endregion

        #region GetUsedSdos
        /// <summary>
        /// Yields lazily: configured SDOs first with their definition, then hardware SDOs paired
        /// with null as the application definition.
        /// </summary>
        public IEnumerable<(ClsSdoDef sdoDef, aClsAppDefFunction appDef)> GetUsedSdos(bool includeHardwareSDOs)
        {
            foreach(ClsAppDefGenSetting genSetting in GenSettings)
            {
                yield return (genSetting.SdoDef, genSetting);
            }
            foreach(ClsAppDefSpecAlarm specAlarm in SpecAlarms)
            {
                yield return (specAlarm.SdoDef, specAlarm);
            }
            foreach(ClsRTD realTimeData in RealTimeDatas)
            {
                yield return (realTimeData.SdoDef, realTimeData);
            }
            // Some hardware SDOs are always yielded (module definition, calculated analog inputs,
            // digital outputs, GUID, SPM); the rest only when their Hardware flag is set.
            if(includeHardwareSDOs)
            {
                yield return (Hardware.GetModuleDef(), null);
                if(Hardware.AnalInputs)
                    yield return (Hardware.GetAnaIn(), null);
                if(Hardware.CANAnaIn)
                    yield return (Hardware.GetCANAnaIn(), null);
                yield return (Hardware.GetCalcAnaIn(), null);
                if(Hardware.DigiInputs)
                    yield return (Hardware.GetDigiIn(), null);
                yield return (Hardware.GetDigiOut(), null);
                if(Hardware.AnalOutputs)
                    yield return (Hardware.GetAnaOut(), null);
                if(Hardware.AnalProtection)
                    yield return (Hardware.GetAnaProtServ(), null);
                if(Hardware.AnalStartCheck)
                    yield return (Hardware.GetAnaStartCheck(), null);
                if(Hardware.DigiProtection)
                    yield return (Hardware.GetDigiProtServ(), null);
                if(Hardware.DigiStartcheck)
                    yield return (Hardware.GetDigiStartCheck(), null);
                if(Hardware.ServicePlan)
                    yield return (Hardware.GetServicePlan(), null);
                if(Hardware.AnalInputUnits)
                    yield return (Hardware.GetAnaInputUnits(), null);
                yield return (Hardware.GetGUID(), null);
                if(Hardware.TestSettings)
                    yield return (Hardware.GetTestSettings(), null);
                if(Hardware.MultiPurpose)
                    yield return (Hardware.GetMultiPurpose(), null);
                yield return (Hardware.GetSPM(), null);
                if(Hardware.CANModInfo)
                    yield return (Hardware.GetCANModuleInfo(), null);
                if(Hardware.CANModSettings)
                    yield return (Hardware.GetCANModuleSettings(), null);
                if(Hardware.DrainModSettings)
                    yield return (Hardware.GetDrainModuleSettings(), null);
                if(Hardware.ICSModSettings)
                    yield return (Hardware.GetICSModuleSettings(), null);
                if(Hardware.FITModSettings)
                    yield return (Hardware.GetFITModuleSettings(), null);
            }
        }
        #endregion
    }
    /// <summary>
    /// The list is kept sorted by FileName through Add; the inherited Insert and indexer setter
    /// bypass that order.
    /// </summary>
    public class ClsAppList : List<ClsApp>
    {
        #region Variables
        /// <summary>
        /// The selected application; this list never sets it itself.
        /// </summary>
        public ClsApp Curr;
        #endregion

        #region Get
        /// <summary>
        /// Søger efter en specefik ClsApp med det specefikke FileName.
        /// </summary>
        /// <param name="fileName">Navnet på ClsApp der skal søges efter.</param>
        /// <returns>Returnerer den fundne ClsApp eller Null.</returns>
        public ClsApp this[string fileName]
        {
            #region Kode
            get
            {
                //Gennemsøg listen for den specefikke fileName.
                foreach(ClsApp app in this)
                    if(app.FileName == fileName)
                        return app;

                //Ingen blev fundet, returner null.
                return null;
            }
            #endregion
        }
        #endregion

        #region ctor
        /// <summary>
        /// Opbygger en liste med Applikationer udfra den givne XmlNode.
        /// </summary>
        /// <param name="node">Den XmlNode som hele appListen skal opbygges udfra.</param>
        /// <param name="dc5">Den Dc5 filen.</param>
        internal ClsAppList(XmlNode node, ClsDc5 dc5)
        {
            #region Kode
            //Kig om node ikke er tom.
            if(node == null)
            {
                // A missing node leaves an empty list after the message, so callers get no
                // exception.
                System.Windows.Forms.MessageBox.Show("No applications defined in Dc5.");
                return;
            }

            //Opbyg den enkelte applikation og tilføj denne i listen udfra den givne XmlNode.
            foreach(XmlElement appNode in node.ChildNodes)
                this.Add(new ClsApp(appNode, dc5));
            #endregion
        }
        public ClsAppList()
        {
        }
        #endregion

        #region TmlNode
        /// <summary>
        /// Overfører informationen i den nuværende ClsAppList til en XmlNode.
        /// </summary>
        /// <param name="xmlDoc1">Den Xml filen der skal kigges på.</param>
        /// <param name="nameSpace">Namespacet som findes i .XML</param>
        /// <returns>Returnerer den samlede node med ClsAppList informationen i.</returns>
        internal XmlNode ToXml(XmlDocument xmlDoc1, string nameSpace, int dc5Format)
        {
            #region Kode
            //Opret en ny node med navnet Applications.
            XmlNode appNodes = xmlDoc1.CreateNode(XmlNodeType.Element, "Applications", nameSpace);

            //Gennemsøg listen og overfør den enkelte applikation til node.
            foreach(ClsApp newApp in this)
                appNodes.AppendChild(newApp.ToXml(xmlDoc1, nameSpace, dc5Format));

            //Returner den færdige node.
            return appNodes;
            #endregion
        }
        /// <summary>
        /// Writes only the apps in [startIndex, endIndex); indexes past Count are skipped, so an
        /// oversized endIndex is allowed. A negative startIndex throws.
        /// </summary>
        internal XmlNode ToXml(XmlDocument xmlDoc1, string nameSpace, int dc5Format, int startIndex, int endIndex, bool extraAttributes)
        {
            #region Kode
            //Opret en ny node med navnet Applications.
            XmlNode appNodes = xmlDoc1.CreateNode(XmlNodeType.Element, "Applications", nameSpace);

            //add all apps to appNodes
            for(int i = startIndex; i < endIndex; i++)
            {
                if(i < Count)
                    appNodes.AppendChild(this[i].ToXml(xmlDoc1, nameSpace, dc5Format, extraAttributes));
            }

            //Returner den færdige node.
            return appNodes;
            #endregion
        }
        #endregion

        #region Add
        /// <summary>
        /// Tilføjer den specefikke applikation til listen.
        /// </summary>
        /// <param name="app">Den pågældende applikation der skal tilføjes.</param>
        public new void Add(ClsApp app)
        {
            #region Kode
            if(app == null)
                throw new ArgumentNullException("app");

            //Indsæt app sorteret efter FileName.
            for(int i = 0; i < this.Count; i++)
            {
                // Culture-sensitive comparison, same as Sort. Insertion goes before the first
                // greater name, so equal names keep insertion order, e.g. adding "B" to [A, C]
                // gives [A, B, C].
                if(string.Compare(app.FileName, this[i].FileName) < 0)
                {
                    //Det viser sig at apps[i] er større end app, derfor indsættes app.
                    this.Insert(i, app);
                    return;
                }
            }
            base.Add(app);
            #endregion
        }
        #endregion

        #region Sort
        public new void Sort()
        {
            // Reorders entries placed by the inherited Insert or indexer; FileName must not be
            // null.
            base.Sort((app1, app2) => app1.FileName.CompareTo(app2.FileName));
        }
        #endregion

        #region AddToTreenode
        public enum Header
        {
            None,
            Description,
            Version
        }

        /// <summary>
        /// Gennemsøger alle applikationer i listen for at se om den opfylder forudsætningerne for at blive tilføjet til noden.
        /// Hvis den gør det tilføjes det til den givne TreeNodeCollection.
        /// </summary>
        /// <param name="tNodeCollection">TreeNodeCollectionen som alle fundne apps kommer til at ligge i.</param>
        /// <param name="match">Forudsætningerne der skal holde for et ClsApp objekt.</param>
        /// <param name="header">Den header som apps skal grupperes under</param>
        public void AddToTreenode(System.Windows.Forms.TreeNodeCollection tNodeCollection, Predicate<ClsApp> match, Header header)
        {
            if(tNodeCollection == null)
                throw new ArgumentNullException("tNodeCollection");

            foreach(ClsApp app in FindAll(match))
            {
                if(header == Header.None)
                {
                    // With no header, items go straight into the collection without image keys.
                    tNodeCollection.Add(new System.Windows.Forms.TreeNode() { Text = app.FileNameAndDescription + " (" + app.Info.CodeSource + ")", Tag = app });
                }
                else
                {
                    string groupName = null;
                    string itemName = null;
                    if(header == Header.Description)
                    {
                        groupName = app.Info.Description;
                        itemName = app.FileName + " (" + app.Info.CodeSource + ")";
                    }
                    else if(header == Header.Version)
                    {
                        groupName = app.Info.CodeSource;
                        itemName = app.FileName + " - " + app.Info.Description;
                    }

                    System.Windows.Forms.TreeNode group = null;
                    // Group lookup matches node text only, so an app node with the same text at
                    // this level would be taken as a group; with duplicates the last match wins.
                    foreach(System.Windows.Forms.TreeNode node in tNodeCollection)
                    {
                        if(node.Text == groupName)
                            group = node;
                    }

                    // Groups are created on first use, so they appear in the order the matching
                    // apps are found.
                    if(group == null)
                    {
                        group = new System.Windows.Forms.TreeNode(groupName) { ImageKey = "Folder", SelectedImageKey = "Folder" };
                        tNodeCollection.Add(group);
                    }

                    group.Nodes.Add(new System.Windows.Forms.TreeNode() { Text = itemName, Tag = app, ImageKey = "App", SelectedImageKey = "App" });
                }
            }
        }
        #endregion
    }
}
