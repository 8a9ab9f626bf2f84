/*
 * Models a link field whose stored number picks one text of a text type, taken either from a
 * ClsTexts collection or from resource memory, depending on which constructor was used. The text
 * type comes from SpecialTextType or from the visual info. For the previous-listing type, it
 * becomes the comment of the nearest listing field before this one. Reading Value turns the stored
 * number into the matching text, NOT_ASSIGNED for zero, or INVALID_VALUE_ when nothing matches.
 * IsValid and IsAssigned test a cached string form, which is filled lazily from Value and
 * rewritten by each successful write.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.sql;
using System.Linq;
using telvedor.PF.Mk5_Source;


namespace telvedor
{
    /// <summary>
    /// Representation of a MPL link
    /// In fact it's simply an UInt16, but only values from the ClsTexts can be assigned to the link!
    /// </summary>
    public sealed class FieldMPLink : aClsFieldXXXLink, IFieldValue_MPL_IData_Counter_Link
    {
        /// <summary>
        /// Only one of Texts and ResMem is set, by the chosen constructor; the Value getter tries
        /// Texts first and uses ResMem only when Texts is null.
        /// </summary>
        private ClsTexts<ClsText> Texts;
        private aClsResMem ResMem;
        /// <summary>
        /// Cached display form of the value; empty or whitespace means it has not been computed
        /// yet.
        /// </summary>
        private string stringValue;

        /// <summary>
        /// When non-empty, it is used as the text type exactly as given, bypassing the visual info
        /// and its upper-casing.
        /// </summary>
        public string SpecialTextType { get; set; }

        internal string PreviousListingComment
        {
            get
            {
                // Walks all visual parameters in order, keeps the last listing field seen, and
                // stops at this field, so the nearest listing field before it wins; if this field
                // is never reached, the last listing field overall is used.
                var prev_SL = default(IFieldSl);
                foreach (var o in this.Sdo.Visuals.GetAllVisPars())
                {
                    if (o is ClsVisPar)
                    {
                        if (((ClsVisPar)o).Field is IFieldSl)
                            prev_SL = (IFieldSl)((ClsVisPar)o).Field;
                        if (ReferenceEquals(this, ((ClsVisPar)o).Field))
                            break;
                    }
                }
                // No earlier listing field, or a listing value without an item, gives an empty
                // comment.
                if (prev_SL == null)
                    return "";
                ClsListingItem item = prev_SL.Listing.GetListingItem(((aClsField)prev_SL).Int64Value);
                if (item != null)
                    return item.Comment.ToUpperInvariant();
                return "";

            }
        }

        internal string LinkType_RAW
        {
            get
            {
                if (string.IsNullOrEmpty(SpecialTextType))
                {
                    // Without SpecialTextType the type can only come from the visual info, so a
                    // missing visual throws instead of yielding an empty type.
                    if (Visual == null) throw new Core5Exception($"Unexpected error\n\nDetails:\nSdo { Sdo.Text } has a MPLink without any visual info ==> No texttype known");
                    return Visual.VisInfoPar.UnitOrType.ToUpperInvariant();
                }
                else
                {
                    return SpecialTextType;
                }
            }
        }

        public string LinkType
        {
            get
            {
                string linkType = LinkType_RAW;
                // The match with the enum name ignores case; for that type, a listing item
                // commented "pumps" would make the link type "PUMPS".
                if (linkType.ToUpperInvariant() == eMPLinkType.Prev_SL_Comment.ToString().ToUpperInvariant())
                    linkType = PreviousListingComment;
                return linkType;
            }
        }
        public override bool IsValid
        {
            get
            {
                // The cache is filled only when empty, so it changes only when Value is written.
                if (string.IsNullOrWhiteSpace(this.stringValue))
                {
                    this.stringValue = this.Value.ToString();
                }
                return this.stringValue != INVALID_VALUE_;
            }
        }

        public override bool IsAssigned
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.stringValue))
                {
                    this.stringValue = this.Value.ToString();
                }
                // Assigned means not the not-assigned marker and also valid, so an invalid value
                // is never assigned.
                return this.stringValue != NOT_ASSIGNED && IsValid;
            }
        }

        /// <summary>
        /// Value Changed event handler
        /// </summary>
        public override event EventHandler ValueChanged;

        public override object Value
        {
            get
            {

                // A stored zero is reported as NOT_ASSIGNED without asking any text source.
                if (this.m_Value == 0)
                {
                    // We need to return -1 because 0 indicates an unassigned link in Mk5
                    return NOT_ASSIGNED;
                }
                else
                {
                    // If Texts is set but has no item for this language, type and number, the
                    // ResMem branch is skipped and INVALID_VALUE_ results.
                    if (Texts != null)
                    {
                        // Search in PC Ds5: from Mem with sql syntax
                        ClsText TextsItem = Texts[this.Language, this.LinkType, this.m_Value];
                        if (TextsItem != null)
                        {
                            return TextsItem;
                        }
                    }
                    else if (ResMem != null)
                    {
                        //Search in RES: from Mem
                        var res = ResMem.GetTextsFromResLang(LinkType, Language, false, true);
                        var set = new HashSet<string>(res);
                        // Res entries are matched by a leading "[" followed by the stored number and no further digit.
                        var item = set.FirstOrDefault(IsEntryOfValue);
                        // The matching resource string itself is returned, not a ClsText.
                        if (item != null) return item;
                    }
                    
                    //When not found
                    return INVALID_VALUE_;
                }
            }
            set
            {
                if (value is string)
                {
                    if ((string)value ==  NOT_ASSIGNED)
                    {
                        // If the link value is -1 ==> we put it to 0 in Mk5!
                        this.m_Value = 0;
                        this.stringValue = NOT_ASSIGNED;
                    }
                    else
                    {
                        UInt16 interm; 
                        // Text other than the marker goes through Convert2.ToCoreF and must then
                        // parse as 0 to 65535; the original string, not the number, is cached.
                        if (UInt16.TryParse(Convert2.ToCoreF((string)value), out interm))
                        {
                            this.m_Value = interm;
                            this.stringValue = (string)value;

                            // We don't verify the value, because we don't know all the values, for example some texttypes
                            // are still not used in the settings, but are in the ResFile
                        }
                        else
                        {
                            // On failure the stored number keeps its old value, IsValid turns
                            // false, and the throw skips ValueChanged.
                            this.stringValue = INVALID_VALUE_;
                            throw new Core5Exception(string.Format("invalid value: {0}", value));
                        }
                    }
                }
                else if (value is UInt16 || value is Int32)
                {
                    // Convert.ToUInt16 throws for an Int32 such as 70000 or -1; the cache is then
                    // rebuilt through the getter's lookup.
                    this.m_Value = Convert.ToUInt16(value);
                    this.stringValue = this.Value.ToString();
                }
                else if (value is ClsText)
                {
                    ClsText text = (ClsText)value;
                    // A ClsText is stored by its Seq number and cached by its own string form.
                    this.m_Value = Convert.ToUInt16(text.Seq);
                    this.stringValue = text.ToString();
                }
                if (ValueChanged != null)
                    ValueChanged(this, new EventArgs());
            }
        }

        public override List<object> PossibleValues(ClsTexts<ClsText> source)
        {
            return new List<object>(source.SoftGetItems(this.LinkType, Language, true));
        }

        public override List<String> PossibleValuesTexts(ClsTexts<ClsText> source)
        {
            // The not-assigned marker leads the list so a user can clear the link; the source
            // items follow in the source's order.
            List<string> strings = new List<string>() { NOT_ASSIGNED };
            foreach (object possibleValue in PossibleValues(source))
            {
                strings.Add(possibleValue.ToString());
            }
            return strings;
        }

        /// <summary>
        /// Uses the same resource lookup as the Value getter's ResMem branch.
        /// </summary>
        public List<object> PossibleValues(aClsResMem source)
        {
            return new List<object>(source.GetTextsFromResLang(LinkType, Language, false, true).ToArray());
        }

        public List<string> PossibleValuesTexts(aClsResMem source)
        {
            var strings = new List<string>() { NOT_ASSIGNED };
            foreach (object possibleValue in PossibleValues(source))
            {
                strings.Add(possibleValue.ToString());
            }
            return strings;
        }


        


        /// <summary>
        /// Each constructor sets one text source and leaves the other null, which picks the lookup
        /// branch in Value.
        /// </summary>
        public FieldMPLink(ClsTexts<ClsText> source)
        {
            this.Texts = source;
        }

        public FieldMPLink(aClsResMem source)
        {
            this.ResMem = source;
        }



    }
}
