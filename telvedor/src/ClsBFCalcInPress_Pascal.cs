/*
 * Defines fifteen calculated-input variants of aClsBFCAI. They differ only in the display strings,
 * text category, image key and default input-type number each one supplies. Each class overrides
 * FunctionName, SpecialUnit and TextType with fixed values, and offers four constructors that pass
 * their arguments unchanged to the matching base constructor: two build from an XmlNode with an
 * ioName, and two from an eCalculation. Every constructor sets ImageKey and SelectedImageKey to
 * one name per class. Only the eCalculation constructors then write an AnalogInputTypes value
 * under Dataset["Input Type", true]: 17 when the calculation is Ratio, and a per-class number
 * otherwise.
 */
using System.Collections.Generic;
using System.Xml;

using telvedor.PF.Mk5_Source;
using telvedor.sql;


namespace telvedor
{

    /// <summary>
    /// Calculated input reported in pascal. It adds no fields of its own, so everything beyond the
    /// fixed strings, text category and image key comes from aClsBFCAI.
    /// </summary>
    public class ClsBFCalcInPress_Pascal : aClsBFCAI
    {

        /// <summary>
        /// FunctionName and SpecialUnit return constants, so every instance reports the same pair
        /// however it was constructed.
        /// </summary>
        public override string FunctionName { get { return "Calculated Input Pressure (Pascal)"; } }
        public override string SpecialUnit { get { return "P - Pascal"; } }
        /// <summary>
        /// No other class in this file uses eTextTypes.CPRES.
        /// </summary>
        protected internal override eTextTypes TextType { get { return eTextTypes.CPRES; } }

