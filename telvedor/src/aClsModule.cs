/*
 * Modules own a list of IOs and a list of functions, and the code here builds, finds, saves,
 * reloads and resolves both. IOs get display texts and index offsets as they are added, and later
 * lookups and XML import find them by that text or by type and ordinal. On import, IO nodes are
 * matched to existing IOs, and settings function nodes are rebuilt as a class chosen by the module
 * type code. Solve first solves every function, then drops base functions the solution rejects and
 * sorts the remaining testable inputs into per-kind ClsTestInput lists. A separate head function
 * class exposes service plan datasets and writes them and their feature options to XML.
 */
using telvedor.Ixnera;
using telvedor.Helpers;
using telvedor.PF;
using telvedor.PF.Functions;
using telvedor.PF.Mk5_Source;
using telvedor.PF.Modules;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telvedor
{
	#region aClsModule
	/// <summary>
	/// Every subclass other than ClsMaster must be a ClsExpansion, because IsActive casts to it and
	/// would throw InvalidCastException otherwise.
	/// </summary>
	public abstract class aClsModule : IModule
    {
        /// <summary>
        /// Set by both constructors and dereferenced by GetIo, Solve and the module definition
        /// code, so it must not be null when those run.
        /// </summary>
        public aClsMk5Source Mk5Src;
        /// <summary>
        /// Written as the "Sequence" attribute by ToXml.
        /// </summary>
        public int SequenceNumber;
        /// <summary>
        /// Null until the first Solve, which replaces each of them with a new empty list before
        /// filling it.
        /// </summary>
        public List<ClsTestInput> AnToTest,
            DigToTest,
            SpmToTest,
            StepperMotorToTest;

        /// <summary>
        /// Matched with Contains against the XML "Type" attribute, so "Module Settings" also
        /// matches any type that contains "CAN Module Settings".
        /// </summary>
        protected const string ModuleSettings = "Module Settings",
            CANModuleSettings = "CAN Module Settings",
            CANDeviceSettings = "CAN Device Settings",
            FITBearingSettings = "FIT Bearing Settings",
            STCValveSettings = "STC Valve Settings",
            IO2PlusSettings = "IO2Plus Settings";


		#region Overrides

		public abstract override string ToString();


        #endregion

        #region properties

        #region Info

        /// <summary>
        /// Chooses which settings function class ActivateFromXml builds, and is written as "Module
        /// Type" into the module definition.
        /// </summary>
        public byte ModuleTypeCode { get; set; }

        public string Name { get; set; }

        public int OriginalSequenceNumber { get; set; }

        #endregion


        #region Ios

        /// <summary>
        /// Only subclasses can assign these; the AI, AO, DI, DO, SPM, stepper and FIT start indexes
        /// are copied into the module definition dataset.
        /// </summary>
        public ushort StartAI { get; protected set; }
        public ushort StartAO { get; protected set; }
        public ushort StartDI { get; protected set; }
        public ushort StartDO { get; protected set; }
        public ushort StartSPM { get; protected set; }
        public ushort StartFITChannel { get; protected set; }
        public ushort StartStepper { get; protected set; }
        public ushort StartCANModuleSettings { get; protected set; }
        public ushort StartCANDeviceSettings { get; protected set; }
        public ushort StartIO2PlusSettings { get; protected set; }
        public ushort StartDrainModuleSettings { get; protected set; }
        public ushort StartICSModuleSettings { get; protected set; }
        public ushort StartFITModuleSettings { get; protected set; }
        public ushort StartSTCValveSettings { get; protected set; }

        public ushort CountAI { get; protected set; }
        public ushort CountAO { get; protected set; }
        public ushort CountDI { get; protected set; }
        public ushort CountDO { get; protected set; }
        public ushort CountCAI { get; protected set; }
        public ushort CountSPM { get; protected set; }
        public ushort CountFITChannel { get; protected set; }
        public ushort CountStepper { get; protected set; }
        public ushort CountCANModulesSettings { get; protected set; }
        public ushort CountCANDeviceSettings { get; protected set; }
        public ushort CountIO2PlusSettings { get; protected set; }
        public ushort CountDrainModulesSettings { get; protected set; }
        public ushort CountICSModulesSettings { get; protected set; }
        public ushort CountFITModulesSettings { get; protected set; }
        public ushort CountSTCValveSettings { get; protected set; }
        /// <summary>
        /// Only Solve replaces this list.
        /// </summary>
        public List<ClsTestInput> FitToTest { get; private set; }

		#endregion

		#region content

		/// <summary>
		/// A ClsMaster always counts as active; any other module reports its ClsExpansion.Activated
		/// flag.
		/// </summary>
		public bool IsActive => this is ClsMaster || ((ClsExpansion)this).Activated;
		/// <summary>
		/// True when no IO holds any base function; it rebuilds the full list on each call.
		/// </summary>
		public bool IsEmpty => !GetAllBaseFunctions().Any();

        #endregion CAN Ios

        public List<aClsIo> IOs { get; set; } = new List<aClsIo>();
        public List<aClsFunction> Functions { get; set; } = new List<aClsFunction>();//so the overview can see what is in the subtree

		#endregion

		#region init
		public aClsModule(aClsMk5Source mk5Src)
		{
			Mk5Src = mk5Src;
		}
		public aClsModule(aClsMk5Source mk5Src, string name)
		{
			Mk5Src = mk5Src;
			Name = name;
		}

		#endregion


		public bool HasExpansionsType(eExpansions moduleType) => ModuleTypeCode == (byte)moduleType;

		/// <summary>
		/// Text becomes Name plus the sequence number when that is positive, e.g. "Alarm" with 2
		/// gives "Alarm 2" and with 0 stays "Alarm". The first function with the same Name is
		/// replaced in place, so list order is kept and names stay unique as long as all adds go
		/// through here.
		/// </summary>
		internal void AddOrReplaceFunction(aClsFunction function, int typeSeqNr)
		{
			function.Text = function.Name + ((typeSeqNr > 0) ? " " + typeSeqNr : string.Empty);
			int index = -1;
			index = Functions.FindIndex(func => func.Name == function.Name);

			if (index >= 0) { Functions[index] = function; }
			else { Functions.Add(function); }
		}

		/// <summary>
		/// Stores the offset, links the IO back to this module and appends it, with no check for
		/// duplicates.
		/// </summary>
		private void AddIo(aClsIo io, int indexOffset)
		{
			io.IOIndexOffset = indexOffset;
			io.Module = this;
			IOs.Add(io);
		}
		/// <summary>
		/// Sets both display text and SequenceNumber, and omits the number when it is zero or less.
		/// </summary>
		internal void AddIo(aClsIo io, int typeSeqNr, int indexOffset)
		{
			io.Text = io.NodeName + ((typeSeqNr > 0) ? " " + typeSeqNr : string.Empty);
			io.SequenceNumber = typeSeqNr;
			AddIo(io, indexOffset);
		}


		/// <summary>
		/// The relay variants always print typeSeqNr, even 0, and pad the relay number to two
		/// digits, e.g. "Analog Input", 3, relay 7 gives "Analog Input 3 [K07]"; they leave
		/// SequenceNumber untouched.
		/// </summary>
		internal void AddAnalogRelais(aClsIo io, int typeSeqNr, int indexOffset, int relaisNr)
		{
			io.Text = string.Format("{0} {1} [K{2:00}]", io.NodeName, typeSeqNr, relaisNr);
			AddIo(io, indexOffset);
		}
		/// <summary>
		/// Same relay number twice, e.g. relay 5 gives "[K05/STO05]".
		/// </summary>
		internal void AddAnalogSTORelais(aClsIo io, int typeSeqNr, int indexOffset, int relaisNr)
		{
			io.Text = string.Format("{0} {1} [K{2:00}/STO{3:00}]", io.NodeName, typeSeqNr, relaisNr, relaisNr);
			AddIo(io, indexOffset);
		}
		/// <summary>
		/// Relay 5 gives "[K05/D05]".
		/// </summary>
		internal void AddAnalogDigitalRelais(aClsIo io, int typeSeqNr, int indexOffset, int relaisNr)
		{
			io.Text = string.Format("{0} {1} [K{2:00}/D{3:00}]", io.NodeName, typeSeqNr, relaisNr, relaisNr);
			AddIo(io, indexOffset);
		}
		/// <summary>
		/// Relay 5 gives "[D05]".
		/// </summary>
		internal void AddDigitalRelais(aClsIo io, int typeSeqNr, int indexOffset, int relaisNr)
		{
			io.Text = string.Format("{0} {1} [D{2:00}]", io.NodeName, typeSeqNr, relaisNr);
			AddIo(io, indexOffset);
		}

		/// <summary>
		/// Walks IOs in list order and returns the first IO that meets any of the rules below,
		/// checked one after the other for each IO; returns null when none match.
		/// </summary>
		public aClsIo GetIo(string name)
		{
			foreach (aClsIo io in IOs)
			{
				//10A Digtal Output, 10A/SSR DigitalO utput needs special treatment for MCSB which has "10A Digital Output [SSR n]" IO names
				if (name.StartsWith("16A Digital Output") || name.StartsWith("10A Digital Output"))
				{
					string nameWithoutChannelMapping = name;

					// Text from the first '[' onward is cut off, so "10A Digital Output 3 [SSR 3]"
					// becomes the prefix "10A Digital Output 3 " (trailing space kept); without a
					// bracket the whole name is used as a prefix.
					int i = name.IndexOf('[');
					if (i != -1)
					{
						nameWithoutChannelMapping = name.Remove(i, name.Length - i);
					}

					if (io.Text.StartsWith(nameWithoutChannelMapping))
					{
						return io;
					}
				}

				// Lets "10A Digital Output 2" find an IO whose text starts with "10A/SSR Digital
				// Output 2".
				if (name.StartsWith("10A Digital Output") && io.Text.StartsWith(name.Replace("10A", "10A/SSR")))
				{
					return io;
				}

				// Only on these two master module types is the name "PT1000 Input 6" mapped to the
				// IO shown as "Internal NTC".
				if (Mk5Src.App.Hardware.MasterModule == eMasterModule.Mk5_Standard || Mk5Src.App.Hardware.MasterModule == eMasterModule.Mk5s_Touch)
				{
					if (name == "PT1000 Input 6" && io.Text == "Internal NTC")
					{
						return io;
					}
				}

				if (io.Text == name) { return io; }
			}
			return null;
		}
		/// <summary>
		/// Returns the Nr-th IO (zero-based, in list order) whose type has the same full name as
		/// IoType or derives from it, e.g. Nr 1 gives the second such IO; null if there are fewer.
		/// </summary>
		public aClsIo GetIo(Type IoType, int Nr)
		{
			int i = 0;
			foreach (aClsIo io in IOs)
			{
				if (io.GetType().IsInstanceOfType(IoType) || io.GetType().ToString() == IoType.ToString() || io.GetType().IsSubclassOf(IoType))
				{
					if (Nr == i) { return io; }
					i++;
				}
			}
			return null;
		}

		#region Xml Import Export

		/// <summary>
		/// Builds a "Module" element with Name, type description and Sequence attributes; IO
		/// children are written only for IOs holding at least one base function, and every function
		/// is written after them.
		/// </summary>
		internal virtual XmlNode ToXml(XmlDocument doc, eXmlExcludes excludes)
		{
			XmlNode myExpansion = doc.CreateElement("Module");
			Core5Funcs.AppendAtt(myExpansion, doc, "Name", Name);
			Core5Funcs.AppendAtt(myExpansion, doc, "Type", ClsAppDefHardware.ModuleTypeCodeToDescription(ModuleTypeCode));
			Core5Funcs.AppendAtt(myExpansion, doc, "Sequence", SequenceNumber.ToString());

			foreach (aClsIo io in IOs)
			{
				if (io.BFCount > 0) { myExpansion.AppendChild(io.ToXml(doc, excludes)); }
			}

			foreach (aClsFunction func in Functions)
			{
				myExpansion.AppendChild(func.ToXml(doc, excludes));
			}
			return myExpansion;
		}
		/// <summary>
		/// Each IO and Function child must carry a Name attribute, and settings functions also need
		/// a Type attribute, or the attribute lookup yields null and .Value throws. Unknown IOs and
		/// functions only trigger a message box and are skipped; other child element names are
		/// ignored.
		/// </summary>
		internal virtual void ActivateFromXml(XmlNode node, ClsTexts<ClsText> texts)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				switch (childNode.Name)
				{
					case "IO":
						aClsIo io = GetIo(childNode.Attributes["Name"].Value);
						if (io != null) { io.FromXml(childNode, texts); }
						else { MessageBox.Show("This family contains data for an unknown IO: " + childNode.Attributes["Name"].Value + "This information will be lost with next save.\n\n" + childNode.OuterXml); }
						break;
					case "Function":
						// Substring match: an existing function named "CAN Module Settings"
						// accepts an XML name of "Module Settings". Matched functions whose Type
						// is not a settings type are left as they are.
						if (Functions.Any(func => func.Name.Contains(childNode.Attributes["Name"].Value)))
						{
							string xmlType = childNode.Attributes["Type"].Value;
							if (xmlType.Contains(ModuleSettings) || xmlType.Contains(CANModuleSettings) || xmlType.Contains(CANDeviceSettings) || xmlType.Contains(FITBearingSettings) || xmlType.Contains(STCValveSettings) || xmlType.Contains(IO2PlusSettings))
							{
								//until now we named it Master Settings wich is wrong as there can be another module name
								if (childNode.Attributes["Name"].Value == ModuleSettings)
								{
									// This rewrites the attribute on the input node itself, so the
									// caller's XML document changes too.
									childNode.Attributes["Name"].Value = CANModuleSettings;
								}

								aClsFunction func = null;
								// An unlisted type code returns from the whole method, so child
								// nodes after this one are not read.
								switch (ModuleTypeCode)
								{
									case 100:
										func = new ClsFunctionCANModuleSettings(childNode, Mk5Src, texts, this);
										break;
									case 101:
										func = new ClsFunctionDrainModuleSettings(childNode, Mk5Src, texts, this);
										break;
									case 102:
										func = new ClsFunctionICSModuleSettings(childNode, Mk5Src, texts, this);
										break;
									case 103:
										func = new ClsFunctionFITBearingSettings(childNode, Mk5Src, texts, this);
										break;
									case 104:
										func = new ClsFunctionSTCValveSettings(childNode, Mk5Src, texts, this);
										break;
									case 13:
										func = new ClsFunctionIO2PlusSettings(childNode, Mk5Src, texts, this);
										break;
									case 105:
										func = new ClsFunctionCANDeviceSettings(childNode, Mk5Src, texts, this);
										break;
									default:
										return;
								}

								// Sequence number 0 keeps Text equal to Name, and the new function
								// replaces the existing one with the same name.
								AddOrReplaceFunction(func, 0);
								func.ExpandAll();
							}
						}
						else
						{
							MessageBox.Show("This family contains data for an unknown Function: " + childNode.Attributes["Name"].Value + "This information will be lost with next save.\n\n" + childNode.OuterXml);
						}
						break;
				}
			}
		}


		/// <summary>
		/// Same flow as the texts-based overload, reading through the resource memory and free CSI
		/// list instead, but without renaming the "Module Settings" name.
		/// </summary>
		internal virtual void ActivateFromXml(XmlNode node, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
		{
			foreach (XmlNode childNode in node.ChildNodes)
			{
				switch (childNode.Name)
				{
					case "IO":
						aClsIo io = GetIo(childNode.Attributes["Name"].Value);
						if (io != null) { io.FromXml(childNode, resMem, freeCSIs); }
						else { MessageBox.Show("This family contains data for an unknown IO: " + childNode.Attributes["Name"].Value + "This information will be lost with next save.\n\n" + childNode.OuterXml); }
						break;
					case "Function":
						if (Functions.Any(func => func.Name.Contains(childNode.Attributes["Name"].Value)))
						{
							string funcType = childNode.Attributes["Type"].Value;
							if (funcType.Contains(ModuleSettings) || funcType.Contains(CANModuleSettings) || funcType.Contains(CANDeviceSettings) || funcType.Contains(FITBearingSettings) || funcType.Contains(STCValveSettings) || funcType.Contains(IO2PlusSettings))
							{
								aClsFunction func = null;
								switch (ModuleTypeCode)
								{
									case 100:
										func = new ClsFunctionCANModuleSettings(childNode, Mk5Src, resMem, freeCSIs, this);
										break;
									case 101:
										func = new ClsFunctionDrainModuleSettings(childNode, Mk5Src, resMem, freeCSIs, this);
										break;
									case 102:
										func = new ClsFunctionICSModuleSettings(childNode, Mk5Src, resMem, freeCSIs, this);
										break;
									case 103:
										func = new ClsFunctionFITBearingSettings(childNode, Mk5Src, resMem, freeCSIs, this);
										break;
									case 104:
										func = new ClsFunctionSTCValveSettings(childNode, Mk5Src, resMem, freeCSIs, this);
										break;
									case 13:
										func = new ClsFunctionIO2PlusSettings(childNode, Mk5Src, resMem, freeCSIs, this);
										break;
									case 105:
										func = new ClsFunctionCANDeviceSettings(childNode, Mk5Src, resMem, freeCSIs, this);
										break;
									default:
										// As above, this leaves the method and skips the remaining
										// child nodes.
										return;
								}

								AddOrReplaceFunction(func, 0);
								func.ExpandAll();
							}
						}
						else
						{
							MessageBox.Show("This family contains data for an unknown Function: " + childNode.Attributes["Name"].Value + "This information will be lost with next save.\n\n" + childNode.OuterXml);
						}
						break;
				}
			}
		}

		#endregion

		#region Solve

		/// <summary>
		/// Functions are solved before IO base functions. The test lists are rebuilt on every call,
		/// so they only reflect the most recent solution.
		/// </summary>
		internal void Solve(ClsSolution solution)
        {
			AnToTest = new List<ClsTestInput>();
			DigToTest = new List<ClsTestInput>();
			FitToTest = new List<ClsTestInput>();
			SpmToTest = new List<ClsTestInput>();
			StepperMotorToTest = new List<ClsTestInput>();

			#region Funcs

			foreach (aClsFunction func in Functions)
			{
				func.Solve(solution);
			}

			#endregion


			#region Ios

			foreach (aClsIo io in IOs)
			{
				// Iterating backwards keeps the remaining indexes valid when RemoveBaseFunction
				// drops the current node.
				for (int iBF = io.Nodes.Count - 1; iBF >= 0; iBF--)
				{
					aClsBaseFunction bf = (aClsBaseFunction)io.Nodes[iBF];
					// With a null solution nothing is pruned or solved, but offsets are still
					// copied and test inputs are still collected.
					if (solution != null)
					{
						if (!solution.SatisfiesMe(bf.FeatAndOptions, bf.Dataset.FVLines))
						{
							io.RemoveBaseFunction(bf);
							continue;
						}

						bf.Solve(solution);
					}

					// Must be set before the test input below reads Indexoffset for RTSubIndex.
					bf.Dataset.Indexoffset = io.IOIndexOffset;

					#region to test
					//to test
					if (bf is ClsBFSpeed || bf is ClsBFHighSpeed || bf is aClsBFCAI || bf is ClsBFDigOut || bf is aClsBFAO || (byte)bf.Dataset["Status", true].Value == 0) { continue; }

					// Analog inputs that got past the skip above (speed, high speed, CAI, digital
					// and analog outputs, and Status 0) are also skipped when both approval range
					// extra fields are zero.
					if (bf is aClsBFAI && bf.Dataset.HasExtraFields)
					{
						// All() over an empty set is true, so an input with neither approval field
						// among its extra fields is skipped as well.
						if (((IEnumerable<KeyValuePair<string, aClsField>>)bf.Dataset.GetExtraFields()).Where(kvp => kvp.Key == "Minimum Sensor Approval Range" || kvp.Key == "Maximum Sensor Approval Range").All(kvp => (short)kvp.Value.Value == 0))
						{
							continue;
						}
					}

					// SPM doubles the offset: offset 3 gives sub-index 7 for SPM and 4 otherwise;
					// the byte cast wraps values above 255. FIT channels start with an empty name
					// that is filled in below.
					ClsTestInput ti = new ClsTestInput()
					{
						MPL = bf.MPLNumber,
						Name = io is ClsIoFitChannel ? string.Empty : (string)bf.Dataset["Name_MPL", false].Value,
						RTSubIndex = (byte)((io is ClsIoSPM ? 2 : 1) * bf.Dataset.Indexoffset + 1),
						TextType = bf.TextType.ToString()
					};

					// Branch order decides the list: SPM, FIT, stepper, analog, and anything else
					// is treated as digital.
					if (io is ClsIoSPM)
					{
						ti.Type = eTestInputType.Spm;
						SpmToTest.Add(ti);
					}
					else if (io is ClsIoFitChannel)
					{
						ti.Type = eTestInputType.Fit;
						// When the field is missing, ?. yields null, so the default name and
						// sub-index are kept.
						object o = bf.Dataset["Measurement point", false]?.Value;
						if (o is byte)
						{
							byte value = (byte)o;
							// The listing item's Comment is parsed as an index into the English
							// "VIBRA" texts; the name changes only when a non-empty text is found.
							ClsListingItem li = ListingsHelper.GetMeasurementPointListingItem(Mk5Src.App.Dc5, value);
							if (int.TryParse(li.Comment, out int index))
							{
								string text = Mk5Src.AppSettings.Cores.Tc5.Texts(Mk5Src.TextType).SoftGetItems("VIBRA", index, "EN", false)
									.FirstOrDefault()?.ToString();
								if (!string.IsNullOrEmpty(text))
								{
									ti.Name = text;
								}
							}

							// Replaces the offset-based sub-index, e.g. listing Nr 0 gives 7 and
							// Nr 2 gives 23.
							ti.RTSubIndex = (byte)((8 * (li.Nr + 1)) - 1);
						}

						// A FIT channel's dataset must be a ClsSdoFITChannel or this cast throws.
						ClsSdoFITChannel sdo = (ClsSdoFITChannel)bf.Dataset;

						// A missing field gives test order 0, and a missing disconnect field below
						// gives enum value 0.
						ti.TestOrder = (ushort)((sdo["Sensor Test Order", false] != null) ? sdo["Sensor Test Order", false].Int64Value : 0);
						ti.DisconnectBeforePossible = (eTestDisconnectPossible)((sdo["Disconnect Before Sensor Test Possible", false] != null) ? (byte)sdo["Disconnect Before Sensor Test Possible", false]?.Value : 0);
						FitToTest.Add(ti);
					}
					else if (io is ClsIoStepperMotor)
					{
						ti.Type = eTestInputType.StepperMotor;
						StepperMotorToTest.Add(ti);
					}
					else if (io.IsAnalog)
					{
						// Internal PT inputs are built but never added to any list.
						if (io is ClsIoPtInternalIn)
						{
							continue;
						}

						ClsSdoAI sdo = (ClsSdoAI)bf.Dataset;

						ti.Type = eTestInputType.Analog;
						ti.Unit = ClsUnitDef2.GetShortType(((aClsBFAI)bf).SpecialUnit);
						ti.TestOrder = (ushort)((sdo["Sensor Test Order", false] != null) ? sdo["Sensor Test Order", false].Int64Value : 0);
						ti.DisconnectBeforePossible = (eTestDisconnectPossible)((sdo["Disconnect Before Sensor Test Possible", false] != null) ? (byte)sdo["Disconnect Before Sensor Test Possible", false]?.Value : 0);

						// Only family sources with extra fields read the approval range; if a
						// field is missing, a warning is shown and the input is still added with
						// minimum and maximum 0.
						if (Mk5Src.IsFamily && sdo.HasExtraFields)
						{
							try
							{
								ti.TestMinimum = (short)sdo["Minimum Sensor Approval Range", true].Value;
								ti.TestMaximum = (short)sdo["Maximum Sensor Approval Range", true].Value;
							}
							catch
							{
								MessageBox.Show("Could not set the minimum and maximum sensor approval range for analog input " + sdo.Text + Environment.NewLine + "Minimum and maximum sensor approval range fields do not exist.",
								"Sensor Approval Range", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							}
						}

						AnToTest.Add(ti);
					}
					else
					{
						// Any other IO must carry a ClsSdoDI dataset with a "Test Status" byte
						// field, or the casts throw.
						ClsSdoDI sdo = (ClsSdoDI)bf.Dataset;

						ti.Type = eTestInputType.Digital;
						ti.TestState = (eTestState)(byte)sdo["Test Status", true].Value;

						DigToTest.Add(ti);
					}
					#endregion
				}
			}

			#endregion
		}

		#endregion	Solve

		/// <summary>
		/// Collects each IO's base functions in IO order into a new list on every call.
		/// </summary>
		public List<aClsBaseFunction> GetAllBaseFunctions()
        {
            List<aClsBaseFunction> BFs = new List<aClsBaseFunction>();
            foreach (aClsIo io in IOs)
            { BFs.AddRange(io.GetAllBaseFunctions()); }
            return BFs;
        }

        /// <summary>
        /// Creates a new dataset from the hardware module definition at the given offset and fills
        /// it from this module; the two overloads differ only in where texts come from.
        /// </summary>
        public ClsSdo GetModuleDef(byte offset, byte address, byte hlp, ClsTexts<ClsText> texts)
        {
            ClsSdo sdo = Mk5Src.App.Hardware.GetModuleDef().CreateNewSdo(offset, Mk5Src, null, null, texts);
            setModuleDefentitionValues(sdo, address, hlp);
            return sdo;
        }
		public ClsSdo GetModuleDef(byte offset, byte address, byte hlp, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
        {
            ClsSdo sdo = Mk5Src.App.Hardware.GetModuleDef().CreateNewSdo(offset, Mk5Src, null, null, resMem, freeCSIs);
            setModuleDefentitionValues(sdo, address, hlp);
            return sdo;
        }
		/// <summary>
		/// Fields beyond the basic ones depend on the module definition version: SPM needs 1 or
		/// more, Critical 2, stepper 9 and the FIT start index 11. When SPM or stepper is supported
		/// but the version is too low, a message is shown, that field stays unset and the rest is
		/// still written.
		/// </summary>
		private void setModuleDefentitionValues(ClsSdo sdo, byte address, byte hlp)
        {
            sdo["Module Type", true].Value = ModuleTypeCode;
            sdo["Address", true].Value = address;
            sdo["AI start index", true].Value = StartAI;
            sdo["AO start index", true].Value = StartAO;
            sdo["DI start index", true].Value = StartDI;
            sdo["DO start index", true].Value = StartDO;
            sdo["Hardware List Position", true].Value = hlp;

            if (SupportsSPM(Mk5Src.App))
            {
                if (Mk5Src.App.Hardware.vModuleDef < 1)
                { MessageBox.Show("Module Def must be at least 1 to support SPM inputs in application " + Mk5Src.App.FileNameAndDescription + "!"); }
                else { sdo["SPM start index", true].Value = StartSPM; }
            }

            if (SupportsStepper(Mk5Src.App))
            {
                if (Mk5Src.App.Hardware.vModuleDef < 9)
                { MessageBox.Show(string.Format("Module Definition must be at least version 9 to support StepperMotor outputs in application {0}!", Mk5Src.App.FileNameAndDescription)); }
                else { sdo["Stepper Output start index", true].Value = StartStepper; }
            }

            // Expansions write 1 or 0 from IsCritical; all other modules are always written as
            // critical (1).
            if (Mk5Src.App.Hardware.vModuleDef >= 2) { sdo["Critical", true].Value = (this is ClsExpansion) ? ((ClsExpansion)this).IsCritical ? 1 : 0 : 1; }
            
            // Unlike SPM and stepper, this depends only on the version and not on a support check.
            if(Mk5Src.App.Hardware.vModuleDef >= 11)
			    sdo["FIT Channel start index", true].Value = StartFITChannel;
        }

        /// <summary>
        /// Uses the given application rather than Mk5Src; controller types other than Mk5 and Mk5s
        /// never support SPM.
        /// </summary>
        public bool SupportsSPM(ClsApp Application)
        {
            switch (Application.ControllerType)
            {
                case eControllerType.Mk5: return Application.Hardware.TextResformat >= ClsAppDefText.eTextResformat.Mk5_SPMInputs;
                case eControllerType.Mk5s: return Application.Hardware.TextResformat >= ClsAppDefText.eTextResformat.Mk5s_SPMInputs;
                default: return false;
            }
        }

        /// <summary>
        /// Same rule as SupportsSPM, using the stepper motor text resource format thresholds.
        /// </summary>
        public bool SupportsStepper(ClsApp Application)
        {
            switch (Application.ControllerType)
            {
                case eControllerType.Mk5: return Application.Hardware.TextResformat >= ClsAppDefText.eTextResformat.Mk5_StepperMotorOutput;
                case eControllerType.Mk5s: return Application.Hardware.TextResformat >= ClsAppDefText.eTextResformat.Mk5s_StepperMotorOutput;
                default: return false;
            }
        }

    }
	#endregion

	#region ClsTestInput
	/// <summary>
	/// Plain record filled by Solve; fields not set for an input type keep their defaults, e.g.
	/// Unit stays null except on analog inputs.
	/// </summary>
	[Serializable]
	public class ClsTestInput
	{
		public eTestInputType Type;
		public string TextType;
		public byte RTSubIndex;

		public string Name;
		public ushort MPL;
		public string Unit;
		public short TestMinimum;
		public short TestMaximum;
		public eTestDisconnectPossible DisconnectBeforePossible;

		public ushort TestOrder;
		public eTestState TestState;
	}
	#endregion

	#region neuer Typ „ServicePlans“ 
	/// <summary>
	/// Head function with a fixed display text; the sdo definition and its version come from the
	/// application hardware in every constructor, after the base constructor has run.
	/// </summary>
	public class ClsServicePlans : aClsHeadFunction
	{
		/// <summary>
		/// Text is read-only in practice: assigning it throws NotSupportedException.
		/// </summary>
		public override string Text { get => "Service Plans"; set => throw new NotSupportedException(); }
		public override string Name => "ServicePlans";
		/// <summary>
		/// Evaluates to "Service Plans &gt; Service Plans".
		/// </summary>
		public override string Path => $"{"Service Plans"} > {Text}";

		public int SdoVersion { get; private set; }
		public override ClsSdoDef SdoDefinition { get; }

		public ClsServicePlans (aClsMk5Source _Mk5Src) : base(_Mk5Src)
		{
			SdoDefinition = _Mk5Src.App.Hardware.GetServicePlan();
			SdoVersion = _Mk5Src.App.Hardware.vServicePlan;
		}
		public ClsServicePlans(XmlNode Node, aClsMk5Source _Mk5Src, ClsTexts<ClsText> Texts)
			: base(Node, _Mk5Src, Texts)
		{
			SdoDefinition = _Mk5Src.App.Hardware.GetServicePlan();
			SdoVersion = _Mk5Src.App.Hardware.vServicePlan;
		}
		public ClsServicePlans(XmlNode Node, aClsMk5Source _Mk5Src, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
			: base(Node, _Mk5Src, ResMem, FreeCSIs)
		{
			SdoDefinition = _Mk5Src.App.Hardware.GetServicePlan();
			SdoVersion = _Mk5Src.App.Hardware.vServicePlan;
		}

		#region xml
		/// <summary>
		/// The element is named "ServicePlans". The FuncSdo flag suppresses the datasets and
		/// FuncFeatOptions suppresses the feature list, e.g. options "A" and "B" give
		/// &lt;FeatOpts&gt;&lt;FO FO="A"/&gt;&lt;FO FO="B"/&gt;&lt;/FeatOpts&gt;.
		/// </summary>
		internal XmlNode ToXml(XmlDocument Doc, eXmlExcludes Excludes)
		{
			XmlNode funcNode = Doc.CreateElement(Name);

			if ((Excludes & eXmlExcludes.FuncSdo) == 0)
			{
				foreach (ClsSdo sdo in this) funcNode.AppendChild(sdo.ToXml(Doc, Excludes));
			}

			if ((Excludes & eXmlExcludes.FuncFeatOptions) == 0)
			{
				XmlNode featOptNode = Doc.CreateElement("FeatOpts");
				foreach (string featOpt in FeatAndOptions)
				{
					XmlNode foNode = Doc.CreateElement("FO");
					XmlAttribute attr = Doc.CreateAttribute("FO");
					attr.Value = featOpt;
					foNode.Attributes.Append(attr);
					featOptNode.AppendChild(foNode);
				}
				funcNode.AppendChild(featOptNode);
			}
			return funcNode;
		}
		#endregion

		#region creation methods
		/// <summary>
		/// Creates a dataset at offset 0 with this function as its owner, from texts or from
		/// resource memory.
		/// </summary>
		public ClsSdo CreateDataset(ClsTexts<ClsText> Texts) => SdoDefinition.CreateNewSdo(0, mk5Source, null, this, Texts);
		public ClsSdo CreateDataset(aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs) => SdoDefinition.CreateNewSdo(0, mk5Source, null, this, ResMem, FreeCSIs);
		#endregion
	}
	#endregion
}
