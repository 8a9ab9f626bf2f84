/*
 * Wraps signed and unsigned 8- and 16-bit values as listing-backed fields that convert to and from
 * bytes and display as listing text. It also defines dataset objects that finish setting up their
 * fields after creation. ClsSdoAPS_StartCheck marks a dataset that was added as a new one and
 * exposes its trigger field. ClsSdoAPS and ClsSdoAStartCheck build on it: at construction each
 * adds a CSI text field, and in Init each takes a unit and a text type from the owning input
 * function and applies them to its level fields. Init does nothing when no owning input can be
 * reached or when the object is already initialised, and it runs the base setup before touching
 * fields.
 */
using telvedor.Ixnera;
using telvedor.sql;
using System;
using System.Collections.Generic;
namespace telvedor
{
    public sealed class FieldU8sl : aClsFieldSl<byte>
    {

        public override byte[] BytesValue
        {
            // The byte form is always one byte holding the value unchanged.
            get { return new byte[] { value }; }
            set
            {
                // Only the first byte is read and any further bytes are ignored; an empty array
                // throws.
                this.value = value[0];
            }
        }

        public override int Width
        {
            get { return 8; }
        }

        public FieldU8sl(ClsListing _Listing) : base(_Listing) { }
        public override string ToString()
        {
            // Any failure during the lookup shows INVALID_VALUE_ instead of throwing, as does a
            // value with no listing entry.
            try {
                ClsListingItem li = Listing.GetListingItem(value);
                if (li == null) { return INVALID_VALUE_; }
                return li.Text;
                    } catch {
                return INVALID_VALUE_;
            }
        }

    }
    public sealed class FieldU16sl : aClsFieldSl<ushort>
    {

        public override byte[] BytesValue
        {
            // BitConverter uses the machine's byte order, so the two bytes come out in host order.
            get { return BitConverter.GetBytes(value); }
            set
            {
                // Reads the first two bytes; a shorter array makes BitConverter throw.
                this.value = BitConverter.ToUInt16(value, 0);
            }
        }
        public override int Width
        {
            get { return 16; }
        }

        public FieldU16sl(ClsListing _Listing) : base(_Listing) { }
        public override string ToString()
        {
            try {
                ClsListingItem li = Listing.GetListingItem(value);
                if (li == null) { return INVALID_VALUE_; }
                return li.Text;
            } catch {
                return INVALID_VALUE_;
            }
        }

    }
    public sealed class FieldS8sl : aClsFieldSl<sbyte>
    {

        public override byte[] BytesValue
        {
            // Maps the signed range onto 0..255 by adding 256 to negatives, so -1 becomes 255 and
            // -128 becomes 128.
            get { return new byte[] { Convert.ToByte(value < 0 ? value + 256 : value) }; }
            set
            {
                // Inverse of the getter: bytes above 127 lose 256, so 255 becomes -1 and 128
                // becomes -128.
                this.value = Convert.ToSByte(value[0] > 127 ? value[0] - 256 : value[0]);
            }
        }
        public override int Width
        {
            get { return 8; }
        }

        public FieldS8sl(ClsListing _Listing) : base(_Listing) { }
        public override string ToString()
        {
            try {
                ClsListingItem li = Listing.GetListingItem(value);
                if (li == null) { return INVALID_VALUE_; }
                return li.Text;
            } catch {
                return INVALID_VALUE_;
            }
        }

    }
    public sealed class FieldS16sl : aClsFieldSl<short>
    {

        public override byte[] BytesValue
        {
            get { return BitConverter.GetBytes(value); }
            set
            {
                this.value = BitConverter.ToInt16(value, 0);
            }
        }

        public override int Width
        {
            get { return 16; }
        }

        public FieldS16sl(ClsListing _Listing) : base(_Listing) { }
        public override string ToString()
        {
            try
            {
                ClsListingItem li = Listing.GetListingItem(value);
                if (li == null)
                {
                    return INVALID_VALUE_;
                }
                return li.Text;
            }
            catch
            {
                return INVALID_VALUE_;
            }
        }

    }
    /// <summary>
    /// this class inits stuff after add-process, because the add-event cant init itself
    /// </summary>
    public class ClsSdoAPS_StartCheck : ClsSdo
    {

