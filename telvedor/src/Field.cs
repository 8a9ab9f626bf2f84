/*
 * Defines the abstract field model for SDO entries: a common base and the variants that build on
 * it. The variants are single-selection fields backed by a listing, bit-coded multi-selection
 * fields, and 16-bit fields for values and links. The base keeps the field's SDO, parameter info,
 * visual data, flags and flash event. It also orders fields by their 64-bit value. The selection
 * variants write their choices to an XML "SelectInfo" element, with one "Item" per choice and a
 * "Set" flag on each.
 */
using System;
using System.Xml;
using telvedor.Ixnera;
using telvedor.PF;
using telvedor.sql;

namespace telvedor
{
    /// <summary>
    /// Every field exposes its value as an object, as bytes and as a 64-bit integer, and CompareTo
    /// sorts fields by that integer.
    /// </summary>
    public abstract class aClsField : IField, IComparable
    {
        public const string NOT_ASSIGNED = "** Not Assigned **";
        public const string INVALID_VALUE_ = "### invalid value !!!!!!!! ###";

        public delegate void FlashEventHandler(bool FlashState, object Flashinfo);

        public event FlashEventHandler Flashed;

        private ClsVisPar m_Visual;
        public bool Disabled;
        public bool SpecialLocked;
        public ClsParamInfo ParamInfo;
        public ClsSdo Sdo;
        public abstract event EventHandler ValueChanged;

        public abstract Int32 Width { get; }
        public abstract Byte[] BytesValue { get; set; }
        public abstract bool IsValid { get; }
        public abstract object Value { get; set; }

        public string Name { get; internal set; }

        /// <summary>
        /// Each read first asks the owning SDO to load its visuals, so the visual data can be
        /// filled in on demand. With no SDO the stored value is returned unchanged.
        /// </summary>
        public ClsVisPar Visual
        {
            get
            {
                Sdo?.LoadVisuals();
                return m_Visual;
            }
            set => m_Visual = value;
        }

        public bool HasBeenReset { get; set; }

        public override string ToString()
        {
            return Convert.ToString(Value);
        }

        public abstract Int64 Int64Value { get; }

        /// <summary>
        /// The event is raised only when it has subscribers, and the flash state and info pass
        /// through unchanged.
        /// </summary>
        public void Flash(bool FlashState, object FlashInfo)
        {

            if (Flashed != null) Flashed(FlashState, FlashInfo);

        }

        /// <summary>
        /// Orders by Int64Value, so 5 against 9 gives -1. A value that is not an aClsField fails
        /// the cast.
        /// </summary>
        public int CompareTo(object other)
        {
            var otherInt64Value = ((aClsField)other).Int64Value;
            return Int64Value == otherInt64Value ? 0 : Int64Value < otherInt64Value ? -1 : 1;
        }

        /// <summary>
        /// True only when the value is the NOT_ASSIGNED marker string itself, not a number or any
        /// other text.
        /// </summary>
        public bool IsNotAssigned()
        {
            return Value is string && ((string)Value).Equals(NOT_ASSIGNED);
        }

        public string SpecialUnit = "";

        public bool Visible { get; set; } = true;
    }

    /// <summary>
    /// A single-selection field whose value of type T must match the number of an item in its own
    /// copy of the listing.
    /// </summary>
    public abstract class aClsFieldSl<T> : aClsField, IFieldSl
    {
        protected ClsListing listing;
        protected T value;

        public ClsListing Listing
        {
            get => listing;
            internal set => listing = value;
        }

        public override event EventHandler ValueChanged;

