/*
 * Base class for a function node on an IO module in the tree, holding one dataset (ClsSdo) and
 * child function nodes. Two constructors rebuild it from an XML node. Each reads Sdo, Function and
 * FeatOpts children, and upgrades the dataset when its stored SdoVersion differs from the current
 * definition. The other constructors create a fresh dataset from a definition. AddFunction keeps
 * children grouped as Protection, Service and Start Check, sorted by text within each group. ToXml
 * writes the node back out, SetNewDatasetFromDB copies a stored database dataset in after the user
 * picks one, and Solve prunes functions left empty.
 */
namespace telvedor
{
	#region Using Directives

	using telvedor.Ixnera;
	using telvedor.PF.Mk5_Source;
	using telvedor.PF.Mk5_Source.Upgrade_SDO;
	using telvedor.sql;

	using PFM_5.Helpers;

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using System.Xml;

	#endregion

	/// <summary>
	/// Deriving from TreeNode makes Nodes hold the aClsFunction children. The constructors read the
	/// abstract SdoDef, FunctionName and TextType before any subclass constructor body runs, so
	/// overrides must not depend on state that a subclass constructor sets.
	/// </summary>
	public abstract class aClsBaseFunction : TreeNode, IFunctionOrBaseFunction
		{
		#region Fields (6) 

		/// <summary>
		/// The one dataset of this base function, also returned by GetAllDatasets; the upgrade path
		/// may swap it for a new object, while SetNewDatasetFromDB overwrites its contents in
		/// place.
		/// </summary>
		public ClsSdo Dataset;
		/// <summary>
		/// Set by every constructor; only the XML constructors reject a null source.
		/// </summary>
		protected aClsMk5Source mk5Source;
		/// <summary>
		/// Set to true only by the two XML-loading constructors.
		/// </summary>
		public bool LoadedFromXml = false;

		#endregion Fields 

		#region Abstract Properties (3) 

		public abstract string FunctionName
		{ get; }

		/// <summary>
		/// Read at construction; a negative Version turns off the upgrade check in the XML
		/// constructors.
		/// </summary>
		protected abstract ClsSdoDef SdoDef
		{ get; }

		/// <summary>
		/// Passed as a string to every dataset and child function this class creates.
		/// </summary>
		protected internal abstract eTextTypes TextType
		{ get; }

		public abstract eTextResBlock TextResBlock
		{ get; }

		#endregion Abstract Properties 

		#region Properties (9) 

		/// <summary>
		/// The non-XML constructors start this as an empty list, the XML constructors leave it null
		/// unless a FeatOpts child is read, and ToXml copes with null.
		/// </summary>
		public List<string> FeatAndOptions
		{ get; set; }
		
		public String Path
		{
			// Under an aClsIo parent the path has three parts, module name, parent text and own
			// text, e.g. "M1 > Input 3 > Pressure"; under any other parent, or none, it is just
			// the own text.
			get { return this.Parent is aClsIo ? ((aClsIo)this.Parent).Module.Name + " > " + this.Parent.Text + " > " + this.Text : this.Text; }
		}

		public byte Status
		{
			get
			{
				aClsField Item = this.Dataset["Status", true];
				return (byte)Item.Value;
			}
		}

		/// <summary>
		/// Module parameter title or service index
		/// </summary>
		public virtual FieldMPL MPL
		{
			get
			{
				// The "as" cast yields null when the field is not a FieldMPL, and MPLNumber then
				// reports 0.
				return (this.Dataset["Name_MPL", false] as FieldMPL);
			}
		}

		public UInt16 OTI
		{
			get
			{
				aClsField Item = this.Dataset["OTI", true];
				return (UInt16)Item.Value;
			}
		}

		public UInt16 MPLNumber
		{
			get
			{
				// The cast to UInt16 keeps only the low 16 bits in an unchecked context, so an
				// Int64Value of 65537 gives 1.
				return this.MPL != null ? (UInt16)this.MPL.Int64Value : (UInt16)0;
			}
		}

		public virtual ushort ReferenceNumber
		{
			get
			{
				// Defaults to the MPL number; subclasses may override it with another reference.
				return this.MPLNumber;
			}
		}

