using System.Linq;
using System.Xml.Linq;
using obritia.be.Mk5LibCom;

namespace Main
{
    /// <summary>The counter values of a controller kept in a .cnt file: each counter's MPL and value.</summary>
    public static class CounterValuesFile
    {
        public static void Save(this CounterValues values, string path)
        {
            new XElement("Counters", values.Select(counter => new XElement("Counter", new XAttribute("Mpl", counter.Key), new XAttribute("Value", counter.Value.Value)))).Save(path);
        }

        public static CounterValues Load(string path)
        {
            var values = new CounterValues();
            foreach (XElement counter in XDocument.Load(path).Root.Elements("Counter"))
            {
                values[(ushort)(int)counter.Attribute("Mpl")] = new CounterValue { Value = (uint)counter.Attribute("Value") };
            }
            return values;
        }
    }
}