        /// <summary>
        /// The new value is converted to Int64 and compared with each item's Nr. On the first match
        /// it is stored as T and ValueChanged is raised. With items 0 "Off" and 1 "On", setting 1
        /// stores 1, while setting 2 throws with "Off\nOn\n" in the message.
        /// </summary>
        public override object Value
        {
            get => value;
            set
            {
                string txt = String.Empty;
                foreach (ClsListingItem item in Listing)
                {
                    if (item.Nr == Convert.ToInt64(value))
                    {
                        this.value = (T)Convert.ChangeType(value, typeof(T));
                        if (ValueChanged != null)
                            ValueChanged(this, new EventArgs());
                        return;
                    }
                    txt = txt + item.Text + "\n";
                }
                throw new Core5Exception("This application does not support the chosen " + this.Name + " selection in " + Sdo.Name + "\n\nThe possible selections are:\n" + txt);
            }
        }

        public override Int64 Int64Value => Convert.ToInt64(value);

        /// <summary>
        /// The listing is cloned so that later changes to it leave this field untouched. With a
        /// non-empty listing the value starts at the first item's number, and an empty listing
        /// leaves the default of T.
        /// </summary>
        public aClsFieldSl(ClsListing _Listing)
        {
            listing = _Listing.Clone();
            if (listing.Count > 0)
                value = (T)Convert.ChangeType(listing[0].Nr, typeof(T));
        }

        /// <summary>
        /// Each listing item becomes an "Item" with its text, its number and a Set flag that is
        /// true only for the current value.
        /// </summary>
        public System.Xml.XmlNode ToXml(System.Xml.XmlDocument document)
        {
            System.Xml.XmlNode xmlField = document.CreateElement("SelectInfo");
            Core5Funcs.AppendAtt(xmlField, document, "MultiSelect", "False");

            foreach (ClsListingItem li in listing)
            {
                System.Xml.XmlNode xmlSelectItem = document.CreateElement("Item");
                Core5Funcs.AppendAtt(xmlSelectItem, document, "Name", li.Text);
                Core5Funcs.AppendAtt(xmlSelectItem, document, "Value", li.Nr.ToString());
                Core5Funcs.AppendAtt(xmlSelectItem, document, "Set", (this.Int64Value == li.Nr).ToString());
                xmlField.AppendChild(xmlSelectItem);
            }
            return xmlField;
        }

        /// <summary>
        /// The value is valid when the listing has an item with the current number.
        /// </summary>
        public override bool IsValid
        {
            get => GetSelectedListingItem() != null;
        }

        public ClsListingItem GetSelectedListingItem()
        {
            return Listing.GetListingItem(Convert.ToInt64(Value));
        }
    }

    /// <summary>
    /// A multi-selection field that holds one object per bit position.
    /// </summary>
    public abstract class aClsFieldBc : aClsField, IFieldBc
    {
        protected ClsBitCodingBitObj[] value;

        public abstract override event EventHandler ValueChanged;

        public override bool IsValid => true;

        public XmlNode ToXml(XmlDocument document)
        {
            XmlNode xmlField = document.CreateElement("SelectInfo");
            Core5Funcs.AppendAtt(xmlField, document, "MultiSelect", "True");

            // Only named, non-null bits are written, and each bit's "Value" attribute is its
            // position in the array, not its boolean state.
            for (int i = 0; i < this.value.Length; i++)
                if (this.value[i] != null && !string.IsNullOrEmpty(value[i].Name))
                {
                    XmlNode xmlSelectItem = document.CreateElement("Item");
                    Core5Funcs.AppendAtt(xmlSelectItem, document, "Name", this.value[i].Name);
                    Core5Funcs.AppendAtt(xmlSelectItem, document, "Value", i.ToString());
                    Core5Funcs.AppendAtt(xmlSelectItem, document, "Set", this.value[i].Value.ToString());
                    xmlField.AppendChild(xmlSelectItem);
                }
            return xmlField;
        }
    }

    /// <summary>
    /// One bit of a bit coding, with display texts for its false and true states and a reference to
    /// the array it belongs to.
    /// </summary>
    public class ClsBitCodingBitObj
    {
        public string Name,
                      FalseValue,
                      TrueValue;
        public bool Value;
        public ClsBitCodingBitObj[] Parent;