        public FieldU8sl Trigger
        {
            get
            {
              return (FieldU8sl)this["Trigger", true];
            }
        }
        /// <summary>
        /// Looked up with false rather than true, and callers check it for null before use.
        /// </summary>
        FieldU8sl AddedWith
        {
            get
            {
                return (FieldU8sl)this["Added With", false];
            }
        }
        /// <summary>
        /// Is false when the field lookup gives null; otherwise it is true only when the stored
        /// value is 1.
        /// </summary>
        public bool postAdd
        {
            get
            {
                if (AddedWith == null)
                {
                    return false;
                }
                return (byte)AddedWith.Value == 1;
            }
        }

        public ClsSdoAPS_StartCheck(aClsMk5Source _Mk5Src, ClsSdoDef _SdoDef, int _Offset, IFunctionOrBaseFunction _ParentFunction) : base(_Mk5Src, _SdoDef, _Offset, _ParentFunction)
        {
        }

        public override void Init()
        {
            base.Init();
            if (AddedWith != null)
            {
                // The flag is set only when the dataset text is "New Dataset" and IsModi5 holds.
                AddedWith.Value = this.Text == "New Dataset" && IsModi5;
            }
        }
    }
    public class ClsSdoAPS : ClsSdoAPS_StartCheck
    {

        FieldU8sl ControlType
        {
            get
            {
                return (FieldU8sl)this["Control Type", true];
            }
        }
        /// <summary>
        /// Assumes the parent function is an aClsFuncPSS and returns that object's Parent, or null
        /// when there is no parent function.
        /// </summary>
        public aClsBaseFunction MyBaseFunction
        {
            get
            {
                if (base.ParentFunction == null)
                {
                    return null;
                }
                return (aClsBaseFunction)((aClsFuncPSS)this.ParentFunction).Parent;
            }
        }

        /// <summary>
        /// The CSI field is built after base construction, from the text collection; the other
        /// constructor builds it from ResMem and the free CSI list.
        /// </summary>
        public ClsSdoAPS(ClsSdoDef _SdoDef, int _Offset, aClsMk5Source _Mk5Src, IFunctionOrBaseFunction _ParentFunction, ClsTexts<ClsText> Texts) : base(_Mk5Src, _SdoDef, _Offset, _ParentFunction)
        {
            MakeCSIField(PF.Mk5_Source.eTextTypes.CSIAN.ToString(), Texts);
        }
        public ClsSdoAPS(ClsSdoDef _SdoDef, int _Offset, aClsMk5Source _Mk5Src, IFunctionOrBaseFunction _ParentFunction, PF.Mk5_Source.aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs) : base(_Mk5Src, _SdoDef, _Offset, _ParentFunction)
        {
            MakeCSIField(PF.Mk5_Source.eTextTypes.CSIAN.ToString(), ResMem, FreeCSIs);
        }
        public override void Init()
        {
            // Without an owning base function there is nothing to take units from, so the object
            // stays uninitialised and a later call can try again.
            if (MyBaseFunction == null)
            {
                return;
            }
            if (IsInited)
            {
                return;
            }
            // Base setup runs first so the inherited fields, including the added-with flag, are
            // set before the level fields are labelled.
            base.Init();
            // This placeholder stays when the base function is neither an analog nor a calculated
            // input.
            string unit = "** error **";
            FieldMPLink link = (FieldMPLink)this[InputReference, true];
            if (MyBaseFunction is aClsBFAI)
            {
                aClsBFAI analogInput = (aClsBFAI)((aClsFuncPSS)base.ParentFunction).Parent;
                unit = analogInput.SpecialUnit;
                link.SpecialTextType = ((FieldMPL)analogInput.Dataset[MPLField, true]).TextType;
            }
            else if (MyBaseFunction is aClsBFCAI)
            {
                aClsBFCAI calcInput = (aClsBFCAI)MyBaseFunction;
                // The difference unit applies only when the input type is 1 and the calculation is
                // Difference. A Ratio calculation gives "0.001". Anything else, such as Difference
                // with input type 2, uses the input's own unit.
                if ((Convert.ToInt32(calcInput.Dataset[InputType, true].Value) == 1) && (calcInput.CalcType == eCalculation.Difference))
                {
                    unit = "dT - 0.1 �C";
                }
                else if (calcInput.CalcType == eCalculation.Ratio)
                {
                    unit = "0.001";
                }
                else
                {
                    unit = calcInput.SpecialUnit;
                }
                // For calculated inputs the first character of the text type is dropped before it
                // is given to the link.
                link.SpecialTextType = ((FieldMPL)calcInput.Dataset[MPLField, true]).TextType.Substring(1);
            }
            this["Minimum Level", true].SpecialUnit = unit;
            this["Maximum Level", true].SpecialUnit = unit;
            this["Warning Level", true].SpecialUnit = unit;
            this["Shutdown Level", true].SpecialUnit = unit;
            this["PreWarning Level", true].SpecialUnit = unit;
            // The control type is locked, then set to 0 under a protection function or 1 under a
            // service function; under any other parent it keeps its value.
            ControlType.SpecialLocked = true;
            if (ParentFunction is ClsFuncProtection)
            {
                ControlType.Value = 0;
                return;
            }
            else if (ParentFunction is ClsFuncService)
            {
                ControlType.Value = 1;
                return;
            }
        }
    }
    public class ClsSdoAStartCheck : ClsSdoAPS_StartCheck
    {
        public ClsSdoAStartCheck(ClsSdoDef _SdoDef, int _Offset, aClsMk5Source _Mk5Src, IFunctionOrBaseFunction _ParentFunction, ClsTexts<ClsText> Texts) : base(_Mk5Src, _SdoDef, _Offset, _ParentFunction)
        {
            MakeCSIField(PF.Mk5_Source.eTextTypes.CSIAN.ToString(), Texts);
        }

