using System;
using System.IO;
using System.Threading;
using telvedor;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.Storage
{
    [Collection("Storage")]
    public class Ds5Tests
    {
        private const string ProdConnXml = "<ProductConnect><F F=\"MODEL\" FD=\"Model\"><FV FV=\"GA30\" FVD=\"GA 30\" /></F></ProductConnect>";

        [Fact]
        public void Ds5_FamilyAndDatasetRow_AreReadBackAfterSave()
        {
            using (var temp = new TempFolder())
            {
                var ds5 = new ClsDs5((ClsTc5)null, "Storage");
                ds5.Families.Add(new ClsFamilyLoader { FamName = "GA30 family", Xml = "<Family />", FamilyType = eFamilyType.Mk5s });
                var dataset = ds5.DataSets.Add(new ClsDatasetLoader());
                dataset.SdoIndex = "2554";
                dataset.SdoVersion = 2;
                dataset.DataSetNr = 3;
                dataset.Data = new byte[] { 1, 2, 250 };
                Assert.True(ds5.SaveToSql(temp.File("a.ds5"), 120, Cte.Ds5Format));
                ds5.Close();

                var back = ClsDs5.FromSql(null, temp.File("a.ds5"), false);
                try
                {
                    Assert.Equal("Storage", back.Info.Name);
                    Assert.Equal(120, back.Info.Dc5_Build);
                    var family = back.Families["GA30 family"];
                    Assert.Equal(eFamilyType.Mk5s, family.FamilyType);
                    Assert.Equal("<Family />", family.Xml);
                    Assert.Equal(new byte[] { 1, 2, 250 }, back.DataSets["2554", 2, 3].Data);
                }
                finally { back.Close(); }
            }
        }

        [Fact]
        public void Ds5_OlderFormat_GetsModelSourcesFromProductConnectAndIsSavedInTheCurrentFormat()
        {
            using (var temp = new TempFolder())
            {
                // An F06 file: no ModelSources table, models only in the ProductConnect XML.
                var ds5 = new ClsDs5((ClsTc5)null, "Old");
                ds5.SetProdConnXml(ProdConnXml);
                ds5.Sql.ExecuteQuery("DROP TABLE ModelSources");
                ds5.SaveToSql(temp.File("old.ds5"), 0, eDs5Format.F06_Summer2009);
                ds5.Close();

                var opened = ClsDs5.FromSql(null, temp.File("old.ds5"), false);
                Assert.Equal(eDs5Format.F06_Summer2009, opened.Info.Format);
                Assert.True(opened.ModelSources["GA30"].ProductConnect);
                opened.SaveToSql(temp.File("new.ds5"), 0, Cte.Ds5Format);
                opened.Close();

                var upgraded = ClsDs5.FromSql(null, temp.File("new.ds5"), false);
                try
                {
                    Assert.Equal(Cte.Ds5Format, upgraded.Info.Format);
                    Assert.Equal(new[] { "GA30" }, upgraded.ModelSources.SortedModelNames);
                    Assert.True(upgraded.ModelSources["GA30"].ProductConnect);
                }
                finally { upgraded.Close(); }
            }
        }

        [Fact]
        public void Ds5_CancelledExport_WritesNothingAndLeavesUpgradePromptsOn()
        {
            using (var temp = new TempFolder())
            {
                var ds5 = new ClsDs5((ClsTc5)null, "Export");
                ds5.Families.Add(new ClsFamilyLoader { FamName = "GA30 family", Xml = "<Family />" });
                ds5.Export(temp.File("export.xml"), "1900", string.Empty, null, new CancellationToken(true));
                ds5.Close();

                Assert.False(File.Exists(temp.File("export.xml")));
                Assert.False(Cte.SkipDatasetUpgradeForm);
            }
        }

        [Fact]
        public void Ds5_NewerFormatThanSupported_IsRefused()
        {
            using (var temp = new TempFolder())
            {
                var ds5 = new ClsDs5((ClsTc5)null, "Future");
                ds5.SaveToSql(temp.File("future.ds5"), 0, Cte.Ds5Format + 1);
                ds5.Close();

                var ex = Assert.Throws<Exception>(() => ClsDs5.FromSql(null, temp.File("future.ds5"), false));
                Assert.Contains("newer database format", ex.Message);
            }
        }

        [Fact]
        public void Tc5Compatibility_ComparesEditionThenRevision()
        {
            var info = new ClsTc5Info { Edition = 5, Revision = 3 };
            Assert.True(info.IsCompatible(5, 3));
            Assert.True(info.IsCompatible(4, 9));
            Assert.False(info.IsCompatible(5, 4));
            Assert.False(info.IsCompatible(6, 0));
        }
    }
}