        public string DispValue
        {
            get
            {
                return Value ? TrueValue : FalseValue;
            }
        }

        public ClsBitCodingBitObj(ClsBitCodingBit _bcb, ClsBitCodingBitObj[] _Parent)
        {
            this.Name = _bcb.Name;
            this.FalseValue = _bcb.FalseValue;
            this.TrueValue = _bcb.TrueValue;
            this.Parent = _Parent;
        }


        /// <summary>
        /// Any nonzero argument gives TrueValue, so 0 gives FalseValue and 1 or 5 gives TrueValue.
        /// The Value field is not used.
        /// </summary>
        public string ValueToString(int Value)
        {
            return Value == 0 ? FalseValue : TrueValue;
        }
    }

    /// <summary>
    /// A 16-bit field tied to a text type, able to list its possible values and their texts from a
    /// text source.
    /// </summary>
    public abstract class aClsFieldXXX : aClsField, IFieldValue_XXX_Link
    {
        protected UInt16 m_Value;

        public String TextType;

        public abstract bool IsAssigned { get; }
        public override Int32 Width => 16;
        /// <summary>
        /// The bytes follow the machine's byte order. Setting reads the first two bytes of the
        /// array and ignores the rest.
        /// </summary>
        public override Byte[] BytesValue { get => BitConverter.GetBytes(m_Value); set => m_Value = BitConverter.ToUInt16(value, 0); }
        public UInt16 UInt16Value { get => m_Value; internal set => m_Value = value; }

        public override long Int64Value
        {
            get => m_Value;
        }

        internal void SetUint16Value(UInt16 _Val)
        {
            m_Value = _Val;
        }

        public abstract System.Collections.Generic.List<object> PossibleValues(ClsTexts<ClsText> Source);
        public abstract System.Collections.Generic.List<String> PossibleValuesTexts(ClsTexts<ClsText> Source);

        /// <summary>
        /// The edit language is read through the SDO on every access, so Sdo must be set before
        /// this is used.
        /// </summary>
        protected string Language => Sdo.Mk5Src.AppSettings.EditLanguage;
        public aClsFieldXXX(String _TextType)
        {
            TextType = _TextType;
        }
        public abstract void SetFirstValue();
    }

    /// <summary>
    /// A 16-bit link field like aClsFieldXXX but without a text type. Its public UInt16Value is
    /// read-only, and internal code changes the value through SetUint16Value.
    /// </summary>
    public abstract class aClsFieldXXXLink : aClsField, IFieldValue_XXX_Link
    {
        protected UInt16 m_Value;
        public abstract bool IsAssigned { get; }
        public override Int32 Width => 16;
        public override Byte[] BytesValue { get => BitConverter.GetBytes(m_Value); set => m_Value = BitConverter.ToUInt16(value, 0); }
        public UInt16 UInt16Value { get => m_Value; }

        internal void SetUint16Value(UInt16 value)
        {
            m_Value = value;
        }

        public override Int64 Int64Value
        {
            get => m_Value;
        }

        public abstract System.Collections.Generic.List<object> PossibleValues(ClsTexts<ClsText> Source);
        public abstract System.Collections.Generic.List<String> PossibleValuesTexts(ClsTexts<ClsText> Source);


        protected string Language => Sdo.Mk5Src.AppSettings.EditLanguage;

        /// <summary>
        /// True when the entry's text starts with "[" and this field's number, not followed by
        /// another digit: "[1] …" for 1, and not "[12] …".
        /// </summary>
        protected bool IsEntryOfValue(object entry)
        {
            string prefix = "[" + m_Value;
            string text = entry.ToString();
            // The length check comes first so that the digit test never indexes past the end of a
            // text that is exactly the prefix.
            return text.StartsWith(prefix) && (text.Length == prefix.Length || !char.IsDigit(text[prefix.Length]));
        }
    }
}
