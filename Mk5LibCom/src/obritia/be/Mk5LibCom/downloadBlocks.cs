using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using telvedor.Xs5;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// The sector blocks of one controller configuration: its passport and one entry per sector
    /// type with the stream that goes into those sectors. Read from a controller (FromController),
    /// made by a download, or kept in a .cs5 file (SaveToFile / FromFile).
    /// </summary>
    [Serializable]
    public class downloadBlocks
    {
        public Mk5Passport passport = new Mk5Passport();

        public downloadSectors block = new downloadSectors();

        /// <summary>Master module (hardware) code of the controller the blocks are for.</summary>
        public string HW_id;

        /// <summary>The hardware types the application supports.</summary>
        public List<byte> requiredHW = new List<byte>();

        /// <summary>False when the configuration was made with errors.</summary>
        public bool CanBeDownloaded = true;

        /// <summary>
        /// Uploads the blocks of the controller's memory map through FrmUpload; null when that
        /// fails or is aborted.
        /// </summary>
        public static downloadBlocks FromController(ClsCores cores, bool skipOs, bool skipApp, bool skipHttp = false, bool skipResources = false, bool skipSector0 = false, Form owner = null)
        {
            return FrmUpload.GetDownloadblocksFromMemoryMapLayout(cores, skipOs, skipApp, skipHttp, skipResources, skipSector0, owner);
        }

        /// <summary>
        /// Reads a .cs5 file: a binary-formatted downloadInfo. Gives the file's comment, or the
        /// error and null when the file can't be read.
        /// </summary>
        public static downloadBlocks FromFile(string path, out string comment)
        {
            try
            {
                using (FileStream file = File.OpenRead(path))
                {
                    downloadInfo info = (downloadInfo)new BinaryFormatter { Binder = new Mk5LibDeserializationBinder() }.Deserialize(file);
                    comment = info.comment;
                    return info.blocks;
                }
            }
            catch (Exception ex)
            {
                comment = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Writes the blocks with a comment to a .cs5 file.
        /// </summary>
        public void SaveToFile(string path, string comment)
        {
            using (FileStream file = File.Create(path))
            {
                new BinaryFormatter().Serialize(file, new downloadInfo { comment = comment, blocks = this });
            }
        }

        /// <summary>
        /// Builds the controller from the passport, the object dictionary and the resources (for a
        /// standard controller the web app). Null, with a message, when the cores are too old or
        /// lack the application or memory map.
        /// </summary>
        public aClsController CreateController(ClsAppSettings appSettings, bool askLanguageAlways, eControllerType controllerType, bool setDigSnFields = true)
        {
            ClsDc5 dc5 = appSettings.Cores.Dc5;
            if (dc5.History.Version < passport.GetDc5Edition())
            {
                MessageBox.Show("Your DataCore is out of date! Please update to the latest version! (minimum : " + passport.GetDc5Edition() + ")");
                return null;
            }
            if (!appSettings.Cores.Tc5.Info.IsCompatible(passport.GetTc5Edition(), passport.GetTc5Revision()))
            {
                MessageBox.Show("Your TextCore is out of date! Please update to the latest version! (minimum : " + passport.GetTc5Edition() + "." + passport.GetTc5Revision() + ")");
                return null;
            }
            ClsApp app = dc5.LoadApplication(passport.Appnumber);
            if (app == null)
            {
                MessageBox.Show("Application " + passport.Appnumber + " doesn't exist in the DataCore!");
                return null;
            }
            ClsMemoryMap memoryMap = dc5.MemoryMaps[passport.Memorymapcode];
            if (memoryMap == null)
            {
                MessageBox.Show("Unknown memorymap: " + passport.Memorymapcode + "!");
                return null;
            }

            Stream od = block[sectorTypes.od2000].stream;
            Stream sector0 = block[sectorTypes.page_0].stream;
            string name = passport.Modelname;
            switch (controllerType)
            {
                case eControllerType.Mk5:
                    return memoryMap.IsStandardController
                        ? new ClsMk5Standard(app, appSettings, passport.FreeCSIs, name, od, block[sectorTypes.http_source].stream, passport.MplOtiTextTypeMap, passport.Langcodes, askLanguageAlways, setDigSnFields, sector0)
                        : new ClsMk5Graphic(app, appSettings, passport.FreeCSIs, name, od, block[sectorTypes.resources].stream, passport.MplOtiTextTypeMap, passport.IoLocker, askLanguageAlways, setDigSnFields, sector0);
                case eControllerType.Mk5s:
                    return new ClsMk5sTouch(app, appSettings, passport.FreeCSIs, name, od, block[sectorTypes.resources].stream, passport.MplOtiTextTypeMap, passport.IoLocker, askLanguageAlways, passport.BrandName, setDigSnFields, sector0);
                default:
                    throw new Exception("Could not create a controller: Controller Type is unknown.");
            }
        }

        /// <summary>
        /// Takes the object dictionary, resources and passport over from an edited controller.
        /// downloadResources tells whether the resources changed and must go to the controller too.
        /// </summary>
        public bool Update(aClsController controller, out bool downloadResources)
        {
            downloadResources = false;
            try
            {
                block[sectorTypes.od2000].stream = controller.GetODData(passport.BrandName);

                MemoryStream resources = controller.ResMem.RawData;
                Stream oldResources = block[sectorTypes.resources].stream;
                downloadResources = oldResources == null || !Convert2.ToByteArray(oldResources).SequenceEqual(resources.ToArray());
                if (downloadResources)
                {
                    block[sectorTypes.resources].stream = resources;
                    passport.ResourcesDataLength = (uint)resources.Length;
                }

                block[sectorTypes.passport].stream = passport.ToStream();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The brand logo of the web app, or null when it has none.
        /// </summary>
        public Bitmap GetBrandLogo()
        {
            Stream webApp = block[sectorTypes.http_source].stream;
            MemoryStream logo = webApp == null ? null : HTMLsplit.GetFile(@"\images\Brandlogo.gif", webApp);
            return logo == null ? null : new Bitmap(logo);
        }
    }

    /// <summary>
    /// The blocks of a downloadBlocks by sector type, one entry for each type. Also indexed by
    /// the memory map's block type, which has the same values.
    /// </summary>
    [Serializable]
    public class downloadSectors : Dictionary<sectorTypes, downloadSectorObj>
    {
        public downloadSectors()
        {
            foreach (sectorTypes type in Enum.GetValues(typeof(sectorTypes)))
            {
                Add(type, new downloadSectorObj { sectortype = type });
            }
        }

        protected downloadSectors(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public downloadSectorObj this[eSectorBlockType blockType] => this[(sectorTypes)blockType];
    }

    /// <summary>
    /// One block: where it goes (first sector, number of sectors), whether it is downloaded, and
    /// its data.
    /// </summary>
    [Serializable]
    public class downloadSectorObj
    {
        public sectorTypes sectortype;
        public int sector = -1;
        public int maxNumberBlocks;
        public bool toDownload;
        public Stream stream;
    }

    /// <summary>
    /// The content of a .cs5 file: the blocks and the comment they were saved with.
    /// </summary>
    [Serializable]
    public class downloadInfo
    {
        public string comment;
        public downloadBlocks blocks;
    }
}
