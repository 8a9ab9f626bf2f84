/*
 * Saves solved download data to a file, writes download blocks and product licences to a
 * controller, and keeps the settings tab in step with the stored settings. DoDownloadToFile
 * rebuilds the family from the current parameters, solves it into download blocks and saves them
 * in the format picked in the save dialog. OpenFrmDownloadAsync, DownloadProductLicence and
 * EraseProductLicence write sector blocks through the memory map taken from the controller's
 * passport, and write the passport after the payload. GetRequiredMk5LicenceType turns hardware
 * licence flags and option values into a single licence type. The settings region copies values
 * from settingsHandler into the controls and back, and IsRefreshingControlSettings stops
 * UpdateSettings from saving while the controls are being filled.
 */
using FlexCell;
using Main.Classes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Policy;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Xml;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using telvedor.Common.ProductLicence;
using static telvedor.Core5Funcs;
using static obritia.be.Mk5LibCom.Mk5FtpSender;
using static System.Net.Mime.MediaTypeNames;
using static System.Net.WebRequestMethods;
using Button = System.Windows.Forms.Button;
using Color = System.Drawing.Color;
using Control = System.Windows.Forms.Control;
using File = System.IO.File;
using MessageBox = System.Windows.Forms.MessageBox;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using RadioButton = System.Windows.Controls.RadioButton;
using SystemColors = System.Drawing.SystemColors;

namespace Main
{
	public partial class FrmApp : Form, Forms.IMainForm
	{
		/// <summary>
		/// Returns false only when there are no current parameters or the solve gives no
		/// downloadable blocks. A cancelled dialog, or an Excel, Xml or Air save that fails and
		/// shows its message, still returns true. The cs5 branch has no catch here, so an exception
		/// from SaveToFile reaches the caller.
		/// </summary>
		private bool DoDownloadToFile()
		{
			var param = GetCurrParamDic(true);
			if (param == null) return false;

			downloadBlocks? downloadblocks;
			// The busy form is kept in the frmSolveAndCreateSectors field while the family is
			// reset and solved, and it is disposed when the using block ends.
			using (frmSolveAndCreateSectors = new FrmBusy("Prepare Save", "Resetting Family") { TopMost = true })
			{
				frmSolveAndCreateSectors.Show(this);

				// The family is reset from the chosen parameters before solving, so the solve
				// works on the current selection.
				ResetFamily(param);
				frmSolveAndCreateSectors.BusyText = "Solving...";
				// Each language the family compiles is passed to UpdateBusyText, so the busy form
				// shows solving progress as text, while the progress bar is passed into the solve.
				Family.CompilingLanguageDelegate += new Action<string>(frmSolveAndCreateSectors.UpdateBusyText);

				downloadblocks = SolveAndCreateSectors(true, false, false, frmSolveAndCreateSectors.progressBar1);
			}
			// The user gets no message here; the caller only sees false.
			if (downloadblocks is null || downloadblocks.CanBeDownloaded == false) return false;

			SaveFileDialog fd = new SaveFileDialog();
			// The cs5 folder is used as the start folder only when it exists, so the dialog
			// otherwise opens in its default location.
			if (Directory.Exists(tbCs5Folder.Text)) fd.InitialDirectory = tbCs5Folder.Text;
			fd.Filter = "Cs5 file (*.cs5)|*.cs5|Excel file (*.xlsx)|*.xlsx|Xml file (*.xml)|*.xml|Air file (*.air)|*.air";
			// The proposed file name is the solved model's key; the extension comes from the
			// chosen filter.
			fd.FileName = Family.SolvedModel.ModelKey;
			if (fd.ShowDialog(this) == DialogResult.OK)
			{
				// FilterIndex is one-based and follows the filter string: 2 is Excel, 3 is Xml, 4
				// is Air, and 1 (cs5) falls to the default branch. The extension the user types
				// does not change the branch.
				switch (fd.FilterIndex)
				{
					case 2:
						try
						{
							System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
							using (var busyForm = new FrmBusy("Controller Data", "Creating controller data..."))
							{
								busyForm.Show(this);
								// The controller type follows the passport: Mk5s when IsMk5s is
								// set, otherwise Mk5. The Air branch below chooses it the same
								// way.
								aClsController cntrl = downloadblocks.CreateController(GetAppSettings(), false, downloadblocks.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5);
								busyForm.Close();
								// The report combines the controller's Source, the passport and
								// the dc5 and tc5 data, and it is written to the chosen path. The
								// busy form is already closed at this point, so only the wait
								// cursor shows while the report is built.
								obritia.be.Mk5LibCom.ClsFamReport.CreateReport(cntrl.Source, downloadblocks.passport, this.dc5, this.tc5, fd.FileName);
							}
							System.Windows.Forms.Cursor.Current = Cursors.Default;
							MessageBox.Show("Excel file saved successfully!");
						}
						catch (Exception func)
						{
							MessageBox.Show(func.Message);
						}
						break;
					case 3:
						try
						{
							System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
							// The Xml comes from the current Family through ClsFamilyLoader, not
							// from the solved download blocks.
							var xmlLoader = new ClsFamilyLoader(Family);
							File.WriteAllText(fd.FileName, xmlLoader.Xml);
							System.Windows.Forms.Cursor.Current = Cursors.Default;
							MessageBox.Show("Xml file saved successfully!");
						}
						catch (Exception Er)
						{
							System.Windows.Forms.Cursor.Current = Cursors.Default;
							MessageBox.Show(Er.Message);
						}
						break;
					case 4:
						try
						{
							var cntrl = downloadblocks.CreateController(GetAppSettings(), false, downloadblocks.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5);
							ExportData ExportObj = new ExportData();
							// The CAN attributes are read from the od2000 block's stream by the
							// controller built from the same blocks.
							ExportObj.CanAttributes = cntrl.ToOdRecords(downloadblocks.block[sectorTypes.od2000].stream);
							// The passport bytes are Base64-encoded so that they can sit in a JSON
							// string property.
							ExportObj.Passport = Convert.ToBase64String(downloadblocks.passport.ToStream().ToArray());
							ExportObj.Name = $"{downloadblocks.passport.Modelname} generation {downloadblocks.passport.Generation}";
							ExportObj.MetaData = new MetaData { Version = new Version(1, 0, 0, 0), CreatedOn = DateTime.UtcNow };
							string message = System.Text.Json.JsonSerializer.Serialize(ExportObj, new System.Text.Json.JsonSerializerOptions { WriteIndented = true });
							// The indented JSON is turned into UTF-8 bytes and passed through
							// Cryptography.Encrypt, so the .air file holds the encrypted bytes and
							// not readable JSON.
							File.WriteAllBytes(fd.FileName, Cryptography.Encrypt(Encoding.UTF8.GetBytes(message), true));
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
                        }
						break;
					default:
						// A cancelled input box gives null, which becomes an empty comment, so the
						// cs5 file is still saved.
						string comment = FrmInputbox.AskString("Please enter the comment.", "Comment");
						if (comment == null) comment = "";
						downloadblocks.SaveToFile(fd.FileName, comment);
						break;

                }
			}
			return true;
		}

