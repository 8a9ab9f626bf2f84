/*
 * Validation rules ("relations") between the fields of an SDO object, each able to report a
 * message and flash its fields in a grid. A subclass constructor sizes the shared rFields array,
 * SetAllParams then fills it by position, and IsValid and ToString read the fields' current values
 * each time they are called. ClsCondition gates a relation, but the sense differs by type: in the
 * low/high, min/act/max and bit-restriction rules an unmet condition switches the rule off, while
 * in the empty-check-area and unassigned-link rules a met condition exempts the field.
 * HighLightInUcSdoObj drives a timer whose ticks recolour the condition fields and the relation
 * fields in a UcSdoObj.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FlexCell;

namespace telvedor
{
    /// <summary>
    /// One precondition of a relation: a selection-list field equal to Value, one bit of a
    /// bit-coded field equal to Value, or a link field whose Int64 value equals Value.
    /// </summary>
    public class ClsCondition
    {
        /// <summary>
        /// The condition is evaluated against this field's live Value on every read of
        /// ConditionFullFilled, so its result changes as the user edits the field.
        /// </summary>
        public aClsField field;
        /// <summary>
        /// Index into the field's bit array; it is read only for bit-coded fields and ignored for
        /// the other kinds.
        /// </summary>
        public int BcBit = 0;
        /// <summary>
        /// For bit-coded fields this goes through Convert.ToBoolean, so any nonzero value means the
        /// bit must be set; e.g. 2 compares like 1.
        /// </summary>
        public long Value;
        /// <summary>
        /// The type tests run in order, so a field matching more than one interface is judged by
        /// the first branch that matches.
        /// </summary>
        public bool ConditionFullFilled
        {
            get
            {
                // A selection-list field is compared as a 64-bit number, e.g. a field value of 3
                // meets a condition whose Value is 3.
                if (field is IFieldSl)
                    return Convert.ToInt64(field.Value) == Value;
                else if (field is IFieldBc)
                    return ((ClsBitCodingBitObj[])field.Value)[BcBit].Value == Convert.ToBoolean(Value);
                else if (field is FieldMPLink)
                    return field.Int64Value == Value;
                // Any other field type makes the condition unevaluable and throws.
                throw new NotImplementedException();
            }
        }

        public ClsCondition(aClsField _field, int _BcBit, long _val)
        {
            field = _field;
            Value = _val;
            BcBit = _BcBit;
        }

        /// <summary>
        /// Used in the "When …" and "if …" lines of relation messages, so it describes the required
        /// state rather than the current one.
        /// </summary>
        public override string ToString()
        {
            if (field is IFieldSl)
            {
                // GetListingItem can return null for a value that is not in the listing; the raw
                // number is then shown instead of item text.
                Ixnera.ClsListingItem item = ((IFieldSl)field).Listing.GetListingItem(Value);
                return "'" + field.Name + "' = " + (item == null ? Value.ToString() : item.Text);
            }
            else if (field is IFieldBc)
            {
                // The bit object comes from the field's current array, so BcBit must be a valid
                // index into it.
                ClsBitCodingBitObj bitObj = ((ClsBitCodingBitObj[])field.Value)[BcBit];
                return "'" + field.Name + "'.'" + bitObj.Name + "' = " +
                       bitObj.ValueToString(Convert.ToInt32(Value));
            }
            else if (field is FieldMPLink)
            {
                // Link conditions are always shown as not assigned, whatever Value holds.
                return $"'{field.Name}' = ** Not Assigned **";
            }
            // Unknown field types yield marker text here instead of throwing, so a message can
            // still be built when evaluation would fail.
            return "### condition error ###";
        }

        /// <summary>
        /// Like ToString, but it prefers the visual's display name and has no branch for link
        /// fields, which therefore get the marker text.
        /// </summary>
        public string ValueToString()
        {
            // Falls back to the internal field name when the field has no visual.
            string name = field.Visual == null ? field.Name : field.Visual.Name;
            if (field is IFieldSl)
            {
                Ixnera.ClsListingItem item = ((IFieldSl)field).Listing.GetListingItem(Value);
                return name + "' = " + (item == null ? Value.ToString() : item.Text);
            }
            if (field is IFieldBc)
            {
                return name + "'.'" +((ClsBitCodingBitObj[])field.Value)[BcBit].Name + "' = " + ((ClsBitCodingBitObj[])field.Value)[BcBit].
                    ValueToString(Convert.ToInt32(Value));
            }
            return "### condition error ###";
        }
    }

    /// <summary>
    /// Base of every relation: it holds the owning SDO, the compared fields, the operator text and
    /// the gating conditions, and owns the highlight timer.
    /// </summary>
    public abstract class aClsRelation
    {
        /// <summary>
        /// Each subclass constructor allocates this with a fixed length, and its named properties
        /// fix which index holds which field; SetAllParams must follow that order.
        /// </summary>
        protected aClsField[] rFields;
        /// <summary>
        /// Operator text such as "&lt;" or "="; ClsRelBitCodeRule uses "0" and "1" instead.
        /// </summary>
        public string Relation;
        public ClsSdo Sdo;
        /// <summary>
        /// Whether a met condition enables or exempts the rule is decided by each subclass's
        /// IsValid.
        /// </summary>
        public List<ClsCondition> Conditions = new List<ClsCondition>();

        protected aClsRelation(ClsSdo _Sdo)
        {
            Sdo = _Sdo;
        }
        public abstract bool IsValid { get; }
        public abstract string GetRelType();
        public abstract override string ToString();
        /// <summary>
        /// Copies parameters into rFields by position; the list must not be longer than the array
        /// the subclass allocated.
        /// </summary>
        internal void SetAllParams(List<aClsField> parameters)
        {
            // This relation allocates a zero-length array, so copying any parameter would go out
            // of range; its parameters are ignored.
            if (this is ClsRelSdoMustExist)
                return;

            // Slots beyond parameters.Count keep their previous value, which is null right after
            // construction.
            for (int i = 0; i < parameters.Count; i++)
                rFields[i] = parameters[i];
        }
        #region Highlight
        /// <summary>
        /// Turns the operator text into words for messages; an unknown operator is shown unchanged.
        /// </summary>
        protected string sRelation
        {
            get
            {
                switch (Relation)
                {
                    case "<":
                        return "smaller than";
                    case "<=":
                        return "smaller or equal than";
                    case "=":
                        return "equal to";
                    case ">=":
                        return "bigger or equal than";
                    case ">":
                        return "bigger than";
                    default:
                        return Relation;
                }
            }
        }

        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and can touch the grid directly.
        /// </summary>
        private Timer tmrHighlight;
        private UcSdoObj UcSdoObjHighlight;
        /// <summary>
        /// Ticks still to run; its parity picks the colour phase of the next tick.
        /// </summary>
        private int iHiglights = 0;
        /// <summary>
        /// Starts five 100 ms ticks that alternate the highlight colours of the involved fields,
        /// then restore them; calling again restarts the count and replaces the running timer.
        /// </summary>
        public void HighLightInUcSdoObj(UcSdoObj UcSdoObj1)
        {
// ReSharper disable once ArrangeThisQualifier
            this.iHiglights = 5;
            // Disposing the previous timer stops its ticks, so a second call never leaves two
            // timers recolouring the same fields.
            if (tmrHighlight != null)
                tmrHighlight.Dispose();
            tmrHighlight = new Timer();
            tmrHighlight.Tick += tmrHighlight_Tick;
            // Kept so the tick handler knows which grid to paint; each call overwrites it.
            UcSdoObjHighlight = UcSdoObj1;
            tmrHighlight.Interval = 100;
            tmrHighlight.Enabled = true;
            // Focus moves at once, before the first tick 100 ms later.
            UcSdoObj1.Cell(0, 0).SetFocus();
        }
        /// <summary>
        /// Passes the flash state to every field in rFields; a zero-length array, as in
        /// ClsRelSdoMustExist, does nothing.
        /// </summary>
        public void FlashFields(bool FlashState, object FlashInfo)
        {
            foreach (aClsField f in rFields)
                f.Flash(FlashState, FlashInfo);
        }

        /// <summary>
        /// Condition fields are painted the same pale yellow with blue text and frame on every
        /// tick; only the relation fields alternate.
        /// </summary>
        private void tmrHighlight_Tick(object sender, EventArgs e)
        {
            foreach (ClsCondition cond in Conditions)
                UcSdoObjHighlight.HighLightField(cond.field, Color.FromArgb(255, 255, 192), Color.Blue, Color.Blue);
            // Guards against a subclass that never set rFields.
            if (rFields != null)
            {
                // Position counter, needed because the low/high rule decides per slot whether to
                // paint.
                int i = 0;
                foreach (aClsField f in rFields)
                {
                    Color clrBack, clrFont, clrFrame;
                    // With the start count of 5 the ticks run pink, white, pink, white, pink.
                    if (iHiglights % 2 == 1)
                    {
                        clrBack = Color.LightPink;
                        clrFont = SystemColors.ControlText;
                        clrFrame = Color.Red;
                    }
                    else
                    {
                        clrBack = Color.White;
                        clrFont = Color.Red;
                        clrFrame = Color.DarkRed;
                    }
                    // For low/high relations the third and fourth fields are only highlighted when
                    // their operation is not None, because unused offset fields play no part in
                    // the check.
                    if (!(this is ClsRelLowHigh aClsRelLowHigh) || (i != 2 || aClsRelLowHigh.Operation1 != 0) && (i != 3 || aClsRelLowHigh.Operation2 != 0))
                    {
                        UcSdoObjHighlight.HighLightField(f, clrBack, clrFont, clrFrame);
                    }
                    i++;
                }
            }
            // An odd count gives the pink phase, an even one the white phase; at zero the timer is
            // released.
            iHiglights--;
            // After the fifth tick the timer is disposed and cleared, so a later call starts
            // fresh.
            if (iHiglights == 0)
            {
                tmrHighlight.Dispose();
                tmrHighlight = null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Compares a lower expression (Field1a, optionally combined with Field1b) with a higher one
    /// (Field2a, optionally combined with Field2b) using Relation.
    /// </summary>
    public class ClsRelLowBase : aClsRelation
    {
        /// <summary>
        /// Says how a limit is combined with its offset field; None keeps the limit alone even when
        /// the offset field is assigned.
        /// </summary>
        public enum eOperation
        {
            None,
            Plus,
            Minus,
            Mult,
            Divide
        }

        public eOperation Operation1;
        public eOperation Operation2;
        /// <summary>
        /// Fields whose value prints as this text count as unassigned and are left out of the
        /// calculation.
        /// </summary>
        private const string NotAssigned = "** Not Assigned **";
        /// <summary>
        /// Slot layout is 0 Field1a, 1 Field2a, 2 Field1b, 3 Field2b, so the highlight tick's slots
        /// 2 and 3 are the two offset fields.
        /// </summary>
        public aClsField Field1a
        {
            get { return rFields[0]; }
            internal set { rFields[0] = value; }
        }

        /// <summary>
        /// Code 0 to 4 selects none, +, -, * or / with Field1aNumericalConstant; other codes leave
        /// the value unchanged.
        /// </summary>
        public int Field1aOperator { get; set; }

        public int Field1aNumericalConstant { get; set; }

        public aClsField Field2a
        {
            get { return rFields[1]; }
            internal set { rFields[1] = value; }
        }

        public int Field2aOperator { get; set; }

        public int Field2aNumericalConstant { get; set; }

        public aClsField Field1b
        {
            get { return rFields[2]; }
            internal set { rFields[2] = value; }
        }

        public int Field1bOperator { get; set; }

        public int Field1bNumericalConstant { get; set; }

        public aClsField Field2b
        {
            get { return rFields[3]; }
            internal set { rFields[3] = value; }
        }

        public int Field2bOperator { get; set; }

        public int Field2bNumericalConstant { get; set; }

        /// <summary>
        /// Added in brackets only to the higher-side field names in ToString; it has no effect on
        /// IsValid.
        /// </summary>
        private string sdoName = string.Empty;

        /// <summary>
        /// If any condition is not met the relation does not apply and counts as valid; a missing
        /// Field2a value counts as invalid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // Conditions
                foreach (ClsCondition cond in Conditions)
                {
                    // One unmet condition is enough to switch the rule off and report it valid.
                    if (!cond.ConditionFullFilled)
                        return true;
                }
                // Actual values

                // Lower limit
                int lowerLimit = Convert.ToInt32(Field1a.Value);

                // Operator codes 1 to 4 are +, -, *, / with the constant; e.g. value 10, operator
                // 2, constant 3 gives 7. Code 0 leaves the value unchanged.
                switch (Field1aOperator)
                {
                    case 1:
                        lowerLimit += Field1aNumericalConstant;
                        break;
                    case 2:
                        lowerLimit -= Field1aNumericalConstant;
                        break;
                    case 3:
                        lowerLimit *= Field1aNumericalConstant;
                        break;
                    case 4:
                        // A constant of 0 here raises DivideByZeroException, which this getter
                        // does not catch, unlike the Divide operation further down.
                        lowerLimit /= Field1aNumericalConstant;
                        break;
                    case 0:
                        break;
                }

                // Stays the adjusted Field1a value when Field1b is unassigned.
                int lower = lowerLimit;

                // Field1b takes part only when its value is not the "not assigned" text; lower
                // then becomes the limit combined with it through Operation1, e.g. 7 Plus 5 gives
                // 12.
                if (Field1b?.Value.ToString() != NotAssigned)
                {
                    // If Field1b is null, the test above yields null and passes, and
                    // Convert.ToInt32(null) gives 0; Plus then adds nothing, while Divide divides
                    // by zero and reports valid.
                    var upperLimitOffset = Convert.ToInt32(Field1b?.Value);

                    switch (Field1bOperator)
                    {
                        case 1:
                            upperLimitOffset += Field1bNumericalConstant;
                            break;
                        case 2:
                            upperLimitOffset -= Field1bNumericalConstant;
                            break;
                        case 3:
                            upperLimitOffset *= Field1bNumericalConstant;
                            break;
                        case 4:
                            upperLimitOffset /= Field1bNumericalConstant;
                            break;
                        case 0:
                            break;
                    }

                    // Every defined operation overwrites this; a value outside the enum leaves
                    // lower at 0.
                    lower = 0;

                    switch (Operation1)
                    {
                        case eOperation.None:
                            lower = lowerLimit;
                            break;
                        case eOperation.Plus:
                            lower = lowerLimit + upperLimitOffset;
                            break;
                        case eOperation.Minus:
                            lower = lowerLimit - upperLimitOffset;
                            break;
                        case eOperation.Mult:
                            lower = lowerLimit * upperLimitOffset;
                            break;
                        case eOperation.Divide:
                            // Integer division by a zero offset throws and is caught; the relation
                            // is then reported valid.
                            try
                            {
                                // Integer division truncates toward zero, e.g. 7 / 2 gives 3 and
                                // -7 / 2 gives -3.
                                lower = lowerLimit / upperLimitOffset;
                            }
                            catch
                            {
                                return true;
                            }

                            break;
                    }
                }

                // high
                if (Field2a?.Value == null)
                    return false;

                int higherLimit = Convert.ToInt32(Field2a.Value);

                switch (Field2aOperator)
                {
                    case 1:
                        higherLimit += Field2aNumericalConstant;
                        break;
                    case 2:
                        higherLimit -= Field2aNumericalConstant;
                        break;
                    case 3:
                        higherLimit *= Field2aNumericalConstant;
                        break;
                    case 4:
                        higherLimit /= Field2aNumericalConstant;
                        break;
                    case 0:
                        break;
                }

                // Stays the adjusted Field2a value when Field2b is unassigned.
                int higher = higherLimit;

                if (Field2b?.Value.ToString() != NotAssigned)
                {
                    // Same null handling as the lower side: a null Field2b gives an offset of 0.
                    var higherOffset = Convert.ToInt32(Field2b?.Value);

                    switch (Field2bOperator)
                    {
                        case 1:
                            higherOffset += Field2bNumericalConstant;
                            break;
                        case 2:
                            higherOffset -= Field2bNumericalConstant;
                            break;
                        case 3:
                            higherOffset *= Field2bNumericalConstant;
                            break;
                        case 4:
                            higherOffset /= Field2bNumericalConstant;
                            break;
                        case 0:
                            break;
                    }

                    // Reset so that an operation value outside the enum leaves higher at 0.
                    higher = 0;
                    switch (Operation2)
                    {
                        case eOperation.None:
                            higher = higherLimit;
                            break;
                        case eOperation.Plus:
                            higher = higherLimit + higherOffset;
                            break;
                        case eOperation.Minus:
                            higher = higherLimit - higherOffset;
                            break;
                        case eOperation.Mult:
                            higher = higherLimit * higherOffset;
                            break;
                        case eOperation.Divide:
                            try
                            {
                                higher = higherLimit / higherOffset;
                            }
                            catch
                            {
                                return true;
                            }

                            break;
                    }
                }

                // An unrecognised relation text makes the check fail.
                switch (Relation)
                {
                    // E.g. lower 12 and higher 15 with "<" is valid, while with ">=" it is
                    // invalid.
                    case "<":
                        return lower < higher;
                    case "<=":
                        return lower <= higher;
                    case "=":
                        return lower == higher;
                    case ">=":
                        return lower >= higher;
                    case ">":
                        return lower > higher;
                    default:
                        return false;
                }

            }
        }

        /// <summary>
        /// Four slots are allocated to match the Field1a to Field2b properties; all start null
        /// until SetAllParams or the internal setters fill them.
        /// </summary>
        public ClsRelLowBase(ClsSdo sdo, string sdoName, eOperation operation1, eOperation operation2) : base(sdo)
        {
            rFields = new aClsField[4];
            this.sdoName = sdoName;
            Operation1 = operation1;
            Operation2 = operation2;
        }

        /// <summary>
        /// ClsRelLowHigh keeps this text; ClsRelLowHighExt overrides it.
        /// </summary>
        public override string GetRelType()
        {
            return "lowhigh";
        }

        /// <summary>
        /// Builds text like "(A + 2) + B has to be smaller than C[set]" followed by one "When …"
        /// line per condition.
        /// </summary>
        public override string ToString()
        {
            var field1aUnit = Field1a.Visual?.MemUnit;
            // The constant is converted from the field's memory unit to the current unit settings
            // for display only; without unit settings it shows as 0.
            var field1aConstant = GetNumericalConstantConvertedFrom(field1aUnit, Field1aNumericalConstant);

            var field1a = CreateFieldNameWithOperationAndConstantValue(Field1a.Name, Field1aOperator, field1aConstant);
            var field1bUnit = Field1b?.Visual?.MemUnit;
            var field1bConstant = GetNumericalConstantConvertedFrom(field1bUnit, Field1bNumericalConstant);

            var field1b =
                CreateFieldNameWithOperationAndConstantValue(Field1b?.Name, Field1bOperator, field1bConstant);

            // The bracketed set name is added only when sdoName is not empty, as it always is for
            // ClsRelLowHigh.
            var field2a = string.IsNullOrEmpty(sdoName) ? Field2a?.Name : Field2a?.Name + "[" + sdoName + "]";

            var field2aUnit = Field2a?.Visual?.MemUnit;

            var field2aConstant = GetNumericalConstantConvertedFrom(field2aUnit, Field2aNumericalConstant);

            field2a =
                CreateFieldNameWithOperationAndConstantValue(field2a, Field2aOperator, field2aConstant);

            var field2b = string.IsNullOrEmpty(sdoName) ? Field2b?.Name : Field2b?.Name + "[" + sdoName + "]";

            var field2bUnit = Field2b?.Visual?.MemUnit;

            var field2bConstant = GetNumericalConstantConvertedFrom(field2bUnit, Field2bNumericalConstant);

            field2b =
                CreateFieldNameWithOperationAndConstantValue(field2b, Field2bOperator, field2bConstant);

            // With None the offset field is left out of the message, matching IsValid, which
            // ignores it too.
            var operation1 = GetFullOperationString(Operation1, field1b);

            var operation2 = GetFullOperationString(Operation2, field2b);

            StringBuilder relationText = new StringBuilder();

            relationText.Append(field1a).Append(operation1).Append(" has to be ").Append(sRelation).Append(' ').Append(field2a).Append(operation2);

            foreach (ClsCondition condition in Conditions)
            {
                // Each condition goes on its own line, so a rule with two conditions gives three
                // lines.
                relationText.AppendLine().
                Append("When ").Append(condition);
            }

            return relationText.ToString();
        }

        /// <summary>
        /// A null name becomes empty text, and unknown operator codes show the bare name, as code 0
        /// does.
        /// </summary>
        private string CreateFieldNameWithOperationAndConstantValue(string fieldName, int fieldOperator,
            double numericalConstant)
        {
            fieldName = fieldName ?? string.Empty;
            var fieldWithOperation = string.Empty;

            switch (fieldOperator)
            {
                case 1:
                    // The constant is a converted double formatted with the current culture, so it
                    // can show decimals the stored integer lacks.
                    fieldWithOperation =  $"({fieldName} + {numericalConstant})";
                    break;
                case 2:
                    fieldWithOperation = $"({fieldName} - {numericalConstant})";
                    break;
                case 3:
                    fieldWithOperation = $"({fieldName} * {numericalConstant})";
                    break;
                case 4:
                    fieldWithOperation = $"({fieldName} / {numericalConstant})";
                    break;
                case 0:
                    fieldWithOperation = fieldName;
                    break;
                default:
                    fieldWithOperation = fieldName;
                    break;
            }

            return fieldWithOperation;

        }

        /// <summary>
        /// Converts from the field's memory unit to the SDO's current unit settings; without
        /// settings the result is 0.0.
        /// </summary>
        private double GetNumericalConstantConvertedFrom(string memoryUnit, int numericalConstant)
        {
            if (Sdo.UnitSettings != null)
            {
                return Sdo.SdoDef.Dc5.UnitDefs.Convert(memoryUnit, Sdo.UnitSettings.ToString(), numericalConstant);
            }

            return default;
        }

        /// <summary>
        /// Produces the " op name" suffix for the offset field, or an empty string for None.
        /// </summary>
        private string GetFullOperationString(eOperation operation, string fieldName)
        {
            var fullOperationString = string.Empty;
            switch (operation)
            {
                case eOperation.Plus:
                    fullOperationString = " + " + fieldName;
                    break;
                case eOperation.Minus:
                    fullOperationString = " - " + fieldName;
                    break;
                case eOperation.Mult:
                    fullOperationString = " * " + fieldName;
                    break;
                case eOperation.Divide:
                    fullOperationString = " / " + fieldName;
                    break;
                case eOperation.None:
                    break;

            }

            return fullOperationString;
        }
    }

    /// <summary>
    /// The highlight tick tests for this exact type, so its skipping of unused offset slots does
    /// not apply to ClsRelLowHighExt, which is a sibling class.
    /// </summary>
    public class ClsRelLowHigh : ClsRelLowBase
    {
        internal ClsRelLowHigh(ClsSdo sdo, eOperation operation1, eOperation operation2) : base(sdo, string.Empty, operation1, operation2)
        {
        }
    }

    /// <summary>
    /// Adds a set name to the higher-side labels and reports its own type text; the check itself is
    /// inherited unchanged.
    /// </summary>
    public class ClsRelLowHighExt : ClsRelLowBase
    {
        internal ClsRelLowHighExt(ClsSdo sdo, string sdoName, eOperation operation1, eOperation operation2) : base(sdo, sdoName, operation1, operation2)
        {
        }

        public override string GetRelType()
        {
            return "lowhighext";
        }
    }

    /// <summary>
    /// Checks that Act lies between Min and Max under Relation, and records which side is at fault.
    /// </summary>
    public class ClsRelMinActMax : aClsRelation
    {
        public aClsField Min => rFields[0];

        public aClsField Act => rFields[1];

        public aClsField Max => rFields[2];

        /// <summary>
        /// InValidCode 0 means valid, 1 blames Min against Act, 2 blames Act against Max; ToString
        /// uses it to pick the message.
        /// </summary>
        public override bool IsValid => InValidCode == 0;

        /// <summary>
        /// Computed afresh on every read, so IsValid and ToString each evaluate the conditions and
        /// field values again.
        /// </summary>
        private int InValidCode
        {
            get
            {
                foreach (ClsCondition cond in Conditions)
                {
                    // An unmet condition switches the rule off, so it counts as valid.
                    if (!cond.ConditionFullFilled)
                        return 0;
                }

                // All three values are converted to Int32 before comparing.
                int min = Convert.ToInt32(Min.Value);
                int act = Convert.ToInt32(Act.Value);
                int max = Convert.ToInt32(Max.Value);

                // Min and max both zero means no range is configured, so any actual value passes.
                if ((min == max) && (min == 0))
                    return 0;

                switch (Relation)
                {
                    case "<":
                        {
                            if ((min < act) && (act < max))
                                return 0;
                            break;
                        }
                    case "<=":
                        {
                            if ((min <= act) && (act <= max))
                                return 0;
                            // E.g. min 5, max 10: act 3 fails with min > act and gives 1; act 12
                            // fails with min <= act and gives 2.
                            return min > act ? 1 : 2;
                        }
                    case "=":
                        {
                            if ((min == act) && (act == max))
                                return 0;
                            // E.g. min 5, act 5, max 6 fails; since min equals act, Act against
                            // Max is blamed and the code is 2.
                            return min != act ? 1 : 2;
                        }
                    case ">=":
                        {
                            if ((min >= act) && (act >= max))
                                return 0;
                            // E.g. min 10, act 4, max 6 fails; min < act is false, so the code is
                            // 2.
                            return min < act ? 1 : 2;
                        }
                    case ">":
                        {
                            if ((min > act) && (act > max))
                                return 0;
                            // E.g. min 10, act 10, max 2 fails; min <= act holds, so Min against
                            // Act is blamed with 1.
                            return min <= act ? 1 : 2;
                        }
                    default:
                        // An unknown operator throws from both IsValid and ToString, since both
                        // read InValidCode.
                        throw new Core5Exception("Unknown kind of MinActMax relation detected: " + Relation);
                }

                // Reached only by the "<" case when the check fails.
                return min >= act ? 1 : 2;
            }
        }

        /// <summary>
        /// Slots are 0 Min, 1 Act and 2 Max.
        /// </summary>
        internal ClsRelMinActMax(ClsSdo _Sdo) : base(_Sdo)
        {
            rFields = new aClsField[3];
        }

        public override string GetRelType()
        {
            return "minactmax";
        }

        /// <summary>
        /// Codes 1 and 2 name only the failing pair; when valid, the full chain is shown with the
        /// raw operator, e.g. "Min" &lt;= "Act" &lt;= "Max".
        /// </summary>
        public override string ToString()
        {
            string Message;
            switch (InValidCode)
            {
                case 1:
                    Message = "\"" + Min.Name + "\" has to be " + sRelation + " \"" + Act.Name + "\"";
                    break;
                case 2:
                    Message = "\"" + Act.Name + "\" has to be " + sRelation + " \"" + Max.Name + "\"";
                    break;
                default:
                    Message = "\"" + Min.Name + "\" " + Relation + " \"" + Act.Name + "\" " + Relation + " \"" + Max.Name + "\"";
                    break;
            }

            foreach (ClsCondition cond in Conditions)
            {
                // Each condition is added on its own line, after the main message.
                Message += "\r\nWhen " + cond.ToString();
            }
            return Message;
        }
    }

    /// <summary>
    /// Requires a 16-byte check area to be non-empty unless one of the conditions exempts it.
    /// </summary>
    public class ClsRelEmptyCA : aClsRelation
    {
        /// <summary>
        /// The cast fails if slot 0 holds a field of any other type.
        /// </summary>
        public FieldCA128 CheckArea => (FieldCA128)rFields[0];

        public override bool IsValid
        {
            get
            {
                foreach (ClsCondition cond in Conditions)
                {
                    // The opposite sense to the low/high rule: one met condition is enough to
                    // pass.
                    if (cond.ConditionFullFilled)
                        return true;
                }
                // Invalid when the 16-byte check area is all zeros and no condition is met; any
                // condition met makes it valid.
                return !IsSame.Bytes(CheckArea.BytesValue, new byte[16]);
            }
        }

        internal ClsRelEmptyCA(ClsSdo _Sdo) : base(_Sdo)
        {
            rFields = new aClsField[1];
        }

        public override string GetRelType()
        {
            return "EmptyCA";
        }
        public override string ToString()
        {
            // The message lists every condition, each as an exemption, on its own line.
            string Message = CheckArea.Name + " can not be empty unless one of the following conditions is met:";
            for (int i = 0; i < Conditions.Count; i++)
            {
                Message += "\n - " + Conditions[i].ToString();
            }
            return Message;
        }
    }
    /// <summary>
    /// Requires a link to be assigned unless one of the conditions exempts it.
    /// </summary>
    public class ClsRelUnassLink : aClsRelation
    {
        public aClsFieldXXXLink Link => (aClsFieldXXXLink)rFields[0];

        public override bool IsValid
        {
            get
            {
                foreach (ClsCondition cond in Conditions)
                {
                    if (cond.ConditionFullFilled)
                        return true;
                }
                // With no conditions, validity depends only on whether the link is assigned.
                return Link.IsAssigned;
            }
        }

        internal ClsRelUnassLink(ClsSdo _Sdo) : base(_Sdo)
        {
            rFields = new aClsField[1];
        }

        public override string GetRelType()
        {
            // Reports the same type text as the low/high relations.
            return "lowhigh";
        }

        public override string ToString()
        {
            // The combined message is built only for a relation with exactly one condition; with
            // none or several only the short text is returned.
            if (Conditions.Count == 1)
            {
                string Message = "";
                // This relation is itself in Sdo.Relations, so its own condition is among those
                // listed.
                foreach (aClsRelation rel in Sdo.Relations)
                {
                    // Collects the single conditions of every unassigned-link relation on the same
                    // link, so the message lists all cases in which leaving it unassigned is
                    // allowed.
                    if ((rel is ClsRelUnassLink) && (((ClsRelUnassLink)rel).Link == Link) && (rel.Conditions.Count == 1))
                    {
                        Message += "\r\n - " + rel.Conditions[0].ToString();
                    }
                }

                return
                    $"'{Link.Name}' is not assigned!,\r\nOnly in following cases this link can be 'Not Assigned':{Message}";
            }
            return "'" + Link.Name + "' is not assigned!";
        }
    }

    /// <summary>
    /// Forbids one bit of a bit-coded field from taking Value while all conditions hold.
    /// </summary>
    public class ClsRelBitRestriction : aClsRelation
    {
        public aClsFieldBc BC => (aClsFieldBc)rFields[0];

        /// <summary>
        /// Reads the bit from the field's current array each time, so m_Bit must be a valid index
        /// into it.
        /// </summary>
        public ClsBitCodingBitObj BCBit => ((ClsBitCodingBitObj[])BC.Value)[m_Bit];
        private int m_Bit;
        /// <summary>
        /// The forbidden state of the bit.
        /// </summary>
        public bool Value;
        public override bool IsValid
        {
            get
            {
                foreach (ClsCondition cond in Conditions)
                {
                    if (!cond.ConditionFullFilled)
                        return true;
                }
                // Valid when all conditions hold and the bit differs from the forbidden Value; if
                // any condition fails the restriction does not apply.
                return BCBit.Value != Value;
            }
        }

        /// <summary>
        /// A single slot holds the bit-coded field; the bit index and forbidden value are fixed
        /// here.
        /// </summary>
        internal ClsRelBitRestriction(ClsSdo _Sdo, int _Bit, bool _Value) : base(_Sdo)
        {
            rFields = new aClsField[1];
            m_Bit = _Bit;
            Value = _Value;
        }

        public override string ToString()
        {
            // The forbidden state is shown by its label, TrueValue or FalseValue, rather than as a
            // boolean.
            string msg = BC.Name + "'.'" + BCBit.Name + "' must be different from '" + (Value ? BCBit.TrueValue : BCBit.FalseValue) + "'";
            foreach (ClsCondition cond in Conditions)
            {
                msg += "\nif " + cond.ToString();
            }
            return msg;
        }

        public override string GetRelType()
        {
            return "Bit Restriction";
        }
    }

    /// <summary>
    /// Rules on how many named bits of a bit-coded field may be set, chosen by Relation.
    /// </summary>
    public class ClsRelBitCodeRule : aClsRelation
    {
        public aClsFieldBc BC => (aClsFieldBc)rFields[0];

        public override bool IsValid
        {
            get
            {
                // Relation "0" needs at least one named bit set, "1" exactly one; unnamed bits are
                // ignored and any other text is invalid.
                if (Relation == "0")
                {
                    foreach (ClsBitCodingBitObj bit in (ClsBitCodingBitObj[])BC.Value)
                    {
                        // Returns on the first named set bit, so later bits are not inspected.
                        if (bit.Name != "" && bit.Value)
                            return true;
                    }
                    return false;
                }

                if (Relation == "1")
                {
                    //only 1 bit activated
                    int counter = 0;
                    foreach (ClsBitCodingBitObj bit in (ClsBitCodingBitObj[])BC.Value)
                    {
                        if (bit.Name != "" && bit.Value)
                            counter++;
                    }
                    // E.g. two named bits set gives counter 2 and fails; an unnamed set bit is not
                    // counted.
                    return counter == 1;
                }
                return false;

            }
        }

        internal ClsRelBitCodeRule(ClsSdo _Sdo) : base(_Sdo)
        {
            rFields = new aClsField[1];
        }

        public override string ToString()
        {
            // Any Relation other than "0" produces the exactly-one text, including operators that
            // IsValid rejects.
            return BC.Name + (Relation == "0" ? " requires at least 1 bit to be set." : " must have just 1 bit set");
        }

        public override string GetRelType()
        {
            return "Bitcode Requirement";
        }
    }
    /// <summary>
    /// Always invalid; it lets a fixed message and its fields share the relation list and
    /// highlighting.
    /// </summary>
    public class ClsRelFake : aClsRelation
    {
        /// <summary>
        /// Always invalid; it carries a fixed message and the fields to highlight.
        /// </summary>
        public override bool IsValid => false;
        private readonly string m_message;

        /// <summary>
        /// With no fields passed, params yields an empty array, so flashing and highlighting do
        /// nothing.
        /// </summary>
        public ClsRelFake(ClsSdo _Sdo, string _Message, params aClsField[] _HighlightFields) : base(_Sdo)
        {
            m_message = _Message;
            rFields = _HighlightFields;
        }

        public override string ToString()
        {
            return m_message;
        }

        public override string GetRelType()
        {
            return "Fake Relation";
        }
    }

    public class ClsRelSdoMustExist : aClsRelation
    {
        /// <summary>
        /// Always valid; it supplies a message naming the datasets that use the required index and
        /// has no fields to highlight.
        /// </summary>
        public override bool IsValid => true;
        /// <summary>
        /// Dataset index including its offset, compared with the parsed indexes in ToString.
        /// </summary>
        public int SdoIndexWithOffset;
        internal ClsRelSdoMustExist(ClsSdo _Sdo, int _SdoIndexWithOffset) : base(_Sdo)
        {
            // Zero slots, which is why SetAllParams returns early for this type.
            rFields = new aClsField[0];
            SdoIndexWithOffset = _SdoIndexWithOffset;
        }

        public override string GetRelType()
        {
            return "Sdo Must Exist";
        }

        /// <summary>
        /// Gives one header sentence per condition, placed end to end without line breaks, and then
        /// one line for each matching setting or alarm.
        /// </summary>
        public override string ToString()
        {
            var outStr = "";

            foreach (var condition in Conditions)
            {
                outStr += $"It is required to define the following dataset if {condition} in SDO {Sdo.Text}:";
            }

            // Convert.ToInt16 with base 16 reads e.g. "2005" as 8197; text of "8000" or more
            // becomes negative and can match only a negative index.
            foreach (var setting in Sdo.Mk5Src.App.GenSettings)
            {
                // Dataset indexes are stored as hex text and parsed as 16-bit values before
                // comparing.
                if (Convert.ToInt16(setting.SdoIndexWithOffset, 16) == SdoIndexWithOffset)
                {
                    outStr += $"\r\n  -> {setting.DispName}";
                }
            }

            foreach (var alarm in Sdo.Mk5Src.App.SpecAlarms)
            {
                // Special alarms are matched by the same rule, so one index can list both a
                // setting and an alarm.
                if (Convert.ToInt16(alarm.SdoIndexWithOffset, 16) == SdoIndexWithOffset)
                {
                    outStr += $"\r\n  -> {alarm.DispName}";
                }
            }

            return outStr;
        }
    }
}
