using System;
using System.Collections.Generic;
using System.Xml;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    /// <summary>
    /// Common shape of a settings field, which exposes its value both as an object and as raw
    /// bytes.
    /// </summary>
    public interface IField
    {
        int Width { get; }
        byte[] BytesValue { get; set; }
        void Flash(bool FlashState, object FlashInfo);

        event EventHandler ValueChanged;
        event aClsField.FlashEventHandler Flashed;

        bool IsValid { get; }
        object Value { get; set; }
        string Name { get; }
        ClsVisPar Visual { get; set; }
        bool HasBeenReset { set; get; }
        bool Visible { set; get; }
    }

    /// <summary>
    /// A field whose value is chosen from a listing and can be written out as XML.
    /// </summary>
    public interface IFieldSl : IField
    {
        ClsListing Listing { get; }
        ClsListingItem GetSelectedListingItem();
        XmlNode ToXml(XmlDocument document);
    }
    /// <summary>
    /// A link field whose choices come from a resource memory source together with the free CSIs.
    /// </summary>
    public interface IFieldValue_CSILink : IFieldValue_XXX_Link, IField
    {
        List<object> PossibleValues(aClsResMem Source, List<ClsFreeCSI> FreeCSIs);
        List<string> PossibleValuesTexts(aClsResMem Source, List<ClsFreeCSI> FreeCSIs);
    }

    public interface IFieldValue_MPL_IData_Counter_Link : IFieldValue_XXX_Link, IField
    {
        List<object> PossibleValues(aClsResMem Source);
        List<string> PossibleValuesTexts(aClsResMem Source);
    }

    /// <summary>
    /// Base for link fields, whose stored link is a 16-bit value.
    /// </summary>
    public interface IFieldValue_XXX_Link : IField
    {
        ushort UInt16Value { get; }
        bool IsAssigned { get; }

        List<object> PossibleValues(ClsTexts<ClsText> Source);
        List<string> PossibleValuesTexts(ClsTexts<ClsText> Source);
    }

    /// <summary>
    /// A bit-coded multi-select field: its value is the array of its bits.
    /// </summary>
    public interface IFieldBc : IField
    {
        XmlNode ToXml(XmlDocument document);
    }

    /// <summary>
    /// A field whose value is fixed: reading a dataset from bytes leaves it as it is.
    /// </summary>
    public interface IFieldFixed : IField
    {
    }

    /// <summary>
    /// A check-area field, edited as a set of flags.
    /// </summary>
    public interface ICheckArea : IField
    {
    }
}