        /// <summary>
        /// Node-based overload: only the image keys are set here, so the Input Type value is left
        /// entirely to what the base constructor does with the node.
        /// </summary>
        internal ClsBFCalcInPress_Pascal(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Pressure"; }

        /// <summary>
        /// Same as the overload above, but the base receives an aClsResMem and a
        /// List&lt;ClsFreeCSI&gt; in place of the texts collection.
        /// </summary>
        internal ClsBFCalcInPress_Pascal(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Pressure"; }

        /// <summary>
        /// Creation overload, public unlike the two node-based ones. After the base constructor
        /// finishes, it also assigns a default Input Type chosen from calcType.
        /// </summary>
        public ClsBFCalcInPress_Pascal(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            // The chained assignment runs right to left: SelectedImageKey receives "Pressure"
            // first, then ImageKey receives the same value.
            ImageKey = SelectedImageKey = "Pressure";

            // With calcType equal to eCalculation.Ratio, the int 17 is cast to AnalogInputTypes;
            // any other calcType gives 32. A constructor body runs after its base constructor, so
            // this write replaces any value the base left under Input Type.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 32);
        }

        /// <summary>
        /// Mirrors the public overload above with the aClsResMem and free-CSI list arguments. It
        /// must assign the same Ratio/non-Ratio pair, 17 or 32, so both creation paths give the
        /// same default.
        /// </summary>
        public ClsBFCalcInPress_Pascal(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Pressure";

            // Same rule as the other creation overload: Ratio gives 17, every other calculation
            // gives 32.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 32);
        }
    }

    /// <summary>
    /// Whole-percent variant. It shares eTextTypes.CPERCT and the "Percentage" image with the 0.01
    /// % and OSCI classes below, so these three differ only in name, unit string and non-Ratio
    /// Input Type number.
    /// </summary>
    public class ClsBFCalcInPercentage : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input Percentage"; } }
        public override string SpecialUnit { get { return "Pct - %"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CPERCT; } }

        /// <summary>
        /// Node-based overload: it sets only the image keys and leaves Input Type to the base.
        /// </summary>
        internal ClsBFCalcInPercentage(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Percentage"; }

        /// <summary>
        /// Resource-memory form of the node-based overload, otherwise identical to the one above.
        /// </summary>
        internal ClsBFCalcInPercentage(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Percentage"; }

        /// <summary>
        /// Creation overload taking a texts collection. It writes a default Input Type after base
        /// construction.
        /// </summary>
        public ClsBFCalcInPercentage(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Percentage";

            // Example: calcType Ratio gives (AnalogInputTypes)17, and any other value gives
            // (AnalogInputTypes)10. The overload below uses the same pair, so both creation paths
            // agree.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 10);
        }

        /// <summary>
        /// Creation overload with aClsResMem and free-CSI list. Its body repeats the texts-based
        /// one.
        /// </summary>
        public ClsBFCalcInPercentage(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Percentage";

            // Same selection as the texts-based overload: 17 for Ratio, otherwise 10.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 10);
        }
    }

    /// <summary>
    /// Percentage variant in hundredths of a percent. Apart from the strings, it departs from the
    /// whole-percent class only in its non-Ratio Input Type number, 27 instead of 10.
    /// </summary>
    public class ClsBFCalcInPercentage_0_01 : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input Percentage (0.01 %)"; } }
        public override string SpecialUnit { get { return "Pct - 0.01 %"; } }
        /// <summary>
        /// Same CPERCT category as the other percentage classes, so a lookup keyed only on TextType
        /// cannot tell them apart.
        /// </summary>
        protected internal override eTextTypes TextType { get { return eTextTypes.CPERCT; } }

        /// <summary>
        /// Node-based overload: image keys only, with Input Type taken from base construction.
        /// </summary>
        internal ClsBFCalcInPercentage_0_01(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Percentage"; }

        internal ClsBFCalcInPercentage_0_01(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Percentage"; }

        /// <summary>
        /// Creation overload. Its Input Type default is decided by calcType alone.
        /// </summary>
        public ClsBFCalcInPercentage_0_01(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Percentage";

            // Ratio maps to 17, as in every class here; any other calcType maps to 27.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 27);
        }

        /// <summary>
        /// Resource-memory creation overload with the same body as the one above.
        /// </summary>
        public ClsBFCalcInPercentage_0_01(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Percentage";

            // Keep this pair, 17 and 27, identical to the texts-based overload.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 27);
        }
    }

    /// <summary>
    /// OSCI percentage variant, third user of CPERCT and the "Percentage" image. Its non-Ratio
    /// Input Type number is 15.
    /// </summary>
    public class ClsBFCalcInPercentageOSCI : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input Percentage OSCI"; } }
        public override string SpecialUnit { get { return "Pct - OSCI"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CPERCT; } }

        /// <summary>
        /// Node-based overload: the image keys are the only thing set beyond the base.
        /// </summary>
        internal ClsBFCalcInPercentageOSCI(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Percentage"; }

        internal ClsBFCalcInPercentageOSCI(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Percentage"; }

        /// <summary>
        /// Creation overload. It assigns the Input Type default once the base has built Dataset.
        /// </summary>
        public ClsBFCalcInPercentageOSCI(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Percentage";

            // calcType Ratio gives 17; anything else, for example a non-Ratio eCalculation value,
            // gives 15.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 15);
        }

        /// <summary>
        /// Resource-memory creation overload mirroring the texts-based one.
        /// </summary>
        public ClsBFCalcInPercentageOSCI(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Percentage";

            // Same 17-or-15 choice as the texts-based overload.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 15);
        }
    }

    /// <summary>
    /// Speed variant in rpm. It shares eTextTypes.CSPEED and the "Speed" image with the high-speed
    /// class, which reports in units of 10 rpm.
    /// </summary>
    public class ClsBFCalcInSpeed : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input Speed"; } }
        public override string SpecialUnit { get { return "Speed - rpm"; } }
        /// <summary>
        /// CSPEED is also returned by the high-speed class, so TextType alone does not separate the
        /// two.
        /// </summary>
        protected internal override eTextTypes TextType { get { return eTextTypes.CSPEED; } }

        /// <summary>
        /// Node-based overload: Input Type comes from the base, not from this class.
        /// </summary>
        internal ClsBFCalcInSpeed(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Speed"; }

        internal ClsBFCalcInSpeed(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Speed"; }

        /// <summary>
        /// Creation overload that sets the image keys, then the default Input Type.
        /// </summary>
        public ClsBFCalcInSpeed(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Speed";

            // Ratio gives 17, while other calcType values give 8, the non-Ratio number for this
            // speed class.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 8);
        }

        /// <summary>
        /// Resource-memory creation overload with the same body as the texts-based one.
        /// </summary>
        public ClsBFCalcInSpeed(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Speed";

            // Must match the texts-based overload: 17 for Ratio, 8 otherwise.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 8);
        }
    }

    /// <summary>
    /// High-speed variant, unit string "Speed - 10 rpm". It differs from the rpm class only in its
    /// strings and its non-Ratio number, 11.
    /// </summary>
    public class ClsBFCalcInHighSpeed : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input High Speed"; } }
        public override string SpecialUnit { get { return "Speed - 10 rpm"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CSPEED; } }

        /// <summary>
        /// Node-based overload: image keys only.
        /// </summary>
        internal ClsBFCalcInHighSpeed(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Speed"; }

        internal ClsBFCalcInHighSpeed(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Speed"; }

        /// <summary>
        /// Creation overload writing the Input Type default after base construction.
        /// </summary>
        public ClsBFCalcInHighSpeed(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Speed";

            // Example: Ratio gives (AnalogInputTypes)17, any other calcType gives
            // (AnalogInputTypes)11.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 11);
        }

        /// <summary>
        /// Resource-memory creation overload, identical in effect to the one above.
        /// </summary>
        public ClsBFCalcInHighSpeed(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Speed";

            // Same 17-or-11 selection as the texts-based overload.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 11);
        }
    }

    /// <summary>
    /// Velocity variant in mm/s. It is the only class here returning eTextTypes.CVELOCITY and the
    /// "Velocity" image.
    /// </summary>
    public class ClsBFCalcInVelocity : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input Velocity"; } }
        public override string SpecialUnit { get { return "Velocity - mm/s"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CVELOCITY; } }

        /// <summary>
        /// Node-based overload: Input Type stays as the base constructor leaves it.
        /// </summary>
        internal ClsBFCalcInVelocity(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Velocity"; }

        internal ClsBFCalcInVelocity(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Velocity"; }

        /// <summary>
        /// Creation overload: the base runs first, then the image keys and Input Type are set in
        /// that order.
        /// </summary>
        public ClsBFCalcInVelocity(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Velocity";

            // Ratio gives 17; every other calcType gives 49.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 49);
        }

        /// <summary>
        /// Resource-memory creation overload repeating the texts-based body.
        /// </summary>
        public ClsBFCalcInVelocity(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Velocity";

            // Keep 17 and 49 in step with the texts-based overload.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 49);
        }
    }

    /// <summary>
    /// Concentration variant in ppm. It shares eTextTypes.CCONC and the "Concentration" image with
    /// the 0.01 ppm class, and its non-Ratio number is 12.
    /// </summary>
    public class ClsBFCalcInConcentration_ppm : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input Concentration ppm"; } }
        public override string SpecialUnit { get { return "Conc - ppm"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CCONC; } }

        /// <summary>
        /// Node-based overload: sets only the image keys.
        /// </summary>
        internal ClsBFCalcInConcentration_ppm(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Concentration"; }

        internal ClsBFCalcInConcentration_ppm(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Concentration"; }

        /// <summary>
        /// Creation overload. Its Input Type default follows the usual Ratio check.
        /// </summary>
        public ClsBFCalcInConcentration_ppm(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Concentration";

            // Ratio gives 17, otherwise 12. The neighbouring 0.01 ppm class uses 13, so these two
            // numbers are what distinguish the pair in Dataset.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 12);
        }

        /// <summary>
        /// Resource-memory creation overload with the same body.
        /// </summary>
        public ClsBFCalcInConcentration_ppm(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Concentration";

            // Same 17-or-12 selection as the texts-based overload.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 12);
        }
    }

    /// <summary>
    /// Concentration variant in 0.01 ppm, the second CCONC user. Its non-Ratio Input Type number is
    /// 13.
    /// </summary>
    public class ClsBFCalcInConcentration_001ppm : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input Concentration 0.01 ppm"; } }
        public override string SpecialUnit { get { return "Conc - 0.01 ppm"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CCONC; } }

        /// <summary>
        /// Node-based overload: image keys only, with Input Type from the base.
        /// </summary>
        internal ClsBFCalcInConcentration_001ppm(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Concentration"; }

        internal ClsBFCalcInConcentration_001ppm(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Concentration"; }

        /// <summary>
        /// Creation overload assigning the Input Type default after base construction.
        /// </summary>
        public ClsBFCalcInConcentration_001ppm(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Concentration";

            // calcType Ratio gives 17; any other gives 13.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 13);
        }

        /// <summary>
        /// Resource-memory creation overload mirroring the texts-based one.
        /// </summary>
        public ClsBFCalcInConcentration_001ppm(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Concentration";

            // Must stay identical to the texts-based choice of 17 or 13.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 13);
        }
    }

    /// <summary>
    /// Vibration variant, unit string "Vib - 0.01 Micron". It shares eTextTypes.CVIBRA and the
    /// "Vibration" image with the high-vibration class.
    /// </summary>
    public class ClsBFCalcInVibration : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input Vibration"; } }
        public override string SpecialUnit { get { return "Vib - 0.01 Micron"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CVIBRA; } }

        /// <summary>
        /// Node-based overload: Input Type is whatever the base constructor leaves.
        /// </summary>
        internal ClsBFCalcInVibration(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Vibration"; }

        internal ClsBFCalcInVibration(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Vibration"; }

        /// <summary>
        /// Creation overload: image keys first, then the Input Type default.
        /// </summary>
        public ClsBFCalcInVibration(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Vibration";

            // Ratio gives 17, and any other calcType gives 2, the smallest non-Ratio number used
            // in this file.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 2);
        }

        /// <summary>
        /// Resource-memory creation overload, same body as above.
        /// </summary>
        public ClsBFCalcInVibration(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Vibration";

            // Same 17-or-2 choice as the texts-based overload.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 2);
        }
    }

    /// <summary>
    /// High-vibration variant, unit string "Vib - 0.1 Micron". It differs from the vibration class
    /// in its strings and its non-Ratio number, 29 instead of 2.
    /// </summary>
    public class ClsBFCalcInHighVibration : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input High Vibration"; } }
        public override string SpecialUnit { get { return "Vib - 0.1 Micron"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CVIBRA; } }

        /// <summary>
        /// Node-based overload: only the image keys are set.
        /// </summary>
        internal ClsBFCalcInHighVibration(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Vibration"; }

        internal ClsBFCalcInHighVibration(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Vibration"; }

        /// <summary>
        /// Creation overload that fills in the Input Type default.
        /// </summary>
        public ClsBFCalcInHighVibration(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Vibration";

            // Example: Ratio gives (AnalogInputTypes)17, otherwise (AnalogInputTypes)29.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 29);
        }

        /// <summary>
        /// Resource-memory creation overload repeating the texts-based body.
        /// </summary>
        public ClsBFCalcInHighVibration(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Vibration";

            // Keep the 17 and 29 pair aligned with the texts-based overload.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 29);
        }
    }

    /// <summary>
    /// Flow variant in l/s. It is the first of four classes sharing eTextTypes.CFLOW and the "Flow"
    /// image; they differ in unit string and non-Ratio number.
    /// </summary>
    public class ClsBFCalcInFlow : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input Flow"; } }
        public override string SpecialUnit { get { return "Flow - l/s"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CFLOW; } }

        /// <summary>
        /// Node-based overload: Input Type comes only from base construction.
        /// </summary>
        internal ClsBFCalcInFlow(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Flow"; }

        internal ClsBFCalcInFlow(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Flow"; }

        /// <summary>
        /// Creation overload setting the image keys and then the Input Type default.
        /// </summary>
        public ClsBFCalcInFlow(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Flow";

            // Ratio gives 17, otherwise 6.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 6);
        }

        /// <summary>
        /// Resource-memory creation overload with the same body.
        /// </summary>
        public ClsBFCalcInFlow(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";

            // Same 17-or-6 selection as the texts-based overload.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 6);
        }
    }

    /// <summary>
    /// Flow variant in m³/h, second CFLOW user. Its non-Ratio number is 34.
    /// </summary>
    public class ClsBFCalcInFlow_m3h : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input Flow m³/h"; } }
        public override string SpecialUnit { get { return "Flow - m³/h"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CFLOW; } }

        /// <summary>
        /// Node-based overload: image keys only.
        /// </summary>
        internal ClsBFCalcInFlow_m3h(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Flow"; }

        internal ClsBFCalcInFlow_m3h(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Flow"; }

        /// <summary>
        /// Creation overload assigning the Input Type default after the base has run.
        /// </summary>
        public ClsBFCalcInFlow_m3h(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Flow";

            // Ratio gives 17; any other calcType gives 34.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 34);
        }

        /// <summary>
        /// Resource-memory creation overload, same effect as the texts-based one.
        /// </summary>
        public ClsBFCalcInFlow_m3h(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";

            // Must match the texts-based overload: 17 or 34.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 34);
        }
    }

    /// <summary>
    /// Flow variant in 0.0001 m³/h, third CFLOW user. Its non-Ratio number is 50, the largest used
    /// in this file.
    /// </summary>
    public class ClsBFCalcInFlow_0_0001m3h : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input Flow 0.0001 m³/h"; } }
        public override string SpecialUnit { get { return "Flow - 0.0001 m³/h"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CFLOW; } }

        /// <summary>
        /// Node-based overload: Input Type left to the base.
        /// </summary>
        internal ClsBFCalcInFlow_0_0001m3h(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Flow"; }

        internal ClsBFCalcInFlow_0_0001m3h(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Flow"; }

        /// <summary>
        /// Creation overload that writes the Input Type default.
        /// </summary>
        public ClsBFCalcInFlow_0_0001m3h(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Flow";

            // Ratio gives 17, otherwise 50.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 50);
        }

        /// <summary>
        /// Resource-memory creation overload mirroring the texts-based one.
        /// </summary>
        public ClsBFCalcInFlow_0_0001m3h(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";

            // Same 17-or-50 selection as the texts-based overload.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 50);
        }
    }

    /// <summary>
    /// High-flow variant in l/min, fourth CFLOW user. Its non-Ratio number is 30.
    /// </summary>
    public class ClsBFCalcInHighFlow : aClsBFCAI
    {

        public override string FunctionName { get { return "Calculated Input High Flow"; } }
        public override string SpecialUnit { get { return "Flow - l/min"; } }
        protected internal override eTextTypes TextType { get { return eTextTypes.CFLOW; } }

        /// <summary>
        /// Node-based overload: only the image keys are set here.
        /// </summary>
        internal ClsBFCalcInHighFlow(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts)
                                                                                    : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Flow"; }

        internal ClsBFCalcInHighFlow(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                    : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Flow"; }

        /// <summary>
        /// Creation overload: base construction first, then image keys, then Input Type.
        /// </summary>
        public ClsBFCalcInHighFlow(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
                                                                                                : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Flow";

            // Example: Ratio gives (AnalogInputTypes)17, any other calcType gives
            // (AnalogInputTypes)30.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 30);
        }

        /// <summary>
        /// Resource-memory creation overload with the same body as the one above.
        /// </summary>
        public ClsBFCalcInHighFlow(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
                                                                                                : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";

            // Keep 17 and 30 identical to the texts-based overload so both creation paths give the
            // same default.
            Dataset["Input Type", true].Value = (AnalogInputTypes)(calcType == eCalculation.Ratio ? 17 : 30);
        }
    }
}
