/*
 * Defines the abstract base for analog output function blocks: each subclass supplies its function
 * name and a unit string, and this base rewrites the unit and value settings of the inherited
 * range fields in Dataset once the base constructor has run. Instances are built either new (from
 * texts, or from a resource memory with a free CSI list) or from an XML node with the same two
 * variants. Two static factories turn an output type byte into one concrete subclass, with one
 * factory for each of the two non-XML variants.
 */
namespace telvedor;

using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Base for analog output channel functions. The display range uses the channel unit, and the
/// output range is a current set in 0.001 mA steps.
/// </summary>
public abstract class aClsBFAO : aClsBaseFunction
{
    public abstract override String FunctionName { get; }
    public abstract String SpecialUnit { get; }
    /// <summary>
    /// Expression-bodied, so the hardware analog output definition is fetched again on every read
    /// rather than cached.
    /// </summary>
    protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetAnaOut();
    public override eTextResBlock TextResBlock 
        => eTextResBlock.AnOutTexts;                        // Texts of all Analogic Outputs in same ResBlock

    /// <summary>
    /// All four constructors apply the same field setup and require every range field to exist,
    /// since a missing field is not guarded here. A new block's output maximum is 20000, which is
    /// 20 mA in 0.001 mA steps; a block loaded from XML keeps its own.
    /// </summary>
    internal aClsBFAO(aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
    :base (mk5Src, texts)
    {
        // SpecialUnit is abstract and is read here, before the subclass constructor body runs, so
        // an override must return its string without relying on state set in that subclass
        // constructor.
        Dataset["Range Display Value - min"].SpecialUnit = SpecialUnit;
        Dataset["Range Display Value - max"].SpecialUnit = SpecialUnit;
        // The output fields get an empty unit, and the step description is placed in SpecialUnit
        // instead.
        Dataset["Range Output Value - min"].Visual.VisInfoPar.UnitOrType = String.Empty;
        Dataset["Range Output Value - min"].SpecialUnit = "Current - 0.001 mA";
        // Only the maximum is preset; the minimum keeps whatever value the base constructor gave
        // it.
        Dataset["Range Output Value - max"].Value = Convert.ToInt32(20000);
        Dataset["Range Output Value - max"].Visual.VisInfoPar.UnitOrType = String.Empty;
        Dataset["Range Output Value - max"].SpecialUnit = "Current - 0.001 mA";
    }

    /// <summary>
    /// Same setup as the constructor above; resMem and freeCSIs go unchanged to the base
    /// constructor.
    /// </summary>
    internal aClsBFAO(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
    :base (mk5Src, resMem, freeCSIs)
    {
        Dataset["Range Display Value - min"].SpecialUnit = SpecialUnit;
        Dataset["Range Display Value - max"].SpecialUnit = SpecialUnit;
        Dataset["Range Output Value - min"].Visual.VisInfoPar.UnitOrType = String.Empty;
        Dataset["Range Output Value - min"].SpecialUnit = "Current - 0.001 mA";
        Dataset["Range Output Value - max"].Value = Convert.ToInt32(20000);
        Dataset["Range Output Value - max"].Visual.VisInfoPar.UnitOrType = String.Empty;
        Dataset["Range Output Value - max"].SpecialUnit = "Current - 0.001 mA";
    }

    /// <summary>
    /// No maximum is assigned here, so the value read from the XML node survives; assigning 20000
    /// here would overwrite saved ranges on every load.
    /// </summary>
    internal aClsBFAO(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts)
    : base (node, mk5Src, ioName, texts)
    {
        Dataset["Range Display Value - min"].SpecialUnit = SpecialUnit;
        Dataset["Range Display Value - max"].SpecialUnit = SpecialUnit;
        Dataset["Range Output Value - min"].Visual.VisInfoPar.UnitOrType = String.Empty;
        Dataset["Range Output Value - min"].SpecialUnit = "Current - 0.001 mA";
        Dataset["Range Output Value - max"].Visual.VisInfoPar.UnitOrType = String.Empty;
        Dataset["Range Output Value - max"].SpecialUnit = "Current - 0.001 mA";
    }

    /// <summary>
    /// Same field setup as the XML constructor above, with resMem and freeCSIs handed to the base.
    /// </summary>
    internal aClsBFAO(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
        : base(node, mk5Src, ioName, resMem, freeCSIs)
    {
        Dataset["Range Display Value - min"].SpecialUnit = SpecialUnit;
        Dataset["Range Display Value - max"].SpecialUnit = SpecialUnit;
        Dataset["Range Output Value - min"].Visual.VisInfoPar.UnitOrType = String.Empty;
        Dataset["Range Output Value - min"].SpecialUnit = "Current - 0.001 mA";
        Dataset["Range Output Value - max"].Visual.VisInfoPar.UnitOrType = String.Empty;
        Dataset["Range Output Value - max"].SpecialUnit = "Current - 0.001 mA";
    }

    /// <summary>
    /// Output types are plain byte codes, and only the listed codes are supported. Any other code
    /// throws a Core5Exception. Keep both overloads in step.
    /// </summary>
    internal static aClsBFAO CreateBF(aClsMk5Source mk5Src, Byte outputType, ClsTexts<ClsText> texts)
    {
        // The codes are not contiguous: for example 42 returns ClsBFCurrentOut_mA, while 41 or 44
        // falls through to the default and throws.
        switch (outputType)
        {
            case 0:
                return new ClsBFPres_mBarOut(mk5Src, texts);

            case 8:
                return new ClsBFSpeedOut(mk5Src, texts);

            case 27:
                return new ClsBFPercentageOut(mk5Src, texts);

            case 28:
                return new ClsBFCurrentOut(mk5Src, texts);

            case 36:
                return new ClsBFVoltageOut(mk5Src, texts);
                
            case 42:
                return new ClsBFCurrentOut_mA(mk5Src, texts);

            case 43:
                return new ClsBFCurrentOut_A(mk5Src, texts);

            case 45:
                return new ClsBFPercentageOutVoltage(mk5Src, texts);

            default:
                // The message carries the rejected code, so an input of 7 ends with "Output Type =
                // 7".
                throw new Core5Exception("BaseFunction has wrong OutputType!\nOutput Type = " + outputType.ToString());
        }
    }

    /// <summary>
    /// Same code-to-class mapping as the overload above, but each case calls the subclass
    /// constructor that takes resMem and freeCSIs.
    /// </summary>
    internal static aClsBFAO CreateBF(aClsMk5Source mk5Src, Byte outputType, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
    {
        switch (outputType)
        {
            case 0:
                return new ClsBFPres_mBarOut(mk5Src, resMem, freeCSIs);

            case 8:
                return new ClsBFSpeedOut(mk5Src, resMem, freeCSIs);

            case 27:
                return new ClsBFPercentageOut(mk5Src, resMem, freeCSIs);

            case 28:
                return new ClsBFCurrentOut(mk5Src, resMem, freeCSIs);

            case 36:
                return new ClsBFVoltageOut(mk5Src, resMem, freeCSIs);

            case 42:
                return new ClsBFCurrentOut_mA(mk5Src, resMem, freeCSIs);

            case 43:
                return new ClsBFCurrentOut_A(mk5Src, resMem, freeCSIs);

            case 45:
                return new ClsBFPercentageOutVoltage(mk5Src, resMem, freeCSIs);

            default:
                // Same message format as the first overload, so both report an unknown code the
                // same way.
                throw new Core5Exception("BaseFunction has wrong OutputType!\nOutput Type = " + outputType.ToString());
        }
    }
}
