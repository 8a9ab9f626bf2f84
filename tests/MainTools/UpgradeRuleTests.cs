using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Main;
using obritia.be.Mk5LibCom;
using telvedor;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>
    /// The upgrade's comparison of the controller's feature values (its passport) with those the
    /// database's family uses: an error stops the upgrade, a gap asks the user.
    /// </summary>
    public class UpgradeRuleTests
    {
        /// <summary>The verdicts of the form's validation (status and title of each row).</summary>
        private static List<(string status, string title)> Validate(string validation, Dictionary<string, string> controller, params ClsUsedFO[] used)
        {
            var form = (FrmApp)FormatterServices.GetUninitializedObject(typeof(FrmApp));
            var passport = new Mk5Passport { FFvDic = controller };
            var usedFOs = new ClsUsedFOs();
            foreach (ClsUsedFO fo in used) usedFOs.FOs.Add(fo.FO, fo);
            var rows = (IEnumerable)typeof(FrmApp).GetMethod(validation, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { passport, usedFOs });
            return rows.Cast<object>().Select(r => (r.GetType().GetField("Status").GetValue(r).ToString(), (string)r.GetType().GetField("ErrorTitle").GetValue(r))).ToList();
        }

        private static ClsUsedFO Used(string name, eFeatOpt type, params string[] values)
        {
            var fo = new ClsUsedFO(name) { FType = type };
            fo.FeatureValues.AddRange(values.Select(v => new ClsDsetFV(v, v)));
            return fo;
        }

        [Fact]
        public void Features_KnownValuePasses_UnknownValueFails_MissingFeatureAsks()
        {
            var controller = new Dictionary<string, string> { { "VOLT", "400" }, { "FREQ", "60" } };
            var used = new[] { Used("VOLT", eFeatOpt.Feature, "400", "230"), Used("FREQ", eFeatOpt.Feature, "50"), Used("COOL", eFeatOpt.Feature, "AIR"), Used("DRYER", eFeatOpt.Option, "Y") };

            var rows = Validate("Upgrade_ValidateFeatures", controller, used);

            Assert.Equal(new[] { ("HasError", "Feature Values Mismatch") }, rows.Where(r => r.status == "HasError"));
            Assert.Single(rows, r => r.status == "NoErrorShowForm"); // COOL; the option is not a feature
            Assert.Equal(3, rows.Count(r => r.status == "NoError"));
        }

        [Fact]
        public void Parameters_MissingFromTheControllerFail()
        {
            var rows = Validate("Upgrade_ValidateParameters", new Dictionary<string, string> { { "PMAX", "9" } },
                Used("PMAX", eFeatOpt.Feature, "9"), Used("PMIN", eFeatOpt.Feature, "4"));

            Assert.Equal(new[] { ("HasError", "Missing Parameter") }, rows.Where(r => r.status == "HasError"));
        }

        [Theory]
        [InlineData("Y", "NoError")]
        [InlineData("N", "NoErrorShowForm")]
        [InlineData("?????", "NoErrorShowForm")]
        public void Options_UnknownOrOpenValuesAsk(string value, string verdict)
        {
            var rows = Validate("Upgrade_ValidateOptions", new Dictionary<string, string> { { "DRYER", value } }, Used("DRYER", eFeatOpt.Option, "Y", "?????"));

            Assert.Equal(verdict, rows.Any(r => r.status == "NoErrorShowForm") ? "NoErrorShowForm" : rows.Single().status);
        }
    }
}