        public ClsSdoAStartCheck(ClsSdoDef _SdoDef, int _Offset, aClsMk5Source _Mk5Src, IFunctionOrBaseFunction _ParentFunction, PF.Mk5_Source.aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs) : base(_Mk5Src, _SdoDef, _Offset, _ParentFunction)
        {
            MakeCSIField(PF.Mk5_Source.eTextTypes.CSIAN.ToString(), ResMem, FreeCSIs);
        }
        public override void Init()
        {
            // Guards both a missing parent function and a function with no parent, because the
            // code below reads the parent through an aClsFuncPSS cast.
            if (ParentFunction == null || ((aClsFuncPSS)ParentFunction).Parent == null)
            {
                return;
            }
            if (IsInited)
            {
                return;
            }
            base.Init();
            // The unit rules match ClsSdoAPS, but only the minimum, maximum and actual level
            // fields get the unit, and the control type is left alone.
            string unit = "** error **";
            FieldMPLink link = (FieldMPLink)this[InputReference, true];
            if (((aClsFunction)ParentFunction).Parent is aClsBFAI)
            {
                aClsBFAI analogInput = (aClsBFAI)((aClsFuncPSS)ParentFunction).Parent;
                unit = analogInput.SpecialUnit;
                link.SpecialTextType = ((FieldMPL)analogInput.Dataset[MPLField, true]).TextType;
            }
            else if (((aClsFuncPSS)ParentFunction).Parent is aClsBFCAI)
            {
                aClsBFCAI calcInput = (aClsBFCAI)((aClsFuncPSS)ParentFunction).Parent;
                if ((Convert.ToInt32(calcInput.Dataset[InputType, true].Value) == 1) && (calcInput.CalcType == eCalculation.Difference))
                {
                    unit = "dT - 0.1 �C";
                }
                else if (calcInput.CalcType == eCalculation.Ratio)
                {
                    unit = "0.001";
                }
                else
                {
                    unit = calcInput.SpecialUnit;
                }
                link.SpecialTextType = ((FieldMPL)calcInput.Dataset[MPLField, true]).TextType.Substring(1);
            }
            this["Minimum Level", true].SpecialUnit = unit;
            this["Maximum Level", true].SpecialUnit = unit;
            this["Actual Level", true].SpecialUnit = unit;
        }
    }
}
