/*
 * Defines the rule kinds that relate parameter addresses of an SDO definition. Each one keeps its
 * operands in the inherited rIndexes array, sized by its constructor, and exposes them through
 * properties mapped to fixed slots. ToString turns a rule into readable text: first a "when:" line
 * for each condition it can resolve through Dc5.CurrSdoDef, then an indent if conditions exist,
 * then the rule itself. SdoPointerExist reports whether an address is used by the operand slots or
 * by a condition. The low/high rule also adapts ListAllParams and SetAllParams to the Dc5_Format
 * of the data core.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace telvedor.Ixnera {
	/// <summary>
	/// Compares a left-hand expression built from the current SDO with a right-hand one that may
	/// come from another SDO. Each side is an address with an optional operator and constant,
	/// optionally combined with a second address. Slots 0-3 hold the four addresses and slots 4-5
	/// the two combining operations. Slots 6-13 hold operator/constant pairs for Address1a,
	/// Address2a, Address1b and Address2b, in that order.
	/// </summary>
	public abstract class RelInfoLowHighBase : aClsRelInfo {
		/// <summary>
		/// Together with version, identifies the SDO definition that SelectedSdo resolves lazily;
		/// both stay at their defaults unless the index/version constructor is used.
		/// </summary>
		private readonly string index;
		private readonly int version;
		public int Address1a {get { return rIndexes[0]; } set { rIndexes[0] = value; } }
		public int Address1aOperator {get { return rIndexes[6]; } set { rIndexes[6] = value; } }
		public int Address1aNumericalConstant { get { return rIndexes[7]; } set { rIndexes[7] = value; } }

		public int Address2a { get { return rIndexes[1]; } set { rIndexes[1] = value; } }
		public int Address2aOperator {get { return rIndexes[8]; } set { rIndexes[8] = value; } }
		public int Address2aNumericalConstant {get { return rIndexes[9]; } set { rIndexes[9] = value; } }

		public int Address1b {get { return rIndexes[2]; } set { rIndexes[2] = value; } }
		public int Address1bOperator { get { return rIndexes[10]; } set { rIndexes[10] = value; } }
		public int Address1bNumericalConstant { get { return rIndexes[11]; } set { rIndexes[11] = value; } }

		public int Address2b {get { return rIndexes[3]; } set { rIndexes[3] = value; } }
		public int Address2bOperator {get { return rIndexes[12]; } set { rIndexes[12] = value; } }
		public int Address2bNumericalConstant {get { return rIndexes[13]; } set { rIndexes[13] = value;  } }

		public int OperationTypeA { get { return rIndexes[4]; } set { rIndexes[4] = value;  } }
		public int OperationTypeB { get { return rIndexes[5]; } set { rIndexes[5] = value; } }

		/// <summary>
		/// Either the SDO set directly or the one resolved from index and version; null means
		/// SelectedSdo falls back to the current SDO.
		/// </summary>
		private ClsSdoDef selectedSdo;
		/// <summary>
		/// Lookup happens on first read, not in the constructor. A lookup that returns null is not
		/// cached, so it is tried again on each read.
		/// </summary>
		public ClsSdoDef SelectedSdo { get {
            if(selectedSdo == null && !string.IsNullOrEmpty(this.index) && this.version >= 0) {
                selectedSdo = Dc5.SdoDefs[this.index, this.version];
            }
            // With no explicit SDO and no usable index/version, the right-hand side resolves
            // against the same SDO as the left-hand side.
            return selectedSdo ?? Dc5.CurrSdoDef; } set { selectedSdo = value; } }
		/// <summary>
		/// All three constructors allocate the 14 slots, so the address properties can be used
		/// right after construction.
		/// </summary>
		protected RelInfoLowHighBase(ClsDc5 datacore) : base(datacore) { rIndexes = new int[14]; }
        protected RelInfoLowHighBase(ClsDc5 datacore, ClsSdoDef selectedSdo) : base(datacore) {
            rIndexes = new int[14];
            this.selectedSdo = selectedSdo;
        }

        /// <summary>
        /// A negative version or an empty index disables the lazy lookup in SelectedSdo.
        /// </summary>
        protected RelInfoLowHighBase(ClsDc5 datacore, string index, int version) : base(datacore) {
            rIndexes = new int[14];
            this.index = index;
            this.version = version;
        }

        /// <summary>
        /// Builds the text as condition lines followed by "lh [op lhOp] Relation rh [op rhOp]".
        /// Left-hand names are always looked up in Dc5.CurrSdoDef and right-hand names in
        /// SelectedSdo.
        /// </summary>
        public override string ToString() {
			StringBuilder sb = new StringBuilder();
			// Only conditions whose parameter has a listing produce a line; others add nothing to
			// the text.
			foreach (ClsConditionsInfo conCondition in Conditions) {
				ClsParamInfo ParamInfo = Dc5.CurrSdoDef.GetParamInfo(conCondition.SdoAddr);
				if (ParamInfo.Listing != null) {
					ClsListingItem LI = ParamInfo.Listing.GetListingItem(conCondition.Value);
					if (LI == null)
                        sb.Append("** ListingItem with value '").Append(conCondition.Value).Append("' was not found for '").Append(ParamInfo.Name).AppendLine("' **");
					else {
                        sb.Append("when: ").Append(ParamInfo.Name).Append(" = ").AppendLine(LI.Text);
                    }
				}
			}
			// The indent applies whenever conditions exist, even if none of them produced a line.
			if (Conditions.Count > 0) sb.Append("    ");

            #region telvedor dev

            // An operator value outside the four handled cases leaves the bare parameter name
            // without parentheses.
            string lh = Dc5.CurrSdoDef.GetParamInfo(Address1a).Name;
            switch (Address1aOperator) {
                case (int)eOperType.ot_Add:
                    lh = $"({lh} + {Address1aNumericalConstant})";
                    break;
                case (int)eOperType.ot_Sub:
                    lh = $"({lh} - {Address1aNumericalConstant})";
                    break;
                case (int)eOperType.ot_Multiply:
                    lh = $"({lh} * {Address1aNumericalConstant})";
                    break;
                case (int)eOperType.ot_Divide:
                    lh = $"({lh} / {Address1aNumericalConstant})";
                    break;
            }
            // Always looked up, even when OperationTypeA later discards it because no combining
            // operation is set.
            string lhOp = Dc5.CurrSdoDef.GetParamInfo(Address1b).Name;
            switch (Address1bOperator) {
                case (int)eOperType.ot_Add:
                    lhOp = $"({lhOp} + {Address1bNumericalConstant})";
                    break;
                case (int)eOperType.ot_Sub:
                    lhOp = $"({lhOp} - {Address1bNumericalConstant})";
                    break;
                case (int)eOperType.ot_Multiply:
                    lhOp = $"({lhOp} * {Address1bNumericalConstant})";
                    break;
                case (int)eOperType.ot_Divide:
                    lhOp = $"({lhOp} / {Address1bNumericalConstant})";
                    break;
            }

            // The right-hand side uses SelectedSdo, so the relation can point into a different SDO
            // than the one being edited.
            string rh = SelectedSdo.GetParamInfo(Address2a).Name;
            // The [Disp] suffix marks names from a foreign SDO. When both sides share the current
            // SDO, no suffix appears.
            if (Dc5.CurrSdoDef != SelectedSdo) rh = rh + "[" + SelectedSdo.Disp + "]";
            switch (Address2aOperator) {
                case (int)eOperType.ot_Add:
                    rh = $"({rh} + {Address2aNumericalConstant})";
                    break;
                case (int)eOperType.ot_Sub:
                    rh = $"({rh} - {Address2aNumericalConstant})";
                    break;
                case (int)eOperType.ot_Multiply:
                    rh = $"({rh} * {Address2aNumericalConstant})";
                    break;
                case (int)eOperType.ot_Divide:
                    rh = $"({rh} / {Address2aNumericalConstant})";
                    break;
            }

            string rhOp = SelectedSdo.GetParamInfo(Address2b).Name;
            if (Dc5.CurrSdoDef != SelectedSdo) rhOp = rhOp + "[" + SelectedSdo.Disp + "]";
            switch (Address2bOperator) {
                case (int)eOperType.ot_Add:
                    rhOp = $"({rhOp} + {Address2bNumericalConstant})";
                    break;
                case (int)eOperType.ot_Sub:
                    rhOp = $"({rhOp} - {Address2bNumericalConstant})";
                    break;
                case (int)eOperType.ot_Multiply:
                    rhOp = $"({rhOp} * {Address2bNumericalConstant})";
                    break;
                case (int)eOperType.ot_Divide:
                    rhOp = $"({rhOp} / {Address2bNumericalConstant})";
                    break;
            }

            // Stays empty unless OperationTypeA is one of the four operations, so the second
            // left-hand operand is optional.
            string lhIfAny = string.Empty;
            switch (OperationTypeA) {
                case (int)eOperType.ot_Add:
                    lhIfAny = " + " + lhOp;
                    break;
                case (int)eOperType.ot_Sub:
                    lhIfAny = " - " + lhOp;
                    break;
                case (int)eOperType.ot_Multiply:
                    lhIfAny = " * " + lhOp;
                    break;
                case (int)eOperType.ot_Divide:
                    lhIfAny = " / " + lhOp;
                    break;
            }

            string rhIfAny = string.Empty;
            switch (OperationTypeB) {
                case (int)eOperType.ot_Add:
                    rhIfAny = " + " + rhOp;
                    break;
                case (int)eOperType.ot_Sub:
                    rhIfAny = " - " + rhOp;
                    break;
                case (int)eOperType.ot_Multiply:
                    rhIfAny = " * " + rhOp;
                    break;
                case (int)eOperType.ot_Divide:
                    rhIfAny = " / " + rhOp;
                    break;
            }
            // Example: Speed with ot_Multiply and constant 2, OperationTypeA ot_Add with Offset,
            // Relation "<=" and right-hand Limit give "(Speed * 2) + Offset <= Limit".
            sb.Append(lh).Append(lhIfAny).Append(' ').Append(Relation).Append(' ').Append(rh).Append(rhIfAny);
            #endregion
            return sb.ToString();
		}

        /// <summary>
        /// Only slots 0-3 are compared, because slots 4-13 hold operation codes and constants
        /// rather than parameter addresses.
        /// </summary>
        public override bool SdoPointerExist(int address) {
            // Math.Min guards against a slot array shorter than four entries.
            int count = Math.Min(4, rIndexes.Length);
            for (int A = 0; A < count; A++)
                if (rIndexes[A] == address) return true;

            for (int i = 0; i < Conditions.Count; i++)
                if (Conditions[i].SdoAddr == address)
                    return true;
            return false;
        }

        /// <summary>
        /// In formats below 21 only slots 0-5 are part of the stored parameter list, so a
        /// six-element copy is returned.
        /// </summary>
        public override int[] ListAllParams() {
            // the number of indexes increased since Dc5_Format version 21 to store numerical constants
            if (Dc5.Dc5_Format < 21) {
                int[] result = new int[6];
                Array.Copy(rIndexes, result, 6);
                return result;
            }
            // In newer formats the live array itself is returned, so changes made by the caller
            // alter this rule.
            return rIndexes;
        }
        /// <summary>
        /// In formats below 21 the list must hold at least six values. Slots 6-13 keep whatever
        /// they held before.
        /// </summary>
        public override void SetAllParams(List<int> parameters) {
            if (Dc5.Dc5_Format < 21) {
                for (int i = 0; i < 6; i++)
                    rIndexes[i] = parameters[i];
                return;
            }
            base.SetAllParams(parameters);
        }
    }
    /// <summary>
    /// Concrete low/high rule built without an SDO reference, so its right-hand side always
    /// resolves through the fallback in SelectedSdo.
    /// </summary>
    public class ClsRelInfoLowHigh : RelInfoLowHighBase {
        public ClsRelInfoLowHigh(ClsDc5 datacore) : base(datacore) {}
        public override string GetRelType() {return "lowhigh";}
    }

	/// <summary>
	/// States that the Act parameter lies between Min and Max, using the same Relation on both
	/// sides.
	/// </summary>
	public class ClsRelInfoMinActMax : aClsRelInfo {
		public int Min { get { return rIndexes[0]; } set { rIndexes[0] = value; } }
		public int Act { get { return rIndexes[1]; } set { rIndexes[1] = value; } }
		public int Max { get { return rIndexes[2]; } set { rIndexes[2] = value; } }
		public ClsRelInfoMinActMax(ClsDc5 _Dc5) : base(_Dc5) { rIndexes = new int[3]; }

        public override string GetRelType() {return "minactmax";}
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            foreach (ClsConditionsInfo conCondition in Conditions) {
                ClsParamInfo ParamInfo = Dc5.CurrSdoDef.GetParamInfo(conCondition.SdoAddr);
                if (ParamInfo.Listing != null) {
                    ClsListingItem LI = ParamInfo.Listing.GetListingItem(conCondition.Value);if (LI == null) sb.AppendLine($"** ListingItem with value '{conCondition.Value}' was not found for '{ParamInfo.Name}' **");
                    else {
                        sb.AppendLine("when: " + ParamInfo.Name + " = " + LI.Text);
                    }
                }
            }
            if (Conditions.Count > 0) sb.Append("    ");

            // Rendered in the order Min, Act, Max. For example, with Relation "<=" the text reads
            // "Lo <= Cur <= Hi".
            string sL = Dc5.CurrSdoDef.GetParamInfo(Min).Name;
            string sR = Dc5.CurrSdoDef.GetParamInfo(Max).Name;
            string sM = Dc5.CurrSdoDef.GetParamInfo(Act).Name;

            sb.Append(sL + " " + Relation + " " + sM + " " + Relation + " " + sR);
            return sb.ToString();
        }
	}

	/// <summary>
	/// Declares that the check-area parameter in its single slot may be left empty. Its condition
	/// rendering also covers bit-coded and MP link parameters.
	/// </summary>
	public class ClsRelInfoEmptyCA : aClsRelInfo {
		public int CA {
			get { return rIndexes[0]; }
			set { rIndexes[0] = value; }
		}
		public ClsRelInfoEmptyCA(ClsDc5 _Dc5) : base(_Dc5) { rIndexes = new int[1]; }

		public override string GetRelType() { return "EmptyCA"; }
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			foreach (ClsConditionsInfo conCondition in Conditions) {
				ClsParamInfo ParamInfo = Dc5.CurrSdoDef.GetParamInfo(conCondition.SdoAddr);
				if (ParamInfo.Listing != null) {
					ClsListingItem LI = ParamInfo.Listing.GetListingItem(conCondition.Value);
					if (LI == null)sb.AppendLine($"** ListingItem with value '{conCondition.Value}' was not found for '{ParamInfo.Name}' **");
					else {
                        sb.AppendLine("when: " + ParamInfo.Name + " = " + LI.Text);
                    }
				} else
				if (ParamInfo.BitCoding != null) {
					// Bits is indexed by the condition's BcBit. A condition value of 1 selects
					// TrueValue and any other value selects FalseValue.
					ClsBitCodingBit b = ParamInfo.BitCoding.Bits[conCondition.BcBit];
                    sb.AppendLine("when: '" + ParamInfo.Name + "'.'" + b.Name + "' = " + (conCondition.Value == 1 ? b.TrueValue : b.FalseValue));
				} else
				if (ParamInfo.IsMPLink) {
                    // An MP link condition is read as the link being unassigned; its value is not
                    // shown.
                    sb.AppendLine("when: '" + ParamInfo.Name + "' = Not Assigned");
				}
			}
			if (Conditions.Count > 0) sb.Append("    ");
			string sL = Dc5.CurrSdoDef.GetParamInfo(CA).Name;
            // "Checkarea " is prepended only when the name lacks that word in any letter case.
            // "Zone 3" becomes "Checkarea Zone 3 can be empty", while "CheckArea 2" stays as is.
            sb.Append((sL.IndexOf("checkarea",StringComparison.OrdinalIgnoreCase)<0? "Checkarea " : "") + sL + " can be empty");
			return sb.ToString();
		}
	}
	/// <summary>
	/// Describes the state of a link parameter through its first condition only, so ToString needs
	/// at least one condition.
	/// </summary>
	public class ClsRelInfoUnassLink : aClsRelInfo {

		public int Link {
			get { return rIndexes[0]; }
			set { rIndexes[0] = value; }
		}
		public ClsRelInfoUnassLink(ClsDc5 _Dc5) : base(_Dc5) { rIndexes = new int[1]; }

		public override string GetRelType() { return "Unassigned MPLink"; }
		public override string ToString() {
			// Conditions after the first are ignored here.
			ClsParamInfo ParamInfo = Dc5.CurrSdoDef.GetParamInfo(Conditions[0].SdoAddr);
            // A missing parameter, or one with neither a listing nor a bit coding, yields an error
            // text instead of throwing.
            if (ParamInfo == null) return $"Error";

            ClsListing Listing = ParamInfo.Listing;
            ClsBitCoding BitCoding = ParamInfo.BitCoding;
            if (Listing != null) {
                ClsListingItem LI = Listing.GetListingItem(Conditions[0].Value);
                if (LI == null) return ParamInfo.Name + " ### Error ###";
                return ParamInfo.Name + " = " + LI.Text;
            }
			// A condition value of 1 selects TrueValue and any other value selects FalseValue.
			if (BitCoding != null) {
				ClsBitCodingBit b = BitCoding.Bits[Conditions[0].BcBit];
                return ParamInfo.Name + "." + b.Name + " = " + (Conditions[0].Value == 1 ? b.TrueValue : b.FalseValue);
			}
            return "### Error ###";
        }
	}

	/// <summary>
	/// Forbids one bit of a bit-coded parameter from taking a given value. Slot 0 is the parameter
	/// address, slot 1 the bit index and slot 2 the forbidden value as 0 or 1.
	/// </summary>
	public class ClsRelInfoBitRestriction : aClsRelInfo {
		public int BitCode {
			get { return rIndexes[0]; }
			set { rIndexes[0] = value; }
		}
		public int Bit {
			get { return rIndexes[1]; }
			set { rIndexes[1] = value; }
		}
		/// <summary>
		/// Stored as 1 for true and 0 for false; any non-zero slot value reads as true.
		/// </summary>
		public bool Value {
			get { return rIndexes[2] != 0; }
			set { rIndexes[2] = value ? 1 : 0; }
		}

		public ClsRelInfoBitRestriction(ClsDc5 _Dc5) : base(_Dc5) { rIndexes = new int[3]; }


        /// <summary>
        /// Only slot 0 is treated as an address; the bit index and value slots are not.
        /// </summary>
        public override bool SdoPointerExist(int Adress) {
			int count = Math.Min(1, rIndexes.Length);
			for (int A = 0; A < count; A++)
				if (rIndexes[A] == Adress) return true;

			for (int i = 0; i < Conditions.Count; i++)
				if (Conditions[i].SdoAddr == Adress)
					return true;
			return false;
		}

		public override string GetRelType() { return "Bit Restriction"; }
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			// A condition line is written only when there is exactly one condition; with zero or
			// several, only the restriction text appears.
			if (Conditions.Count == 1) {
				ClsParamInfo _PI = Dc5.CurrSdoDef.GetParamInfo(Conditions[0].SdoAddr);
				if (_PI.Listing != null) {
					ClsListingItem LI = _PI.Listing.GetListingItem(Conditions[0].Value);
					if (LI == null) sb.AppendLine($"** ListingItem with value '{Conditions[0].Value}' was not found for '{_PI.Name}' **");
					else {
                        sb.AppendLine("when: " + _PI.Name + " = " + LI.Text);
                    }
				} else
				if (_PI.BitCoding != null) {
					ClsBitCodingBit b = _PI.BitCoding.Bits[Conditions[0].BcBit];
                    // Unlike other rules, here a value of 0 selects FalseValue and any other value
                    // selects TrueValue.
                    sb.AppendLine("when: '" + _PI.Name + "'.'" + b.Name + "' = " + (Conditions[0].Value == 0? b.FalseValue : b.TrueValue));
				}
			}

			// The parameter at BitCode must have a bit coding, and Bit must be a valid index into
			// its bits.
			ClsParamInfo PI = Dc5.CurrSdoDef.GetParamInfo(BitCode);
			ClsBitCodingBit BI = PI.BitCoding.Bits[Bit];
            sb.Append("'" + PI.Name + "'.'" + BI.Name + "' may not be equal to '" + (Value? BI.TrueValue : BI.FalseValue) + "'");
			return sb.ToString();
		}
	}

	/// <summary>
	/// Constrains how many bits of a bit-coded parameter may be set, chosen by the Relation string.
	/// </summary>
	public class ClsRelInfoBcRule : aClsRelInfo {
		public int BitCode {
			get { return rIndexes[0]; }
			set { rIndexes[0] = value; }
		}

		public ClsRelInfoBcRule(ClsDc5 _Dc5) : base(_Dc5) { rIndexes = new int[1]; }


		public override string GetRelType() { return "Bitcode Rule"; }
		public override string ToString() {
			ClsParamInfo PI = Dc5.CurrSdoDef.GetParamInfo(BitCode);
            // Relation "0" means at least one bit; any other Relation means exactly one bit.
            return "'" + PI.Name + (Relation == "0" ? "' requires at least 1 bit to be set." : "' must have just 1 bit set");
		}

	}

	/// <summary>
	/// Requires that an SDO with the given index exists, optionally under listing-based conditions.
	/// </summary>
	public class ClsRelInfoSdoMustExist : aClsRelInfo {
		/// <summary>
		/// The index is stored negated, for example SdoIndex 0x1A00 is kept as -6656. Reading it
		/// negates it back.
		/// </summary>
		public int SdoIndex {
			get { return -rIndexes[0]; }
			set { rIndexes[0] = -value; }
		}

		public ClsRelInfoSdoMustExist(ClsDc5 _Dc5) : base(_Dc5) { rIndexes = new int[1]; }

        /// <summary>
        /// Only condition addresses count; the negated SDO index in slot 0 is never compared.
        /// </summary>
        public override bool SdoPointerExist(int Adress) {
            for (int i = 0; i < Conditions.Count; i++)
                if (Conditions[i].SdoAddr == Adress)
                    return true;
            return false;
        }

		public override string GetRelType() { return "Sdo Must Exist"; }
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			foreach (ClsConditionsInfo conCondition in Conditions) {
				ClsParamInfo piPar = Dc5.CurrSdoDef.GetParamInfo(conCondition.SdoAddr);
				ClsListing Listing = piPar.Listing;
				if (Listing != null) {
					ClsListingItem LI = Listing.GetListingItem(conCondition.Value);
                    if (LI == null) sb.AppendLine($"** ListingItem with value '{conCondition.Value}' was not found for '{piPar.Name}' **");
                    else { sb.AppendLine("when: " + piPar.Name + " == " + LI.Text);
                    }
				}
			}
			if (Conditions.Count > 0) sb.Append("    ");
			// The index is shown in hexadecimal, so 0x1A00 renders as "Sdo 1A00 must be defined".
			sb.Append("Sdo " + SdoIndex.ToString("X").ToUpperInvariant() + " must be defined");
			return sb.ToString();
		}
	}
}
