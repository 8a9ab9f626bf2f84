/*
 * Declares a stepper-motor function type and a percentage variant of it, and both take their SDO
 * definition from the same hardware stepper entry. The base type has two static factories that
 * turn an input-type byte into a function object, and the only code they accept is PercentOut,
 * which yields the percentage variant. The percentage variant differs in name, text type and text
 * block. On every construction it sets its image and writes StepperOut into the dataset's "Type"
 * field.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    public class ClsBFStepperMotor : aClsBaseFunction
    {
        public override String FunctionName => "Stepper Motor";
        protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetStepperMotor();

        protected internal override eTextTypes TextType => eTextTypes.STEPPEROUTPUT;
        public override eTextResBlock TextResBlock => eTextResBlock.StepperMotorTexts;

        internal ClsBFStepperMotor(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts) { }
        internal ClsBFStepperMotor(XmlNode node, aClsMk5Source mk5Src, String ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs) { }
        public ClsBFStepperMotor(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts) { }
        public ClsBFStepperMotor(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs) { }

        /// <summary>
        /// Maps an input-type byte to a function object, using the text-list constructor.
        /// PercentOut gives a percentage variant, and any other byte throws Core5Exception with
        /// that byte in the message.
        /// </summary>
        internal static aClsBaseFunction CreateBF(aClsMk5Source mk5Src, Byte inputType, ClsTexts<ClsText> texts)
        {
            switch (inputType)
            {
                case (Byte)AnalogInputTypes.PercentOut:
                    return new ClsBFStepperMotorPercentage(mk5Src, texts);
                default:
                    {
                        throw new Core5Exception($"BaseFunction has wrong InputType!\n" +
                                                $"Input Type = {inputType}");
                    }
            }
        }

        /// <summary>
        /// Works like the text-list factory but passes resource memory and free CSIs to the
        /// percentage constructor, and unknown codes throw in the same way.
        /// </summary>
        internal static aClsBaseFunction CreateBF(aClsMk5Source mk5Src, Byte inputType, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
        {
            switch (inputType)
            {
                case (Byte)AnalogInputTypes.PercentOut:
                    return new ClsBFStepperMotorPercentage(mk5Src, resMem, freeCSIs);
                default:
                    {
                        throw new Core5Exception($"BaseFunction has wrong InputType!\n" +
                                                $"Input Type = {inputType}");
                    }
            }
        }

    }

    /// <summary>
    /// The percentage view of a stepper output uses the OUTPERCT text type and the analog-output
    /// text block.
    /// </summary>
    public class ClsBFStepperMotorPercentage : aClsBaseFunction
    {
        public override String FunctionName => "Stepper Motor Percentage";
        protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetStepperMotor();

        protected internal override eTextTypes TextType => eTextTypes.OUTPERCT;
        public override eTextResBlock TextResBlock => eTextResBlock.AnOutTexts;

        internal ClsBFStepperMotorPercentage(
            XmlNode node,
            aClsMk5Source mk5Src,
            String ioName,
            ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            // Writing StepperOut here also overrides whatever "Type" value the base constructor
            // loaded from the XML node.
            Dataset["Type", true].Value = AnalogInputTypes.StepperOut;
        }

        internal ClsBFStepperMotorPercentage(
            XmlNode node,
            aClsMk5Source mk5Src,
            String ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            Dataset["Type", true].Value = AnalogInputTypes.StepperOut;
        }

        public ClsBFStepperMotorPercentage(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            Dataset["Type", true].Value = AnalogInputTypes.StepperOut;
        }

        public ClsBFStepperMotorPercentage(
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            Dataset["Type", true].Value = AnalogInputTypes.StepperOut;
        }

    }
}
