/*
 * Reads a binary object dictionary image from a file, a byte array or a stream into a list of
 * ClsOdSdo entries, each parsed by ClsOdSdo from the current stream position until an 0xFF 0xFF
 * marker or the end of the data. While reading, entries in certain index ranges are interpreted at
 * once: they activate expansion modules on the shared Mk5Source hardware, check the modules' start
 * indexes and update their sequence numbers. All other entries stay uninterpreted until
 * FillOutMk5Source runs, which then marks the source ready for download. Each step has two
 * parallel overloads, one interpreting with a ClsTexts collection and one with a resource memory
 * plus free CSIs. GetDifferentSdoIndexes compares two such files entry by entry.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using telvedor.Fsp;
using telvedor.sql;
using telvedor.PF.Mk5_Source;
using telvedor.Ixnera;
using telvedor.Xs5;

namespace telvedor.Fsp
{
	/// <summary>
	/// The list holds every parsed entry except those with index 0x2990 to 0x2992 or 0x2994, in
	/// stream order; entries whose Sdo is still null have not been interpreted yet.
	/// </summary>
	public class ClsOdFile : List<ClsOdSdo>
	{

		#region "   Constructor "

		/// <summary>
		/// Hardware and application model that parsing and interpretation read and change; each
		/// constructor sets it before BuildFromStream because ActivateExpansion and GetModule read
		/// it during the parse.
		/// </summary>
		internal aClsMk5Source Mk5Source;

		/// <summary>
		/// Linear search by index string, so a lookup costs one pass over the list; with duplicate
		/// indexes the first entry wins, and an unknown index gives null.
		/// </summary>
		public ClsOdSdo this[string _sIndexWithOffset] {
			get {
				foreach (ClsOdSdo sdo in this) {
					if (sdo.sIndexWithOffset == _sIndexWithOffset) return sdo;
				}
				return null;
			}
		}

		public ClsOdFile(string sFile, aClsMk5Source _Mk5Src, ClsTexts<ClsText> Texts)
		{
			Mk5Source = _Mk5Src;
			BuildFromStream(new StreamReader(sFile).BaseStream, Texts);
		}

		public ClsOdFile(string sFile, aClsMk5Source _Mk5Src, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
		{
			Mk5Source = _Mk5Src;
			BuildFromStream(new StreamReader(sFile).BaseStream, ResMem, FreeCSIs);
		}

		/// <summary>
		/// The MemoryStream starts at position 0, so the two-byte unused-sector check reads the
		/// first bytes of the array.
		/// </summary>
		public ClsOdFile(byte[] bsOD, aClsMk5Source _Mk5Src, ClsTexts<ClsText> Texts)
		{
			Mk5Source = _Mk5Src;
			BuildFromStream(new MemoryStream(bsOD), Texts);
		}

		public ClsOdFile(byte[] bsOD, aClsMk5Source _Mk5Src, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
		{
			Mk5Source = _Mk5Src;
			BuildFromStream(new MemoryStream(bsOD), ResMem, FreeCSIs);
		}

		public ClsOdFile(Stream OdStream, aClsMk5Source _Mk5Src, ClsTexts<ClsText> Texts)
		{
			Mk5Source = _Mk5Src;
			// The caller's stream may already have been read, and BuildFromStream reads its marker
			// bytes from the current position, so it is rewound first.
			OdStream.Position = 0;
			BuildFromStream(OdStream, Texts);
		}

		public ClsOdFile(Stream OdStream, aClsMk5Source _Mk5Src, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
		{
			Mk5Source = _Mk5Src;
			OdStream.Position = 0;
			BuildFromStream(OdStream, ResMem, FreeCSIs);
		}

		#endregion

		#region    "Private functions"

		/// <summary>
		/// Reads the field named after position, e.g. position 2 gives "Location 2"; a byte value
		/// is handed to Expansions.UpdateSequenceNumber, while a missing field (null through ?.) or
		/// any other type only shows a message and leaves the module unchanged.
		/// </summary>
		private void UpdateSequenceNumber(ClsExpansion module, ClsOdSdo sdoOD, int position)
		{
			byte actualSequenceNr = 0;
			object locationValue = sdoOD.Sdo[string.Format("Location {0}", position), false]?.Value;

			if (locationValue is byte) {
				actualSequenceNr = (byte)locationValue;
				Mk5Source.Hardware.Expansions.UpdateSequenceNumber(module, actualSequenceNr);
			} else {
				MessageBox.Show(string.Format("Cannot update sequence number for module: {0} with current sequence number: {1}", module.Name, module.SequenceNumber));
			}
		}

		/// <summary>
		/// Hardware List Position 0 selects the master, and n selects Expansions[n - 1]. Returns
		/// false when the position is past the expansion list or the OD start indexes differ from
		/// the module's; BuildFromStream does not use the result.
		/// </summary>
		private bool ActivateExpansion(ClsOdSdo sdoOD)
		{
			byte hwPos = 0;

			//we can skip reading this variable if the moduledef version is lower than marvin v4.
			//if we try to read it, we will get an Exception because the variable does not exist in a lower moduledef version.
			if (!sdoOD.Sdo.GetFields().ContainsKey("Hardware List Position")) {
				MessageBox.Show("Hardware List Position not defined in moduledef! I will interprete this module as the master.\n" + "Index = " + sdoOD.sIndexWithOffset);
			} else {
				hwPos = (byte)sdoOD.Sdo["Hardware List Position", true].Value;
			}

			aClsModule module = null;
			if (hwPos == 0) {
				module = Mk5Source.Hardware.Master;
			} else {
				// Example: with 2 expansions, position 3 gives 3 - 1 = 2 >= 2, so the module is
				// rejected; position 2 gives index 1 and is accepted.
				if (hwPos - 1 >= Mk5Source.Hardware.Expansions.Count) {
					MessageBox.Show("There is an expansion defined in the OD which doesn't exist in the application definition." + "\nPosition expansion = " + hwPos + "\nMaster + Expansion Count = " + (Mk5Source.Hardware.Expansions.Count + 1));
					return false;
				}
				ClsExpansion exp = Mk5Source.Hardware.Expansions[hwPos - 1];
				if (exp != null) {
					module = exp;
					// Module Type is compared with 12, 13, 50 and 51; the first match only counts
					// when Mk5Source supports SSR.
					bool isIO2SSR = Mk5Source.SupportsSSR() && ((byte)sdoOD.Sdo["Module Type", true].Value == 12);
					bool isIO2plus = (byte)sdoOD.Sdo["Module Type", true].Value == 13;
					bool isYask = (byte)sdoOD.Sdo["Module Type", true].Value == 50;
					bool isNeos = (byte)sdoOD.Sdo["Module Type", true].Value == 51;

					if (isIO2SSR) {
						exp.ModuleType = eExpansions.IO2SSR;
						exp.Name += " SSR";
					}

					// The Yaskawa and Neos renames only apply to an expansion that is currently
					// IODrive, while the SSR and Plus ones apply to any type; every call appends
					// its suffix to Name again.
					if (isYask && ((ClsExpansion)module).ModuleType == eExpansions.IODrive) {
						exp.ModuleType = eExpansions.IOYaskawa;
						exp.Name += " Yaskawa";
					}

					if (isNeos && ((ClsExpansion)module).ModuleType == eExpansions.IODrive) {
						exp.ModuleType = eExpansions.IONeos;
						exp.Name += " Neos²";
					}
					if (isIO2plus) {
						exp.ModuleType = eExpansions.IO2Plus;
						exp.Name += "Plus";
					}
					// Critical is only read when vModuleDef is 2 or more; any nonzero byte makes
					// the module critical.
					if (Mk5Source.App.Hardware.vModuleDef >= 2) exp.IsCritical = ((byte)sdoOD.Sdo["Critical", true].Value != 0);
					exp.Activated = true;
				}
			}

			// An expansion is already marked Activated at this point, so a start index mismatch
			// shows the hex values from both sides but does not undo the activation.
			if (module.StartAI != (ushort)sdoOD.Sdo["AI start index", true].Value 
			    || module.StartAO != (ushort)sdoOD.Sdo["AO start index", true].Value 
			    || module.StartDI != (ushort)sdoOD.Sdo["DI start index", true].Value 
			    || module.StartDO != (ushort)sdoOD.Sdo["DO start index", true].Value) {
				MessageBox.Show("Invalid start indexes at module!\n" + "Sdo Index = " + sdoOD.sIndexWithOffset + "\n" + "StartAI = " + Convert.ToString(module.StartAI, 16) + ", but OD defines " + Convert.ToString((ushort)sdoOD.Sdo["AI start index", true].Value, 16) + "\n" + "StartAO = " + Convert.ToString(module.StartAO, 16) + ", but OD defines " + Convert.ToString((ushort)sdoOD.Sdo["AO start index", true].Value, 16) + "\n" + "StartDI = " + Convert.ToString(module.StartDI, 16) + ", but OD defines " + Convert.ToString((ushort)sdoOD.Sdo["DI start index", true].Value, 16) + "\n" + "StartDO = " + Convert.ToString(module.StartDO, 16) + ", but OD defines " + Convert.ToString((ushort)sdoOD.Sdo["DO start index", true].Value, 16));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Two leading 0xFF bytes mark an unused sector: the method returns and the list stays
		/// empty.
		/// </summary>
		private void BuildFromStream(Stream odStream, ClsTexts<ClsText> texts)
		{
			ClsOdSdo sdoOD;

			int firstByt = odStream.ReadByte();
			int secondByt = odStream.ReadByte();
			if (firstByt == 255 && secondByt == 255) {
				MessageBox.Show("You've opened an OD sector which is not used in the controller!");
				return;
			}
			odStream.Position = 0;
			// The loop needs more than four bytes left. The & operator evaluates both ReadByte
			// calls, so exactly two bytes are always consumed and the rewind of 2 puts the
			// position back where the entry starts. ClsOdSdo must advance the stream, or the loop
			// never ends.
			while (odStream.Position < odStream.Length - 4) {
				if ((odStream.ReadByte() == 255) & (odStream.ReadByte() == 255)) {
					break;
				}
				odStream.Position -= 2;
				sdoOD = new ClsOdSdo(this, odStream);
				// Range(0x2990, 3) is 0x2990, 0x2991 and 0x2992; these and 0x2994 are parsed only
				// to move past them and are not added.
				if (!Enumerable.Contains(Enumerable.Range(0x2990, 3), sdoOD.IndexWithOffset) && sdoOD.IndexWithOffset != 0x2994) {
					Add(sdoOD);

					//Moduldefiniton CAN IO, CAN Drain, ICS, FitBearing and STC Valve
					if (Enumerable.Contains(Enumerable.Range(0x2931, 33), sdoOD.IndexWithOffset) || Enumerable.Contains(Enumerable.Range(0x2968, 2), sdoOD.IndexWithOffset) || Enumerable.Contains(Enumerable.Range(0x2542, 2), sdoOD.IndexWithOffset) || Enumerable.Contains(Enumerable.Range(0x2958, 6), sdoOD.IndexWithOffset)) {
						// The ranges cover 0x2931 to 0x2951, 0x2968 to 0x2969, 0x2542 to 0x2543
						// and 0x2958 to 0x295D. A settings entry is interpreted and its module
						// activated only when GetModule finds a matching expansion; a
						// Core5Exception is shown and parsing goes on, while other exceptions
						// leave the constructor.
						try {
							ClsExpansion exp = GetModule(sdoOD.IndexWithOffset);
							if (exp != null) {
								exp.Activated = true;
								sdoOD.CreateAndAddSdo(texts);
							}
						} catch (Core5Exception ex) {
							MessageBox.Show("CAN Module Settings\n\n" + ex.Message);
						}
					}

					//io2 plus
					if (sdoOD.IndexWithOffset == 0x2930 || sdoOD.IndexWithOffset == 0x25F1) {
						// The entry must be interpreted before InterpreteModuleInfo, because
						// UpdateSequenceNumber reads its Location fields through sdoOD.Sdo.
						sdoOD.CreateAndAddSdo(texts);
						InterpreteModuleInfo(sdoOD);
					}

					//Hardware Defintion
					if (Enumerable.Contains(Enumerable.Range(0x2001, 0xF), sdoOD.IndexWithOffset)) {
						// Range(0x2001, 0xF) covers the 15 indexes 0x2001 to 0x200F.
						try {
							sdoOD.CreateAndAddSdo(texts);
							ActivateExpansion(sdoOD);
						} catch (Core5Exception ex) {
							MessageBox.Show("Module Defintion\n\n" + ex.Message);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same parse as the ClsTexts overload; only the arguments passed to CreateAndAddSdo
		/// differ, so a change to one must be made to both.
		/// </summary>
		private void BuildFromStream(Stream odStream, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
		{
			ClsOdSdo sdoOD;

			int firstByt = odStream.ReadByte();
			int secondByt = odStream.ReadByte();
			if (firstByt == 255 && secondByt == 255) {
				MessageBox.Show("You've opened an OD sector which is not used in the controller!");
				return;
			}
			odStream.Position = 0;
			while (odStream.Position < odStream.Length - 4) {
				if ((odStream.ReadByte() == 255) & (odStream.ReadByte() == 255)) {
					break;
				}
				odStream.Position -= 2;
				sdoOD = new ClsOdSdo(this, odStream);
				if (!Enumerable.Contains(Enumerable.Range(0x2990, 3), sdoOD.IndexWithOffset) && sdoOD.IndexWithOffset != 0x2994) {
					Add(sdoOD);

					//Moduldefiniton CAN IO, CAN Drain, ICS, FitBearing and STC Valve
					if (Enumerable.Contains(Enumerable.Range(0x2931, 33), sdoOD.IndexWithOffset) || Enumerable.Contains(Enumerable.Range(0x2968, 2), sdoOD.IndexWithOffset) || Enumerable.Contains(Enumerable.Range(0x2542, 2), sdoOD.IndexWithOffset) || Enumerable.Contains(Enumerable.Range(0x2958, 6), sdoOD.IndexWithOffset)) {
						try {
							ClsExpansion exp = GetModule(sdoOD.IndexWithOffset);
							if (exp != null) {
								exp.Activated = true;
								sdoOD.CreateAndAddSdo(resMem, freeCSIs);
							}
						} catch (Core5Exception ex) {
							MessageBox.Show("CAN Module Settings\n\n" + ex.Message);
						}
					}

					//io2 plus
					if (sdoOD.IndexWithOffset == 0x2930 || sdoOD.IndexWithOffset == 0x25F1) {
						sdoOD.CreateAndAddSdo(resMem, freeCSIs);
						InterpreteModuleInfo(sdoOD);
					}

					//Hardware Defintion
					if (Enumerable.Contains(Enumerable.Range(0x2001, 0xF), sdoOD.IndexWithOffset)) {
						try {
							sdoOD.CreateAndAddSdo(resMem, freeCSIs);
							ActivateExpansion(sdoOD);
						} catch (Core5Exception ex) {
							MessageBox.Show("Module Defintion\n\n" + ex.Message);
						}
					}
				}
			}
		}

		/// <summary>
		/// Interprets every entry whose Sdo is still null, so entries handled during the parse are
		/// not created twice. Entries that ClsSdo.IsInRange places from 2090 with the master's
		/// CountCAI or from 2170 with 400 are held back and interpreted after all the others. A
		/// Core5Exception is recorded in the report and the loop continues.
		/// </summary>
		public void FillOutMk5Source(ClsTexts<ClsText> Texts)
		{
			bool errorOccured = false;
			string report = "";
			List<ClsOdSdo> deferredSDOs = new List<ClsOdSdo>();

			foreach (ClsOdSdo sdOD in this) {
				try {
					if (sdOD.Sdo == null) {
						if (ClsSdo.IsInRange(sdOD.IndexWithOffset, "2090", Mk5Source.Hardware.Master.CountCAI) || ClsSdo.IsInRange(sdOD.IndexWithOffset, "2170", 400)) {
							deferredSDOs.Add(sdOD);
							continue;
						}
						sdOD.CreateAndAddSdo(Texts);
						// The report names the parent function when the Sdo has an
						// aClsBaseFunction parent, otherwise the Sdo's own text.
						report += "Succes: " + sdOD.sIndexWithOffset + "     " + ((sdOD.Sdo.ParentFunction is aClsBaseFunction) ? sdOD.Sdo.ParentFunction.Text : sdOD.Sdo.Text) + "\r\n";
					}
				} catch (Core5Exception c5Ex) {
					report += "\r\n" + c5Ex.Message.Replace("\n", "\r\n") + "\r\n\r\n";
					errorOccured = true;
				}
			}

			foreach (ClsOdSdo sdoOD in deferredSDOs) {
				try {
					sdoOD.CreateAndAddSdo(Texts);
					report += "Succes: " + sdoOD.sIndexWithOffset + "     " + ((sdoOD.Sdo.ParentFunction is aClsBaseFunction) ? sdoOD.Sdo.ParentFunction.Text : sdoOD.Sdo.Text) + "\r\n";
				} catch (Core5Exception c5Ex) {
					report += "\r\n" + c5Ex.Message.Replace("\n", "\r\n") + "\r\n\r\n";
					errorOccured = true;
				}
			}

			// The state is set even when some entries failed; the report, which includes the
			// success lines, is only shown when at least one error occurred.
			Mk5Source.State = eFamilyState.ready_for_dl;

			if (errorOccured) {
				FrmReport.Show("OD Data interpretation report", report);
			}
		}

		/// <summary>
		/// Same two passes as the ClsTexts overload, with the resource memory and free CSIs passed
		/// to CreateAndAddSdo.
		/// </summary>
		public void FillOutMk5Source(aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
		{
			bool errorOccured = false;
			string report = "";
			List<ClsOdSdo> deferredSDOs = new List<ClsOdSdo>();

			foreach (ClsOdSdo sdOD in this) {
				try {
					if (sdOD.Sdo == null) {
						if (ClsSdo.IsInRange(sdOD.IndexWithOffset, "2090", Mk5Source.Hardware.Master.CountCAI) || ClsSdo.IsInRange(sdOD.IndexWithOffset, "2170", 400)) {
							deferredSDOs.Add(sdOD);
							continue;
						}
						sdOD.CreateAndAddSdo(ResMem, FreeCSIs);
						report += "Succes: " + sdOD.sIndexWithOffset + "     " + ((sdOD.Sdo.ParentFunction is aClsBaseFunction) ? sdOD.Sdo.ParentFunction.Text : sdOD.Sdo.Text) + "\r\n";
					}
				} catch (Core5Exception c5Ex) {
					report += "\r\n" + c5Ex.Message.Replace("\n", "\r\n") + "\r\n\r\n";
					errorOccured = true;
				}
			}

			foreach (ClsOdSdo sdoOD in deferredSDOs) {
				try {
					sdoOD.CreateAndAddSdo(ResMem, FreeCSIs);
					report += "Succes: " + sdoOD.sIndexWithOffset + "     " + ((sdoOD.Sdo.ParentFunction is aClsBaseFunction) ? sdoOD.Sdo.ParentFunction.Text : sdoOD.Sdo.Text) + "\r\n";
				} catch (Core5Exception c5Ex) {
					report += "\r\n" + c5Ex.Message.Replace("\n", "\r\n") + "\r\n\r\n";
					errorOccured = true;
				}
			}

			Mk5Source.State = eFamilyState.ready_for_dl;

			if (errorOccured) {
				FrmReport.Show("OD Data interpretation report", report);
			}
		}


		#endregion

		#region    "Public functions"

		/// <summary>
		/// Returns first, in the other file's order, the indexes missing here or with different
		/// DataBytes, then the indexes present only here. Because the indexer is a linear search,
		/// the cost grows with the product of the two list sizes.
		/// </summary>
		public List<string> GetDifferentSdoIndexes(ClsOdFile _CompareOdFile)
		{
			List<string> sdoIndexes = new List<string>();
			ClsOdSdo tmpOdSdo;
			foreach (ClsOdSdo sdOD in _CompareOdFile) {
				tmpOdSdo = this[sdOD.sIndexWithOffset];
				if (tmpOdSdo == null) {
					sdoIndexes.Add(sdOD.sIndexWithOffset);
				} else if (!(IsSame.Bytes(sdOD.DataBytes, tmpOdSdo.DataBytes))) {
					sdoIndexes.Add(sdOD.sIndexWithOffset);
				}
			}
			foreach (ClsOdSdo sdOD in this) {
				if (_CompareOdFile[sdOD.sIndexWithOffset] == null) {
					sdoIndexes.Add(sdOD.sIndexWithOffset);
				}
			}
			return sdoIndexes;
		}

		public List<ClsOdSdo> GetAllNotInterpretedSDOs()
		{
			// FindAll returns a new list, so removing items from it does not change this file.
			return FindAll(s => s.Sdo == null);
		}

		/// <summary>
		/// Picks the module type from the index range and matches the expansion whose settings
		/// start equals the index, e.g. 0x294B falls in 0x294A to 0x294F and selects a CANDrain.
		/// SingleOrDefault throws if two expansions match; an index outside every range shows a
		/// message and returns null.
		/// </summary>
		private ClsExpansion GetModule(int index)
		{
			if (Enumerable.Contains(Enumerable.Range(0x2931, 25), index)) {
				return Mk5Source.Hardware.Expansions.Where(exp => exp.ModuleType == eExpansions.CANIO && exp.StartCANModuleSettings == index).SingleOrDefault();
			} else if (Enumerable.Contains(Enumerable.Range(0x294A, 6), index)) {
				return Mk5Source.Hardware.Expansions.Where(exp => exp.ModuleType == eExpansions.CANDrain && exp.StartDrainModuleSettings == index).SingleOrDefault();
			} else if (Enumerable.Contains(Enumerable.Range(0x2950, 2), index)) {
				return Mk5Source.Hardware.Expansions.Where(exp => exp.ModuleType == eExpansions.CANICS && exp.StartICSModuleSettings == index).SingleOrDefault();
			} else if (Enumerable.Contains(Enumerable.Range(0x2542, 2), index)) {
				return Mk5Source.Hardware.Expansions.Where(exp => exp.ModuleType == eExpansions.FITBearing && exp.StartFITModuleSettings == index).SingleOrDefault();
			} else if (Enumerable.Contains(Enumerable.Range(0x2958, 6), index)) {
				return Mk5Source.Hardware.Expansions.Where(exp => exp.ModuleType == eExpansions.STCValve && exp.StartSTCValveSettings == index).SingleOrDefault();
			} else if (Enumerable.Contains(Enumerable.Range(0x25F1, 14), index)) {
				return Mk5Source.Hardware.Expansions.Where(exp => exp.ModuleType == eExpansions.IO2Plus && exp.StartIO2PlusSettings == index).SingleOrDefault();
			} else if (Enumerable.Contains(Enumerable.Range(0x2968, 2), index)) {
				return Mk5Source.Hardware.Expansions.Where(exp => exp.ModuleType == eExpansions.CANDevice && exp.StartCANDeviceSettings == index).SingleOrDefault();
			} else {
				MessageBox.Show("There is a module defined in the OD which doesn't exist in the application definition.\n" + "Sdo module settings = " + index.ToString("x2"));
			}
			return null;
		}

		private void InterpreteModuleInfo(ClsOdSdo sdoOD)
		{
			// The filtered expansions are copied into a new list, so the loop works on a fixed
			// snapshot even if Expansions changes during the updates. Each module reads the
			// Location field numbered by its OriginalSequenceNumber.
			foreach (ClsExpansion module in new List<ClsExpansion>(Mk5Source.Hardware.Expansions.Where(exp => Cte.CANModules.Contains(exp.ModuleType))))
				UpdateSequenceNumber(module, sdoOD, module.OriginalSequenceNumber);
		}

		#endregion
	}

	/// <summary>
	/// Core5Exception subtype that carries only a message, so the Core5Exception handlers in this
	/// file catch it too.
	/// </summary>
	internal class Core5NoParentException : Core5Exception
	{

		internal Core5NoParentException(string Message) : base(Message)
		{
		}

	}
}
