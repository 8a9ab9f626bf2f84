/*
 * Maps each parameter type code to a field class and a display name through two attributes,
 * FieldInstance and Description, so code that builds fields reads the attribute from the enum
 * value by reflection. The codes run 0 to 40 with no gaps, but declaration order differs from
 * numeric order. Several codes share one field class, so the class alone cannot tell the original
 * code back.
 */
using telvedor.PF.Handlers.Sdo;
using System.ComponentModel;

namespace telvedor.Ixnera
{
    public enum eParamType
    {
        /// <summary>
        /// FieldEmpty serves Empty8, Empty16, Empty32 and ca322 to ca324; these differ only by code
        /// and description.
        /// </summary>
        [FieldInstance(typeof(FieldEmpty))]
        [Description("Empty8")]
        Empty8 = 0,
        [FieldInstance(typeof(FieldU8))]
        [Description("U8")]
        U8 = 1,
        [FieldInstance(typeof(FieldS8))]
        [Description("S8")]
        S8 = 2,
        [FieldInstance(typeof(FieldU8sl))]
        [Description("U8sl")]
        U8sl = 3,
        [FieldInstance(typeof(FieldS8sl))]
        [Description("S8sl")]
        S8sl = 4,
        [FieldInstance(typeof(FieldU8bc))]
        [Description("U8bc")]
        U8bc = 5,
        [FieldInstance(typeof(FieldFixedU8))]
        [Description("FixedU8")]
        FixedU8 = 6,
        [FieldInstance(typeof(FieldEmpty))]
        [Description("Empty16")]
        Empty16 = 7,
        [FieldInstance(typeof(FieldU16))]
        [Description("U16")]
        U16 = 8,
        [FieldInstance(typeof(FieldS16))]
        [Description("S16")]
        S16 = 9,
        [FieldInstance(typeof(FieldU16sl))]
        [Description("U16sl")]
        U16sl = 10,
        [FieldInstance(typeof(FieldS16sl))]
        [Description("S16sl")]
        S16sl = 11,
        [FieldInstance(typeof(FieldU16bc))]
        [Description("U16bc")]
        U16bc = 12,
        /// <summary>
        /// MPL and MPLink are separate codes (13 and 14) with separate field classes.
        /// </summary>
        [FieldInstance(typeof(FieldMPL))]
        [Description("MPL")]
        MPL = 13,
        [FieldInstance(typeof(FieldMPLink))]
        [Description("MPLink")]
        MPLink = 14,
        [FieldInstance(typeof(FieldOTI))]
        [Description("OTI")]
        OTI = 15,
        [FieldInstance(typeof(FieldCSI))]
        [Description("CSI")]
        CSI = 16,
        [FieldInstance(typeof(FieldCSILink))]
        [Description("CSILink")]
        CSILink = 17,
        /// <summary>
        /// Fixed_CSI and Fix_CSI_os share FieldCSIFixed; their descriptions, "Fixed" and
        /// "Fixed_Offset", differ from the member names, so ToString and the Description give
        /// different text.
        /// </summary>
        [FieldInstance(typeof(FieldCSIFixed))]
        [Description("Fixed")]
        Fixed_CSI = 18,
        [FieldInstance(typeof(FieldCSIFixed))]
        [Description("Fixed_Offset")]
        Fix_CSI_os = 19,
        [FieldInstance(typeof(FieldCounterLink))]
        [Description("CounterLink")]
        CounterLink = 20,
        /// <summary>
        /// IDataLink (31) and Text (32) are declared before Empty32 (21), out of numeric order.
        /// </summary>
        [FieldInstance(typeof(FieldIDataLink))]
        [Description("IDataLink")]
        IDataLink = 31,
        [FieldInstance(typeof(FieldText))]
        [Description("Text")]
        Text = 32,
        /// <summary>
        /// Empty32 = 21 fills the value right after CounterLink (20).
        /// </summary>
        [FieldInstance(typeof(FieldEmpty))]
        [Description("Empty32")]
        Empty32 = 21, 
        [FieldInstance(typeof(FieldU32))]
        [Description("U32")]
        U32 = 22,
        [FieldInstance(typeof(FieldS32))]
        [Description("S32")]
        S32 = 23,
        [FieldInstance(typeof(FieldU32bc))]
        [Description("U32bc")]
        U32bc = 24,
        /// <summary>
        /// Only ca321 gets a real field class, FieldCA128; the next three codes resolve to
        /// FieldEmpty.
        /// </summary>
        [FieldInstance(typeof(FieldCA128))]
        [Description("ca321")]
        ca321 = 25,
        [FieldInstance(typeof(FieldEmpty))]
        [Description("ca322")]
        ca322 = 26,
        [FieldInstance(typeof(FieldEmpty))]
        [Description("ca323")]
        ca323 = 27,
        [FieldInstance(typeof(FieldEmpty))]
        [Description("ca324")]
        ca324 = 28,
        [FieldInstance(typeof(FieldFA))]
        [Description("FA")]
        FA = 29,
        [FieldInstance(typeof(FieldIP))]
        [Description("IP")]
        IP = 30,
        /// <summary>
        /// Codes 33 to 40 all use FieldU32Mk6 and are told apart only by the code and its
        /// description.
        /// </summary>
        [FieldInstance(typeof(FieldU32Mk6))]
        [Description("DatapointFixedOwner")]
        DatapointFixedOwner = 33,
        [FieldInstance(typeof(FieldU32Mk6))]
        [Description("DatapointFixedConsumer")]
        DatapointFixedConsumer = 34,
        [FieldInstance(typeof(FieldU32Mk6))]
        [Description("DatapointLinkOwner")]
        DatapointLinkOwner = 35,
        [FieldInstance(typeof(FieldU32Mk6))]
        [Description("DatapointLinkConsumer")]
        DatapointLinkConsumer = 36,
        [FieldInstance(typeof(FieldU32Mk6))]
        [Description("AlarmpointFixedOwner")]
        AlarmpointFixedOwner = 37,
        [FieldInstance(typeof(FieldU32Mk6))]
        [Description("AlarmpointFixedConsumer")]
        AlarmpointFixedConsumer = 38,
        [FieldInstance(typeof(FieldU32Mk6))]
        [Description("AlarmpointLinkOwner")]
        AlarmpointLinkOwner = 39,
        [FieldInstance(typeof(FieldU32Mk6))]
        [Description("AlarmpointLinkConsumer")]
        AlarmpointLinkConsumer = 40
    }
}
