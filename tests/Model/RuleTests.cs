using telvedor;
using telvedor.Ixnera;
using Xunit;

namespace Telvedor.Tests.Model
{
    [Collection("Model")]
    public class RuleTests
    {
        [Fact]
        public void Fields_KeepTheirRangesAndListings()
        {
            using (var model = new ModelFixture())
            {
                ClsSdo sdo = model.NewSetting(new ClsMk5Family(model.App, model.Settings, "GA").Source);
                ClsVisPar unload = sdo["Unload"].Visual;

                // A legal value is taken even above the maximum of 160.
                Assert.True(unload.SetValue("200"));
                Assert.Equal(200L, sdo["Unload"].Int64Value);
                Assert.True(unload.SetValue("150"));
                Assert.Equal(new byte[] { 150, 0 }, sdo["Unload"].BytesValue);

                // A selection takes only the numbers of its listing.
                Assert.Throws<Core5Exception>(() => sdo["Mode"].Value = 5);
                Assert.Equal(0L, sdo["Mode"].Int64Value);
                Assert.Equal("Off", ((IFieldSl)sdo["Mode"]).GetSelectedListingItem().Text);
            }
        }

        [Fact]
        public void BitCodedField_MapsEachBitToItsFlag()
        {
            using (var model = new ModelFixture())
            {
                ClsSdo sdo = model.NewSetting(new ClsMk5Family(model.App, model.Settings, "GA").Source);
                aClsField options = sdo["Options"];

                options.BytesValue = new byte[] { 0x84 };
                ClsBitCodingBitObj[] bits = (ClsBitCodingBitObj[])options.Value;
                Assert.Equal(new[] { false, false, true, false, false, false, false, true }, System.Array.ConvertAll(bits, b => b.Value));
                Assert.Equal("Buzzer", bits[2].Name);

                bits[7].Value = false;
                bits[0].Value = true;
                Assert.Equal(new byte[] { 0x05 }, options.BytesValue);
                Assert.Equal(5L, options.Int64Value);
            }
        }

        [Fact]
        public void Relation_UnloadBelowLoad_IsCheckedOnlyWhenItsConditionHolds()
        {
            using (var model = new ModelFixture())
            {
                // Unload + 10 <= Load, when Mode = Auto
                var rule = new ClsRelInfoLowHigh(model.Dc5) { Relation = "<=", Address1a = 0, Address1aOperator = 1, Address1aNumericalConstant = 10, Address2a = 4, Address1b = 0, Address2b = 4 };
                rule.Conditions.Add(new ClsConditionsInfo(2, 0, 1));
                model.Dc5.SdoDefs["2601", 0].RelationInfos.Add(rule);
                ClsSdo sdo = model.NewSetting(new ClsMk5Family(model.App, model.Settings, "GA").Source);

                sdo.FromBytes(new byte[] { 150, 0, 1, 0, 155, 0, 0, 0 });
                Assert.Single(sdo.GetUnsatisfiedRelations());

                sdo["Load"].Value = 160;
                Assert.Empty(sdo.GetUnsatisfiedRelations());

                sdo["Load"].Value = 0;
                sdo["Mode"].Value = 0;
                Assert.Empty(sdo.GetUnsatisfiedRelations());
            }
        }
    }
}
