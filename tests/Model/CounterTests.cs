using System.Xml;
using telvedor.Ixnera;
using Xunit;

namespace Telvedor.Tests.Model
{
    public class CounterTests
    {
        [Fact]
        public void CounterDefinition_KeepsItsUnitsFromXml()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<C MPL=\"7\" Name=\"Loaded days\" InternalUnit=\"Percent_Day\" DisplayUnit=\"Percent_Day\" Released=\"True\" RTEdit=\"True\" />");

            var counter = new ClsCounterDef(doc.DocumentElement);

            Assert.Equal(eCtrInternUnit.Percent_Day, counter.InternalUnit);
            Assert.Equal(eCtrDispUnit.Percent_Day, counter.DisplayUnit);
        }
    }
}
