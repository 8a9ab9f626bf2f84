/*
 * Declares the FIT channel function type, which uses the VIBRA text type and the analog-input text
 * block. It also exposes two dataset fields, the measurement point as its reference number and a
 * protection SDO index that can be read and written. The constructors add nothing to the base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    public class ClsBFFITChannel : aClsBaseFunction
    {
        public override String FunctionName => "FIT Channel";
        protected internal override eTextTypes TextType => eTextTypes.VIBRA;
        protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetFITChannel();

        public override eTextResBlock TextResBlock => eTextResBlock.AnInTexts;

        /// <summary>
        /// The reference number comes from the "Measurement point" dataset field, unboxed as a byte
        /// and widened to 16 bits.
        /// </summary>
        public override UInt16 ReferenceNumber => (Byte)(Dataset["Measurement point", false]?.Value ?? 0);

        /// <summary>
        /// The getter reads "Protection SDO Index" as a 16-bit value. The setter writes only when
        /// the dataset contains that field and otherwise does nothing without reporting it.
        /// </summary>
        public UInt16 ProtectionIndex
        {
            get => (UInt16)(Dataset["Protection SDO Index", false]?.Value ?? 0);
            set
            {
                if (Dataset.Contains("Protection SDO Index"))
                {
                    Dataset["Protection SDO Index", true].Value = value;
                }
            }
        }

        internal ClsBFFITChannel(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts) { }
        internal ClsBFFITChannel(XmlNode node, aClsMk5Source mk5Src, String ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs) { }
        public ClsBFFITChannel(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts) { }
        public ClsBFFITChannel(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs) { }
    }
}
