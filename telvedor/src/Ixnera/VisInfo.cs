/*
 * Models the entries of a parameter view: named group headers and parameter items tied to an SDO
 * definition. Each entry serialises itself to an XML node, groupitem for headers and item for
 * parameters. ClsVisInfoPar is built either from an address or from an XML element, and writes
 * back the same attributes and child elements. Which attributes and children are written or read
 * depends on SdoDef.Dc5.Dc5_Format. Its parameter details are looked up through
 * SdoDef.GetParamInfo(SdoAddr) on each access instead of being cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace telvedor.Ixnera {
	/// <summary>
	/// Common contract for view entries: a name and a conversion to an XML node in the caller's
	/// document.
	/// </summary>
	public abstract class aClsVisInfo {
		public abstract string Name { get; set;}
		public abstract XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace, bool extraAttributes);
	}
	public class ClsVisInfoHeader  : aClsVisInfo {
		private string m_Name;
		public override string Name {
			get { return m_Name; }
			set { m_Name = value; }
		}

		public ClsVisInfoHeader(string _Name) { Name = _Name; }

		/// <summary>
		/// Produces only a name attribute; the node is created but not appended to the document.
		/// </summary>
		public override XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace, bool extraAttributes) {
			XmlNode nd = xmlDoc1.CreateNode(XmlNodeType.Element, "groupitem", NameSpace);

			XmlAttribute xa = xmlDoc1.CreateAttribute("name");
			xa.Value = Name;
			nd.Attributes.Append(xa);
			return nd;
		}
	}
	/// <summary>
	/// View entry for one parameter, holding display name overrides, access rules, value bounds,
	/// value lists and the hiders read from or written to XML.
	/// </summary>
	public class ClsVisInfoPar : aClsVisInfo {
		public int SdoAddr;
		public ClsVisInfoHeader Header { get; set; } = new ClsVisInfoHeader(string.Empty);
		public List<ClsVisInfoHider> Hiders = new List<ClsVisInfoHider>();
		/// <summary>
		/// The name always comes from the parameter definition, with "### Err ###" when the address
		/// is unknown. Assigning a name throws.
		/// </summary>
		public override string Name {get { ClsParamInfo ParamInfo = SdoDef.GetParamInfo(SdoAddr);
				if (ParamInfo == null) return "### Err ###";
				return ParamInfo.Name;
			}
			set { throw new Core5Exception("Set instruction is not likely to be used!!!"); }
		}

		/// <summary>
		/// Values written to AccessProperty by the sAccessProperty setter.
		/// </summary>
		public const int MustBeStopped = 0;
		public const int RunAllowed = 1;
		public bool Bounded;

        public const int StayOperative = 0;
        public const int InoperativeTransition = 1;

        public bool MinMaxSet;
        private long m_MinValue;
        private long m_MaxValue;
        /// <summary>
        /// Until a bound is set, both bounds report the range of the parameter's type. Without
        /// parameter info they report the full Int64 range.
        /// </summary>
        public long MinValue {
            get {
                if (!MinMaxSet) { if (ParamInfo != null) return ParamInfo.MinValueOfType; return Int64.MinValue; }
                return m_MinValue;
            }
            // Setting either bound marks both as set, so the other one then reads its stored
            // field, which is 0 unless assigned.
            set {
                m_MinValue = value;
                MinMaxSet = true;
            }
        }
        public long MaxValue {
            get {
                if (!MinMaxSet) { if (ParamInfo != null) return ParamInfo.MaxValueOfType; return Int64.MaxValue; }
                return m_MaxValue;
            }
            set {
                m_MaxValue = value;
                MinMaxSet = true;
            }
        }
        public long DefaultValue;

		public ClsSdoDef SdoDef;

		/// <summary>
		/// A negative SdoAddr means no parameter, so ParamInfo is null and dependent properties use
		/// their fallbacks.
		/// </summary>
		public ClsParamInfo ParamInfo { get { if (SdoAddr >= 0) return SdoDef.GetParamInfo(SdoAddr); return null; } }
		private eAccessLevel m_AccesLevel;
        public eAccessLevel AccesLevel {
            // A fixed parameter always reports Never, whatever level was stored.
            get { if (ParamInfo != null && ParamInfo.IsFixed) return eAccessLevel.Never; return m_AccesLevel; }
            set { m_AccesLevel = value; }
        }
		public byte AccessProperty;
		/// <summary>
		/// Text form of AccessProperty, read according to the current access level. Novice and
		/// Expert give an empty string; Never and Online give the enum name with underscores turned
		/// into spaces.
		/// </summary>
		public string sAccessProperty {
			get {
                switch (AccesLevel) {
                    case eAccessLevel.Novice: return "";
                    case eAccessLevel.Expert: return "";
                    case eAccessLevel.Never: return ((eAccessPropNever)AccessProperty).ToString().Replace('_', ' ');
                    case eAccessLevel.Online: return ((eAccessPropOnline)AccessProperty).ToString().Replace('_', ' ');
                    default: throw new NotImplementedException();
                }
			}
			set {
				// Matching ignores case, so "Really Never" round-trips from the getter's output.
				// Any other text throws Core5Exception.
				switch (value.ToLowerInvariant()) {
					case "must be stopped":
						AccessProperty = MustBeStopped;
						break;
					case "run allowed":
						AccessProperty = RunAllowed;
						break;
					case "really never":
						AccessProperty = (int)eAccessPropNever.Really_Never;
						break;
					case "accessible in pfm":
						AccessProperty = (int)eAccessPropNever.Accessible_in_PFM;
						break;
					default:
						throw new Core5Exception("Unknown startparameter: " + value);
				}
			}
		}
		public string UnitOrType = "";
		public string Alternative_Name = "";
		public List<long> IllegalValues = new List<long>();
		public List<byte> IllegalDigits = new List<byte>();
		public List<long> LegalValues = new List<long>();

		/// <summary>
		/// For a non-negative address the parameter must exist. CSILink and MPLink parameters get a
		/// default unit/type of Full or Pres.
		/// </summary>
		public ClsVisInfoPar(int _SdoAddr, ClsSdoDef _SdoDef) {
			SdoDef = _SdoDef;
			SdoAddr = _SdoAddr;
            if (_SdoAddr >= 0) {
                if (ParamInfo.Type == eParamType.CSILink) UnitOrType = eCSILinkType.Full.ToString();
                if (ParamInfo.Type == eParamType.MPLink) UnitOrType = eMPLinkType.Pres.ToString();
            }
			Bounded = false;
			AccesLevel = eAccessLevel.Expert;
		}

		/// <summary>
		/// The index attribute is read outside the try, so a bad index throws. A failure in any
		/// later attribute or child silently stops parsing and keeps the values read so far.
		/// </summary>
		public ClsVisInfoPar(XmlElement Node, ClsSdoDef _SdoDef) {
			SdoDef = _SdoDef;
			SdoAddr = Convert.ToInt32(Node.GetAttribute("index"));
			try {
				Alternative_Name = Core5Funcs.getAttValue(Node, "Alternative_Name");
                UnitOrType = Core5Funcs.getAttValue(Node, "Unit");
                AccessProperty = (byte)Core5Funcs.getAttValueInt(Node, "AccessProperty");
				AccesLevel = (eAccessLevel)Enum.Parse(typeof(eAccessLevel), Node.GetAttribute("AccessLevel"));
				// The bounds are read only when MinMaxSet is present and true. They are assigned
				// to the fields directly, bypassing the setters.
				if (Node.Attributes["MinMaxSet"] != null) MinMaxSet = Convert.ToBoolean(Node.GetAttribute("MinMaxSet"), CultureInfo.InvariantCulture);
				if (MinMaxSet) {
					m_MinValue = Convert.ToInt64(Node.GetAttribute("MinValue"), CultureInfo.InvariantCulture);
					m_MaxValue = Convert.ToInt64(Node.GetAttribute("MaxValue"), CultureInfo.InvariantCulture);
				}
				DefaultValue = Core5Funcs.getAttValueInt(Node, "DV");
				foreach (XmlNode xn in Node) {
					// In formats below 8 every child element is taken as an illegal value,
					// whatever its name.
					if (xn.Name == "ill_val" || _SdoDef.Dc5.Dc5_Format < 8){
						IllegalValues.Add(Convert.ToInt64(xn.Attributes["val"].Value));
                    } else if (xn.Name == "leg_val" && _SdoDef.Dc5.Dc5_Format > 11) {
						LegalValues.Add(Convert.ToInt64(xn.Attributes["val"].Value));
					} else
					if (xn.Name == "ill_dig" && _SdoDef.Dc5.Dc5_Format > 13) {
						IllegalDigits.Add(Convert.ToByte(xn.Attributes["val"].Value));
                    } else if (xn.Name == "Hider") {
						// Hider children are read in any format, though ToXml writes them only for
						// formats above 7.
						Hiders.Add(new ClsVisInfoHider { SdoAddr = Convert.ToInt32(xn.Attributes["a"].Value), Value = Convert.ToInt32(xn.Attributes["v"].Value) });
					}
				}
			}
			catch { }
			Bounded = false;
		}
		/// <summary>
		/// Formats below 7 always write every attribute; newer formats omit those still at their
		/// default. extraAttributes adds the name and the SDO's extra attributes, and forces the
		/// bounds.
		/// </summary>
		public override XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace, bool extraAttributes) {
			XmlNode nd = xmlDoc1.CreateNode(XmlNodeType.Element, "item", NameSpace);
			if ((SdoDef.Dc5.Dc5_Format < 7) || (UnitOrType != ""))
				Core5Funcs.AppendAtt(xmlDoc1, nd, "Unit", UnitOrType);
			if (extraAttributes) {
				Core5Funcs.AppendAtt(xmlDoc1, nd, "name", Name);
				if (ParamInfo != null) ParamInfo.AddExtraSdoAttributes(xmlDoc1, nd);
			}
			if ((SdoDef.Dc5.Dc5_Format < 7) || (Alternative_Name != ""))
				Core5Funcs.AppendAtt(xmlDoc1, nd, "Alternative_Name", Alternative_Name);
			Core5Funcs.AppendAtt(xmlDoc1, nd, "index", SdoAddr.ToString());
			Core5Funcs.AppendAtt(xmlDoc1, nd, "AccessLevel", AccesLevel.ToString());
			if ((SdoDef.Dc5.Dc5_Format < 7) || (AccessProperty != 0))
				Core5Funcs.AppendAtt(xmlDoc1, nd, "AccessProperty", AccessProperty.ToString());

			// The bounds are written through the properties, so an unset pair is written as the
			// type range or the Int64 extremes.
			if ((SdoDef.Dc5.Dc5_Format < 7) || (MinMaxSet) || extraAttributes) {
				Core5Funcs.AppendAtt(xmlDoc1, nd, "MinMaxSet", MinMaxSet.ToString());
				Core5Funcs.AppendAtt(xmlDoc1, nd, "MinValue", MinValue.ToString());
				Core5Funcs.AppendAtt(xmlDoc1, nd, "MaxValue", MaxValue.ToString());
			}

			if ((SdoDef.Dc5.Dc5_Format < 7) || (DefaultValue != 0))
				Core5Funcs.AppendAtt(xmlDoc1, nd, "DV", DefaultValue.ToString());
            foreach (long i in IllegalValues) {
                XmlNode ndIllVal = xmlDoc1.CreateNode(XmlNodeType.Element, "ill_val", NameSpace);
                Core5Funcs.AppendAtt(xmlDoc1, ndIllVal, "val", i.ToString());
                nd.AppendChild(ndIllVal);
            }

            // Legal values and illegal digits are written only from the same format thresholds at
            // which the reader accepts them.
            if (SdoDef.Dc5.Dc5_Format > 11) {
				foreach (long i in LegalValues) {
					XmlNode ndLegVal = xmlDoc1.CreateNode(XmlNodeType.Element, "leg_val", NameSpace);
					Core5Funcs.AppendAtt(xmlDoc1, ndLegVal, "val", i.ToString());
					nd.AppendChild(ndLegVal);
				}
			}

			if (SdoDef.Dc5.Dc5_Format > 13) {
				foreach (byte b in IllegalDigits) {
					XmlNode ndIllValDigin = xmlDoc1.CreateNode(XmlNodeType.Element, "ill_dig", NameSpace);
					Core5Funcs.AppendAtt(xmlDoc1, ndIllValDigin, "val", b.ToString());
					nd.AppendChild(ndIllValDigin);
				}
			}

            if (SdoDef.Dc5.Dc5_Format > 7 && Hiders.Count > 0) {
				foreach (ClsVisInfoHider hider in Hiders) {
					XmlElement x = xmlDoc1.CreateElement("Hider");
					Core5Funcs.AppendAtt(xmlDoc1, x, "a", hider.SdoAddr.ToString());
					Core5Funcs.AppendAtt(xmlDoc1, x, "v", hider.Value.ToString());
					nd.AppendChild(x);
				}
			}

			return nd;
		}
		/// <summary>
		/// Example: parameter "Speed" with alternative name "Rate" displays as "Speed ==&gt; Rate".
		/// Without an alternative name only "Speed" is shown.
		/// </summary>
		public string DispName() { return SdoDef.GetParamInfo(SdoAddr).Name + (Alternative_Name == "" ? "" : " ==> " + Alternative_Name); }
	}
	/// <summary>
	/// Pairs an SDO address with a value, stored in XML as attributes a and v of a Hider element.
	/// </summary>
	public class ClsVisInfoHider {
		public int SdoAddr;
		public int Value;
	}
}
