using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using Telvedor.Tests.Storage;

namespace Telvedor.Tests.Model
{
    /// <summary>
    /// Making a text core packs it through ClsZip.GZip, which keeps its paths in static fields:
    /// these tests run alone.
    /// </summary>
    [Xunit.CollectionDefinition("Model", DisableParallelization = true)]
    public class ModelCollection { }

    /// <summary>
    /// A data core with one application: a module definition (2001), a general setting 2601
    /// (Unload U16 0..160 with 200 as legal value, a Mode selection, an Options bit coding and a
    /// Load S32) and a GUID (2614); a text core and an empty dataset database.
    /// </summary>
    public sealed class ModelFixture : IDisposable
    {
        public readonly TempFolder Temp = new TempFolder();
        public readonly ClsDc5 Dc5 = new ClsDc5(new UcListings(), "tester", true);
        public readonly ClsApp App;
        public readonly ClsTc5 Tc5;
        public readonly ClsDs5 Ds5;
        public readonly ClsAppSettings Settings;

        public ModelFixture()
        {
            var mode = new ClsListing("Mode") { Version = 1, Released = true };
            mode.Add(0, "Off", "");
            mode.Add(1, "Auto", "");
            Dc5.Listings.Add(mode);
            var options = new ClsBitCoding("Options") { Version = 1, Released = true };
            options.Bits[0].Name = "Remote";
            options.Bits[0].TrueValue = "On";
            options.Bits[0].FalseValue = "Off";
            options.Bits[2].Name = "Buzzer";
            Dc5.BitCodings.Add(options);

            var moduleDef = new ClsSdoDef(Dc5, "Module definition", "2001", eSdoType.Normal, "tester") { Released = true };
            foreach (string name in new[] { "Module Type", "Address", "Hardware List Position", "Critical" })
                moduleDef.ParamInfos.Add(new ClsParamInfo(moduleDef, name, eParamType.U8));
            foreach (string name in new[] { "AI start index", "AO start index", "DI start index", "DO start index" })
                moduleDef.ParamInfos.Add(new ClsParamInfo(moduleDef, name, eParamType.U16));
            Dc5.SdoDefs.Add(moduleDef);

            var setting = new ClsSdoDef(Dc5, "Pressure settings", "2601", eSdoType.Normal, "tester") { Released = true };
            setting.ParamInfos.Add(new ClsParamInfo(setting, "Unload", eParamType.U16));
            setting.ParamInfos.Add(new ClsParamInfo(setting, "Mode", eParamType.U8sl) { Listing = mode });
            setting.ParamInfos.Add(new ClsParamInfo(setting, "Options", eParamType.U8bc) { BitCoding = options });
            setting.ParamInfos.Add(new ClsParamInfo(setting, "Load", eParamType.S32));
            var unload = new ClsVisInfoPar(0, setting) { MinValue = 0, MaxValue = 160 };
            unload.LegalValues.Add(200);
            setting.VisualInfo.Add(unload);
            setting.VisualInfo.Add(new ClsVisInfoPar(2, setting));
            setting.VisualInfo.Add(new ClsVisInfoPar(3, setting));
            setting.VisualInfo.Add(new ClsVisInfoPar(4, setting));
            Dc5.SdoDefs.Add(setting);

            var guid = new ClsSdoDef(Dc5, "GUID", "2614", eSdoType.Normal, "tester") { Released = true };
            guid.ParamInfos.Add(new ClsParamInfo(guid, "GUID", eParamType.U32));
            Dc5.SdoDefs.Add(guid);

            App = new ClsApp(Dc5, "tester", "1234", "", eControllerType.Mk5);
            var genSetting = new XmlDocument();
            genSetting.LoadXml("<Sdo SdoName=\"Pressure settings\" NewName=\"Pressures\" SdoVersion=\"0\" Offset=\"0\" />");
            App.GenSettings.Add(new ClsAppDefGenSetting(genSetting.DocumentElement, Dc5));
            Dc5.Apps.Add(App);

            Tc5 = ClsTc5.FromSql(Temp.CreateTc5("Text_Core.tc5"));
            Ds5 = new ClsDs5((ClsTc5)null, "Model");
            Settings = new ClsAppSettings(new ClsCores(Dc5, Tc5), Ds5);
        }

        public ClsTexts<ClsText> Texts => Tc5.Texts(eTextType.Mk5);

        /// <summary>A dataset of the general setting, with no function.</summary>
        public ClsSdo NewSetting(aClsMk5Source source) => Dc5.SdoDefs["2601", 0].CreateNewSdo(0, source, null, null, Texts);

        /// <summary>One object dictionary entry: length in words, index, data.</summary>
        public static byte[] OdEntry(ushort index, params byte[] data)
        {
            var entry = new List<byte>(BitConverter.GetBytes((ushort)(data.Length / 4)));
            entry.AddRange(BitConverter.GetBytes(index));
            entry.AddRange(data);
            return entry.ToArray();
        }

        public void Dispose()
        {
            Ds5.Close();
            Tc5.Close();
            Temp.Dispose();
        }
    }
}
