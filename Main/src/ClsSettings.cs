/*
 * Holds the program's configuration in two forms. ClsSettings is shaped for XmlSerializer: each
 * property maps to a fixed element under a PDP_Settings root, and a settings file is read or
 * written by serializing the whole object. ProjectSettings forwards each of its properties to the
 * application's Settings.Default store. Changes there stay in memory until SaveSettings persists
 * them, and UpgradeSettings carries stored values over from an earlier build.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Main.Properties;
using Mk5LibCom;
using System.Xml;

namespace Main
{
  /// <summary>
  /// The root name and the element names below are the file format. Changing the root name makes
  /// existing files fail to load. Changing an element name leaves that property at its default when
  /// an older file is read.
  /// </summary>
  [XmlRootAttribute("PDP_Settings", Namespace = "", IsNullable = false)]

  public class ClsSettings
  {
    [XmlElement("PDP_SettFormat")] public Int32 Format { get; set; }
    [XmlElement("SettingsVersion")] public Int32 SettingsVersion { get; set; }
    
    [XmlElement("Download")] public Boolean Download { get; set; }
    [XmlElement("CardName")] public String CardName { get; set; }
    /// <summary>
    /// Several element names differ from their property names (ContAddr, AlDownOs, Relaistest);
    /// files contain the XML name, not the property name.
    /// </summary>
    [XmlElement("ContAddr")] public string DefControllerIpAddress { get; set; }
    [XmlElement("AlDownOs")] public bool AlwaysDownloadOs { get; set; }
    [XmlElement("Sensortest")] public bool SensorTest { get; set; }
    [XmlElement("AI_DisconnectedCheck")] public bool AI_DisconnectedCheck { get; set; }
    [XmlElement("SensorOneByOneTest")] public bool SensorOneByOneTest { get; set; }
    [XmlElement("Relaistest")] public bool RelaisTest { get; set; }
    [XmlElement("RelaistestUserRedo")] public bool RelaisTestUserCanRedo { get; set; }
    [XmlElement("ExpansionTest")] public bool ExpansionTest { get; set; }
    [XmlElement("AllowManualDownload")] public bool AllowManualDownload { get; set; }
    [XmlElement("UseTestUnits")] public bool UseTestUnits { get; set; }
    [XmlElement("CheckSerialAndModel")] public bool CheckSerialAndModel { get; set; }
    [XmlElement("UpdateCOP")] public bool UpdateCOP { get; set; }
    /// <summary>
    /// XmlSerializer constructs the object before reading, so this initializer stands whenever a
    /// file has no RetainLss element. Only an explicit false turns it off.
    /// </summary>
    [XmlElement("RetainLss")] public bool RetainLss { get; set; } = true;


    [XmlElement("TestMode")] public String TestMode { get; set; }
    [XmlElement("TestTime")] public decimal TestTime { get; set; }

    [XmlElement("SpecialTestunits")] public String SpecialTestUnits { get; set; }

    [XmlElement("TestLanguage")] public String TestLanguage { get; set; }


    /// <summary>
    /// Kept out of serialization itself and carried through TestUpdateAsText; it stays null when
    /// the file has no TestUpdate element.
    /// </summary>
    [XmlIgnore] public bool? TestUpdate { get; set; }
    [XmlElement("TestUpdate")]
    public string TestUpdateAsText
    {
      // A null TestUpdate yields a null string, which XmlSerializer leaves out, so null
      // round-trips as an absent element; true and false are written as True and False.
      get => TestUpdate?.ToString();
      // An empty element such as <TestUpdate/> counts as true. Any other text must parse
      // case-insensitively as True or False, otherwise bool.Parse throws and the load fails.
      set => TestUpdate = string.IsNullOrEmpty(value) ? true : bool.Parse(value);
    }

    [XmlElement("GuaranteedLanguages")] public String GuaranteedLanguages { get; set; }

    
    /// <summary>
    /// A public field with no attribute; XmlSerializer still includes public fields, under the
    /// element name BCTimeout.
    /// </summary>
    public decimal BCTimeout;
    [XmlElement("TcpTimeOut")] public decimal TcpTimeOut { get; set; }
    [XmlElement("ControllerTimeOut")] public decimal ControllerTimeOut { get; set; }
    [XmlElement("ResetTimeOut")] public decimal ResetTimeOut { get; set; }
    [XmlElement("ScanTimeOut")] public decimal ScanTimeOut { get; set; }
    [XmlElement("MaxSnLength")] public decimal MaxSnLength { get; set; }
    [XmlElement("MinSnLength")] public decimal MinSnLength { get; set; }
    [XmlElement("AllowPing")] public bool AllowPing { get; set; }

    [XmlElement("VerifyFTP")] public bool VerifyFTP { get; set; }

    /// <summary>
    /// Each entry is written as its own Database element directly under the root, with no wrapping
    /// list element.
    /// </summary>
    [XmlElement("Database")] public List<string> Databases { get; set; }

    [XmlElement("SpecialsFolder")] public string SpecialsFolder { get; set; }

    [XmlElement("DisableDownloadPlus")]
    public bool DisableDownloadPlus { get; set; }

    [XmlElement("RetrieveProductDef")] public string RetrieveProductDef { get; set; }

    [XmlElement("FileServerFolder")] public string FileServerFolder { get; set; }

    [XmlElement("ServiceConnectLink")] public string ServiceConnectLink { get; set; }

    [XmlElement("DoPnvDownload")] public bool DoPnvDownload { get; set; }

    [XmlElement("PnvInputFolder")] public string PnvInputFolder { get; set; }

    [XmlElement("PnvOutputFolder")] public string PnvOutputFolder { get; set; }

    [XmlElement("PnvSerialNumberRegex")] public string PnvSerialNumberRegex { get; set; }
    [XmlElement("PnvMaterialDescriptionRegex")] public string PnvMaterialDescriptionRegex { get; set; }

    [XmlElement("TestControllerAddress")] public string TestControllerIpAddress { get; set; }
    [XmlElement("TestControllerCardName")] public string TestControllerCardName { get; set; }

    [XmlElement("SelectFilePath")] public string SelectFilePath { get; set; }

    [XmlElement("UpdateToolLocation")] public string UpdateToolLocation { get; set; }

  }

  /// <summary>
  /// Has no state of its own: every getter reads and every setter writes the shared
  /// Settings.Default instance, so all ProjectSettings objects see the same values.
  /// </summary>
  public class ProjectSettings
  {
    public string Model
    {
      get => Main.Properties.Settings.Default.defModel;
      set => Main.Properties.Settings.Default.defModel = value;
    }

    public string LastSerial
    {
      get => Main.Properties.Settings.Default.lastSerial;
      set => Main.Properties.Settings.Default.lastSerial = value;
    }

    public string DefaultCS5Folder
    {
      get => Main.Properties.Settings.Default.DefaultCS5Folder;
      set => Main.Properties.Settings.Default.DefaultCS5Folder = value;
    }
    
    /// <summary>
    /// Property names and store keys differ here and elsewhere (Language1 uses DefLang01, Model
    /// uses defModel, Generation uses defGeneration).
    /// </summary>
    public string Language1
    {
      get => Main.Properties.Settings.Default.DefLang01;
      set => Main.Properties.Settings.Default.DefLang01 = value;
    }

    public string Language2
    {
      get => Main.Properties.Settings.Default.DefLang2;
      set => Main.Properties.Settings.Default.DefLang2 = value;
    }

    public string Language3
    {
      get => Main.Properties.Settings.Default.DefLang3;
      set => Main.Properties.Settings.Default.DefLang3 = value;
    }

    public string InfoText
    {
      get => Main.Properties.Settings.Default.InfoText;
      set => Main.Properties.Settings.Default.InfoText = value;
    }

    public string UnitSettings
    {
      get => Main.Properties.Settings.Default.UnitSettings;
      set => Main.Properties.Settings.Default.UnitSettings = value;
    }

    public string SDCardDrive
    {
      get => Main.Properties.Settings.Default.SDCardDrive;
      set => Main.Properties.Settings.Default.SDCardDrive = value;
    }

    public string LicenceFolder
    {
      get => Main.Properties.Settings.Default.LicenceFolder;
      set => Main.Properties.Settings.Default.LicenceFolder = value;
    }

    public string DownloadUnits
    {
      get => Main.Properties.Settings.Default.DownloadUnits;
      set => Main.Properties.Settings.Default.DownloadUnits = value;
    }

    public bool FrmUpload_CloseWindow
    {
      get => Main.Properties.Settings.Default.FrmUpload_CloseWindow;
      set => Main.Properties.Settings.Default.FrmUpload_CloseWindow = value;
    }

    public bool FrmUpload_ShowDetails
    {
      get => Main.Properties.Settings.Default.FrmUpload_ShowDetails;
      set => Main.Properties.Settings.Default.FrmUpload_ShowDetails = value;
    }

    public string Generation
    {
      get => Main.Properties.Settings.Default.defGeneration;
      set => Main.Properties.Settings.Default.defGeneration = value;
    }


    public bool UpgradeRequired
    {
      get => Main.Properties.Settings.Default.UpgradeRequired;
      set => Main.Properties.Settings.Default.UpgradeRequired = value;
    }
    /// <summary>
    /// Runs only while the stored UpgradeRequired flag is set: previous user values are copied in,
    /// then the flag is cleared and saved, so later starts skip the upgrade.
    /// </summary>
    public void UpgradeSettings()
    {
      if (Main.Properties.Settings.Default.UpgradeRequired)
      {
        Main.Properties.Settings.Default.Upgrade();
        // Cleared after Upgrade because Upgrade copies the earlier values, this flag included, and
        // would otherwise overwrite it.
        Main.Properties.Settings.Default.UpgradeRequired = false;
        // Persists both the upgraded values and the cleared flag; without this the upgrade would
        // repeat on the next start.
        SaveSettings();
      }
    }

    /// <summary>
    /// Writes the current Settings.Default values to storage; the setters above only change memory
    /// until this is called.
    /// </summary>
    public void SaveSettings()
    {
      Main.Properties.Settings.Default.Save();
    }

  }
}
