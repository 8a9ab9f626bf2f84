/*
 * Turns a CAN input channel's configuration into a new base function object and records which
 * analog input type it is. Two CreateNewBaseFunction overloads read the type as a name from the
 * node's Type attribute, one passing texts and one passing an aClsResMem with a ClsFreeCSI list.
 * Two CreateBF overloads take the type as a byte and replace the aClsIoAI table with a narrower
 * CAN one. Each successful factory call overwrites Type, and an unknown type ends in a
 * Core5Exception.
 */
using telvedor.PF.Base_Functions;
using telvedor.PF.Base_Functions.Can;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System.Collections.Generic;
using System.Xml;

namespace telvedor
{
    /// <summary>
    /// Input on CAN
    /// </summary>
    public class ClsIoCANIn : aClsIoAI
    {
        public override string NodeName { get { return "CAN Input"; } }
        /// <summary>
        /// Holds the last analog input type picked by a factory call on this instance. Before any
        /// call it holds the enum's default value. Each call overwrites it, so an instance that
        /// builds several functions keeps only the latest type.
        /// </summary>
        public AnalogInputTypes Type { get; private set; }
        /// <summary>
        /// Keeps no state of its own and hands the source to the base. The XML factories pass that
        /// source on to each function they build as Mk5Src.
        /// </summary>
        public ClsIoCANIn(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {        }
        /// <summary>
        /// Builds a CAN base function from the node, Mk5Src, Text and texts, chosen by the name in
        /// the Type attribute.
        /// </summary>
        public override aClsBaseFunction CreateNewBaseFunction(XmlNode child, ClsTexts<ClsText> texts)
        {
            // Case labels are string constants, so matching is exact and case-sensitive. A node
            // without a Type attribute makes the indexer return null, and reading Value then
            // throws a NullReferenceException before the switch.
            switch(child.Attributes["Type"].Value)
            {
                case Pressure_mBar:
                    Type = AnalogInputTypes.Pressure_mBar;
                    return new ClsBFCANPress_mBar(child, Mk5Src, Text, texts);
                case Temperature:
                    Type = AnalogInputTypes.Temperature;
                    return new ClsBFCANTemperature(child, Mk5Src, Text, texts);
                // The flow names build the general flow classes here, such as ClsBFFlow and
                // ClsBFHighFlow. The pressure, temperature, no-unit, percentage and speed names
                // build ClsBFCAN classes.
                case Flow:
                    Type = AnalogInputTypes.Flow_l_sec;
                    return new ClsBFFlow(child, Mk5Src, Text, texts);
                case Flow_0_1_lm:
                    Type = AnalogInputTypes.Flow_0_1_l_min;
                    return new ClsBFFlow_0_1lmin(child, Mk5Src, Text, texts);
                // The name HighFlow records Flow_l_min, the same enum value that the byte
                // overloads turn into ClsBFCANHighFlow.
                case HighFlow:
                    Type = AnalogInputTypes.Flow_l_min;
                    return new ClsBFHighFlow(child, Mk5Src, Text, texts);
                case Flow_0_1_m3h:
                    Type = AnalogInputTypes.Flow_0_1_m3h;
                    return new ClsBFFlow_m3h(child, Mk5Src, Text, texts);
                case Flow_0_0001_m3h:
                    Type = AnalogInputTypes.Flow_0_0001_m3h;
                    return new ClsBFFlow_0_0001m3h(child, Mk5Src, Text, texts);
                case NoUnit:
                    Type = AnalogInputTypes.NoUnit;
                    return new ClsBFCANNoUnit(child, Mk5Src, Text, texts);
                case Percentage:
                    Type = AnalogInputTypes.Percentage;
                    return new ClsBFCANPercentage(child, Mk5Src, Text, texts);
                case Percentage_0_1:
                    Type = AnalogInputTypes.Percentage_0_1;
                    return new ClsBFCANPercentage_0_1(child, Mk5Src, Text, texts);
                case Percentage_0_01:
                    Type = AnalogInputTypes.Percentage_0_01;
                    return new ClsBFCANPercentage_0_01(child, Mk5Src, Text, texts);
                case Speed:
                    Type = AnalogInputTypes.Speed;
                    return new ClsBFCANSpeed(child, Mk5Src, Text, texts);
            }
            // Reached only when no case returned. Type keeps whatever an earlier call set, and the
            // message quotes the unmatched attribute value.
            throw new Core5Exception(string.Format("Unknown base input \"{0}\" can't be added.", child.Attributes["Type"].Value));
        }
        /// <summary>
        /// initialize new Input
        /// </summary>
        /// <param name="Child"></param>
        /// <param name="ResMem"></param>
        /// <param name="FreeCSIs"></param>
        /// <returns></returns>
        public override aClsBaseFunction CreateNewBaseFunction(XmlNode Child, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
        {
            // Accepts the same twelve names and sets the same enum values as the texts overload;
            // only the constructor arguments differ. A new type therefore has to be added to both
            // switches.
            switch(Child.Attributes["Type"].Value)
            {
                case Pressure_mBar:
                    Type = AnalogInputTypes.Pressure_mBar;
                    return new ClsBFCANPress_mBar(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Temperature:
                    Type = AnalogInputTypes.Temperature;
                    return new ClsBFCANTemperature(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Flow:
                    Type = AnalogInputTypes.Flow_l_sec;
                    return new ClsBFFlow(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Flow_0_1_lm:
                    Type = AnalogInputTypes.Flow_0_1_l_min;
                    return new ClsBFFlow_0_1lmin(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case HighFlow:
                    Type = AnalogInputTypes.Flow_l_min;
                    return new ClsBFHighFlow(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Flow_0_1_m3h:
                    Type = AnalogInputTypes.Flow_0_1_m3h;
                    return new ClsBFFlow_m3h(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Flow_0_0001_m3h:
                    Type = AnalogInputTypes.Flow_0_0001_m3h;
                    return new ClsBFFlow_0_0001m3h(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case NoUnit:
                    Type = AnalogInputTypes.NoUnit;
                    return new ClsBFCANNoUnit(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Percentage:
                    Type = AnalogInputTypes.Percentage;
                    return new ClsBFCANPercentage(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Percentage_0_1:
                    Type = AnalogInputTypes.Percentage_0_1;
                    return new ClsBFCANPercentage_0_1(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Percentage_0_01:
                    Type = AnalogInputTypes.Percentage_0_01;
                    return new ClsBFCANPercentage_0_01(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Speed:
                    Type = AnalogInputTypes.Speed;
                    return new ClsBFCANSpeed(Child, Mk5Src, Text, ResMem, FreeCSIs);
            }
            // Like the texts overload, leaves Type untouched and reports the raw attribute value.
            throw new Core5Exception(string.Format("Unknown base input \"{0}\" can't be added.", Child.Attributes["Type"].Value));
        }
        /// <summary>
        /// Creates the right Base Function for this IO.
        /// </summary>
        /// <param name="mk5Source">MK 5 dings</param>
        /// <param name="inputType">InputType as byte</param>
        /// <param name="texts">Texts</param>
        /// <returns>Base Function</returns>
        internal override aClsBFAI CreateBF(aClsMk5Source mk5Source, byte inputType, ClsTexts<ClsText> texts)
        {
            // The cast never fails, so Type takes the raw byte even when it names no member. Type
            // keeps that value when the switch below throws.
            Type = (AnalogInputTypes)inputType;
            // Replaces the aClsIoAI table outright and never falls back to it. Only these eleven
            // types are accepted, so bytes for Flow_0_0001_m3h, Concentration or any other type
            // not listed here reach the throw.
            switch(Type)
            {
                case AnalogInputTypes.Temperature:
                    return new ClsBFCANTemperature(mk5Source, texts);
                case AnalogInputTypes.Pressure_mBar:
                    return new ClsBFCANPress_mBar(mk5Source, texts);
                case AnalogInputTypes.Flow_l_sec:
                    // Unlike the XML overloads, the flow types here build the ClsBFCAN flow
                    // classes.
                    return new ClsBFCANFlow(mk5Source, texts);
                case AnalogInputTypes.Flow_0_1_l_min:
                    return new ClsBFCANFlow_0_1lm(mk5Source, texts);
                case AnalogInputTypes.Flow_l_min:
                    return new ClsBFCANHighFlow(mk5Source, texts);
                case AnalogInputTypes.Flow_0_1_m3h:
                    return new ClsBFCANFlow_m3h(mk5Source, texts);
                case AnalogInputTypes.NoUnit:
                    return new ClsBFCANNoUnit(mk5Source, texts);
                case AnalogInputTypes.Percentage:
                    return new ClsBFCANPercentage(mk5Source, texts);
                case AnalogInputTypes.Percentage_0_1:
                    return new ClsBFCANPercentage_0_1(mk5Source, texts);
                case AnalogInputTypes.Percentage_0_01:
                    return new ClsBFCANPercentage_0_01(mk5Source, texts);
                case AnalogInputTypes.Speed:
                    return new ClsBFCANSpeed(mk5Source, texts);
            }
            // Example: a byte no member uses, say 255, gives a message whose second line is "Input
            // Type = 255".
            throw new Core5Exception("BaseFunction has wrong InputType!\nInput Type = " + inputType);
        }
        /// <summary>
        /// Has the same eleven cases as the texts overload but builds each function from resMem and
        /// freeCSIs. Keep both switches in step.
        /// </summary>
        internal override aClsBFAI CreateBF(aClsMk5Source mk5Source, byte inputType, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
        {
            // As in the texts overload, Type is overwritten before the switch can reject the
            // value.
            Type = (AnalogInputTypes)inputType;
            switch(Type)
            {
                case AnalogInputTypes.Temperature:
                    return new ClsBFCANTemperature(mk5Source, resMem, freeCSIs);
                case AnalogInputTypes.Pressure_mBar:
                    return new ClsBFCANPress_mBar(mk5Source, resMem, freeCSIs);
                case AnalogInputTypes.Flow_l_sec:
                    return new ClsBFCANFlow(mk5Source, resMem, freeCSIs);
                case AnalogInputTypes.Flow_0_1_l_min:
                    return new ClsBFCANFlow_0_1lm(mk5Source, resMem, freeCSIs);
                case AnalogInputTypes.Flow_l_min:
                    return new ClsBFCANHighFlow(mk5Source, resMem, freeCSIs);
                case AnalogInputTypes.Flow_0_1_m3h:
                    return new ClsBFCANFlow_m3h(mk5Source, resMem, freeCSIs);
                case AnalogInputTypes.NoUnit:
                    return new ClsBFCANNoUnit(mk5Source, resMem, freeCSIs);
                case AnalogInputTypes.Percentage:
                    return new ClsBFCANPercentage(mk5Source, resMem, freeCSIs);
                case AnalogInputTypes.Percentage_0_1:
                    return new ClsBFCANPercentage_0_1(mk5Source, resMem, freeCSIs);
                case AnalogInputTypes.Percentage_0_01:
                    return new ClsBFCANPercentage_0_01(mk5Source, resMem, freeCSIs);
                case AnalogInputTypes.Speed:
                    return new ClsBFCANSpeed(mk5Source, resMem, freeCSIs);
            }
            throw new Core5Exception("BaseFunction has wrong InputType!\nInput Type = " + inputType);
        }
    }
}
