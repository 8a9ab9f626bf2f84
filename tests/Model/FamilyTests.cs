using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using telvedor;
using Xunit;

namespace Telvedor.Tests.Model
{
    [Collection("Model")]
    public class FamilyTests
    {
        /// <summary>
        /// A family whose general setting holds one stored dataset for wheel Std, with the feature
        /// WHEEL (Std, and Big set used by hand) and the combination WHEEL = Std marked invalid.
        /// </summary>
        private static ClsMk5Family NewFamily(ModelFixture model)
        {
            var family = new ClsMk5Family(model.App, model.Settings, "GA family");
            var wheel = new ClsFO(family, false) { FType = eFeatOpt.Feature };
            wheel.SetF("WHEEL", "Wheel");
            wheel.FVs.Add(new ClsFOFV(wheel, "Std", "Standard", false));
            wheel.FVs.Add(new ClsFOFV(wheel, "Big", "Big wheel", false) { IsUserSetUsed = true });
            family.GenFeatOpts.Add(wheel);

            var function = (ClsFuncGenSett)family.Source.GenSettings.Nodes[0];
            function.FeatAndOptions.Add("WHEEL");
            ClsSdo sdo = model.NewSetting(family.Source);
            function.AddDataset(sdo);
            sdo.FromBytes(new byte[] { 150, 0, 1, 5, 0xFE, 0xFF, 0xFF, 0xFF });
            sdo.FVLines.Lines.Add(new ClsDsetFVLine { new ClsDsetFV("Std", "Standard") });
            Assert.True(sdo.SaveInDb(autoSave: true));

            var invalid = new ClsInvalidFOCombination(family);
            invalid.FeatAndOptions.Add("WHEEL");
            invalid.FVsLines.Lines.Add(new ClsDsetFVLine { new ClsDsetFV("Std", "Standard") });
            family.InvalidFOCombinations.Add(invalid);
            family.Source.State = eFamilyState.ready_for_dl;
            return family;
        }

        private static string Xml(aClsFamily family) =>
            Regex.Replace(family.ToXml(new XmlDocument(), eXmlExcludes.None).OuterXml, "LastSave=\"\\d+\"", "");

        [Fact]
        public void FamilyXml_LoadsAndIsSavedBackUnchanged()
        {
            using (var model = new ModelFixture())
            {
                string saved = Xml(NewFamily(model));
                var doc = new XmlDocument();
                doc.LoadXml(saved);

                var loaded = new ClsMk5Family(model.App, model.Settings, doc.DocumentElement);

                ClsSdo sdo = loaded.Source.GenSettings.GetGenSettIx("2601").GetAllDatasets()[0];
                Assert.Equal(new byte[] { 150, 0, 1, 5, 0xFE, 0xFF, 0xFF, 0xFF }, sdo.ToBytes());
                Assert.Equal("Std", sdo.FVLines.Lines[0][0].FV);
                Assert.Equal(eFamilyState.ready_for_dl, loaded.Source.State);
                Assert.Equal("Std", loaded.InvalidFOCombinations[0].FVsLines.Lines[0][0].FV);
                Assert.Equal(saved, Xml(loaded));
            }
        }

        [Fact]
        public void InvalidCombination_MatchesOnlyLinesWithItsValuesForItsFeatures()
        {
            using (var model = new ModelFixture())
            {
                ClsInvalidFOCombinations invalid = NewFamily(model).InvalidFOCombinations;
                var features = new List<string> { "MODEL", "WHEEL" };

                Assert.True(invalid.IsInvalid(features, new ClsDsetFVLine { new ClsDsetFV("GA30", ""), new ClsDsetFV("Std", "") }));
                Assert.False(invalid.IsInvalid(features, new ClsDsetFVLine { new ClsDsetFV("GA30", ""), new ClsDsetFV("Big", "") }));
                // A line that does not hold every feature of the combination is never invalid.
                Assert.False(invalid.IsInvalid(new List<string> { "MODEL" }, new ClsDsetFVLine { new ClsDsetFV("Std", "") }));
            }
        }
    
        [Fact]
        public void Family_GivesItsFeatureValueLinesAndProblems()
        {
            using (var model = new ModelFixture())
            {
                ClsMk5Family family = NewFamily(model);
                var function = (ClsFuncGenSett)family.Source.GenSettings.Nodes[0];

                List<ClsDsetFVLine> lines = family.MakePossCombinationsMatrix(function.FeatAndOptions, family.GetAllUsedFOs(), true);
                Assert.Equal(new[] { "Std", "Big" }, lines.ConvertAll(line => line[0].FV));
                // Without the invalid combination only Big is left, and no dataset has a line for it.
                lines = family.MakePossCombinationsMatrix(function.FeatAndOptions, family.GetAllUsedFOs());
                Assert.Equal(new[] { "Big" }, aClsFamily.GetNotDefinedCombinations(function, lines).ConvertAll(line => line[0].FV));

                // The Std dataset lies in the invalid combination.
                aClsFamily.Problem problem = Assert.Single(family.GetProblems(new System.Windows.Forms.Label()));
                Assert.Equal("Influence of 'Pressures' is a constraint: Std by Dataset [1]", problem.ToString());
                Assert.False(problem.IsWarning);
            }
        }
    }
}
