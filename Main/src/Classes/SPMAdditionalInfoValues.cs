using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using obritia.be.Mk5LibCom;
using telvedor;

namespace Main
{
    /// <summary>
    /// The initial peak and carpet values of the SPM sensors of a controller, by the MPL of their
    /// base function: subindex n of 0x301A holds the n-th SPM sensor, peak in the high word and
    /// carpet in the low word. Kept in an .spm file.
    /// </summary>
    public class SPMAdditionalInfoValues : Dictionary<ushort, SPMAdditionalInfoValues.Value>
    {
        public const ushort SpmIndex = 0x301A;

        public class Value
        {
            public string Name;
            public ushort InitialPeakValue;
            public ushort InitialCarpetValue;
        }

        public SPMAdditionalInfoValues() { }

        /// <summary>Reads an .spm file.</summary>
        public SPMAdditionalInfoValues(string path)
        {
            foreach (XElement spm in XDocument.Load(path).Root.Elements("Spm"))
            {
                this[(ushort)(int)spm.Attribute("Mpl")] = new Value { Name = (string)spm.Attribute("Name"), InitialPeakValue = (ushort)(int)spm.Attribute("Peak"), InitialCarpetValue = (ushort)(int)spm.Attribute("Carpet") };
            }
        }

        public static async Task<SPMAdditionalInfoValues> FromControllerAsync(Mk5UdpSender udpSender, aClsMk5Source mk5Source)
        {
            var values = new SPMAdditionalInfoValues();
            List<ClsIoSPM> spmSensors = mk5Source.Hardware.GetAllIo().OfType<ClsIoSPM>().ToList();
            for (int i = 0; i < spmSensors.Count; i++)
            {
                if (spmSensors[i].LastNode is aClsBaseFunction baseFunction)
                {
                    var answer = await udpSender.ReadSubIndexAsync(SpmIndex, (byte)(i + 1));
                    uint data = answer?.RecordsAreUsable == true ? answer.Records[0].UInt32Data : 0;
                    values[baseFunction.MPLNumber] = new Value { Name = baseFunction.Text, InitialPeakValue = (ushort)(data >> 16), InitialCarpetValue = (ushort)data };
                }
            }
            return values;
        }

        public void Save(string path)
        {
            new XElement("SpmValues", this.Select(spm => new XElement("Spm", new XAttribute("Mpl", spm.Key), new XAttribute("Name", spm.Value.Name ?? string.Empty),
                new XAttribute("Peak", spm.Value.InitialPeakValue), new XAttribute("Carpet", spm.Value.InitialCarpetValue)))).Save(path);
        }
    }
}
