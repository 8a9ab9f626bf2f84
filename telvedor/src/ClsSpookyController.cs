/*
 * Turns an OD stream into a solved controller source and serialises it for download. Either a
 * supplied resource memory with a caller-chosen OTI offset or a plain text table fills out the
 * source. Solve clears the MPL and CSI tables, solves the master and every expansion, and rebuilds
 * Source.ModuleDefs with running module, fieldbus-device and IO-module numbers. GetODData then
 * writes those module definitions, the module settings, the function datasets and selected OD
 * entries into one stream in a fixed order. It returns null if the user rejects a resource count
 * warning.
 */
using telvedor.Fsp;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using telvedor.Xs5;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// A controller built either from a given resource memory or from a plain text table. Its Solve
    /// only builds the module definitions and skips the text and OTI checks.
    /// </summary>
    public class ClsSpookyController : aClsController
    {
        /// <summary>
        /// Only the constructor that takes an aClsResMem assigns this field. The text-table
        /// constructors leave it null, and that null is then passed on to GetModuleDef and
        /// CreateNewSdo.
        /// </summary>
        public aClsResMem ResourceMemory;

        public override ClsOdFile OdFile { get; protected set; }

        /// <summary>
        /// Returns the same object as the field, so SetOpenClosed in the constructor and any
        /// base-class code reading ResMem work on the resMem the caller passed in.
        /// </summary>
        public override aClsResMem ResMem
        {
            get { return this.ResourceMemory; }
        }

        /// <summary>
        /// Convenience overload that always asks for the DIGSN open/closed fields to be set.
        /// </summary>
        public ClsSpookyController(
            ClsApp app,
            ClsAppSettings appSettings,
            Stream od,
            eControllerType controllerType,
            eTextType textType,
            aClsResMem resMem,
            List<telvedor.sql.ClsFreeCSI> freeCSIs,
            int otiOffset,
            Stream sector0Stream = null
            ) : 
            this(
                app,
                appSettings,
                od,
                controllerType,
                textType,
                resMem,
                freeCSIs,
                otiOffset,
                true,
                sector0Stream)
        { }

        /// <summary>
        /// The base gets the fixed name "Dummy Controller". The OD file must exist before
        /// FillOutMk5Source can be called on it, and SetOpenClosed runs last, on the source the OD
        /// file has just filled out.
        /// </summary>
        public ClsSpookyController(
            ClsApp app,
            ClsAppSettings appSettings,
            Stream od,
            eControllerType controllerType,
            eTextType textType,
            aClsResMem resMem,
            List<telvedor.sql.ClsFreeCSI> freeCSIs,
            int otiOffset,
            bool setDigSnFields,
            Stream sector0Stream = null
            ) :
            base(
                app,
                appSettings,
                freeCSIs,
                "Dummy Controller",
                controllerType,
                textType,
                sector0Stream)
        {
            // The resMem is stored as given, with no null check, and is handed straight to the OD
            // file below.
            this.ResourceMemory = resMem;

            this.OdFile = new ClsOdFile(
                od,
                this.Source,
                this.ResourceMemory,
                this.FreeCSIs);

            this.OdFile.FillOutMk5Source(
                this.ResourceMemory,
                this.FreeCSIs);

            if (setDigSnFields)
            {
                // The OTI offset is supplied by the caller and is not fixed at 50.
                ResMem.SetOpenClosed(this.Source, otiOffset);
            }

        }

        /// <summary>
        /// Convenience overload for the text-table path that passes true for setDigSnFields.
        /// </summary>
        public ClsSpookyController(
            ClsApp app,
            ClsAppSettings appSettings,
            Stream od,
            eControllerType controllerType,
            eTextType textType,
            ClsTexts<ClsText> texts,
            Stream sector0Stream = null
            ) : this(app, appSettings, od, controllerType, textType, texts, true, sector0Stream)
        { }

        public ClsSpookyController(
            ClsApp app,
            ClsAppSettings appSettings,
            Stream od,
            eControllerType controllerType,
            eTextType textType,
            ClsTexts<ClsText> texts,
            bool setDigSnFields,
            Stream sector0Stream = null
            ) :
            base(
                app,
                appSettings,
                new List<telvedor.sql.ClsFreeCSI>(),
                "Dummy Controller",
                controllerType,
                textType,
                sector0Stream)
        {
            // This overload gets a new, empty free CSI list, and no resource memory is assigned to
            // it.
            this.OdFile = new ClsOdFile(
                od,
                this.Source,
                texts);

            this.OdFile.FillOutMk5Source(texts);
        }

        /// <summary>
        /// Unlike a full solve, this one checks no texts or OTIs. The only return yields true, so
        /// callers testing the result against true always continue.
        /// </summary>
        public override object Solve(string helpText, string brand, bool resetCANIds = false)
        {
            // New, empty collections mean repeated Solve calls do not keep MPL or CSI entries from
            // an earlier run.
            base.Source.MPLCollection = new aClsMk5Source.ClsXXXCollection();
            base.Source.CSICollection = new aClsMk5Source.ClsXXXCollection();

            // The master is solved first, then each expansion in list order.
            base.Source.Hardware.Master.Solve(null);
            foreach (ClsExpansion expansion in base.Source.Hardware.Expansions)
            {
                expansion.Solve(null);
            }

            // A new list replaces the old one, so a second Solve does not append definitions after
            // those of the first.
            base.Source.ModuleDefs = new List<ClsSdo>();
            // Expansions whose module type is not listed below add no definition, but they still
            // advance modNumber.
            byte ioModCnt = 0;
            byte fbDevCnt = 0;
            byte modNumber = 0;
            // The master's definition always comes first in ModuleDefs, built with all three
            // counters still at 0.
            base.Source.ModuleDefs.Add(
                base.Source.Hardware.Master.GetModuleDef(
                    fbDevCnt, ioModCnt, modNumber, this.ResourceMemory, this.FreeCSIs)
                );
            foreach (ClsExpansion item in base.Source.Hardware.Expansions)
            {
                // modNumber counts every expansion slot, including empty ones, so each expansion
                // keeps its position number. The master is 0.
                modNumber++;
                // Append slave only if not empty
                if (!item.IsEmpty)
                {
                    // Worked example for expansions [IO2, empty, IOYaskawa, IO5]. IO2 gets
                    // modNumber 1, FbDev 1, IO module 1. The empty slot only moves modNumber to 2.
                    // IOYaskawa gets modNumber 3, FbDev 2 and 254. IO5 gets modNumber 4, FbDev 3,
                    // IO module 2.
                    switch (item.ModuleType)
                    {
                        case telvedor.Ixnera.eExpansions.IO2:
                        case telvedor.Ixnera.eExpansions.IO2SSR:
                        case telvedor.Ixnera.eExpansions.IO2Plus:
                        case telvedor.Ixnera.eExpansions.SPM:
                        case telvedor.Ixnera.eExpansions.IO34:
                        case telvedor.Ixnera.eExpansions.IO5:
                        case telvedor.Ixnera.eExpansions.IODIN:
                            {
                                // Counters are incremented before use, so the first IO module gets
                                // FbDev 1 and IO module 1.
                                fbDevCnt++; // first as modules start with FbDev 1
                                ioModCnt++;
                                base.Source.ModuleDefs.Add(
                                    item.GetModuleDef(
                                        fbDevCnt,
                                        ioModCnt,
                                        modNumber,
                                        this.ResourceMemory,
                                        this.FreeCSIs)
                                    );
                                break;
                            }
                        case telvedor.Ixnera.eExpansions.IOYaskawa:
                        case telvedor.Ixnera.eExpansions.IONeos:
                        case telvedor.Ixnera.eExpansions.IOMDND:
                        case telvedor.Ixnera.eExpansions.IOMAM:
                        case telvedor.Ixnera.eExpansions.IONeos2:
                        case telvedor.Ixnera.eExpansions.FITBearing:
                        case telvedor.Ixnera.eExpansions.STCValve:
                        case telvedor.Ixnera.eExpansions.IODrive:
                            {
                                fbDevCnt++; // first as modules start with FbDev 1
                                // These devices take an FbDev number but not an IO module number.
                                // They pass 254 in its place, and ioModCnt does not advance.
                                base.Source.ModuleDefs.Add(
                                    item.GetModuleDef(
                                        fbDevCnt,
                                        254,
                                        modNumber,
                                        this.ResourceMemory,
                                        this.FreeCSIs)
                                    );
                                break;
                            }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The blocks are appended back to back, so this call order fixes the layout of the data.
        /// MultiPurpose comes after several blocks have already been written, but a refusal there
        /// discards the whole stream.
        /// </summary>
        public override System.IO.MemoryStream GetODData(string brand)
        {
            MemoryStream data = new MemoryStream();
            this.DownloadAllModuleDefs(data);
            this.DownloadAllModuleSettings(data);
            this.DownloadAllBasefunctionsFunctionsDatasets(data);
            this.AnalogInputUnits(data);
            this.Guid(data);
            this.TestSettings(data);
            this.CanModuleInfo(data);
            // If the user declines a count warning, the download is cancelled and null is returned
            // instead of partial data.
            if (!this.MultiPurpose(data))
                return null;
            this.BrandColors(brand, data);
            this.AllNotInterpretedSdos(data);
            return data;
        }

        /// <summary>
        /// Writes the definitions in the order Solve built them, master first.
        /// </summary>
        private void DownloadAllModuleDefs(MemoryStream stream)
        {
            foreach (ClsSdo sdo in this.Source.ModuleDefs)
            {
                sdo.ToStream(stream);
            }
        }

        /// <summary>
        /// Null entries from GetModuleSettings are skipped by the null-conditional call.
        /// </summary>
        private void DownloadAllModuleSettings(MemoryStream stream)
        {
            foreach (var item in this.Source.GetModuleSettings())
            {
                item?.ToStream(stream);
            }
        }

        /// <summary>
        /// Only the first dataset of each function or base function is written. One with no dataset
        /// adds nothing to the stream.
        /// </summary>
        private void DownloadAllBasefunctionsFunctionsDatasets(MemoryStream stream)
        {
            foreach (IFunctionOrBaseFunction fBfu in
                this.Source.GetFunctions(true, true, true, true, true, true, true, true, false))
            {
                ClsSdo s = fBfu.GetAllDatasets().FirstOrDefault();
                if (s != null)
                {
                    s.ToStream(stream);
                }
            }
        }

        /// <summary>
        /// Precondition: when AnalInputUnits is set, the OD file must hold 260B, because its Sdo is
        /// read without a check.
        /// </summary>
        private void AnalogInputUnits(MemoryStream stream)
        {
            if (this.Source.App.Hardware.AnalInputUnits)
            {
                this.OdFile["260B"].Sdo.ToStream(stream);
            }
        }

        /// <summary>
        /// Written on every download, so the OD file must always hold 2614.
        /// </summary>
        private void Guid(MemoryStream stream)
        {
            this.OdFile["2614"].Sdo.ToStream(stream);
        }

        /// <summary>
        /// 2605 must be present in the OD file whenever TestSettings is set.
        /// </summary>
        private void TestSettings(MemoryStream stream)
        {
            if (this.Source.App.Hardware.TestSettings)
            {
                this.OdFile["2605"].Sdo.ToStream(stream);
            }
        }

        /// <summary>
        /// 2930 must be present in the OD file whenever CANModInfo is true.
        /// </summary>
        private void CanModuleInfo(MemoryStream stream)
        {
            if (this.Source.App.Hardware.CANModInfo == true)
            {
                this.OdFile["2930"].Sdo.ToStream(stream);
            }
        }

        /// <summary>
        /// Returns false only when the user answers a count warning with anything other than Yes.
        /// When the flag is off or 2616 is absent, it returns true.
        /// </summary>
        private bool MultiPurpose(MemoryStream stream)
        {
            if (this.Source.App.Hardware.MultiPurpose)
            {
                ClsSdo mpSdo = this.Source.App.Hardware.GetMultiPurpose().
                    CreateNewSdo(0, this.Source, null, null, this.ResourceMemory, this.FreeCSIs);

                // A null OdFile also yields null here, so the count and version handling is
                // skipped and the SDO keeps its CreateNewSdo values.
                var odsdo = this.OdFile?["2616"];

                if (odsdo != null)
                {
                    // BitConverter reads in machine byte order. On a little-endian machine,
                    // leading bytes 03 00 0A 00 give imgCount 3 and textCount 10.
                    int textCount = BitConverter.ToUInt16(odsdo.DataBytes, 2);
                    var textCountApp = base.Source.App.Texts.Count;
                    int imgCount = BitConverter.ToUInt16(odsdo.DataBytes, 0);
                    var imgCountApp = base.Source.App.Images.Count;

                    // A mismatch between the 2616 count and the app's own count asks the user for
                    // confirmation. Either way, the 2616 count is what is written as the verifier.
                    if (textCount != textCountApp)
                    {
                        // The dialog blocks until answered. No, or closing the box, cancels the
                        // download before the verifier is set.
                        if ((MessageBox.Show
                            (string.Format(
                                @"{0} app defined texts will be downloaded, although the application defines {1} texts." + "\n" +
                                "This error only appears if multiple versions of an application are released with the same appnumber. (Only permitted for test purposes).\n" +
                                "Continuing download can cause unexpected damage in controller software!\n\nAre you sure you want to continue?",
                                textCount, textCountApp),
                            "Resource Warning",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning)) != DialogResult.Yes)
                            return false;
                    }
                    mpSdo["Texts Verifier", true].Value = textCount;
                    if (imgCount != imgCountApp)
                    {
                        if ((MessageBox.Show
                            (string.Format(
                                @"{0} app defined images will be downloaded, although the application defines {1} images." + "\n" +
                                "This error only appears if multiple versions of an application are released with the same appnumber. (Only permitted for test purposes).\n" +
                                "Continuing download can cause unexpected damage in controller software!\n\nAre you sure you want to continue?",
                                imgCount, imgCountApp),
                            "Resource Warning",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning)) != DialogResult.Yes)
                            return false;
                    }
                    mpSdo["Images Verifier", true].Value = imgCount;
                    // Both assignments share one try block. If the first one throws, the second is
                    // skipped and the error is swallowed.
                    if (this.Source.App.Hardware.vMultiPurpose > 0)
                    {
                        try
                        {
                            mpSdo["Display Charts", true].Value =
                                (odsdo.DataBytes.Length < 8) ? // old version
                                (int)eDisplayChartsMobile.Classic :
                                odsdo.DataBytes[6];
                            mpSdo["Mobile App Compatibility", true].Value =
                                (odsdo.DataBytes.Length < 8) ? // old version
                                (int)eMobileAppCompatibility.Nothing :
                                BitConverter.ToUInt16(odsdo.DataBytes, 4);
                        }
                        catch // for any unforseen error scenario
                        {
                        }
                    }
                    // PressurePlus uses byte 8 only when the data has at least 12 bytes. Otherwise
                    // it falls back to No, and errors are ignored.
                    if (this.Source.App.Hardware.vMultiPurpose > 1)
                    {
                        // This has its own try block, so a failure here leaves the chart and
                        // compatibility values from above in place. A vMultiPurpose of 1 sets
                        // those two values but not PressurePlus.
                        try
                        {
                            mpSdo["PressurePlus Support", true].Value =
                                (odsdo.DataBytes.Length < 12) ? // old version
                                (int)ePressurePlusSupport.No :
                                odsdo.DataBytes[8];
                        }
                        catch // for any unforseen error scenario
                        {
                        }
                    }
                }
                // The SDO is written even when 2616 was absent, carrying only the values
                // CreateNewSdo gave it.
                mpSdo.ToStream(stream);
            }
            return true;
        }

        private void BrandColors(string brand, MemoryStream stream)
        {
            // Brand colours are written only for the Mk5s controller type.
            if (this.ControllerType == eControllerType.Mk5s)
            {
                // An unknown brand or one with no Mk5s schemes writes nothing.
                ClsBrand brand2 = this.Source.App.Dc5.Brands[brand];
                if (brand2 != null && brand2.SpecificMk5sColorSchemes.Count > 0)
                {
                    // Released and the cleared ParamInfos are changed on the shared 27F3
                    // definition itself, so those changes remain on it after this call.
                    ClsSdoDef sDef = this.Source.App.Dc5.SdoDefs["27F3", 0];
                    sDef.Released = true;
                    sDef.ParamInfos.Clear();

                    ClsSdo brand_settings = sDef.CreateNewSdo(0, this.Source, null, null, this.ResourceMemory, this.FreeCSIs);
                    // Four U8 fields are added per scheme. Schemes "A" and "B" give A_Opacity,
                    // A_Blue, A_Green, A_Red, then the same four for B, eight fields in all.
                    for (int i = 0; i < brand2.SpecificMk5sColorSchemes.Count; i++)
                    {
                        brand_settings.AddField(
                            brand2.SpecificMk5sColorSchemes[i].Name + "_Opacity",
                            new FieldU8() { Value = brand2.SpecificMk5sColorSchemes[i].Opacity });
                        brand_settings.AddField(
                            brand2.SpecificMk5sColorSchemes[i].Name + "_Blue",
                            new FieldU8() { Value = brand2.SpecificMk5sColorSchemes[i].Blue });
                        brand_settings.AddField(
                            brand2.SpecificMk5sColorSchemes[i].Name + "_Green",
                            new FieldU8() { Value = brand2.SpecificMk5sColorSchemes[i].Green });
                        brand_settings.AddField(
                            brand2.SpecificMk5sColorSchemes[i].Name + "_Red",
                            new FieldU8() { Value = brand2.SpecificMk5sColorSchemes[i].Red });
                    }
                    brand_settings.ToStream(stream);
                }
            }
        }

        /// <summary>
        /// Each SDO is framed as a two-byte size counted in 4-byte units, two bytes of index, then
        /// the raw data.
        /// </summary>
        private void AllNotInterpretedSdos(MemoryStream stream)
        {
            foreach (ClsOdSdo odSdo in this.OdFile.GetAllNotInterpretedSDOs())
            {
                MemoryStream icmdSdoStream = new MemoryStream();
                // Write size
                byte[] sizeBytes = BitConverter.GetBytes((ushort)(odSdo.DataBytes.Length / 4));
                byte[] indexBytes = BitConverter.GetBytes(odSdo.IndexWithOffset);

                icmdSdoStream.Write(sizeBytes, 0, 2);
                // Only the first two bytes of the index's BitConverter form are written.
                icmdSdoStream.Write(indexBytes, 0, 2);
                icmdSdoStream.Write(odSdo.DataBytes, 0, odSdo.DataBytes.Length);
                // The finished frame is copied onto the end of the download stream, after the
                // blocks written before it.
                icmdSdoStream.WriteTo(stream);
            }
        }
    }
}
