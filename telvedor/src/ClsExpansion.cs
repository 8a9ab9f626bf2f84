/*
 * Represents one expansion or CAN module in a chain of modules. The constructor picks per-type
 * channel counts and places each channel range directly after the previous module's range. InitIO
 * then creates the IO objects and settings functions for the type at indexes measured from those
 * starts. The Activated setter and ActivateFromXml decide when InitIO runs and when the IOs and
 * functions are cleared again. A module must therefore be constructed with its predecessor before
 * activation gives it channels.
 */
using System.Linq;
using System.Xml;

using telvedor.PF.Functions;
using telvedor.PF.Mk5_Source;
using telvedor.PF.Modules;
using telvedor.sql;

using System;
using System.Collections.Generic;

namespace telvedor
{
	/// <summary>
	/// Module: Expansion
	/// </summary>
	public class ClsExpansion : aClsModule, IExpansion
	{
		/// <summary>
		/// Backing field for ModuleType; Prefix, InitIO, ToString and the constructor's count
		/// switch all branch on it.
		/// </summary>
		private Ixnera.eExpansions moduleType;
		/// <summary>
		/// Last value given to Activated; change detection compares against it.
		/// </summary>
		private bool activated;
		/// <summary>
		/// When true, any assignment to Activated re-runs InitIO, whatever the value. For IO2 and
		/// IO2Plus it also switches InitIO to the reduced branch that creates no IO objects.
		/// </summary>
		public bool IsSwitchExpansionActivated { get; set; }
		public bool Activated
		{
			set
			{
				// In this mode the comparison with the old value is skipped, so assigning false
				// also calls InitIO rather than clearing.
				if (IsSwitchExpansionActivated)
				{
					InitIO();
				}
				else
				{
					// Only a real change acts, so assigning true twice does not build the IOs a
					// second time.
					if (value != activated)
					{
						if (value)
						{
							InitIO();
						}
						else
						{
							// Both collections are emptied on deactivation, so a later activation
							// rebuilds them from scratch through InitIO.
							IOs.Clear();
							Functions.Clear();
						}
					}
				}
				// Stored after the branch so that the comparison above always sees the previous
				// value.
				activated = value;
			}
			// Only this assembly can read the flag, while anyone can set it.
			internal get { return activated; }
		}
		/// <summary>
		/// Text used by ToString and SetName to group the types: ordinary expansions get one label
		/// and CAN types another. Any type not listed falls to the default label.
		/// </summary>
		private string Prefix
		{
			get
			{
				switch (moduleType)
				{
					case Ixnera.eExpansions.IO2:
					case Ixnera.eExpansions.IO2SSR:
					case Ixnera.eExpansions.IO2Plus:
					case Ixnera.eExpansions.SPM:
					case Ixnera.eExpansions.IO34:
					case Ixnera.eExpansions.IO5:
					case Ixnera.eExpansions.IOYaskawa:
					case Ixnera.eExpansions.IONeos:
					case Ixnera.eExpansions.IOMDND:
					case Ixnera.eExpansions.IOMAM:
					case Ixnera.eExpansions.IODIN:
					case Ixnera.eExpansions.IONeos2:
					case Ixnera.eExpansions.FITBearing:
					case Ixnera.eExpansions.IODrive:
						return "Expansion";
					case Ixnera.eExpansions.CANIO:
					case Ixnera.eExpansions.CANDrain:
					case Ixnera.eExpansions.CANICS:
					case Ixnera.eExpansions.STCValve:
					case Ixnera.eExpansions.CANDevice:
						return "CAN Module";
					default:
						return "Module N/A";
				}
			}
		}
		/// <summary>
		/// Builds the channels for the current moduleType. Each channel gets a 1-based number
		/// within its group and an index equal to the module's start minus a fixed base for that
		/// channel kind, plus its position. The number of channels placed per kind matches the
		/// count the constructor reserved, so the next module's ranges do not overlap this one.
		/// Inputs are created only when the hardware flags allow them, but the constructor reserves
		/// their range either way.
		/// </summary>
		protected void InitIO()
		{
			switch (moduleType)
			{
				case Ixnera.eExpansions.IO2:
					// In switch-expansion mode IO2 gets no IOs, and its function list is emptied
					// instead.
					if (IsSwitchExpansionActivated == false)
					{
						if (Mk5Src.App.Hardware.AnalInputs)
						{
							// Analog layout: 5 pressure inputs at offsets 0 to 4, 11 Pt1000 inputs
							// at 5 to 15 and 1 transmitter at 16. That is 17 in all, matching
							// CountAI = 17.
							for (int i = 0; i < 5; ++i)
								AddIo(new ClsIoPressPlusIn(Mk5Src), i + 1, StartAI - 8208 + i);
							for (int i = 0; i < 11; ++i)
								AddIo(new ClsIoPt1000In(Mk5Src), i + 1, StartAI - 8208 + i + 5);
							for (int i = 0; i < 1; ++i)
								AddIo(new ClsIoTransmitterIn(Mk5Src), i + 1, StartAI - 8208 + i + 16);
						}
						if (Mk5Src.App.Hardware.DigiInputs)
						{
							for (int i = 0; i < 16; ++i)
								AddIo(new ClsIoDI(Mk5Src), i + 1, StartDI - 8368 + i);
						}
						// The last argument keeps numbering across both relay groups. The three
						// 16A outputs get 1 to 3, and in the next loop i = 0 lands at offset 3
						// with number 4, up to 15 for the last of the 15 outputs.
						for (int i = 0; i < 3; ++i)
							AddAnalogRelais(new ClsIoDO16A(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
						for (int i = 0; i < 12; ++i)
							AddAnalogRelais(new ClsIoDO10A(Mk5Src), i + 1, StartDO - 8448 + i + 3, i + 4);
					}
					else
					{
						Functions.Clear();
					}
					break;
				case Ixnera.eExpansions.IO2Plus:
					if (IsSwitchExpansionActivated == false)
					{
						if (Mk5Src.App.Hardware.AnalInputs)
						{
							for (int i = 0; i < 5; ++i)
								AddIo(new ClsIoPressPlusIn(Mk5Src), i + 1, StartAI - 8208 + i);
							for (int i = 0; i < 11; ++i)
								AddIo(new ClsIoPt1000In(Mk5Src), i + 1, StartAI - 8208 + i + 5);
							for (int i = 0; i < 1; ++i)
								AddIo(new ClsIoTransmitterIn(Mk5Src), i + 1, StartAI - 8208 + i + 16);
						}
						if (Mk5Src.App.Hardware.DigiInputs)
						{
							for (int i = 0; i < 16; ++i)
								AddIo(new ClsIoDI(Mk5Src), i + 1, StartDI - 8368 + i);
						}
						for (int i = 0; i < 3; ++i)
							AddAnalogRelais(new ClsIoDO16A(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
						for (int i = 0; i < 12; ++i)
							AddAnalogRelais(new ClsIoDO10A(Mk5Src), i + 1, StartDO - 8448 + i + 3, i + 4);
						// The settings function is placed at position 0 in both branches, so
						// IO2Plus always has it whether or not switch expansion is active.
						AddOrReplaceFunction(new ClsFunctionIO2PlusSettings(IO2PlusSettings, Mk5Src, this), 0);
					}
					else
					{
						AddOrReplaceFunction(new ClsFunctionIO2PlusSettings(IO2PlusSettings, Mk5Src, this), 0);
					}
					break;
				case Ixnera.eExpansions.IO2SSR:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						for (int i = 0; i < 5; ++i)
							AddIo(new ClsIoPressPlusIn(Mk5Src), i + 1, StartAI - 8208 + i);
						for (int i = 0; i < 11; ++i)
							AddIo(new ClsIoPt1000In(Mk5Src), i + 1, StartAI - 8208 + i + 5);
						for (int i = 0; i < 1; ++i)
							AddIo(new ClsIoTransmitterIn(Mk5Src), i + 1, StartAI - 8208 + i + 16);
					}
					if (Mk5Src.App.Hardware.DigiInputs)
					{
						for (int i = 0; i < 16; ++i)
							AddIo(new ClsIoDI(Mk5Src), i + 1, StartDI - 8368 + i);
					}
					// Here 9 SSR outputs take offsets 0 to 8 and 6 10A outputs take 9 to 14, again
					// 15 outputs for CountDO = 15.
					for (int i = 0; i < 9; ++i)
						AddAnalogRelais(new ClsIoDOSSR(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
					for (int i = 0; i < 6; ++i)
						AddAnalogRelais(new ClsIoDO10A(Mk5Src), i + 1, StartDO - 8448 + i + 9, i + 10);
					break;
				case Ixnera.eExpansions.IO34:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						for (int i = 0; i < 4; ++i)
							AddIo(new ClsIoPressPlusIn(Mk5Src), i + 1, StartAI - 8208 + i);
						for (int i = 0; i < 10; ++i)
							AddIo(new ClsIoPt100_1000In(Mk5Src), i + 1, StartAI - 8208 + i + 4);
						for (int i = 0; i < 12; ++i)
							AddIo(new ClsIoTransmitterIn(Mk5Src), i + 1, StartAI - 8208 + i + 14);
					}
					// Analog outputs are added regardless of the hardware flags; their indexes are
					// based on StartAO.
					for (int i = 0; i < 8; ++i)
						AddIo(new ClsIoTransmitterOut(Mk5Src), i + 1, StartAO - 8528 + i);
					break;
				case Ixnera.eExpansions.IO5:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						for (int i = 0; i < 4; ++i)
							AddIo(new ClsIoPressPlusIn(Mk5Src), i + 1, StartAI - 8208 + i);
						for (int i = 0; i < 6; ++i)
							AddIo(new ClsIoPt1000In(Mk5Src), i + 1, StartAI - 8208 + i + 4);
						for (int i = 0; i < 4; ++i)
							AddIo(new ClsIoTransmitterIn(Mk5Src), i + 1, StartAI - 8208 + i + 10);
					}
					// Stepper channels use their own start and base, so they do not overlap the
					// analog ranges.
					for (int i = 0; i < 8; ++i)
						AddIo(new ClsIoStepperMotor(Mk5Src), i + 1, StartStepper - 10176 + i);
					for (int i = 0; i < 4; ++i)
						AddIo(new ClsIoTransmitterOut(Mk5Src), i + 1, StartAO - 8528 + i);
					break;
				case Ixnera.eExpansions.SPM:
					for (int i = 0; i < 8; ++i)
						AddIo(new ClsIoSPM(Mk5Src), i + 1, StartSPM - 9568 + i);
					break;
				case Ixnera.eExpansions.IOYaskawa:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						for (int i = 0; i < 3; ++i)
							AddIo(new ClsIoPressPlusIn(Mk5Src), i + 1, StartAI - 8208 + i);
					}
					for (int i = 0; i < 3; ++i)
						AddAnalogRelais(new ClsIoDO1A(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
					break;
				case Ixnera.eExpansions.IONeos:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						for (int i = 0; i < 4; ++i)
							AddIo(new ClsIoPressPlusIn(Mk5Src), i + 1, StartAI - 8208 + i);
						for (int i = 0; i < 8; ++i)
							AddIo(new ClsIoPt1000In(Mk5Src), i + 1, StartAI - 8208 + i + 4);
						for (int i = 0; i < 2; ++i)
							AddIo(new ClsIoTransmitterIn(Mk5Src), i + 1, StartAI - 8208 + i + 12);
					}
					if (Mk5Src.App.Hardware.DigiInputs)
					{
						for (int i = 0; i < 15; ++i)
							AddIo(new ClsIoDI(Mk5Src), i + 1, StartDI - 8368 + i);
					}
					for (int i = 0; i < 2; ++i)
						AddIo(new ClsIoTransmitterOut(Mk5Src), i + 1, StartAO - 8528 + i);
					// The 15 outputs are split by offset: 0 to 4 analog and digital, 5 to 9
					// digital, 10 to 12 analog and 13 to 14 analog STO. The loop variable keeps
					// running across the groups, so offsets and numbers stay continuous.
					for (int i = 0; i < 5; ++i)
						AddAnalogDigitalRelais(new ClsIoDO10A(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
					for (int i = 5; i < 10; ++i)
						AddDigitalRelais(new ClsIoDO10A(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
					for (int i = 10; i < 13; ++i)
						AddAnalogRelais(new ClsIoDO10A(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
					// STO outputs take the last two offsets, 13 and 14, which is the top of
					// CountDO = 15.
					for (int i = 13; i < 15; ++i)
						AddAnalogSTORelais(new ClsIoDO10A(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
					break;
				case Ixnera.eExpansions.IONeos2:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						for (int i = 0; i < 10; ++i)
							AddIo(new ClsIoPressPlusIn(Mk5Src), i + 1, StartAI - 8208 + i);
						for (int i = 0; i < 15; ++i)
							AddIo(new ClsIoPt1000In(Mk5Src), i + 1, StartAI - 8208 + i + 10);
						for (int i = 0; i < 2; ++i)
							AddIo(new ClsIoTransmitterIn(Mk5Src), i + 1, StartAI - 8208 + i + 25);
					}
					if (Mk5Src.App.Hardware.DigiInputs)
					{
						for (int i = 0; i < 12; ++i)
							AddIo(new ClsIoDI(Mk5Src), i + 1, StartDI - 8368 + i);
						// Offsets 12 to 15 become STO digital inputs, giving 16 digital inputs in
						// all, matching CountDI.
						for (int i = 12; i < 16; ++i)
							AddIo(new ClsIoDISTO(Mk5Src), i + 1, StartDI - 8368 + i);
					}
					for (int i = 0; i < 2; ++i)
						AddIo(new ClsIoTransmitterOut(Mk5Src), i + 1, StartAO - 8528 + i);
					// 8 outputs of 700mA plus 6 of 2A fill offsets 0 to 13.
					for (int i = 0; i < 8; ++i)
						AddDigitalRelais(new ClsIoDO700mA(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
					for (int i = 8; i < 14; ++i)
						AddDigitalRelais(new ClsIoDO2A(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
					// These 8 outputs sit at offsets 14 to 21, completing CountDO = 22, but their
					// numbers restart at 1.
					for (int i = 0; i < 8; ++i)
						AddAnalogRelais(new ClsIoDO10A(Mk5Src), i + 1, StartDO - 8448 + i + 14, i + 1);

					break;
				case Ixnera.eExpansions.IOMDND:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						for (int i = 0; i < 5; ++i)
							AddIo(new ClsIoPressPlusIn(Mk5Src), i + 1, StartAI - 8208 + i);
						for (int i = 0; i < 9; ++i)
							AddIo(new ClsIoPt1000In(Mk5Src), i + 1, StartAI - 8208 + i + 5);
						// A single transmitter sits at offset 14, after 5 pressure and 9 Pt1000
						// inputs, for CountAI = 15.
						AddIo(new ClsIoTransmitterIn(Mk5Src), 1, StartAI - 8208 + 14);
					}
					if (Mk5Src.App.Hardware.DigiInputs)
					{
						for (int i = 0; i < 16; ++i)
							AddIo(new ClsIoDI(Mk5Src), i + 1, StartDI - 8368 + i);
					}
					break;
				case Ixnera.eExpansions.IOMAM:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						for (int i = 0; i < 3; ++i)
							AddIo(new ClsIoPt1000In(Mk5Src), i + 1, StartAI - 8208 + i);
						for (int i = 0; i < 8; ++i)
							AddIo(new ClsIoTransmitterIn(Mk5Src), i + 1, StartAI - 8208 + i + 3);
					}
					if (Mk5Src.App.Hardware.DigiInputs)
					{
						for (int i = 0; i < 16; ++i)
							AddIo(new ClsIoDI(Mk5Src), i + 1, StartDI - 8368 + i);
					}
					for (int i = 0; i < 16; ++i)
						AddAnalogRelais(new ClsIoDO10A(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
					break;
				case Ixnera.eExpansions.IODIN:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						for (int i = 0; i < 2; ++i)
							AddIo(new ClsIoPressPlusIn(Mk5Src), i + 1, StartAI - 8208 + i);
						for (int i = 0; i < 2; ++i)
							AddIo(new ClsIoPt1000In(Mk5Src), i + 1, StartAI - 8208 + i + 2);
					}
					if (Mk5Src.App.Hardware.DigiInputs)
					{
						for (int i = 0; i < 14; ++i)
							AddIo(new ClsIoDI(Mk5Src), i + 1, StartDI - 8368 + i);
					}
					for (int i = 0; i < 2; ++i)
						AddAnalogRelais(new ClsIoDO16A(Mk5Src), i + 1, StartDO - 8448 + i, i + 1);
					for (int i = 0; i < 12; ++i)
						AddAnalogRelais(new ClsIoDO10A(Mk5Src), i + 1, StartDO - 8448 + i + 2, i + 4);
					break;
				case Ixnera.eExpansions.CANIO:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						for (int i = 0; i < 4; ++i)
							AddIo(new ClsIoCANIn(Mk5Src), i + 1, StartAI - 8208 + i);
					}
					// Each CAN type adds its own settings function at position 0, and every one of
					// them is built on CANModuleSettings.
					AddOrReplaceFunction(new ClsFunctionCANModuleSettings(CANModuleSettings, Mk5Src, this), 0);
					break;
				case Ixnera.eExpansions.CANDrain:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						AddIo(new ClsIoCANIn(Mk5Src), 1, StartAI - 8208);
					}
					if (Mk5Src.App.Hardware.DigiInputs)
					{
						AddIo(new ClsIoDI(Mk5Src), 1, StartDI - 8368);
					}
					AddOrReplaceFunction(new ClsFunctionDrainModuleSettings(CANModuleSettings, Mk5Src, this), 0);
					break;
				case Ixnera.eExpansions.CANICS:
					if (Mk5Src.App.Hardware.AnalInputs)
					{
						for (int i = 0; i < 7; ++i)
							AddIo(new ClsIoCANIn(Mk5Src), i + 1, StartAI - 8208 + i);
					}
					AddOrReplaceFunction(new ClsFunctionICSModuleSettings(CANModuleSettings, Mk5Src, this), 0);
					break;
				case Ixnera.eExpansions.FITBearing:
					for (int i = 0; i < 8; ++i)
						AddIo(new ClsIoFitChannel(Mk5Src), i + 1, StartFITChannel - 9540 + i);
					AddOrReplaceFunction(new ClsFunctionFITBearingSettings(FITBearingSettings, Mk5Src, this), 0);
					break;
				case Ixnera.eExpansions.STCValve:
					AddOrReplaceFunction(new ClsFunctionSTCValveSettings(STCValveSettings, Mk5Src, this), 0);
					break;
				case Ixnera.eExpansions.CANDevice:
					for (int i = 0; i < 8; ++i)
						AddIo(new ClsIoCANIn(Mk5Src), i + 1, StartAI - 8208 + i);
					if (Mk5Src.App.Hardware.DigiInputs)
					{
						for (int i = 0; i < 8; ++i)
							AddIo(new ClsIoDICAN(Mk5Src), i + 1, StartDI - 8368 + i);
					}
					AddOrReplaceFunction(new ClsFunctionCANDeviceSettings(CANModuleSettings, Mk5Src, this), 0);
					break;
				// A type without a case here throws, so activating such a module fails.
				default:
					throw new Core5Exception("Expansion " + moduleType + " not yet supported for modules");
			}
		}

		/// <summary>
		/// False when there are no functions, when the first function is not module settings, or
		/// when it holds no datasets.
		/// </summary>
		public bool ContainsModuleSettingsData
		{
			get
			{
				// Only the first function is inspected, which relies on InitIO placing the
				// settings function at position 0.
				var setSetting = Functions.FirstOrDefault() as ClsFunctionModuleSettings;
				return setSetting != null && setSetting.GetAllDatasets().Any();
			}
		}

		/// <summary>
		/// previous supplies the start indexes; this module's ranges begin where previous's ranges
		/// end.
		/// </summary>
		public ClsExpansion(aClsMk5Source mk5Src, aClsModule previous, Ixnera.eExpansions moduleType, int sequenceNumber)
			: base(mk5Src)
		{
			// Checked before anything else, because every start value below reads previous.
			if (previous == null)
			{
				throw new ArgumentNullException("previous");
			}

			// Assigned through the property so that ModuleTypeCode is set too. It must come before
			// SetName, because Prefix reads moduleType.
			ModuleType = moduleType;
			OriginalSequenceNumber = SequenceNumber = sequenceNumber;
			SetName(sequenceNumber);

			// Each case sets how many channels this module reserves per kind. CAN, FIT and STC
			// cases set only some counts and leave the others at whatever the base class holds.
			switch (this.moduleType)
			{
				case Ixnera.eExpansions.IO2:
				case Ixnera.eExpansions.IO2SSR:
				case Ixnera.eExpansions.IO2Plus:
					CountAI = 17;
					CountAO = 0;
					CountDI = 16;
					CountDO = 15;
					CountSPM = 0;
					CountStepper = 0;
					CountIO2PlusSettings = 1;
					break;
				case Ixnera.eExpansions.IO34:
					CountAI = 26;
					CountAO = 8;
					CountDI = 0;
					CountDO = 0;
					CountSPM = 0;
					CountStepper = 0;
					break;
				case Ixnera.eExpansions.IO5:
					CountAI = 14;
					CountAO = 4;
					CountDI = 0;
					CountDO = 0;
					CountSPM = 0;
					CountStepper = 8;
					break;
				case Ixnera.eExpansions.SPM:
					CountAI = 0;
					CountAO = 0;
					CountDI = 0;
					CountDO = 0;
					CountSPM = 8;
					CountStepper = 0;
					break;
				case Ixnera.eExpansions.IODrive:
					CountAI = 1;
					CountAO = 0;
					CountDI = 0;
					CountDO = 0;
					CountSPM = 0;
					CountStepper = 0;
					break;
				case Ixnera.eExpansions.IOYaskawa:
					CountAI = 3;
					CountAO = 0;
					CountDI = 0;
					CountDO = 3;
					CountSPM = 0;
					CountStepper = 0;
					break;
				case Ixnera.eExpansions.IONeos:
					CountAI = 14;
					CountAO = 2;
					CountDI = 15;
					CountDO = 15;
					CountSPM = 0;
					CountStepper = 0;
					break;
				case Ixnera.eExpansions.IONeos2:
					CountAI = 27;
					CountAO = 2;
					CountDI = 16;
					CountDO = 22;
					CountSPM = 0;
					CountStepper = 0;
					break;
				case Ixnera.eExpansions.IOMDND:
					CountAI = 15;
					CountAO = 0;
					CountDI = 16;
					CountDO = 0;
					CountSPM = 0;
					CountStepper = 0;
					break;
				case Ixnera.eExpansions.IOMAM:
					CountAI = 11;
					CountAO = 0;
					CountDI = 16;
					CountDO = 16;
					CountSPM = 0;
					CountStepper = 0;
					break;
				case Ixnera.eExpansions.IODIN:
					CountAI = 4;
					CountAO = 0;
					CountDI = 14;
					CountDO = 14;
					CountSPM = 0;
					CountStepper = 0;
					break;
				case Ixnera.eExpansions.CANIO:
					CountCANModulesSettings = 1;
					CountAI = 4;
					break;
				case Ixnera.eExpansions.CANDrain:
					CountDrainModulesSettings = 1;
					CountAI = 1;
					CountDI = 1;
					break;
				case Ixnera.eExpansions.CANICS:
					CountICSModulesSettings = 1;
					CountAI = 7;
					break;
				case Ixnera.eExpansions.FITBearing:
					CountFITModulesSettings = 1;
					CountFITChannel = 8;
					break;
				case Ixnera.eExpansions.STCValve:
					CountSTCValveSettings = 1;
					break;
				case Ixnera.eExpansions.CANDevice:
					CountAI = 8;
					CountDI = 8;
					CountCANDeviceSettings = 1;
					break;
			}
			// Chained layout: each start is the previous start plus the previous count. For
			// example, previous StartAI = 100 with CountAI = 17 gives StartAI = 117.
			// Convert.ToUInt16 throws OverflowException when the sum falls outside 0 to 65535.
			StartAI = Convert.ToUInt16(previous.StartAI + previous.CountAI);
			StartAO = Convert.ToUInt16(previous.StartAO + previous.CountAO);
			StartDI = Convert.ToUInt16(previous.StartDI + previous.CountDI);
			StartDO = Convert.ToUInt16(previous.StartDO + previous.CountDO);
			StartSPM = Convert.ToUInt16(previous.StartSPM + previous.CountSPM);
			// A plain cast does not range-check here: in an unchecked context it keeps only the
			// low 16 bits.
			StartFITChannel = (UInt16)(previous.StartFITChannel + previous.CountFITChannel);
			StartStepper = Convert.ToUInt16(previous.StartStepper + previous.CountStepper);
			StartCANModuleSettings = Convert.ToUInt16(previous.StartCANModuleSettings + previous.CountCANModulesSettings);
			StartCANDeviceSettings = (UInt16)(previous.StartCANDeviceSettings + previous.CountCANDeviceSettings);
			StartIO2PlusSettings = Convert.ToUInt16(previous.StartIO2PlusSettings + previous.CountIO2PlusSettings);
			StartDrainModuleSettings = Convert.ToUInt16(previous.StartDrainModuleSettings + previous.CountDrainModulesSettings);
			StartICSModuleSettings = Convert.ToUInt16(previous.StartICSModuleSettings + previous.CountICSModulesSettings);
			StartFITModuleSettings = (UInt16)(previous.StartFITModuleSettings + previous.CountFITModulesSettings);
			StartSTCValveSettings = (UInt16)(previous.StartSTCValveSettings + previous.CountSTCValveSettings);
		}

		/// <summary>
		/// Yields text such as "CAN Module CANIO" or "Expansion IO2".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} {1}", Prefix, moduleType);
		}

		/// <summary>
		/// Setting the type also stores its numeric enum value as a byte in ModuleTypeCode.
		/// </summary>
		public Ixnera.eExpansions ModuleType
		{
			get
			{
				return moduleType;
			}
			set
			{
				moduleType = value;
				ModuleTypeCode = (byte)value;
			}
		}

		public bool IsCritical { get; internal set; }

		/// <summary>
		/// Activated is set first so that the IOs and functions from InitIO already exist when the
		/// base loader runs.
		/// </summary>
		internal override void ActivateFromXml(XmlNode node, ClsTexts<ClsText> texts)
		{
			Activated = true;
			base.ActivateFromXml(node, texts);
		}
		internal override void ActivateFromXml(XmlNode node, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
		{
			Activated = true;
			base.ActivateFromXml(node, resMem, freeCSIs);
		}

		/// <summary>
		/// For example, SetName(3) on a CANIO module gives "CAN Module 3 : CANIO". The constructor
		/// calls it with the sequence number.
		/// </summary>
		public void SetName(int number)
		{
			Name = string.Format("{0} {1} : {2}", Prefix, number, ModuleType);
		}
	}
}
