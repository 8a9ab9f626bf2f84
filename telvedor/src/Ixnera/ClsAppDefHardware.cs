/*
 * Holds an application's hardware definition and converts it to and from a "Hardware" XML element.
 * The definition covers the master module type, the list of expansion modules, feature and license
 * flags, input counts, IDs and the version numbers of many SDO definitions. The XmlNode
 * constructor reads the element. Many attributes are read only when Application.Dc5.Dc5_Format is
 * high enough, so the app's Dc5 must exist before that constructor runs. ToXml writes the element
 * for a caller-chosen dc5Format, downgrading the master module name and leaving out attributes and
 * expansions that format does not carry. The Get* methods use the stored version numbers to pick
 * entries from Application.Dc5.SdoDefs.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using telvedor.PF.Mk5_Source;

namespace telvedor.Ixnera
{
    /// <summary>
    /// All state is held in public fields. Callers can change them between loading and ToXml, and
    /// ToXml writes whatever values they hold at that time.
    /// </summary>
    public class ClsAppDefHardware
    {
        /// <summary>
        /// The owning application. It supplies Dc5 for format checks and SdoDefs lookups, and
        /// FileName for error and warning texts. Only the XML constructor null-checks it.
        /// </summary>
        private readonly ClsApp Application;

        public eMasterModule MasterModule;
        /// <summary>
        /// Keeps the order of the XML child elements. ToXml writes the expansions back in list
        /// order after its format filter.
        /// </summary>
        public List<eExpansions> Expansions;
        public int MsIdManStopped;
        public int MsIdShutdown;
        public int CCM_ID_Local;
        public bool AnalService;
        public bool AnalProtection;
        public bool AnalStartCheck;
        /// <summary>
        /// Stays false unless the loaded format is 20 or higher, because only that branch of the
        /// XML constructor reads it.
        /// </summary>
        public bool CANAnaIn = false;
        public bool CANModInfo = false;
        public bool DigiService;
        public bool DigiProtection;
        public bool DigiStartcheck;
        public bool AnalInputs;
        public int CalculatedInputsAmount;
        /// <summary>
        /// -1 marks "not loaded". It is only replaced when the format is 26 or higher and the
        /// DigitalInputs attribute exists. ToXml writes the value, including "-1", only for target
        /// format 26 or higher.
        /// </summary>
        public int DigitalInputsAmount = -1;
        public bool DigiInputs;
        public bool ServicePlan;
        public bool AnalInputUnits;
        public bool TestSettings;
        public bool MultiPurpose;
        public bool LogSA;
        public bool AnalOutputs;
        public bool LicEs4i;
        public bool LicEs6i;
        public bool LicEs6;
        public bool LicEs16v;
        public bool LicEq2i;
        public bool LicEq4i;
        public bool LicEq6i;
        /// <summary>
        /// These three flags, like CANAnaIn and CANModInfo, keep their false default for files
        /// whose format is below 20.
        /// </summary>
        public bool CANModSettings = false;
        public bool DrainModSettings = false;
        public bool ICSModSettings = false;
        public bool FITModSettings;
        public bool STCValveSettings;
        public bool IO2PlusSettings;
        public int vModuleDef;
        public int vAnaIn;
        /// <summary>
        /// Defaults to 100 and is only overwritten for format 20 or higher. For example, a format
        /// 19 file keeps 100, so GetCANAnaIn looks up ("2010", 100).
        /// </summary>
        public int vCANAnaIn = 100;
        public int vCalcAnaIn;
        public int vCANModInfo;
        public int vDigiIn;
        public int vDigiOut;
        public int vAnaOut;
        public int vAnaProtServ;
        public int vDigiProtServ;
        public int vAnaStartCheck;
        public int vDigiStartCheck;
        public int vServicePlan;
        public int vAnalInputUnits;
        public int vGUID;
        public int vTestSettings;
        public int vWeekTimer;
        public int vMultiPurpose;
        public int vMobileAppCompat;
        public int vCounterStatus;
        public int vSPM;
        public int vFITChannel;
        public int vFITChannelProtection;
        public int vStepperMotor;
        public int vCANModSettings;
        public int vDrainModSettings;
        public int vICSModSettings;
        public int vFITModSettings;
        public int vSTCValveSettings;
        public int vIO2PlusSettings;
        /// <summary>
        /// Neither constructor nor ToXml reads or writes these two versions. They stay 0 unless
        /// assigned directly, and GetSdoVersions and GetHardwareModuleTypes use whatever value they
        /// hold.
        /// </summary>
        public int vSdoVersions;
        public int vHardwareModuleTypes;
        public int vCANDeviceSettings;
        /// <summary>
        /// Replaced by the parsed "trf" attribute in the XML constructor. It keeps TRF_02 only when
        /// built with the plain constructor.
        /// </summary>
        public PF.Mk5_Source.eTextResFormat TextResformat = PF.Mk5_Source.eTextResFormat.TRF_02;

        /// <summary>
        /// Builds an empty definition: a Mk5_Standard master module, no expansions, and every other
        /// field at its initializer (false, 0, -1 for DigitalInputsAmount, 100 for vCANAnaIn). The
        /// app is not checked for null.
        /// </summary>
        public ClsAppDefHardware(ClsApp app)
        {
            MasterModule = eMasterModule.Mk5_Standard;
            Expansions = new List<eExpansions>();
            Application = app;
        }

        /// <summary>
        /// Reads every field from the attributes and child elements of node. An absent required
        /// attribute makes .Value fail on the null that XmlAttributeCollection's indexer returns. A
        /// value Convert or Enum.Parse cannot read throws as well. Only a few attributes are caught
        /// or optional. Format gates use the application's own Dc5_Format, not a parameter.
        /// </summary>
        public ClsAppDefHardware(ClsApp app, XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            Application = app ?? throw new ArgumentNullException(nameof(app));

            Expansions = new List<eExpansions>();

            // Enum.Parse here is case-sensitive. The attribute must hold the exact enum name,
            // which is what ToXml writes via MasterModule.ToString().
            MasterModule = (eMasterModule)Enum.Parse(typeof(eMasterModule), node.Attributes["MasterModule"].Value);
            CalculatedInputsAmount = Convert.ToInt32(node.Attributes["CalculatedInputs"].Value);
            MsIdManStopped = Convert.ToInt32(node.Attributes["MsIdManStopped"].Value);
            MsIdShutdown = Convert.ToInt32(node.Attributes["MsIdShutdown"].Value);
            CCM_ID_Local = Convert.ToInt32(node.Attributes["CCM_ID_Local"].Value);
            // Convert.ToBoolean accepts "True"/"False" in any letter case, matching the
            // bool.ToString() text that ToXml writes.
            AnalService = Convert.ToBoolean(node.Attributes["AnalService"].Value);
            AnalProtection = Convert.ToBoolean(node.Attributes["AnalProtection"].Value);
            AnalStartCheck = Convert.ToBoolean(node.Attributes["AnalPermStart"].Value);
            AnalInputs = Convert.ToBoolean(node.Attributes["AnalInputs"].Value);
            DigiService = Convert.ToBoolean(node.Attributes["DigiService"].Value);
            DigiProtection = Convert.ToBoolean(node.Attributes["DigiProtection"].Value);
            DigiStartcheck = Convert.ToBoolean(node.Attributes["DigiPermStart"].Value);
            DigiInputs = Convert.ToBoolean(node.Attributes["DigiInputs"].Value);
            ServicePlan = Convert.ToBoolean(node.Attributes["ServicePlan"].Value);
            AnalInputUnits = Convert.ToBoolean(node.Attributes["AnInUnits"].Value);
            TestSettings = Convert.ToBoolean(node.Attributes["TestSettings"].Value);
            // The XML attribute is named ResVerif but fills MultiPurpose. ToXml writes
            // MultiPurpose back under the same name. If the attribute is missing or bad, the user
            // sees a message box, MultiPurpose stays false and loading goes on.
            try
            {
                MultiPurpose = Convert.ToBoolean(node.Attributes["ResVerif"].Value);
            }
            catch
            {
                MessageBox.Show("ResVerif not defined!");
            }
            // Same pattern as ResVerif. A missing or unreadable LogSA only shows a message box and
            // leaves LogSA false.
            try
            {
                LogSA = Convert.ToBoolean(node.Attributes["LogSA"].Value);
            }
            catch
            {
                MessageBox.Show("Log Special alarms not defined!");
            }

            // Files below format 5 have no AnaOut attribute, so AnalOutputs stays false for them.
            // ToXml uses the same gate when writing.
            if (Application.Dc5.Dc5_Format >= 5)
                AnalOutputs = Convert.ToBoolean(node.Attributes["AnaOut"].Value);

            vModuleDef = Convert.ToInt32(node.Attributes["vModuleDef"].Value);
            vAnaIn = Convert.ToInt32(node.Attributes["vAnaIn"].Value);
            vCalcAnaIn = Convert.ToInt32(node.Attributes["vCalcAnaIn"].Value);
            vDigiIn = Convert.ToInt32(node.Attributes["vDigiIn"].Value);
            vDigiOut = Convert.ToInt32(node.Attributes["vDigiOut"].Value);
            vAnaOut = Convert.ToInt32(node.Attributes["vAnaOut"].Value);
            vAnaProtServ = Convert.ToInt32(node.Attributes["vAnaProtServ"].Value);
            vDigiProtServ = Convert.ToInt32(node.Attributes["vDigiProtServ"].Value);
            // The attribute names use "PermStart" while the fields use "StartCheck". ToXml keeps
            // this mapping for both the flag and version pairs.
            vAnaStartCheck = Convert.ToInt32(node.Attributes["vAnaPermStart"].Value);
            vDigiStartCheck = Convert.ToInt32(node.Attributes["vDigiPermStart"].Value);
            vServicePlan = Convert.ToInt32(node.Attributes["vServicePlan"].Value);
            vGUID = Convert.ToInt32(node.Attributes["vGUID"].Value);
            vAnalInputUnits = Convert.ToInt32(node.Attributes["vAnInUnits"].Value);
            vTestSettings = Convert.ToInt32(node.Attributes["vTestSettings"].Value);
            // A missing or bad vResVerif shows a message box and leaves vMultiPurpose at 0, the
            // version then used by GetMultiPurpose.
            try
            {
                vMultiPurpose = Convert.ToInt32(node.Attributes["vResVerif"].Value);
            }
            catch
            {
                MessageBox.Show("vResVerif not defined!");
            }

            // Same tolerance for the "vCS" attribute: vCounterStatus stays 0 after the message
            // box.
            try
            {
                vCounterStatus = Convert.ToInt32(node.Attributes["vCS"].Value);
            }
            catch
            {
                MessageBox.Show("Counterstatus version not defined!");
            }

            // Each of these version attributes is required once its format is reached (5, 9, 14)
            // and ignored below it, leaving the field at 0.
            if (Application.Dc5.Dc5_Format >= 5)
                vSPM = Convert.ToInt32(node.Attributes["vSPM"].Value);

            if (Application.Dc5.Dc5_Format >= 9)
                vMobileAppCompat = Convert.ToInt32(node.Attributes["vMobileAppCompat"].Value);

            if (Application.Dc5.Dc5_Format >= 14)
                vWeekTimer = Convert.ToInt32(node.Attributes["vWeekTimer"].Value);

            // Read whenever present, whatever the format, and 0 when absent. ToXml writes it only
            // for target format 19 or higher.
            if (node.Attributes["vStepperMotor"] != null)
            {
                vStepperMotor = Convert.ToInt32(node.Attributes["vStepperMotor"].Value);
            }

            // Both conditions must hold. A format 26 file without the attribute keeps the -1
            // default.
            if (Application.Dc5.Dc5_Format >= 26 && node.Attributes["DigitalInputs"] != null)
            {
                DigitalInputsAmount = Convert.ToInt32(node.Attributes["DigitalInputs"].Value);
            }

            // An unknown or unparseable trf value is turned into a Core5Exception that names the
            // application file and the raw value, so the load stops.
            try
            {
                TextResformat = (PF.Mk5_Source.eTextResFormat)Enum.Parse(typeof(PF.Mk5_Source.eTextResFormat), node.Attributes["trf"].Value);
            }
            catch
            {
                throw new Core5Exception("The 'text resource format' of application " + app.FileName + " is out of date!\nTRF = " + node.Attributes["trf"].Value);
            }

            // Every child node is treated as an expansion, whatever its element name, and must
            // carry a Value attribute.
            foreach (XmlNode n in node.ChildNodes)
            {
                string expansionValue = n.Attributes["Value"].Value;

                // Enum.IsDefined with a string matches enum names exactly, case included. A
                // numeric string such as the ID that ToXml also writes is not accepted. Any
                // unknown name aborts the whole load.
                if (!Enum.IsDefined(typeof(eExpansions), expansionValue))
                {
                    throw new Core5Exception("Expansion Type " + expansionValue + " is not supported!");
                }

                // Expansions newer than the file's format are skipped without a message. For
                // example, at format 21, "STCValve" (needs 22) and "IODIN" (needs 26) are dropped
                // while "FITBearing" is kept. The when clause on the "or" case applies to both
                // names. ToXml also drops Cte.CANModules members below format 20, and this read
                // switch has no such case.
                switch (n.Attributes["Value"].Value)
                {
                    case "IO5" when (Application.Dc5.Dc5_Format < 19):
                    case "FITBearing" or "IONeos2" when (Application.Dc5.Dc5_Format < 21):
                    case "STCValve" when (Application.Dc5.Dc5_Format < 22):
                    case "CANDevice" when (Application.Dc5.Dc5_Format < 23):
                    case "IODIN" when (Application.Dc5.Dc5_Format < 26):
                        // Do not add..
                        break;

                    default:
                        // This parse cannot fail on the name, because IsDefined has already
                        // accepted it.
                        Expansions.Add((eExpansions)Enum.Parse(typeof(eExpansions), n.Attributes["Value"].Value));
                        break;
                }
            }

            // License flags arrive in steps. Formats 6 and 14 make their attributes required, and
            // format 18 adds three optional ones that stay false when absent.
            if (Application.Dc5.Dc5_Format >= 6)
            {
                LicEs4i = Convert.ToBoolean(node.Attributes["LicEs4i"].Value);
                LicEs6i = Convert.ToBoolean(node.Attributes["LicEs6i"].Value);
                LicEs6 = Convert.ToBoolean(node.Attributes["LicEs6"].Value);
            }

            if (Application.Dc5.Dc5_Format >= 14)
                LicEs16v = Convert.ToBoolean(node.Attributes["LicEs16v"].Value);

            if (Application.Dc5.Dc5_Format >= 18)
            {
                if (node.Attributes["LicEq2i"] != null)
                    LicEq2i = Convert.ToBoolean(node.Attributes["LicEq2i"].Value);

                if (node.Attributes["LicEq4i"] != null)
                    LicEq4i = Convert.ToBoolean(node.Attributes["LicEq4i"].Value);

                if (node.Attributes["LicEq6i"] != null)
                    LicEq6i = Convert.ToBoolean(node.Attributes["LicEq6i"].Value);
            }

            // From format 20 all ten CAN, drain and ICS attributes are required. Below it, the
            // flags stay false, vCANAnaIn stays 100 and the other versions stay 0.
            if (Application.Dc5.Dc5_Format >= 20)
            {
                CANAnaIn = Convert.ToBoolean(node.Attributes["CANAnaIn"].Value);
                CANModInfo = Convert.ToBoolean(node.Attributes["CANModInfo"].Value);
                CANModSettings = Convert.ToBoolean(node.Attributes["CANModSettings"].Value);
                DrainModSettings = Convert.ToBoolean(node.Attributes["DrainModSettings"].Value);
                ICSModSettings = Convert.ToBoolean(node.Attributes["ICSModSettings"].Value);
                vCANAnaIn = Convert.ToInt32(node.Attributes["vCANAnaIn"].Value);
                vCANModInfo = Convert.ToInt32(node.Attributes["vCANModInfo"].Value);
                vCANModSettings = Convert.ToInt32(node.Attributes["vCANModSettings"].Value);
                vDrainModSettings = Convert.ToInt32(node.Attributes["vDrainModSettings"].Value);
                vICSModSettings = Convert.ToInt32(node.Attributes["vICSModSettings"].Value);
            }

            // TryParse sets false or 0 when the text is missing (?.Value gives null) or
            // unreadable, without throwing. vFITChannel has no null-conditional, so its attribute
            // must be present from format 21 on.
            if (Application.Dc5.Dc5_Format >= 21)
            {
                bool.TryParse(node.Attributes["FITModSettings"]?.Value, out FITModSettings);
                int.TryParse(node.Attributes["vFITChannel"].Value, out vFITChannel);
                int.TryParse(node.Attributes["vFITModSettings"]?.Value, out vFITModSettings);
            }

            // All five format 22 attributes are optional. A missing or bad one leaves false or 0.
            if (Application.Dc5.Dc5_Format >= 22)
            {
                int.TryParse(node.Attributes["vFITChannelProtection"]?.Value, out vFITChannelProtection);
                bool.TryParse(node.Attributes["STCValveSettings"]?.Value, out STCValveSettings);
                int.TryParse(node.Attributes["vSTCValveSettings"]?.Value, out vSTCValveSettings);
                bool.TryParse(node.Attributes["IO2PlusSettings"]?.Value, out IO2PlusSettings);
                int.TryParse(node.Attributes["vIO2PlusSettings"]?.Value, out vIO2PlusSettings);
            }

            // Optional from format 23. Below that, or if absent, vCANDeviceSettings is 0 and
            // GetCANDeviceSettings looks up version 0.
            if (Application.Dc5.Dc5_Format >= 23)
            {
                int.TryParse(node.Attributes["vCANDeviceSettings"]?.Value, out vCANDeviceSettings);
            }
        }

        /// <summary>
        /// Builds a new "Hardware" element for the target dc5Format without changing any field.
        /// Downgrades affect only the written text. appName is used in the master module messages,
        /// while the "Setting lost" messages use Application.FileName. All attributes are created
        /// first, but only those the format permits are appended. The others are simply discarded.
        /// </summary>
        internal XmlNode ToXml(XmlDocument xmlDocument, string nameSpace, string appName, int dc5Format)
        {
            XmlNode node = xmlDocument.CreateNode(XmlNodeType.Element, "Hardware", nameSpace);

            XmlAttribute MasterModuleA = xmlDocument.CreateAttribute("MasterModule");
            XmlAttribute AnalServiceA = xmlDocument.CreateAttribute("AnalService");
            XmlAttribute AnalProtectionA = xmlDocument.CreateAttribute("AnalProtection");
            XmlAttribute AnalStartCheckA = xmlDocument.CreateAttribute("AnalPermStart");
            XmlAttribute AnalInputsA = xmlDocument.CreateAttribute("AnalInputs");
            XmlAttribute CANAnaInA = xmlDocument.CreateAttribute("CANAnaIn");
            XmlAttribute CANModInfoA = xmlDocument.CreateAttribute("CANModInfo");
            XmlAttribute CANModSettingsA = xmlDocument.CreateAttribute("CANModSettings");
            XmlAttribute DrainModSettingsA = xmlDocument.CreateAttribute("DrainModSettings");
            XmlAttribute ICSModSettingsA = xmlDocument.CreateAttribute("ICSModSettings");
            XmlAttribute FITModSettingsA = xmlDocument.CreateAttribute("FITModSettings");
            XmlAttribute STCValveSettingsA = xmlDocument.CreateAttribute("STCValveSettings");
            XmlAttribute IO2PlusSettingsA = xmlDocument.CreateAttribute("IO2PlusSettings");
            XmlAttribute DigiServiceA = xmlDocument.CreateAttribute("DigiService");
            XmlAttribute DigiProtectionA = xmlDocument.CreateAttribute("DigiProtection");
            XmlAttribute DigiStartCheckA = xmlDocument.CreateAttribute("DigiPermStart");
            XmlAttribute DigiInputsA = xmlDocument.CreateAttribute("DigiInputs");
            XmlAttribute ServicePlanA = xmlDocument.CreateAttribute("ServicePlan");
            XmlAttribute AnaInUnitsA = xmlDocument.CreateAttribute("AnInUnits");
            XmlAttribute TestSettingsA = xmlDocument.CreateAttribute("TestSettings");
            XmlAttribute ResVerifA = xmlDocument.CreateAttribute("ResVerif");
            XmlAttribute LogSAA = xmlDocument.CreateAttribute("LogSA");
            XmlAttribute AnaOutA = xmlDocument.CreateAttribute("AnaOut");
            XmlAttribute CalculatedInputsA = xmlDocument.CreateAttribute("CalculatedInputs");
            XmlAttribute DigitalInputsA = xmlDocument.CreateAttribute("DigitalInputs");
            XmlAttribute MsIdManStoppedA = xmlDocument.CreateAttribute("MsIdManStopped");
            XmlAttribute MsIdShutdownA = xmlDocument.CreateAttribute("MsIdShutdown");
            XmlAttribute CCM_ID_LocalA = xmlDocument.CreateAttribute("CCM_ID_Local");
            XmlAttribute TrfA = xmlDocument.CreateAttribute("trf");
            XmlAttribute vModuleDefA = xmlDocument.CreateAttribute("vModuleDef");
            XmlAttribute vAnaInA = xmlDocument.CreateAttribute("vAnaIn");
            XmlAttribute vCANAnaInA = xmlDocument.CreateAttribute("vCANAnaIn");
            XmlAttribute vCalcAnaInA = xmlDocument.CreateAttribute("vCalcAnaIn");
            XmlAttribute vDigiInA = xmlDocument.CreateAttribute("vDigiIn");
            XmlAttribute vDigiOutA = xmlDocument.CreateAttribute("vDigiOut");
            XmlAttribute vAnaOutA = xmlDocument.CreateAttribute("vAnaOut");
            XmlAttribute vAnaProtServA = xmlDocument.CreateAttribute("vAnaProtServ");
            XmlAttribute vDigiProtServA = xmlDocument.CreateAttribute("vDigiProtServ");
            XmlAttribute vAnaPermStartA = xmlDocument.CreateAttribute("vAnaPermStart");
            XmlAttribute vDigiPermStartA = xmlDocument.CreateAttribute("vDigiPermStart");
            XmlAttribute vServicePlanA = xmlDocument.CreateAttribute("vServicePlan");
            XmlAttribute vAnInUnitsA = xmlDocument.CreateAttribute("vAnInUnits");
            XmlAttribute vTestSettingsA = xmlDocument.CreateAttribute("vTestSettings");
            XmlAttribute vWeekTimerA = xmlDocument.CreateAttribute("vWeekTimer");
            XmlAttribute vCANModInfoA = xmlDocument.CreateAttribute("vCANModInfo");
            XmlAttribute vCANModSettingsA = xmlDocument.CreateAttribute("vCANModSettings");
            XmlAttribute vCANDeviceSettingsA = xmlDocument.CreateAttribute("vCANDeviceSettings");
            XmlAttribute vDrainModSettingsA = xmlDocument.CreateAttribute("vDrainModSettings");
            XmlAttribute vICSModSettingsA = xmlDocument.CreateAttribute("vICSModSettings");
            XmlAttribute vFITModSettingsA = xmlDocument.CreateAttribute("vFITModSettings");
            XmlAttribute vSTCValveSettingsA = xmlDocument.CreateAttribute("vSTCValveSettings");
            XmlAttribute vIO2PlusSettingsA = xmlDocument.CreateAttribute("vIO2PlusSettings");
            XmlAttribute vGUIDA = xmlDocument.CreateAttribute("vGUID");
            XmlAttribute vResVerifA = xmlDocument.CreateAttribute("vResVerif");
            XmlAttribute vCSA = xmlDocument.CreateAttribute("vCS");
            XmlAttribute vSPMA = xmlDocument.CreateAttribute("vSPM");
            XmlAttribute vFITChannelA = xmlDocument.CreateAttribute("vFITChannel");
            XmlAttribute vFITChannelProtectionA = xmlDocument.CreateAttribute("vFITChannelProtection");
            XmlAttribute vStepperMotorA = xmlDocument.CreateAttribute("vStepperMotor");
            XmlAttribute vMobileAppCompatA = xmlDocument.CreateAttribute("vMobileAppCompat");

            // Only the first matching branch runs. For example, Mk5_Gateway at format 3 is written
            // as "Mk5_Standard" with a warning. Mk5_DIN below 10 and Mk5_StandardPlus below 11
            // fall back the same way.
            if (dc5Format < 5 && MasterModule == eMasterModule.Mk5_Gateway)
            {
                MessageBox.Show($"Application {appName} :\n\nGateway is only supported in DataCore format 5 or higher !", "DC format issue...");
                MasterModuleA.Value = eMasterModule.Mk5_Standard.ToString();
            }
            else if (dc5Format < 10 && MasterModule == eMasterModule.Mk5_DIN)
            {
                MessageBox.Show($"Application {appName} :\n\nDIN is only supported in DataCore format 10 or higher !", "DC format issue...");
                MasterModuleA.Value = eMasterModule.Mk5_Standard.ToString();
            }
            else if (dc5Format < 11 && MasterModule == eMasterModule.Mk5_StandardPlus)
            {
                MessageBox.Show($"Application {appName} :\n\nStandardPlus is only supported in DataCore format 11 or higher !", "DC format issue...");
                MasterModuleA.Value = eMasterModule.Mk5_Standard.ToString();
            }
            else if (dc5Format < 16
                 && (MasterModule == eMasterModule.Mk5s_Touch
                 || MasterModule == eMasterModule.Mk5s_TouchNoIO
                 || MasterModule == eMasterModule.Mk5s_TouchSSR
                 || MasterModule == eMasterModule.Mk5s_Swipe
                 || MasterModule == eMasterModule.Mk5s_SwipePlus))
            {
                switch (MasterModule)
                {
                    case eMasterModule.Mk5s_Touch:
                        MessageBox.Show($"Application {appName} :\n\nMk5s_Touch is only supported in DataCore format 16 or higher !", "DC format issue...");
                        MasterModuleA.Value = eMasterModule.Mk5_Graphic.ToString();
                        break;
                    case eMasterModule.Mk5s_TouchNoIO:
                        MessageBox.Show($"Application {appName} :\n\nMk5s_TouchNoIO is only supported in DataCore format 16 or higher !", "DC format issue...");
                        MasterModuleA.Value = eMasterModule.Mk5_Graphic.ToString();
                        break;
                    case eMasterModule.Mk5s_TouchSSR:
                        MessageBox.Show($"Application {appName} :\n\nMk5s_TouchSSR is only supported in DataCore format 16 or higher !", "DC format issue...");
                        MasterModuleA.Value = eMasterModule.Mk5_Graphic.ToString();
                        break;
                    case eMasterModule.Mk5s_Swipe:
                        MessageBox.Show($"Application {appName} :\n\nMk5s_Swipe is only supported in DataCore format 16 or higher !", "DC format issue...");
                        MasterModuleA.Value = eMasterModule.Mk5_Standard.ToString();
                        break;
                    case eMasterModule.Mk5s_SwipePlus:
                        MessageBox.Show($"Application {appName} :\n\nMk5s_SwipePlus is only supported in DataCore format 16 or higher !", "DC format issue...");
                        MasterModuleA.Value = eMasterModule.Mk5_StandardPlus.ToString();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Any other module, or a supported one, is written under its own enum name, which
                // the constructor's Enum.Parse reads back.
                MasterModuleA.Value = MasterModule.ToString();
            }

            // Values are filled for every attribute, including ones the format checks below may
            // leave out. bool.ToString() gives "True"/"False".
            AnalServiceA.Value = AnalService.ToString();
            AnalProtectionA.Value = AnalProtection.ToString();
            AnalStartCheckA.Value = AnalStartCheck.ToString();
            AnalInputsA.Value = AnalInputs.ToString();
            CANAnaInA.Value = CANAnaIn.ToString();
            CANModInfoA.Value = CANModInfo.ToString();
            CANModSettingsA.Value = CANModSettings.ToString();
            DrainModSettingsA.Value = DrainModSettings.ToString();
            ICSModSettingsA.Value = ICSModSettings.ToString();
            FITModSettingsA.Value = FITModSettings.ToString();
            STCValveSettingsA.Value = STCValveSettings.ToString();
            IO2PlusSettingsA.Value = IO2PlusSettings.ToString();
            DigiServiceA.Value = DigiService.ToString();
            DigiProtectionA.Value = DigiProtection.ToString();
            DigiStartCheckA.Value = DigiStartcheck.ToString();
            DigiInputsA.Value = DigiInputs.ToString();
            ServicePlanA.Value = ServicePlan.ToString();
            AnaInUnitsA.Value = AnalInputUnits.ToString();
            TestSettingsA.Value = TestSettings.ToString();
            // MultiPurpose and vMultiPurpose go out under the ResVerif names, mirroring the
            // constructor.
            ResVerifA.Value = MultiPurpose.ToString();
            LogSAA.Value = LogSA.ToString();
            AnaOutA.Value = AnalOutputs.ToString();
            vCANDeviceSettingsA.Value = vCANDeviceSettings.ToString();
            CalculatedInputsA.Value = CalculatedInputsAmount.ToString();
            DigitalInputsA.Value = DigitalInputsAmount.ToString();
            MsIdManStoppedA.Value = MsIdManStopped.ToString();
            MsIdShutdownA.Value = MsIdShutdown.ToString();
            CCM_ID_LocalA.Value = CCM_ID_Local.ToString();
            TrfA.Value = TextResformat.ToString();
            vModuleDefA.Value = vModuleDef.ToString();
            vAnaInA.Value = vAnaIn.ToString();
            vCANAnaInA.Value = vCANAnaIn.ToString();
            vCalcAnaInA.Value = vCalcAnaIn.ToString();
            vDigiInA.Value = vDigiIn.ToString();
            vDigiOutA.Value = vDigiOut.ToString();
            vAnaOutA.Value = vAnaOut.ToString();
            vAnaProtServA.Value = vAnaProtServ.ToString();
            vDigiProtServA.Value = vDigiProtServ.ToString();
            vAnaPermStartA.Value = vAnaStartCheck.ToString();
            vDigiPermStartA.Value = vDigiStartCheck.ToString();
            vServicePlanA.Value = vServicePlan.ToString();
            vAnInUnitsA.Value = vAnalInputUnits.ToString();
            vTestSettingsA.Value = vTestSettings.ToString();
            vWeekTimerA.Value = vWeekTimer.ToString();
            vCANModInfoA.Value = vCANModInfo.ToString();
            vCANModSettingsA.Value = vCANModSettings.ToString();
            vDrainModSettingsA.Value = vDrainModSettings.ToString();
            vICSModSettingsA.Value = vICSModSettings.ToString();
            vFITModSettingsA.Value = vFITModSettings.ToString();
            vSTCValveSettingsA.Value = vSTCValveSettings.ToString();
            vIO2PlusSettingsA.Value = vIO2PlusSettings.ToString();
            vGUIDA.Value = vGUID.ToString();
            vResVerifA.Value = vMultiPurpose.ToString();
            vCSA.Value = vCounterStatus.ToString();
            vSPMA.Value = vSPM.ToString();
            vFITChannelA.Value = vFITChannel.ToString();
            vFITChannelProtectionA.Value = vFITChannelProtection.ToString();
            vStepperMotorA.Value = vStepperMotor.ToString();
            vMobileAppCompatA.Value = vMobileAppCompat.ToString();
            
            // These attributes are appended for every target format, matching the ones the
            // constructor reads without a format check.
            node.Attributes.Append(MasterModuleA);
            node.Attributes.Append(AnalServiceA);
            node.Attributes.Append(AnalProtectionA);
            node.Attributes.Append(AnalStartCheckA);
            node.Attributes.Append(AnalInputsA);
            node.Attributes.Append(DigiServiceA);
            node.Attributes.Append(DigiProtectionA);
            node.Attributes.Append(DigiStartCheckA);
            node.Attributes.Append(DigiInputsA);
            node.Attributes.Append(ServicePlanA);
            node.Attributes.Append(AnaInUnitsA);
            node.Attributes.Append(TestSettingsA);
            node.Attributes.Append(ResVerifA);
            node.Attributes.Append(LogSAA);
            // Same format 5 gate as the constructor uses for reading AnaOut.
            if (dc5Format >= 5)
                node.Attributes.Append(AnaOutA);
            node.Attributes.Append(CalculatedInputsA);
            node.Attributes.Append(MsIdManStoppedA);
            node.Attributes.Append(MsIdShutdownA);
            node.Attributes.Append(CCM_ID_LocalA);
            node.Attributes.Append(TrfA);
            node.Attributes.Append(vModuleDefA);
            node.Attributes.Append(vAnaInA);
            node.Attributes.Append(vCalcAnaInA);
            node.Attributes.Append(vDigiInA);
            node.Attributes.Append(vDigiOutA);
            node.Attributes.Append(vAnaOutA);
            node.Attributes.Append(vAnaProtServA);
            node.Attributes.Append(vDigiProtServA);
            node.Attributes.Append(vAnaPermStartA);
            node.Attributes.Append(vDigiPermStartA);
            node.Attributes.Append(vServicePlanA);
            node.Attributes.Append(vAnInUnitsA);
            node.Attributes.Append(vTestSettingsA);
            node.Attributes.Append(vGUIDA);
            node.Attributes.Append(vResVerifA);
            node.Attributes.Append(vCSA);
            // License flags are written through Core5Funcs.AppendAtt rather than pre-created
            // attributes. The format gates 6, 14 and 18 match the read side, so a round trip at
            // the same format keeps them.
            if (dc5Format >= 6)
            {
                Core5Funcs.AppendAtt(xmlDocument, node, "LicEs4i", LicEs4i.ToString());
                Core5Funcs.AppendAtt(xmlDocument, node, "LicEs6i", LicEs6i.ToString());
                Core5Funcs.AppendAtt(xmlDocument, node, "LicEs6", LicEs6.ToString());
            }
            if (dc5Format >= 14)
            {
                Core5Funcs.AppendAtt(xmlDocument, node, "LicEs16v", LicEs16v.ToString());
            }
            if (dc5Format >= 18)
            {
                Core5Funcs.AppendAtt(xmlDocument, node, "LicEq2i", LicEq2i.ToString());
                Core5Funcs.AppendAtt(xmlDocument, node, "LicEq4i", LicEq4i.ToString());
                Core5Funcs.AppendAtt(xmlDocument, node, "LicEq6i", LicEq6i.ToString());
            }

            // vSPM needs format 5, as on the read side.
            if (dc5Format >= 5)
                node.Attributes.Append(vSPMA);

            // The constructor accepts vStepperMotor at any format, but it is only written for
            // format 19 or higher.
            if (dc5Format >= 19)
            {
                node.Attributes.Append(vStepperMotorA);
            }

            // Below format 9 the attribute is left out. A warning appears only if the value is
            // non-zero, because 0 is also what loading an older file produces.
            if (dc5Format >= 9)
            {
                node.Attributes.Append(vMobileAppCompatA);
            }
            else
            {
                if (vMobileAppCompat != 0)
                    MessageBox.Show("Setting lost: Application " + Application.FileName + " Mobile App Compatibility.\n\nThis is only supported in DataCore format 9 and higher!");
            }

            // Same rule for the week timer version at format 14: a non-zero value dropped for an
            // older format triggers a warning.
            if (dc5Format >= 14)
            {
                node.Attributes.Append(vWeekTimerA);
            }
            else
            {
                if (vWeekTimer != 0)
                    MessageBox.Show("Setting lost: Application " + Application.FileName + " WeekTimer versioning.\n\nThis is only supported in DataCore format 14 and higher!");
            }

            // From format 20 the full CAN, drain and ICS group is written, matching the block the
            // constructor requires from that format.
            if (dc5Format >= 20)
            {
                node.Attributes.Append(CANAnaInA);
                node.Attributes.Append(CANModInfoA);
                node.Attributes.Append(CANModSettingsA);
                node.Attributes.Append(DrainModSettingsA);
                node.Attributes.Append(ICSModSettingsA);
                node.Attributes.Append(vCANAnaInA);
                node.Attributes.Append(vCANModInfoA);
                node.Attributes.Append(vCANModSettingsA);
                node.Attributes.Append(vDrainModSettingsA);
                node.Attributes.Append(vICSModSettingsA);
            }

            // The format 21 FIT attributes, including vFITChannel, which the constructor requires
            // from that format.
            if (dc5Format >= 21)
            {
                node.Attributes.Append(vFITChannelA);
                node.Attributes.Append(FITModSettingsA);
                node.Attributes.Append(vFITModSettingsA);
            }

            // Format 22 adds the FIT protection, STC valve and IO2Plus attributes.
            if (dc5Format >= 22)
            {
                node.Attributes.Append(vFITChannelProtectionA);
                node.Attributes.Append(STCValveSettingsA);
                node.Attributes.Append(vSTCValveSettingsA);
                node.Attributes.Append(IO2PlusSettingsA);
                node.Attributes.Append(vIO2PlusSettingsA);
            }

            // Format 23 adds vCANDeviceSettings, and format 26 adds DigitalInputs.
            if (dc5Format >= 23)
            {
                node.Attributes.Append(vCANDeviceSettingsA);
            }

            if (dc5Format >= 26)
            {
                node.Attributes.Append(DigitalInputsA);
            }

            // Expansions the target format cannot carry are skipped without any message, unlike a
            // downgraded master module. The canDev case is a type pattern that matches any value
            // in Cte.CANModules when the format is below 20. For example, at format 20, IODIN is
            // dropped (needs 26) and IO5 is written.
            foreach (eExpansions e in Expansions)
            {
                switch (e)
                {
                    case eExpansions.IO5 when (dc5Format < 19):
                    case eExpansions canDev when (Cte.CANModules.Contains(canDev) && dc5Format < 20):
                    case eExpansions.FITBearing when (dc5Format < 21):
                    case eExpansions.IONeos2 when (dc5Format < 21):
                    case eExpansions.STCValve when (dc5Format < 22):
                    case eExpansions.CANDevice when (dc5Format < 23):
                    case eExpansions.IODIN when (dc5Format < 26):
                        // Do not write..
                        break;

                    default:
                        XmlNode expansionNode = CreateExpansionNode(xmlDocument, e, nameSpace);
                        node.AppendChild(expansionNode);
                        break;
                }
            }

            return node;
        }

        /// <summary>
        /// Writes one "Expansion" element. Value holds the enum name, which the constructor parses.
        /// ID holds the numeric enum value, which the constructor does not read.
        /// </summary>
        private XmlNode CreateExpansionNode(XmlDocument xmlDocument, eExpansions expansion, string nameSpace)
        {
            XmlNode expansionNode = xmlDocument.CreateNode(XmlNodeType.Element, "Expansion", nameSpace);
            XmlAttribute expansionValueA = xmlDocument.CreateAttribute("Value");
            expansionValueA.Value = expansion.ToString();
            expansionNode.Attributes.Append(expansionValueA);
            XmlAttribute expansionIdA = xmlDocument.CreateAttribute("ID");
            expansionIdA.Value = ((int)expansion).ToString();
            expansionNode.Attributes.Append(expansionIdA);
            return expansionNode;
        }

        /// <summary>
        /// Each Get* method passes a fixed four-hex-digit index string and the matching stored
        /// version to the SdoDefs indexer. A changed version field therefore changes which
        /// definition is returned.
        /// </summary>
        public ClsSdoDef GetModuleDef()
        {
            return Application.Dc5.SdoDefs["2001", vModuleDef];
        }

        public ClsSdoDef GetAnaIn()
        {
            return Application.Dc5.SdoDefs["2010", vAnaIn];
        }

        /// <summary>
        /// Uses the same index "2010" as GetAnaIn. The two differ only by version, vCANAnaIn versus
        /// vAnaIn.
        /// </summary>
        public ClsSdoDef GetCANAnaIn()
        {
            return Application.Dc5.SdoDefs["2010", vCANAnaIn];
        }

        public ClsSdoDef GetCalcAnaIn()
        {
            return Application.Dc5.SdoDefs["2090", vCalcAnaIn];
        }

        public ClsSdoDef GetDigiIn()
        {
            return Application.Dc5.SdoDefs["20B0", vDigiIn];
        }

        public ClsSdoDef GetDigiOut()
        {
            return Application.Dc5.SdoDefs["2100", vDigiOut];
        }

        public ClsSdoDef GetAnaOut()
        {
            return Application.Dc5.SdoDefs["2150", vAnaOut];
        }

        public ClsSdoDef GetAnaProtServ()
        {
            return Application.Dc5.SdoDefs["2170", vAnaProtServ];
        }

        public ClsSdoDef GetDigiProtServ()
        {
            return Application.Dc5.SdoDefs["2270", vDigiProtServ];
        }

        public ClsSdoDef GetAnaStartCheck()
        {
            return Application.Dc5.SdoDefs["22C0", vAnaStartCheck];
        }

        public ClsSdoDef GetDigiStartCheck()
        {
            return Application.Dc5.SdoDefs["22E0", vDigiStartCheck];
        }

        public ClsSdoDef GetCANModuleInfo()
        {
            return Application.Dc5.SdoDefs["2930", vCANModInfo];
        }

        public ClsSdoDef GetCANModuleSettings()
        {
            return Application.Dc5.SdoDefs["2931", vCANModSettings];
        }

        public ClsSdoDef GetCANDeviceSettings()
        {
            return Application.Dc5.SdoDefs["2968", vCANDeviceSettings];
        }

        public ClsSdoDef GetDrainModuleSettings()
        {
            return Application.Dc5.SdoDefs["294A", vDrainModSettings];
        }

        public ClsSdoDef GetICSModuleSettings()
        {
            return Application.Dc5.SdoDefs["2950", vICSModSettings];
        }

        public ClsSdoDef GetFITModuleSettings()
        {
            return Application.Dc5.SdoDefs["2542", vFITModSettings];
        }

        public ClsSdoDef GetSTCValveSettings()
        {
            return Application.Dc5.SdoDefs["2958", vSTCValveSettings];
        }

        public ClsSdoDef GetIO2PlusSettings()
        {
            return Application.Dc5.SdoDefs["25F1", vIO2PlusSettings];
        }

        public ClsSdoDef GetServicePlan()
        {
            return Application.Dc5.SdoDefs["2602", vServicePlan];
        }

        public ClsSdoDef GetAnaInputUnits()
        {
            return Application.Dc5.SdoDefs["260B", vAnalInputUnits];
        }

        public ClsSdoDef GetGUID()
        {
            return Application.Dc5.SdoDefs["2614", vGUID];
        }

        public ClsSdoDef GetTestSettings()
        {
            return Application.Dc5.SdoDefs["2605", vTestSettings];
        }

        public ClsSdoDef GetWeekTimer()
        {
            return Application.Dc5.SdoDefs["260D", vWeekTimer];
        }

        public ClsSdoDef GetMultiPurpose()
        {
            return Application.Dc5.SdoDefs["2616", vMultiPurpose];
        }

        public ClsSdoDef GetSPM()
        {
            return Application.Dc5.SdoDefs["2560", vSPM];
        }

        public ClsSdoDef GetFITChannel()
        {
            return Application.Dc5.SdoDefs["2544", vFITChannel];
        }

        public ClsSdoDef GetFITChannelProtection()
        {
            // Convert.ToString(0x2970, 16) gives the string "2970", the same form as the literal
            // keys used by the other methods.
            return Application.Dc5.SdoDefs[Convert.ToString(0x2970, 16), vFITChannelProtection];
        }

        public ClsSdoDef GetStepperMotor()
        {
            return Application.Dc5.SdoDefs["27C0", vStepperMotor];
        }

        /// <summary>
        /// The version comes only from direct assignment, because XML loading does not set it.
        /// </summary>
        public ClsSdoDef GetSdoVersions()
        {
            return Application.Dc5.SdoDefs["2990", vSdoVersions];
        }

        public ClsSdoDef GetHardwareModuleTypes()
        {
            return Application.Dc5.SdoDefs["2994", vHardwareModuleTypes];
        }

        /// <summary>
        /// Joins expansion names with "\n" and trims the trailing newline. For example, [IO5,
        /// IODIN] gives "IO5\nIODIN", and an empty list gives an empty string.
        /// </summary>
        public string ExpansionsToString()
        {
            string result = string.Empty;
            foreach (eExpansions expansion in Expansions)
            {
                result += expansion + "\n";
            }

            return result.TrimEnd('\n');
        }

        /// <summary>
        /// Pairs names and values by position. Enum.GetNames and Enum.GetValues both return members
        /// sorted by value, so each enum's names line up with its own values before the two lists
        /// are joined. A numeric value that occurs twice, in both enums or as an alias, makes
        /// ToDictionary throw. The dictionary is rebuilt on every call.
        /// </summary>
        static private Dictionary<int, string> GetAllModuleTypes()
        {
            List<string> names = Enum.GetNames(typeof(eMasterModule)).ToList();
            names.AddRange(Enum.GetNames(typeof(eExpansions)).ToList());
            List<int> values = Enum.GetValues(typeof(eMasterModule)).Cast<int>().ToList();
            values.AddRange(Enum.GetValues(typeof(eExpansions)).Cast<int>().ToList());
            return values.Zip(names, (k, v) => new { k, v }).ToDictionary(x => x.k, x => x.v);
        }

        /// <summary>
        /// Looks up a numeric module code across master module and expansion values. For example, a
        /// code defined in neither enum returns "N/A".
        /// </summary>
        static public string ModuleTypeCodeToDescription(int moduleCode)
        {
            return GetAllModuleTypes().TryGetValue(moduleCode, out string description) ? description : "N/A";
        }

        /// <summary>
        /// True only for the five Mk5s_ master modules, the same five that ToXml renames below
        /// format 16.
        /// </summary>
        public bool HasInternalClock()
        {
            switch (MasterModule)
            {
                case eMasterModule.Mk5s_Touch:
                case eMasterModule.Mk5s_Swipe:
                case eMasterModule.Mk5s_SwipePlus:
                case eMasterModule.Mk5s_TouchNoIO:
                case eMasterModule.Mk5s_TouchSSR:
                    return true;
            }

            return false;
        }
    }
}
