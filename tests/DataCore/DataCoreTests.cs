using System;
using System.IO;
using System.Xml;
using telvedor;
using telvedor.Fsp;
using telvedor.Ixnera;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.DataCore
{
    public class DataCoreTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public DataCoreTests() => Directory.CreateDirectory(folder);

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// A small data core: a listing, a general setting (2601, two versions), a special alarm
        /// (2A00), a real-time data (3000), one application using all three, an Mk5 and an Mk5s text
        /// and an image.
        /// </summary>
        private static ClsDc5 NewDataCore()
        {
            var dc5 = new ClsDc5(new UcListings(), "tester", true);
            var mode = new ClsListing("Mode") { Version = 1, Released = true };
            mode.Add(0, "Off", "");
            mode.Add(1, "Auto", "normal operation");
            dc5.Listings.Add(mode);

            foreach (int version in new[] { 1, 2 })
            {
                var setting = new ClsSdoDef(dc5, "Pressure settings", "2601", eSdoType.Normal, "tester") { Version = version };
                setting.ParamInfos.Add(new ClsParamInfo(setting, "Unload", eParamType.U16));
                setting.ParamInfos.Add(new ClsParamInfo(setting, "Mode", eParamType.U8sl) { Listing = mode });
                setting.ParamInfos.Add(new ClsParamInfo(setting, "", eParamType.Empty8));
                setting.ParamInfos.Add(new ClsParamInfo(setting, "Load", eParamType.S32));
                dc5.SdoDefs.Add(setting);
            }
            dc5.SdoDefs.Add(new ClsSdoDef(dc5, "High pressure", "2A00", eSdoType.Special_Alarm, "tester"));
            dc5.SdoDefs.Add(new ClsSdoDef(dc5, "Status", "3000", eSdoType.Realtime_Data, "tester"));

            var app = new ClsApp(dc5, "tester", "1234", "", eControllerType.Mk5);
            app.Info.Description = "Test compressor";
            var genSetting = new XmlDocument();
            genSetting.LoadXml("<Sdo SdoName=\"Pressure settings\" NewName=\"Pressures\" SdoVersion=\"1\" Offset=\"2\" />");
            app.GenSettings.Add(new ClsAppDefGenSetting(genSetting.DocumentElement, dc5));
            app.SpecAlarms.Add(new ClsAppDefSpecAlarm(dc5.SdoDefs["2A00", 0]) { Offset = 3, IsKey = true });
            app.RealTimeDatas.Add(new ClsRTD(dc5.SdoDefs["3000", 0], 0, "Status"));
            dc5.Apps.Add(app);

            dc5.Mk5Texts.Add(new ClsMk5TextDef("Unload pressure", "PRESS", 1, 1, "Unload", "Lossen"));
            dc5.Mk5sTexts.Add(new ClsMk5sTextDef(false, "IDATA", 7, 0, 1, 0, true, false, false, true, "IDATA0007", 380, "Running hours", "", "", "", 0, 0));
            dc5.Images.Add(new ClsImageDef { Id = "Logo", W = 2, H = 1, Data = new byte[] { 1, 2, 3, 4 } });
            return dc5;
        }

        private ClsDc5 SaveAndLoad(ClsDc5 dc5)
        {
            string path = Path.Combine(folder, "Data_Core.dc5");
            dc5.Save(path, "tester", false, Cte.Dc5Format, 2);
            return new ClsDc5("tester", path);
        }

        [Fact]
        public void SavedDataCore_LoadsBackWithItsDatasetsListingsApplicationsAndTexts()
        {
            ClsDc5 loaded = SaveAndLoad(NewDataCore());
            try
            {
                Assert.Equal("Auto", loaded.Listings["Mode", 1].GetListingItem(1).Text);

                ClsSdoDef setting = loaded.SdoDefs["2601", 1];
                Assert.Equal(new[] { "Unload", "Mode", "Empty", "Load" }, setting.ParamInfos.ConvertAll(p => p.Name));
                Assert.Same(loaded.Listings["Mode", 1], setting.ParamInfos["Mode"].Listing);

                ClsApp app = loaded.Apps["1234"];
                Assert.Equal("Test compressor", app.Info.Description);
                Assert.Same(setting, app.GenSettings[0].SdoDef);
                Assert.Equal("Pressures", app.GenSettings[0].DispName);
                Assert.Same(loaded.SdoDefs["2A00", 0], app.SpecAlarms[0].SdoDef);
                Assert.True(app.SpecAlarms[0].IsKey);
                Assert.Equal("Status", app.RealTimeDatas[0].DisplayName);
                Assert.Same(loaded.SdoDefs["3000", 0], app.RealTimeDatas[0].SdoDef);

                Assert.Equal("Lossen", loaded.Mk5Texts["PRESS", 1, 1].Dutch);
                ClsMk5sTextDef idata = loaded.Mk5sTexts["IDATA", 7, 0];
                Assert.Equal(new object[] { "Running hours", 380, (byte)1, true, true }, new object[] { idata.English, idata.PixelSize, idata.Alignment, idata.IsBasicText, idata.DoNotTranslate });
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, loaded.Images["Logo"].Data);
            }
            finally
            {
                loaded.ClearTempFiles();
            }
        }

        [Fact]
        public void DatasetDates_LoadBackAsSaved()
        {
            ClsDc5 dc5 = NewDataCore();
            ClsSdoDef setting = dc5.SdoDefs["2601", 1];
            setting.CreatedOn = new DateTime(2024, 3, 25, 14, 5, 6);
            setting.ReleasedOn = new DateTime(2024, 11, 2, 9, 30, 0);

            ClsDc5 loaded = SaveAndLoad(dc5);
            try
            {
                ClsSdoDef back = loaded.SdoDefs["2601", 1];
                Assert.Equal(new DateTime?[] { setting.CreatedOn, setting.ReleasedOn }, new[] { back.CreatedOn, back.ReleasedOn });
            }
            finally
            {
                loaded.ClearTempFiles();
            }
        }

        [Fact]
        public void DatasetDefinition_IsFoundWithItsParameterInfo()
        {
            ClsDc5 dc5 = NewDataCore();
            dc5.SdoDefs.Add(new ClsSdoDef(dc5, "Pressure settings", "2601", eSdoType.Normal, "tester") { Version = 100 });

            // The latest version only counts within its hundred-block.
            ClsSdoDef latest = dc5.SdoDefs[(ushort)0x2601, true];
            Assert.Equal(2, latest.Version);
            Assert.Equal(100, dc5.SdoDefs["2601", 150, true].Version);

            // Unload takes bytes 0-1, Mode byte 2, the empty byte 3, Load bytes 4-7.
            Assert.Equal("Mode", latest.GetParamInfo(2).Name);
            Assert.Null(latest.GetParamInfo(1));
            Assert.Equal(4, latest.ParamInfos["Load"].GetAddress());
            Assert.Equal(new[] { 1, 7 }, new[] { latest.ParamInfos["Mode"].GetDlAddress(), latest.ParamInfos["Load"].GetDlAddress() });
            Assert.Equal("Auto", latest.ParamInfos["Mode"].Listing.GetListingItem(1).Text);
        }

        private static byte[] Entry(ushort index, params byte[] data)
        {
            byte[] entry = new byte[4 + data.Length];
            BitConverter.GetBytes((ushort)(data.Length / 4)).CopyTo(entry, 0);
            BitConverter.GetBytes(index).CopyTo(entry, 2);
            data.CopyTo(entry, 4);
            return entry;
        }

        private static ClsOdFile Image(params byte[][] entries)
        {
            var image = new MemoryStream();
            foreach (byte[] entry in entries) image.Write(entry, 0, entry.Length);
            image.Write(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0, 4);
            return new ClsOdFile(image.ToArray(), null, (ClsTexts<ClsText>)null);
        }

        [Fact]
        public void ParameterImages_AreComparedByIndex()
        {
            ClsOdFile original = Image(Entry(0x2601, 1, 2, 3, 4), Entry(0x2A03, 5, 6, 7, 8), Entry(0x3000, 0, 0, 0, 1));
            ClsOdFile changed = Image(Entry(0x2601, 1, 2, 3, 4), Entry(0x2A03, 5, 6, 7, 9), Entry(0x2702, 1, 1, 1, 1, 2, 2, 2, 2));

            Assert.Equal(3, original.Count);
            Assert.Equal(new byte[] { 1, 1, 1, 1, 2, 2, 2, 2 }, changed["2702"].DataBytes);
            Assert.Equal(new[] { "2A03", "2702", "3000" }, original.GetDifferentSdoIndexes(changed));
        }

        [Fact]
        public void SdoIndexWithOffset_AddsTheOffsetInHex()
        {
            ClsDc5 dc5 = NewDataCore();
            var alarmDef = new ClsSdoDef(dc5, "Low pressure", "20FF", eSdoType.Special_Alarm, "tester");
            dc5.SdoDefs.Add(alarmDef);
            ClsApp app = dc5.Apps["1234"];
            app.SpecAlarms.Add(new ClsAppDefSpecAlarm(alarmDef) { Offset = 1 });

            Assert.Equal("2603", app.GenSettings[0].SdoIndexWithOffset);
            Assert.Equal("2100", app.SpecAlarms[1].SdoIndexWithOffset);
            Assert.Equal(0x2A03, app.SpecAlarms[0].SdoIndexWithOffsetValue);
            Assert.Same(app.SpecAlarms[0], app.SpecAlarms.GetItem(0x2A03));
            Assert.Same(app.SpecAlarms[1], app.SpecAlarms.GetItem(0x2100));
            Assert.Null(app.SpecAlarms.GetItem(0x2A00));
        }

        [Fact]
        public void ValidationRule_KeepsOperatorsAndConstantsApartFromAddresses()
        {
            ClsDc5 dc5 = NewDataCore();
            ClsSdoDef setting = dc5.SdoDefs["2601", 1];
            // (Unload + 5) / Load <= Load - 2
            var rule = new ClsRelInfoLowHigh(dc5)
            {
                Relation = "<=",
                Address1a = 0, Address1aOperator = (int)eOperType.ot_Add, Address1aNumericalConstant = 5,
                Address1b = 4, OperationTypeA = (int)eOperType.ot_Divide,
                Address2a = 4, Address2aOperator = (int)eOperType.ot_Sub, Address2aNumericalConstant = 2,
            };
            setting.RelationInfos.Add(rule);
            dc5.CurrSdoDef = setting;

            Assert.Equal("(Unload + 5) / Load <= (Load - 2)", rule.ToString());
            Assert.True(rule.SdoPointerExist(4));
            Assert.False(rule.SdoPointerExist(5));

            ClsDc5 loaded = SaveAndLoad(dc5);
            try
            {
                loaded.CurrSdoDef = loaded.SdoDefs["2601", 1];
                Assert.Equal(rule.ToString(), loaded.CurrSdoDef.RelationInfos[0].ToString());
            }
            finally
            {
                loaded.ClearTempFiles();
            }
        }

        [Fact]
        public void DisplayRule_LimitsAndAccessFollowTheParameter()
        {
            ClsDc5 dc5 = NewDataCore();
            ClsSdoDef setting = dc5.SdoDefs["2601", 1];
            setting.ParamInfos.Add(new ClsParamInfo(setting, "7", eParamType.FixedU8));
            var load = new ClsVisInfoPar(4, setting);
            var fixedValue = new ClsVisInfoPar(8, setting) { AccesLevel = eAccessLevel.Novice };

            // Without limits of its own, a parameter shows the range of its type.
            Assert.Equal(new long[] { int.MinValue, int.MaxValue }, new[] { load.MinValue, load.MaxValue });
            load.MaxValue = 100;
            Assert.Equal(new long[] { 0, 100 }, new[] { load.MinValue, load.MaxValue });

            // A fixed parameter is never accessible, whatever was stored.
            Assert.Equal(eAccessLevel.Never, fixedValue.AccesLevel);
            fixedValue.sAccessProperty = "accessible in pfm";
            Assert.Equal("Accessible in PFM", fixedValue.sAccessProperty);
            Assert.Throws<Core5Exception>(() => fixedValue.sAccessProperty = "sometimes");
        }

        [Fact]
        public void Listings_AreFoundByNameAndVersion()
        {
            ClsDc5 dc5 = NewDataCore();
            var newer = new ClsListing("Mode") { Version = 3 };
            var nextBlock = new ClsListing("Mode") { Version = 101 };
            dc5.Listings.Add(newer);
            dc5.Listings.Add(nextBlock);
            ClsListing mode = dc5.Listings["Mode", 1];

            Assert.Same(newer, dc5.Listings["Mode v3"]);
            Assert.Null(dc5.Listings["Mode", 2]);
            // Only a version in the same hundred-block is newer.
            Assert.True(dc5.Listings.NewerVersionExists(mode));
            Assert.False(dc5.Listings.NewerVersionExists(newer));

            // A parameter resolves its listing only when its type is a selection list.
            ClsParamInfo plain = new ClsParamInfo(dc5.SdoDefs["2601", 1], "Plain", eParamType.U8);
            plain.SetMTag(mode.NameAndVersion);
            Assert.Null(plain.Listing);
            Assert.Null(mode.GetListingItem(2));
            Assert.Equal(1, mode.CalcIndex(1));
        }

        [Fact]
        public void Mk5sTexts_NumberBasicTextsAndStaySorted()
        {
            var texts = new ClsMk5sTextDefList();
            ClsMk5sTextDef Text(string type, int seq, bool basic, string english) =>
                new ClsMk5sTextDef(false, type, seq, 0, 0, 0, basic, false, false, false, type + seq, 100, english, "", "", "", 0, 0);

            texts.Add(Text("PRESS", 2, true, "second"));
            texts.Add(Text("COUNT", 9, false, "counter"));
            texts.Add(Text("PRESS", 1, true, "first"));
            texts.AddOrUpdate(Text("PRESS", 2, true, "replaced"));

            // Sorted by type, then sequence; the replacement takes the place of the text it replaces.
            Assert.Equal(new[] { "counter", "first", "replaced" }, texts.ConvertAll(t => t.English));
            // Basic texts are numbered in the order they are added: the first got 0, this one 1.
            Assert.Equal(1, texts["PRESS", 1, 0].BasicTextOTI);
        }

        [Fact]
        public void SdoDefinitions_SortByIndexThenVersion()
        {
            ClsDc5 dc5 = NewDataCore();
            dc5.SdoDefs.Reverse();
            dc5.SdoDefs.Sort();

            Assert.Equal(new[] { "2601v1", "2601v2", "2A00v0", "3000v0" }, dc5.SdoDefs.ConvertAll(s => s.IndexAsString + "v" + s.Version));
        }
    }
}