		/// <summary>
		/// Writes the blocks marked for download into their sector blocks of the memory map the
		/// passport names, the passport last, and restarts the controller. False, after telling
		/// the user, when a block can't be written.
		/// </summary>
		private async Task<bool> OpenFrmDownloadAsync(downloadBlocks downloadblocks, bool ForceDownloadPlus = false)
		{
			using (var busy = new FrmBusy("Download", "Downloading...") { TopMost = true })
			{
				try
				{
					busy.Show(this);
					ClsMemoryMap memoryMap = GetMemoryMap(downloadblocks.passport);
					eraseOnwrite = true;
					// The filter skips blocks that are not marked for download or have no stream.
					// OrderBy on a bool puts false before true, so the passport block is written
					// last. The sort is stable, so the other blocks keep their order.
					foreach (downloadSectorObj block in downloadblocks.block.Values.Where(b => b.toDownload && b.stream != null).OrderBy(b => b.sectortype == sectorTypes.passport))
					{
						busy.BusyText = "Downloading " + block.sectortype + "...";
						// The stream is rewound because earlier work may have left its position at
						// the end, and the write would then send nothing.
						block.stream.Position = 0;
						// A negative result is turned into an exception, so one catch reports the
						// failure and returns false. Blocks written before the failure stay
						// written, and because the passport comes last, it is not written after a
						// failed payload.
						if (WriteStreamToSectorBlock(block.stream, memoryMap, (eSectorBlockType)block.sectortype) < 0) throw new Exception("Writing " + block.sectortype + " failed.");
					}
					// The controller is reset only after every selected block has been written.
					SendReset();
					return true;
				}
				catch (Exception ex)
				{
					MessageBox.Show("Download failed:\n\n" + ex.Message, "Download", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
		}

        /// <summary>
        /// Reads the download blocks back from the controller through Cores and builds a controller
        /// object from them. Returns null when nothing could be read. skipHttp and skipResources
        /// are passed straight through to FromController.
        /// </summary>
        private aClsController GetController(bool skipHttp = false, bool skipResources = false)
		{
			var downloadblocks = downloadBlocks.FromController(Cores, true, false, skipHttp, skipResources);
			if (downloadblocks is null) return null;

			return downloadblocks.CreateController(GetAppSettings(),
				false,
				downloadblocks.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5);
		}
		/// <summary>
		/// Builds the message shown when a download is not possible. The extra conditions listed
		/// depend on the application version in the passport read through tc5. With no passport,
		/// both extra lines stay empty.
		/// </summary>
		private string GetDownloadNotPossibleText()
		{
			var passport = Mk5FtpSender.GetPassport(tc5);
			string txtES = string.Empty, txtService = string.Empty;
			if (passport is object)
			{
				if (passport.AppVersion.CompareTo(new Version("2.103.3.0")) > 0) txtService =
					$"\n    - not running a {(passport.ControllerType == eControllerType.Mk5 ? "test" : "service")} function";
				if (passport.AppVersion.CompareTo(new Version("2.111.1.0")) > 0) txtES =
					$"\n    - not under {Main.Classes.GlobalVar.txtES}(i) control";
			}
			return Cte.GetDownloadNotPossibleText(txtService, txtES);
		}

        /// <summary>
        /// True only when the key exists and its value matches exactly; string equality here is
        /// ordinal and case-sensitive.
        /// </summary>
        private bool IsOptionEqual(Dictionary<string, string> FFvDic, string option, string value)
		{
			return FFvDic.ContainsKey(option) && FFvDic[option] == value;
		}
		/// <summary>
		/// Each licence needs both its hardware flag and a matching option value. At most one group
		/// may be active: a second match throws InvalidOperationException naming both licences. A
		/// null app gives None.
		/// </summary>
		private Mk5LicenceType GetRequiredMk5LicenceType(ClsApp app, Dictionary<string, string> FFvDic)
		{
			Mk5LicenceType requiredLicences = Mk5LicenceType.None;
			if (app != null)
			{
				if ((app.Hardware.LicEs4i || app.Hardware.LicEq4i))
				{
					if (IsOptionEqual(FFvDic, "ES4I", "Y") ||
						IsOptionEqual(FFvDic, "EQ4I", "Y") ||
						IsOptionEqual(FFvDic, "ECONTROL4I", "Y"))
					{

                        if (!string.Equals(app.Info.CodeSource, "trunk", StringComparison.OrdinalIgnoreCase)
						&& CreateVersion(app.Info.CodeSource) < CreateVersion("2.87.0.0")
						&& app.IsVsd) requiredLicences = Mk5LicenceType.EQ_6i;
						else requiredLicences = Mk5LicenceType.EQ_4i;
					}
				}
				if ((app.Hardware.LicEs6i || app.Hardware.LicEq6i))
				{
					if (IsOptionEqual(FFvDic, "ES6I", "Y") ||
						IsOptionEqual(FFvDic, "EQ6I", "Y") ||
						IsOptionEqual(FFvDic, "ECONTROL6I", "Y") ||
						IsOptionEqual(FFvDic, "ECO6IMK5T", "Y") ||
						IsOptionEqual(FFvDic, "E6IMSUMK5T", "Y"))
					{
						// The message always names EQ_6i as the second licence, because that is
						// the type this group sets.
						if (requiredLicences != Mk5LicenceType.None) throw new InvalidOperationException($"Both {EnumHelper.GetDescription(requiredLicences)} and {EnumHelper.GetDescription(Mk5LicenceType.EQ_6i)} are active.");
						requiredLicences = Mk5LicenceType.EQ_6i;
					}
				}
				if (app.Hardware.LicEs6)
				{
					if (IsOptionEqual(FFvDic, "ES6", "Y"))
					{
						if (requiredLicences != Mk5LicenceType.None) throw new InvalidOperationException(
							$"Both {EnumHelper.GetDescription(requiredLicences)} and {EnumHelper.GetDescription(Mk5LicenceType.EQ_6i)} are active.");
						requiredLicences = Mk5LicenceType.EQ_6i;
					}
					// An option holds one value, so at most one of the two ES6 branches, "Y" or
					// "YCD", can match.
					if (IsOptionEqual(FFvDic, "ES6", "YCD"))
					{
						if (requiredLicences != Mk5LicenceType.None) throw new InvalidOperationException(
							$"Both {EnumHelper.GetDescription(requiredLicences)} and {EnumHelper.GetDescription(Mk5LicenceType.ES_6d)} are active.");
						requiredLicences = Mk5LicenceType.ES_6d;
					}
				}
				if (app.Hardware.LicEs16v && IsOptionEqual(FFvDic, "ES16V", "Y"))
				{
					if (requiredLicences != Mk5LicenceType.None) throw new InvalidOperationException(
						$"Both {EnumHelper.GetDescription(requiredLicences)} and {EnumHelper.GetDescription(Mk5LicenceType.ES_16v)} are active.");
					requiredLicences = Mk5LicenceType.ES_16v;
				}
				if (app.Hardware.LicEq2i && IsOptionEqual(FFvDic, "EQ2I", "Y"))
				{
					if (requiredLicences != Mk5LicenceType.None) throw new InvalidOperationException(
						$"Both {EnumHelper.GetDescription(requiredLicences)} and {EnumHelper.GetDescription(Mk5LicenceType.EQ_2i)} are active.");
					if (!string.Equals(app.Info.CodeSource, "trunk", StringComparison.OrdinalIgnoreCase))
					{
						if (CreateVersion(app.Info.CodeSource) < CreateVersion("2.87.0.0") && app.IsVsd) return Mk5LicenceType.EQ_6i;
						if (CreateVersion(app.Info.CodeSource) < CreateVersion("2.82.0.0")) return Mk5LicenceType.EQ_4i;
					}
					return Mk5LicenceType.EQ_2i;
				}
			}
			return requiredLicences;
		}
		/// <summary>
		/// Fills the controller and network card address fields before the ping. When the named
		/// card is not found, the earlier card address is kept. A failed ping or a null passport
		/// throws to the caller, and nothing is written.
		/// </summary>
		private void DownloadProductLicence(string IPAddress, IProductLicence licence, Mk5Passport? passport)
		{
			ControllerIPAddress = IPAddress;
			var address = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.CardName);
			NetworkCardIPAddress = address != null ? address.ToString() : NetworkCardIPAddress;
			eraseOnwrite = true;
			if (SendPing())
			{
				if (passport != null)
				{
					// The generated licence text is written as UTF-8 bytes, and its byte length is
					// stored in the passport below.
					MemoryStream data1 = new MemoryStream(Encoding.UTF8.GetBytes(licence.Generate()));
					WriteStreamToSectorBlock(data1, GetMemoryMap(passport), eSectorBlockType.licenses);

					// The log entry records which program and which dc5 and tc5 versions wrote the
					// licence.
					passport.AddLog(new Mk5PassportLog()
					{
						Comment = "Licence Downloaded",
						Dc5Version = this.dc5.History.Version,
						Program = this.isSpeci5 ? ePasspProgram.Speci5 : ePasspProgram.PDP,
						ProgramVersion = System.Windows.Forms.Application.ProductVersion,
						Tc5Edition = (ushort)this.tc5.Info.Edition,
						Tc5Revision = (ushort)this.tc5.Info.Revision
					});
					passport.LicenceDataLength = (uint)data1.Length;
					// The passport is rewritten after the licence sector, so its log and
					// LicenceDataLength describe data that is already on the controller.
					WriteStreamToSectorBlock(passport.ToStream(), GetMemoryMap(passport), eSectorBlockType.passport);
				}
				else throw new Exception("Could not retrieve passport.");
			}
			else throw new Exception("Could not ping controller.");
		}
		/// <summary>
		/// Mirrors DownloadProductLicence. It erases the licence sector, logs the erase and writes
		/// the passport back with LicenceDataLength set to 0. It throws in the same two cases.
		/// </summary>
		private void EraseProductLicence(string IPAddress, Mk5Passport? passport)
		{
			ControllerIPAddress = IPAddress;
			var address = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.CardName);
			NetworkCardIPAddress = address != null ? address.ToString() : NetworkCardIPAddress;
			if (SendPing())
			{
				if (passport != null)
				{
					EraseSectorBlock(GetMemoryMap(passport), eSectorBlockType.licenses);
					passport.AddLog(new Mk5PassportLog()
					{
						Comment = "Licence Erased",
						Dc5Version = this.dc5.History.Version,
						Program = this.isSpeci5 ? ePasspProgram.Speci5 : ePasspProgram.PDP,
						ProgramVersion = System.Windows.Forms.Application.ProductVersion,
						Tc5Edition = (ushort)this.tc5.Info.Edition,
						Tc5Revision = (ushort)this.tc5.Info.Revision
					});
                    passport.LicenceDataLength = 0;
					WriteStreamToSectorBlock(passport.ToStream(), GetMemoryMap(passport), eSectorBlockType.passport);
                }
				else throw new Exception("Could not retrieve passport.");
			}
			else throw new Exception("Could not ping controller.");
		}
		/// <summary>
		/// Reads the licence sector with the library's message boxes turned off and returns its
		/// length without trailing 0xFF bytes. Any read failure is swallowed, which leaves the
		/// empty stream, so the result is 0.
		/// </summary>
		private long GetLicenceDataLength(ClsMemoryMap memMap)
		{
			var stream = new MemoryStream();
			// The global flag is saved and restored. Because the catch swallows every exception,
			// the restore below is always reached.
			var NoMessageBoxes = obritia.be.Mk5LibCom.Mk5FtpSender.NoMessageBoxes;
			obritia.be.Mk5LibCom.Mk5FtpSender.NoMessageBoxes = true;
			try
			{
				stream = GetStreamFromSectorBlock(memMap, eSectorBlockType.licenses);
			}
			catch (Exception)
			{

			}
			obritia.be.Mk5LibCom.Mk5FtpSender.NoMessageBoxes = NoMessageBoxes;
			// Trailing 0xFF bytes are cut off one at a time from the end. For example, 41 42 FF FF
			// gives a length of 2, and a sector of only 0xFF gives 0.
			while (stream.Length > 0)
			{
				stream.Position = stream.Length - 1;
				if (stream.ReadByte() == 0xff) stream.SetLength(stream.Length - 1);
				else break;
			}
			stream.Position = 0;
			return stream.Length;
		}

		#region SettingsTabControlPageHandler
		/// <summary>
		/// While this is set, UpdateSettings returns at once. This stops values from being copied
		/// back from the controls while the Refresh methods are still filling them.
		/// </summary>
		private bool IsRefreshingControlSettings { set; get; }

		/// <summary>
		/// Shows the splash form while the settings load. A load error is reported in a message
		/// box, and the finally block closes the splash in every case.
		/// </summary>
		private void ReloadSettings()
		{
			ShowSplashForm();
			try
			{
				LoadSettings();
			}
			catch (Exception Er)
			{
				MessageBox.Show("Unable to refresh the settings: " + Er.Message, "Refresh Settings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				formSplash.Close();
			}
		}
		/// <summary>
		/// The first refresh fills the controls from the loaded settings. The databases stored in
		/// the settings are then appended, and UpdateSettings writes the controls and the database
		/// list back and saves them. The second round of refreshes then shows the updated database
		/// list and model choices.
		/// </summary>
		private void LoadSettings()
		{
			settingsHandler.LoadSettings();
			RefreshProgramSettings();
			RefreshDownloadSettings();
			RefreshDatabaseLoadedLabel();
			databases.Where(db => File.Exists(db.OrigFileName) == false).ToList().Clear();
			AppendDatabases(settingsHandler.ExtraSettings.Databases);
			UpdateSettings();
			RefreshProgramSettings();
			RefreshDownloadSettings();
            RefreshDatabaseLoadedLabel();
			btnDbInfo.Enabled = false;
        }
		private void SaveSettings()
		{
			settingsHandler.SaveSettings();
		}
		/// <summary>
		/// Copies every settings control into settingsHandler and saves at once. It does nothing
		/// while a refresh is running.
		/// </summary>
		private void UpdateSettings()
		{
			if (IsRefreshingControlSettings) return;

			settingsHandler.ProjectSettings.LastSerial = txtSerialNumberAutomaticDownload.Text;
			settingsHandler.ExtraSettings.MaxSnLength = tbMaxSNlength.Value;
			settingsHandler.ExtraSettings.MinSnLength = tbMinSNlength.Value;
			// The stored database list is rebuilt from the databases collection, so databases
			// removed from the collection drop out of the saved settings.
			settingsHandler.ExtraSettings.Databases.Clear();
			foreach (ClsDs5 db in databases) settingsHandler.AddDatabase(db.OrigFileName);
			settingsHandler.ExtraSettings.DefControllerIpAddress = txtDefaultControllerIP.Text;
			settingsHandler.ExtraSettings.TcpTimeOut = tbTCPtimeout.Value;
			settingsHandler.ExtraSettings.ResetTimeOut = tbResetTimeout.Value;
			settingsHandler.ExtraSettings.AllowPing = cbAllowPing.Checked;
			settingsHandler.ExtraSettings.VerifyFTP = cbVerifyFTP.Checked;
			settingsHandler.ExtraSettings.ScanTimeOut = ScanListener.BCTimeout;
			settingsHandler.ExtraSettings.AlwaysDownloadOs = cbDownloadOS_P_App_Http.Checked;
			settingsHandler.ExtraSettings.CheckSerialAndModel = cbCheckSerialAndModel.Checked;
			settingsHandler.ExtraSettings.Download = cbDownload.Checked;
			settingsHandler.ExtraSettings.UpdateCOP = cbUpdateCOP.Checked;
			settingsHandler.ExtraSettings.RelaisTest = cbRelaisTest.Checked;
			settingsHandler.ExtraSettings.RelaisTestUserCanRedo = cbUserCanRestartRelaisTest.Checked;
			settingsHandler.ExtraSettings.RetainLss = cbRetainLss.Checked;
			settingsHandler.ExtraSettings.ExpansionTest = cbExpansionTest.Checked;
			settingsHandler.ExtraSettings.SensorTest = cbSensorTest.Checked;
			settingsHandler.ExtraSettings.SensorOneByOneTest = cbSensorOneByOneTest.Checked;
			settingsHandler.ExtraSettings.AI_DisconnectedCheck = cbNoAnalogSensBeforeTest.Checked;
			settingsHandler.ExtraSettings.DisableDownloadPlus = cbDisableDownloadplus.Checked;
			settingsHandler.ExtraSettings.AllowManualDownload = cbAllowManualDownload.Checked;
			settingsHandler.ExtraSettings.UseTestUnits = cbUseTestUnits.Checked;
			settingsHandler.ExtraSettings.GuaranteedLanguages = tbGuaranteedLanguages.Text;
			settingsHandler.ExtraSettings.SpecialsFolder = tbSpecialsFolder.Text;
            settingsHandler.ExtraSettings.RetrieveProductDef = cboRetrieveProductDef.Text;
            settingsHandler.ExtraSettings.ServiceConnectLink = tbServiceConnectLink.Text;
			settingsHandler.ExtraSettings.FileServerFolder = tbFileServerFolder.Text;
            settingsHandler.ExtraSettings.DoPnvDownload = cbDoPnvDownload.Checked;
            settingsHandler.ExtraSettings.PnvInputFolder = txtPnvInputFolder.Text;
            settingsHandler.ExtraSettings.PnvOutputFolder = txtPnvOutputFolder.Text;
            settingsHandler.ExtraSettings.PnvSerialNumberRegex = txtPnvSerialNumberRegex.Text;
            settingsHandler.ExtraSettings.PnvMaterialDescriptionRegex = txtPnvMaterialDescriptionRegex.Text;
            settingsHandler.ExtraSettings.TestLanguage = cboTestLanguage.Text;
            settingsHandler.ExtraSettings.TestTime = nmrTestTime.Value;
			// An empty test units box leaves the stored SpecialTestUnits unchanged instead of
			// clearing it.
			if (!string.IsNullOrEmpty(tbTestUnits.Text))
				settingsHandler.ExtraSettings.SpecialTestUnits = tbTestUnits.Text;
            settingsHandler.ExtraSettings.TestMode = cboTestMode.Text;
			settingsHandler.ExtraSettings.TestUpdate = cbUpdateTestSettings.Checked;

            SaveSettings();
        }
		private void RefreshProgramSettings()
		{
			IsRefreshingControlSettings = true;
			// A stored maximum outside the track bar's range falls back to 16. The same value
			// becomes the MaxLength of both serial number boxes.
			tbMaxSNlength.Value = txtSerialNumberManualDownload.Properties.MaxLength = txtSerialNumberAutomaticDownload.Properties.MaxLength
				= settingsHandler.ExtraSettings.MaxSnLength > tbMaxSNlength.Maximum
				|| settingsHandler.ExtraSettings.MaxSnLength < tbMaxSNlength.Minimum
				? 16 : (int)settingsHandler.ExtraSettings.MaxSnLength;
			// A stored minimum outside its track bar's range falls back to 4.
			tbMinSNlength.Value = (int)(settingsHandler.ExtraSettings.MinSnLength < tbMinSNlength.Minimum
				|| settingsHandler.ExtraSettings.MinSnLength > tbMinSNlength.Maximum
				? 4 : settingsHandler.ExtraSettings.MinSnLength);
			while (lbDatabases.GetItems().Count > 0) lbDatabases.Items_RemoveAt(0);
			foreach (ClsDs5 db in databases)
			{
				string unexist = "";
				// Databases whose file is gone are still listed, with a note added to their text.
				if (File.Exists(db.OrigFileName) == false) unexist = " => Does not exist on disk/drive anymore!";
				lbDatabases.Item_Add(new Label { Text = string.Format("{0}{1}\tEdition.Revision: {2}.{3}{4}\t{5}{6}", db.Info.Name, Environment.NewLine, db.Info.Edition, db.Info.Revision, Environment.NewLine, db.OrigFileName, unexist), AutoSize = true });
			}
			// Light pink marks a missing value, here an empty database list; the folder boxes
			// below use the same colour when their folder does not exist.
			lbDatabases.BackColor = databases.Count == 0 ? Color.LightPink : SystemColors.Control;
			txtDefaultControllerIP.Text = settingsHandler.ExtraSettings.DefControllerIpAddress;
            lblTestController.Text = settingsHandler.ExtraSettings.TestControllerIpAddress;
            tbTCPtimeout.Value = settingsHandler.ExtraSettings.TcpTimeOut;
			tbResetTimeout.Value = settingsHandler.ExtraSettings.ResetTimeOut;
			cbAllowPing.Checked = settingsHandler.ExtraSettings.AllowPing;
			cbVerifyFTP.Checked = settingsHandler.ExtraSettings.VerifyFTP;
			// ScanListener.BCTimeout is set here from the settings, and UpdateSettings reads it
			// back into ScanTimeOut.
			ScanListener.BCTimeout = settingsHandler.ExtraSettings.ScanTimeOut;
			cbDownloadOS_P_App_Http.Checked = settingsHandler.ExtraSettings.AlwaysDownloadOs;
			cbCheckSerialAndModel.Checked = settingsHandler.ExtraSettings.CheckSerialAndModel;
			cbDownload.Checked = settingsHandler.ExtraSettings.Download;
			cbUpdateCOP.Checked = settingsHandler.ExtraSettings.UpdateCOP;
			cbRelaisTest.Checked = settingsHandler.ExtraSettings.RelaisTest;
			cbRetainLss.Checked = settingsHandler.ExtraSettings.RetainLss;
            cbUserCanRestartRelaisTest.Checked = settingsHandler.ExtraSettings.RelaisTestUserCanRedo;
			cbExpansionTest.Checked = settingsHandler.ExtraSettings.ExpansionTest;
			cbSensorTest.Checked = settingsHandler.ExtraSettings.SensorTest;
			cbSensorOneByOneTest.Checked = settingsHandler.ExtraSettings.SensorOneByOneTest;
			cbNoAnalogSensBeforeTest.Checked = settingsHandler.ExtraSettings.AI_DisconnectedCheck;
			cbDisableDownloadplus.Checked = settingsHandler.ExtraSettings.DisableDownloadPlus;
			cbAllowManualDownload.Checked = settingsHandler.ExtraSettings.AllowManualDownload;
			cbUseTestUnits.Checked = settingsHandler.ExtraSettings.UseTestUnits;
			tbGuaranteedLanguages.Text = settingsHandler.ExtraSettings.GuaranteedLanguages;
			tbSpecialsFolder.Text = settingsHandler.ExtraSettings.SpecialsFolder;
            tbSpecialsFolder.BackColor = Directory.Exists(settingsHandler.ExtraSettings.SpecialsFolder) ? SystemColors.Control : Color.LightPink;
            cboRetrieveProductDef.Text = settingsHandler.ExtraSettings.RetrieveProductDef;
			tbServiceConnectLink.Text = settingsHandler.ExtraSettings.ServiceConnectLink;
			tbFileServerFolder.Text = settingsHandler.ExtraSettings.FileServerFolder;
			tbFileServerFolder.BackColor = Directory.Exists(settingsHandler.ExtraSettings.FileServerFolder) ? SystemColors.Control : Color.LightPink;           
            cbDoPnvDownload.Checked = settingsHandler.ExtraSettings.DoPnvDownload;
			txtPnvInputFolder.Text = settingsHandler.ExtraSettings.PnvInputFolder;
			txtPnvInputFolder.BackColor = Directory.Exists(settingsHandler.ExtraSettings.PnvInputFolder) ? SystemColors.Control : Color.LightPink;
            txtPnvOutputFolder.Text = settingsHandler.ExtraSettings.PnvOutputFolder;
            txtPnvOutputFolder.BackColor = Directory.Exists(settingsHandler.ExtraSettings.PnvOutputFolder) ? SystemColors.Control : Color.LightPink;
            txtPnvSerialNumberRegex.Text = settingsHandler.ExtraSettings.PnvSerialNumberRegex;
            txtPnvMaterialDescriptionRegex.Text = settingsHandler.ExtraSettings.PnvMaterialDescriptionRegex;
            cboTestLanguage.Text = settingsHandler.ExtraSettings.TestLanguage;
            nmrTestTime.Value = settingsHandler.ExtraSettings.TestTime;
            tbTestUnits.Text = settingsHandler.ExtraSettings.SpecialTestUnits;
            cboTestMode.Text = settingsHandler.ExtraSettings.TestMode;
			// An unset TestUpdate leaves the box checked.
			cbUpdateTestSettings.Checked = settingsHandler.ExtraSettings.TestUpdate ?? true;

            IsRefreshingControlSettings = false;
		}
		private void RefreshDownloadSettings()
		{
			IsRefreshingControlSettings = true;
			// Manual download needs at least one database as well as the setting.
			btnManualDownload.Enabled = databases.Count > 0 && settingsHandler.ExtraSettings.AllowManualDownload;
			// In PNV mode the automatic serial entry, its label and its button are hidden, and the
			// serial text is emptied instead of showing the last serial.
			txtSerialNumberAutomaticDownload.Visible = lblSerial.Visible = btnAutomaticDownload.Visible = settingsHandler.ExtraSettings.DoPnvDownload == false;
			txtSerialNumberAutomaticDownload.Text = settingsHandler.ExtraSettings.DoPnvDownload ? string.Empty : settingsHandler.ProjectSettings.LastSerial;
			UpdateAutomaticDownloadButtons();
			cbModel.Items.Clear();
			cbModel.DisplayMember = "Model";
			if (databases.Count > 0)
			{
				foreach (ClsDs5 db5 in databases)
				{
					// Each database contributes its own unique model list; models that appear in
					// more than one database are not merged here.
					foreach (ClsUsedModelLinking item in db5.ModelLinkings.GetUniqueModelList()) cbModel.Items.Add(item);
				}
				if (cbModel.Items.Count > 0)
				{
					// With no saved model, the first item is selected; otherwise the saved model
					// is chosen by its text.
					if (string.IsNullOrEmpty(settingsHandler.ProjectSettings.Model)) cbModel.SelectedIndex = 0;
					else cbModel.Text = settingsHandler.ProjectSettings.Model;
				}
			}
			// ModelChanged runs even when there are no databases or no models.
			ModelChanged();
			// Empty saved languages fall back to English, Dutch and French for the three language
			// boxes.
			cbLanguage1.Text = string.IsNullOrEmpty(settingsHandler.ProjectSettings.Language1) ? "English" : settingsHandler.ProjectSettings.Language1;
			cbLanguage2.Text = string.IsNullOrEmpty(settingsHandler.ProjectSettings.Language2) ? "Dutch" : settingsHandler.ProjectSettings.Language2;
			cbLanguage3.Text = string.IsNullOrEmpty(settingsHandler.ProjectSettings.Language3) ? "French" : settingsHandler.ProjectSettings.Language3;
			IsRefreshingControlSettings = false;
		}
		private void RefreshDatabaseLoadedLabel()
		{
            IsRefreshingControlSettings = true;
            // The label is empty as soon as any database is loaded.
            lblStatusDbLoaded.Text = databases.Count > 0 ? string.Empty : "No database loaded.";
            IsRefreshingControlSettings = false;
        }
		#endregion

    }
}
