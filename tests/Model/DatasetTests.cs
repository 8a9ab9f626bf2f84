using System.Linq;
using telvedor;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.Model
{
    [Collection("Model")]
    public class DatasetTests
    {
        [Fact]
        public void Dataset_ReadFromBytes_GivesFieldValuesAndTheSameBytesBack()
        {
            using (var model = new ModelFixture())
            {
                var family = new ClsMk5Family(model.App, model.Settings, "GA");
                ClsSdo sdo = model.NewSetting(family.Source);
                // Unload 150, Mode Auto, Options Remote + Buzzer, Load -2
                byte[] bytes = { 150, 0, 1, 5, 0xFE, 0xFF, 0xFF, 0xFF };

                sdo.FromBytes(bytes);

                Assert.Equal(150L, sdo["Unload"].Int64Value);
                Assert.Equal("Auto", ((IFieldSl)sdo["Mode"]).GetSelectedListingItem().Text);
                ClsBitCodingBitObj[] options = (ClsBitCodingBitObj[])sdo["Options"].Value;
                Assert.Equal(new[] { true, false, true }, options.Take(3).Select(b => b.Value));
                Assert.Equal("On", options[0].DispValue);
                Assert.Equal(-2L, sdo["Load"].Int64Value);
                Assert.Equal(bytes, sdo.ToBytes());
            }
        }
    }
}