		/// <summary>
		/// Sets the number of SDO upgrades that took place while loading the module
		/// </summary>
		public int SdoUpgrades { get; private set; }

		#endregion Properties 

		#region Constructors (3) 

		/// <summary>
		/// Constructor called when loading Hi5X-file (also Hi5RAR- and Hi5ZIP-file)
		/// </summary>
		/// <param name="node"></param>
		/// <param name="mk5Src"></param>
		/// <param name="ioName"></param>
		/// <param name="texts"></param>
		protected aClsBaseFunction(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts)
		{
			if (node == null)
			{ throw new ArgumentNullException("node"); }

			// Marks the instance as XML-loaded before any child is processed.
			this.LoadedFromXml = true;
			this.mk5Source = mk5Src ?? throw new ArgumentNullException("mk5Src");

			// Gathers one line per dataset whose upgrade the user skipped, for the summary shown
			// after the loop.
			string tmpLDeletedSDOs = string.Empty;
			// Each child is dispatched by element name; any name other than Sdo, Function or
			// FeatOpts throws NotImplementedException.
			foreach (XmlNode Child in node.ChildNodes)
			{
				if (Child.Name == "Sdo")
				{
					// The current definition's version, taken before the stored dataset is built,
					// to compare with the version recorded in the XML.
					int tmpVersionOld = this.SdoDef.Version;
					this.Dataset = mk5Src.App.Dc5.CreateSdo(Child, mk5Src, this.TextType.ToString(), this, texts);
					this.Dataset.Init();

					// The versions are compared as strings, e.g. stored "3" against current 4
					// starts an upgrade, and equal versions keep the stored dataset as is.
					if (tmpVersionOld >= 0 && Child.Attributes["SdoVersion"].Value != tmpVersionOld.ToString())
					{
						//attempt to upgrade dataset
						ClsSdo tmpSDONew = this.SdoDef.CreateNewSdo(this.Dataset.Indexoffset, mk5Src, this.TextType.ToString(), this, texts);
						tmpSDONew.Init();
						tmpSDONew.LoadFromAndSaveMe(this.Dataset, true, mk5Src.AppSettings.PFM_Modus);

						UpgradeResult takeUpgradedSDO = UpgradeResult.Upgrade;
						UpgradeSDOHelper upgradeHelper = new UpgradeSDOHelper(mk5Src, this.Dataset, tmpSDONew);
						SdoUpgrades++;

						// With the upgrade form skipped, the result stays Upgrade and the counted
						// upgrade is taken without asking.
						if (!Cte.SkipDatasetUpgradeForm)
						{
							takeUpgradedSDO = upgradeHelper.CheckSDOUpgrade(mk5Src.AppSettings.PFM_Modus, tmpSDONew.SdoDef.Index, ioName);
							if (takeUpgradedSDO == UpgradeResult.UpgradeSkip)
							{
								tmpLDeletedSDOs += string.Format("   - {0} from version {1} to {2}\n", this.Dataset.Text, this.Dataset.SdoDef.Version, tmpVersionOld);
							}
						}

						// The new dataset is taken when the answer is Upgrade, or whenever
						// PFM_Modus is off whatever the answer; so only in PFM mode can a skip
						// keep the stored dataset.
						if (takeUpgradedSDO == UpgradeResult.Upgrade || !mk5Src.AppSettings.PFM_Modus)
						{
							this.Dataset = tmpSDONew;
						}
					}
				}
				else if (Child.Name == "Function")
				{
					aClsFunction FuncToAdd;
					// "Permissive Start" and "Start Check" both build a ClsFuncStartCheck; the
					// boolean passed tells whether this is a digital-input base function.
					switch (Child.Attributes["Type"].Value)
					{
						case "Permissive Start":
						case "Start Check":
							FuncToAdd = new ClsFuncStartCheck(Child, mk5Src, (this is ClsBFDigIn), this.TextType.ToString(), this, texts);
							break;
						case "Protection":
							// The protection version comes from the hardware, chosen by the kind
							// of this base function.
							int protVersion = this.GetProtectionVersion(mk5Src);
							FuncToAdd = new ClsFuncProtection(Child, mk5Src, protVersion, this.TextType.ToString(), this, texts);
							break;
						case "Service":
							FuncToAdd = new ClsFuncService(Child, mk5Src, (this is ClsBFDigIn), this.TextType.ToString(), this, texts);
							break;
						default:
							throw new Core5Exception("Unknown type of FunctionType: " + Child.Attributes["Type"].Value);
					}

					// AddFunction re-sorts the children first, and only then are the new
					// function's datasets initialised.
					this.AddFunction(FuncToAdd);
					FuncToAdd.InitAllDatasets(false);
				}
				else if (Child.Name == "FeatOpts")
				{
					this.UpdateFeatureAndOptions(Child, node.SelectSingleNode("*//FeatVals"));
				}
				else
				{
					throw new NotImplementedException();
				}
			}

			//if one or more datasets were not upgraded, let user know
			if (!string.IsNullOrEmpty(tmpLDeletedSDOs) && mk5Src.AppSettings.PFM_Modus)
			{
				MessageBox.Show("Upgraded dataset(s) from " + this.Path + ":\n"
					+ tmpLDeletedSDOs + "\n"
					+ "Please check out manually if this upgrade(s) are correct!", "Dataset updates " + mk5Src.App.FileName,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			// Name and dataset text are set after all children are read; UpdateText needs an Sdo
			// child to have been read, since Dataset is otherwise unset.
			this.Name = node.Attributes["Name"].Value;
			this.Dataset.UpdateText();
		}

		/// <summary>
		/// Constructor called when importing Hi5X-file
		/// </summary>
		/// <param name="node"></param>
		/// <param name="mk5Src"></param>
		/// <param name="ioName"></param>
		/// <param name="resMem"></param>
		/// <param name="freeCSIs"></param>
		protected aClsBaseFunction(XmlNode node, aClsMk5Source mk5Src, String ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
		{
			// Follows the same steps as the other XML constructor, but threads resMem and freeCSIs
			// through dataset and function creation instead of texts.
			if (node == null)
			{ throw new ArgumentNullException("node"); }

			this.LoadedFromXml = true;
			this.mk5Source = mk5Src ?? throw new ArgumentNullException("mk5Src");

			string tmpLDeletedSDOs = string.Empty;
			foreach (XmlNode Child in node.ChildNodes)
			{
				if (Child.Name == "Sdo")
				{
					int tmpVersionOld = this.SdoDef.Version;

					this.Dataset = mk5Src.App.Dc5.CreateSdo(Child, mk5Src, this.TextType.ToString(), this, resMem, freeCSIs);
					this.Dataset.Init();

					if (tmpVersionOld >= 0 && Child.Attributes["SdoVersion"].Value != tmpVersionOld.ToString())
					{
						//attempt to upgrade dataset
						ClsSdo tmpSDONew = this.SdoDef.CreateNewSdo(this.Dataset.Indexoffset, mk5Src, this.TextType.ToString(), this, resMem, freeCSIs);
						tmpSDONew.Init();
						tmpSDONew.LoadFromAndSaveMe(this.Dataset, true, mk5Src.AppSettings.PFM_Modus);

						UpgradeResult takeUpgradedSDO = UpgradeResult.Upgrade;
						UpgradeSDOHelper upgradeHelper = new UpgradeSDOHelper(mk5Src, this.Dataset, tmpSDONew);
						SdoUpgrades++;

						if (!Cte.SkipDatasetUpgradeForm)
						{
							takeUpgradedSDO = upgradeHelper.CheckSDOUpgrade(mk5Src.AppSettings.PFM_Modus, tmpSDONew.SdoDef.Index, ioName);
							if (takeUpgradedSDO == UpgradeResult.UpgradeSkip)
							{
								tmpLDeletedSDOs += string.Format("   - {0} from version {1} to {2}\n", this.Dataset.Text, this.Dataset.SdoDef.Version, tmpVersionOld);
							}
						}

						// A skip keeps the stored dataset only when PFM_Modus is on.
						if (takeUpgradedSDO == UpgradeResult.Upgrade || !mk5Src.AppSettings.PFM_Modus)
						{
							this.Dataset = tmpSDONew;
						}
					}
				}
				else if (Child.Name == "Function")
				{
					aClsFunction FuncToAdd;
					switch (Child.Attributes["Type"].Value)
					{
						case "Permissive Start":
						case "Start Check":
							FuncToAdd = new ClsFuncStartCheck(Child, mk5Src, (this is ClsBFDigIn), this.TextType.ToString(), this, resMem, freeCSIs);
							break;
						case "Protection":
							int protVersion = this.GetProtectionVersion(mk5Src);
							FuncToAdd = new ClsFuncProtection(Child, mk5Src, protVersion, this.TextType.ToString(), this, resMem, freeCSIs);
							break;
						case "Service":
							FuncToAdd = new ClsFuncService(Child, mk5Src, (this is ClsBFDigIn), this.TextType.ToString(), this, resMem, freeCSIs);
							break;
						default:
							throw new Core5Exception("Unknown type of FunctionType: " + Child.Attributes["Type"].Value);
					}

					this.AddFunction(FuncToAdd);
					FuncToAdd.InitAllDatasets(false);
				}
				else if (Child.Name == "FeatOpts")
				{
					// FeatVals lookup, as in the other constructor, searches descendants of the
					// whole base-function node.
					this.UpdateFeatureAndOptions(Child, node.SelectSingleNode("*//FeatVals"));
				}
				else
				{
					throw new NotImplementedException();
				}
			}

			//if one or more datasets were not upgraded, let user know
			if (!string.IsNullOrEmpty(tmpLDeletedSDOs) && mk5Src.AppSettings.PFM_Modus)
			{
				MessageBox.Show("Upgraded dataset(s) from " + this.Path + ":\n"
					+ tmpLDeletedSDOs + "\n"
					+ "Please check out manually if this upgrade(s) are correct!", "Dataset updates " + mk5Src.App.FileName,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			// As above, this needs at least one Sdo child to have been read.
			this.Name = node.Attributes["Name"].Value;
			this.Dataset.UpdateText();
		}

		private int GetProtectionVersion(aClsMk5Source mk5Source)
		{
			// The analog and calculated-analog kinds share one hardware version; kinds not listed
			// here fall through to 0.
			if (this is aClsBFAI || this is aClsBFCAI)
			{
				return mk5Source.App.Hardware.vAnaProtServ;
			}

			if (this is ClsBFDigIn)
			{
				return mk5Source.App.Hardware.vDigiProtServ;
			}

			if (this is ClsBFFITChannel)
			{
				return mk5Source.App.Hardware.vFITChannelProtection;
			}

			return 0;
		}

		protected aClsBaseFunction(aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
		{
			// Unlike the other fresh constructors, this one leaves the Status field at whatever
			// the new dataset holds.
			this.mk5Source = mk5Src;
			this.Name = this.FunctionName;
			this.Dataset = this.SdoDef.CreateNewSdo(0, mk5Src, this.TextType.ToString(), this, texts);
			this.Dataset.Init();
			this.FeatAndOptions = new List<string>();
		}

		/// <summary>
		/// Used only by the "New Module"-form
		/// </summary>
		/// <param name="mk5Src"></param>
		/// <param name="resMem"></param>
		/// <param name="freeCSIs"></param>
		protected aClsBaseFunction(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
		{
			this.mk5Source = mk5Src;
			this.Name = this.FunctionName;
			this.Dataset = this.SdoDef.CreateNewSdo(0, mk5Src, this.TextType.ToString(), this, resMem, freeCSIs);
			this.Dataset.Init();
			// A new module's dataset starts with Status 1.
			this.Dataset["Status", true].Value = 1;
			this.FeatAndOptions = new List<string>();
		}

		protected aClsBaseFunction(aClsMk5Source mk5Src, ClsSdoDef sdoDef, ClsTexts<ClsText> texts)
		{
			// These constructors take the definition as a parameter instead of the abstract
			// SdoDef, but still read FunctionName and TextType.
			if (sdoDef == null)
			{ throw new ArgumentNullException("sdoDef"); }

			this.mk5Source = mk5Src;
			this.Name = this.FunctionName;
			this.Dataset = sdoDef.CreateNewSdo(0, mk5Src, this.TextType.ToString(), this, texts);
			this.Dataset.Init();
			this.Dataset["Status", true].Value = 1;
			this.FeatAndOptions = new List<string>();
		}

		protected aClsBaseFunction(aClsMk5Source mk5Src, ClsSdoDef sdoDef, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
		{
			if (sdoDef == null)
			{ throw new ArgumentNullException("sdoDef"); }

			this.mk5Source = mk5Src;
			this.Name = this.FunctionName;
			this.Dataset = sdoDef.CreateNewSdo(0, mk5Src, this.TextType.ToString(), this, resMem, freeCSIs);
			this.Dataset.Init();
			this.Dataset["Status", true].Value = 1;
			this.FeatAndOptions = new List<string>();
		}
		#endregion Constructors 

		#region Methods (18) 

		public void AddFunction(aClsFunction functionToAdd)
		{
			// The whole child list is rebuilt: existing functions plus the new one, sorted by
			// Text.
			List<aClsFunction> tmpFunctions = this.Nodes.Cast<aClsFunction>().ToList();
			tmpFunctions.Add(functionToAdd);
			tmpFunctions = tmpFunctions.OrderBy(func => func.Text).ToList();

			// Regrouping keeps the text order within each type, e.g. Service "A", Protection "B",
			// Start Check "C", Protection "D" becomes B, D, A, C.
			List<aClsFunction> tmpFunctionsType = new List<aClsFunction>();
			foreach (aClsFunction tmpFunct in tmpFunctions)
			{
				if (tmpFunct is ClsFuncProtection)
				{
					tmpFunctionsType.Add(tmpFunct);
				}
			}
			foreach (aClsFunction tmpFunct in tmpFunctions)
			{
				if (tmpFunct is ClsFuncService)
				{
					tmpFunctionsType.Add(tmpFunct);
				}
			}
			foreach (aClsFunction tmpFunct in tmpFunctions)
			{
				if (tmpFunct is ClsFuncStartCheck)
				{
					tmpFunctionsType.Add(tmpFunct);
				}
			}
			tmpFunctions = tmpFunctionsType;

			// Clear plus AddRange replaces the order of the TreeNode collection in one pass.
			this.Nodes.Clear();
			this.Nodes.AddRange(tmpFunctions.ToArray());

			// Selection is only possible once the node belongs to a TreeView.
			if (this.TreeView != null)
			{
				this.TreeView.SelectedNode = functionToAdd;
			}
		}

		/// <summary>
		/// Removes the given function from the module
		/// </summary>
		/// <param name="function"></param>
		public void RemoveFunction(aClsFunction function)
		{
			// TreeNode.FullPath throws when the node is not in a TreeView, so an empty path is
			// logged instead.
			string path = (function.TreeView != null ? function.FullPath : string.Empty);
			// The removal is logged with time, user, path, index and text before the node leaves
			// the tree.
			CsvLogger.Log(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Environment.UserName, path, function.Index.ToString(), function.ToString(), string.Empty, "Removed", "Manual", this.mk5Source.AppSettings.PFM_Modus);

			this.Nodes.Remove(function);

			if (this.TreeView != null)
			{
				this.TreeView.SelectedNode = this;
			}
		}

		/// <summary>
		/// Removes this base function from its parent IO; only its own dataset can be given.
		/// </summary>
		/// <param name="dataset"></param>
		public void Remove(ClsSdo dataset)
		{
			// Any dataset other than this instance's own one is refused with an exception.
			if (this.Dataset != dataset)
			{
				throw new NotImplementedException("aClsBaseFunction.Remove(ClsSdo _DSet) can only remove it's own dataset");
			}

			// The parent is cast to aClsIo, so a parent of another type makes the cast throw.
			if (this.Parent != null)
			{
				((aClsIo)this.Parent).RemoveBaseFunction(this);
			}
		}

		public void UpdateFeatureAndOptions(XmlNode featureOptionsNode, XmlNode featureValuesNode)
		{
			// A null options node leaves the current list untouched.
			if (featureOptionsNode == null)
				return;

			// A fresh list replaces any earlier options, in document order of the FO children.
			this.FeatAndOptions = new List<string>();
			foreach (XmlNode FO in featureOptionsNode)
			{
				string featureAndOption = FO.Attributes["FO"].Value;
				this.FeatAndOptions.Add(featureAndOption);

				// Add GENERATION to FeatAndOptions when needed (note: "MODEL" must present as well)
				if (featureAndOption == "MODEL" && featureValuesNode != null)
				{
					// The path starts with "//", so it searches the whole document the values node
					// belongs to, not only below it.
					var tmpFVs = featureValuesNode.SelectNodes("//LL//FV").Cast<XmlNode>();
					// Any FV value containing " gen. " makes GENERATION follow right after MODEL
					// in the list.
					bool generationsFound = tmpFVs.Any(node => node.Attributes["FV"].Value.Contains(" gen. "));
					if (generationsFound)
					{
						this.FeatAndOptions.Add("GENERATION");
					}
				}
			}
		}

		/// <summary>
		/// sets dataset from an existing dataset in the database.
		/// </summary>
		/// <param name="onIO"></param>
		/// <param name="texts"></param>
		/// <returns></returns>
		public bool SetNewDatasetFromDB(aClsIo onIO, ClsTexts<ClsText> texts)
		{
			if (onIO == null)
			{ throw new ArgumentNullException("onIO"); }

			List<ClsSdo> AddableSDOs = new List<ClsSdo>();
			// Stored datasets are looked up by this definition's index and version.
			foreach (ClsDatasetLoader tmpSDO in this.mk5Source.AppSettings.Ds5.DataSets.SoftGetItems(this.SdoDef.IndexAsString, this.SdoDef.Version))
			{
				// Datasets whose number is already used by a base function on the target IO are
				// left out.
				if (onIO.GetBaseFunction(tmpSDO.DataSetNr, null) == null)
				{
					ClsSdo ClsSdoFromDB = this.mk5Source.App.Dc5.CreateSdo(tmpSDO, this.mk5Source, 0, this.TextType.ToString(), this, texts);
					// Analog inputs must match Input Type, calculated inputs Input Type and
					// Calculation Type, analog outputs Type; other kinds accept every candidate.
					if (this is aClsBFAI)
					{
						if (ClsSdoFromDB["Input Type", true].Int64Value == this.Dataset["Input Type", true].Int64Value)
						{
							AddableSDOs.Add(ClsSdoFromDB);
						}
					}
					else if (this is aClsBFCAI)
					{
						if (ClsSdoFromDB["Input Type", true].Int64Value == this.Dataset["Input Type", true].Int64Value
						 && ClsSdoFromDB["Calculation Type", true].Int64Value == this.Dataset["Calculation Type", true].Int64Value)
						{
							AddableSDOs.Add(ClsSdoFromDB);
						}
					}
					else if (this is aClsBFAO)
					{
						if (ClsSdoFromDB["Type", true].Int64Value == this.Dataset["Type", true].Int64Value)
						{
							AddableSDOs.Add(ClsSdoFromDB);
						}
					}
					else
					{
						AddableSDOs.Add(ClsSdoFromDB);
					}
				}
			}

			FrmAddExistDset frm = new FrmAddExistDset(AddableSDOs, new ClsUnitSettings(onIO.Mk5Src.App.Dc5, true));
			// A form whose DialogResult is already Cancel after construction is never shown, and
			// the method returns false.
			if (frm.DialogResult == DialogResult.Cancel)
			{
				return false;
			}

			if (frm.ShowDialog() == DialogResult.OK)
			{
				// The chosen dataset's bytes are copied into the existing object, so references to
				// Dataset stay valid; its number is copied separately.
				this.Dataset.FromBytes(((ClsSdo)frm.cboDsetLoaders.SelectedItem).ToBytes());
				this.Dataset.DataSetNr = ((ClsSdo)frm.cboDsetLoaders.SelectedItem).DataSetNr;
				this.Dataset.UpdateText();
				if (this is aClsBFCAI)
				{ ((aClsBFCAI)this).CalcType = (eCalculation)Enum.GetValues(typeof(eCalculation)).GetValue(Convert.ToInt32(this.Dataset["Calculation Type", true].Value)); }

				return true;
			}

			return false;
		}

		/// <summary>
		/// sets dataset from an existing dataset in a NEW1 module
		/// </summary>
		/// <param name="onIO"></param>
		/// <param name="resMem"></param>
		/// <param name="freeCSIs"></param>
		/// <returns></returns>
		public bool SetNewDatasetFromDB(aClsIo onIO, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
		{
			// Same selection and copy as the overload taking texts, but candidates are built with
			// resMem and freeCSIs.
			if (onIO == null)
			{ throw new ArgumentNullException("onIO"); }

			List<ClsSdo> AddableSDOs = new List<ClsSdo>();
			foreach (ClsDatasetLoader tmpSDO in this.mk5Source.AppSettings.Ds5.DataSets.SoftGetItems(this.SdoDef.IndexAsString, this.SdoDef.Version))
			{
				if (onIO.GetBaseFunction(tmpSDO.DataSetNr, null) == null)
				{
					ClsSdo ClsSdoFromDB = this.mk5Source.App.Dc5.CreateSdo(tmpSDO, this.mk5Source, 0, this.TextType.ToString(), this, resMem, freeCSIs);
					if (this is aClsBFAI)
					{
						if (ClsSdoFromDB["Input Type", true].Int64Value == this.Dataset["Input Type", true].Int64Value)
						{
							AddableSDOs.Add(ClsSdoFromDB);
						}
					}
					else if (this is aClsBFCAI)
					{
						if (ClsSdoFromDB["Input Type", true].Int64Value == this.Dataset["Input Type", true].Int64Value
						 && ClsSdoFromDB["Calculation Type", true].Int64Value == this.Dataset["Calculation Type", true].Int64Value)
						{
							AddableSDOs.Add(ClsSdoFromDB);
						}
					}
					else if (this is aClsBFAO)
					{
						if (ClsSdoFromDB["Type", true].Int64Value == this.Dataset["Type", true].Int64Value)
						{
							AddableSDOs.Add(ClsSdoFromDB);
						}
					}
					else
					{
						AddableSDOs.Add(ClsSdoFromDB);
					}
				}
			}

			FrmAddExistDset frm = new FrmAddExistDset(AddableSDOs, new ClsUnitSettings(onIO.Mk5Src.App.Dc5, true));
			if (frm.DialogResult == DialogResult.Cancel)
			{
				return false;
			}

			if (frm.ShowDialog() == DialogResult.OK)
			{
				// The copy goes into the existing dataset object, as in the other overload.
				this.Dataset.FromBytes(((ClsSdo)frm.cboDsetLoaders.SelectedItem).ToBytes());
				this.Dataset.DataSetNr = ((ClsSdo)frm.cboDsetLoaders.SelectedItem).DataSetNr;
				this.Dataset.UpdateText();
				if (this is aClsBFCAI)
				{ ((aClsBFCAI)this).CalcType = (eCalculation)Enum.GetValues(typeof(eCalculation)).GetValue(Convert.ToInt32(this.Dataset["Calculation Type", true].Value)); }

				return true;
			}

			return false;
		}

		/// <summary>
		/// Gets all datasets on this function
		/// </summary>
		/// <returns></returns>
		public ClsSdo[] GetAllDatasets()
		{
			// Always a single-element array, because a base function owns one dataset.
			return new ClsSdo[] { this.Dataset };
		}

		/// <summary>
		/// Writes Module information to xml
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="excludes"></param>
		/// <returns></returns>
		public virtual XmlNode ToXml(XmlDocument doc, eXmlExcludes excludes)
		{
			if (doc == null)
			{ throw new ArgumentNullException("doc"); }

			// The BF element gets its parts in a fixed order: attributes, dataset, FeatOpts, then
			// the child functions.
			XmlNode r = doc.CreateElement("BF");

			// Each flag in excludes drops one section; child functions are written whatever the
			// flags.
			if ((excludes & eXmlExcludes.FuncInfo) == 0)
			{
				XmlAttribute Attr_Name = doc.CreateAttribute("Name");
				XmlAttribute Attr_Type = doc.CreateAttribute("Type");
				Attr_Name.Value = this.Name;
				Attr_Type.Value = this.FunctionName;
				r.Attributes.Append(Attr_Name);
				r.Attributes.Append(Attr_Type);
			}

			if ((excludes & eXmlExcludes.FuncSdo) == 0)
			{
				r.AppendChild(this.Dataset.ToXml(doc, excludes));
			}

			if ((excludes & eXmlExcludes.FuncFeatOptions) == 0)
			{
				XmlNode FeatOpts = doc.CreateElement("FeatOpts");
				// A null options list still writes an empty FeatOpts element.
				foreach (string S in this.FeatAndOptions ?? new List<string>())
				{
					XmlNode FO = doc.CreateElement("FO");
					XmlAttribute Attr_FO = doc.CreateAttribute("FO");
					Attr_FO.Value = S;
					FO.Attributes.Append(Attr_FO);
					FeatOpts.AppendChild(FO);
				}
				r.AppendChild(FeatOpts);
			}

			foreach (aClsFunction tmpFunc in this.Nodes)
			{
				// Each child writes itself with the same exclusion flags.
				r.AppendChild(tmpFunc.ToXml(doc, excludes));
			}

			return r;
		}

		/// <summary>
		/// Returns true if the line specified by the supplied FeatureValueLine is found twice on this BaseFunction(Dataset)
		/// </summary>
		public bool FVLineIsDouble(ClsDsetFVLine featureValueLine)
		{
			if (featureValueLine == null)
			{ throw new ArgumentNullException("featureValueLine"); }

			foreach (ClsDsetFVLine tmpFVLine in this.Dataset.FVLines.Lines)
			{
				// The line itself is skipped by reference, so true means some other line on the
				// dataset IsSame as it.
				if (tmpFVLine != featureValueLine && featureValueLine.IsSame(tmpFVLine))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns true if the line specified by the supplied FeatureValueLine matches invalid Feature/Option combinations
		/// </summary>
		public bool FVLineIsConstraint(ClsDsetFVLine featureValueLine, aClsFamily family)
		{
			if (featureValueLine == null)
			{ throw new ArgumentNullException("featureValueLine"); }

			if (family == null)
			{ throw new ArgumentNullException("family"); }

			// The check uses this base function's current feature/option list.
			return family.InvalidFOCombinations.IsInvalid(this.FeatAndOptions, featureValueLine);
		}
		
		/// <summary>
		/// Make FeatureOptions and FeatureValues match
		/// </summary>
		internal void Solve(ClsSolution solution)
		{
			// Walking backwards keeps the lower indexes valid when RemoveFunction drops the node
			// at i, e.g. removing index 2 of 3 leaves 0 and 1 in place.
			for (int i = this.Nodes.Count - 1; i >= 0; i--)//go backwards since we may remove nodes
			{
				((aClsFunction)this.Nodes[i]).Solve(solution);

				if (this.Nodes[i].Nodes.Count == 0)//remove empty functions
				{ this.RemoveFunction((aClsFunction)this.Nodes[i]); }
			}
		}

		protected bool IsRangeCheckNeeded()
		{
			// Datasets built from the CAN analog-input definition, compared by reference, need no
			// range check.
			if (this.SdoDef == mk5Source.App.Hardware.GetCANAnaIn())
			{
				return false;
			}

			return true;
		}

		//here because Res (pfe) files were developed before inheritance with respect to telvedor.IFunctionOrBaseFunction was used
		string IFunctionOrBaseFunction.Text
		{
			get
			{ return this.Text; }
			set
			{ this.Text = value; }
		}

		#endregion Methods 
	}
}
