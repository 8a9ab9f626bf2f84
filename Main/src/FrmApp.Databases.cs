/*
 * Loads, replaces and closes .ds5 databases in the shared databases list, and handles the
 * settings, download, test and folder-monitor controls of the main form. A database can come from
 * the file dialog, from files dropped on lbDatabases, or from a list of paths given to
 * AppendDatabases, and every route goes through OpenDatabase. OpenDatabase checks licenses,
 * handles loaded databases with the same GUID and rejects model-generation clashes before the
 * caller adds the result. Most settings handlers only call UpdateSettings, and some also show,
 * hide or cross-uncheck related controls. A FileSystemWatcher on the .cs5 folder rebuilds the file
 * list on the UI thread whenever a .cs5 file is created, deleted or renamed.
 */
using Mk5LibCom;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using System.Xml.Serialization;
using telvedor.Ixnera;
using System.Xml.Linq;
using telvedor;
using Main.Classes;
using Main.Forms;

namespace Main
{
	public partial class FrmApp : Form , IMainForm
	{
		#region Database
		/// <summary>
		/// Loads one user-picked .ds5 file, with pBarDbs as the progress bar for OpenDatabase, and
		/// adds it to databases only if OpenDatabase returns without throwing.
		/// </summary>
		private void btAddDb_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Mk5 Database (*.ds5)|*.ds5";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// The main tab stays disabled while loading so no other action can touch databases
				// halfway through.
				tabControlMain.Enabled = false;
				pBarDbs.Visible = true;

				try
				{
					//Open de database
					databases.Add(OpenDatabase(dlg.FileName, pBarDbs));

					//Update the settings
					UpdateSettings();
					// The refreshes run only after the new database is in the list, so they see
					// it.
					RefreshProgramSettings();
					RefreshDownloadSettings();
					RefreshDatabaseLoadedLabel();
				}
				catch (Exception ex)
				{
					CustomTrace.WriteLine("Unable to add database " + dlg.FileName + ": " + ex.Message);
					MessageBox.Show("Unable to add database " + dlg.FileName + ": " + ex.Message, "Database load error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// These lines sit after the try/catch, so the progress bar is hidden and the tab
				// re-enabled after both success and failure.
				pBarDbs.Visible = false;
				tabControlMain.Enabled = true;
			}
		}

		/// <summary>
		/// Sets the drop effect to All when at least one dropped file ends in .ds5, ignoring case,
		/// so ["a.txt", "B.DS5"] is accepted; no other branch sets the effect.
		/// </summary>
		private void lbDatabases_DragEnter(object sender, DragEventArgs e)
		{
			try
			{
				if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
				{
					//Haal de bestanden uit de enwork data
					string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

					//Controleer bestanden
					foreach (string @file in files)
						if (@file.ToLower().EndsWith(".ds5")) //Minstens één (*.ds5) database gevonden
							e.Effect = DragDropEffects.All;
				}
			}
			catch (Exception exception)
			{
				// Errors from reading the drag data are shown here rather than thrown out of the
				// event.
				MessageBox.Show(exception.Message);
			}
		}

		/// <summary>
		/// Drops keep only the .ds5 paths and hand them to AppendDatabases, which catches errors
		/// per file, so one bad file does not stop the rest.
		/// </summary>
		private void lbDatabases_DragDrop(object sender, DragEventArgs e)
		{
			tabControlMain.Enabled = false;
			pBarDbs.Visible = true;
			try
			{
				// get the file names
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
				
				//Open de database
				AppendDatabases(files.Where(file => file.ToLower().EndsWith(".ds5")).ToList());
				
				//Update the settings
				UpdateSettings();
				RefreshProgramSettings();
				RefreshDownloadSettings();
				RefreshDatabaseLoadedLabel();
			}
			catch (Exception ex)
			{
				// Reached only by errors outside the per-file loop, such as the FileDrop cast or
				// the settings refresh.
				CustomTrace.WriteLine("Unable to add databases: " + ex.Message);
				MessageBox.Show("Unable to add databases: " + ex.Message,
					"Database load error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			pBarDbs.Visible = false;
			tabControlMain.Enabled = true;
		}

		/// <summary>
		/// Opens each path in turn and shows its progress through formSplash's status text and
		/// progress bar, also when called from a drop. A missing or failing file is traced,
		/// reported and skipped.
		/// </summary>
		private void AppendDatabases(List<string> databasePaths)
		{
			foreach (string databasePath in databasePaths)
			{
				formSplash.StatusText = $"Loading {Path.GetFileName(databasePath)}...";
				if (File.Exists(databasePath))
				{
					try
					{
						// Read the database
						databases.Add(OpenDatabase(databasePath, formSplash.progressBar));
					}
					catch (Exception ex)
					{
						CustomTrace.WriteLine("Unable to add database " + databasePath + ": " + ex.Message);
						MessageBox.Show($"Unable to add database {databasePath}: {ex.Message}", "Database load error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else
				{
					CustomTrace.WriteLine($"File does not exist: {databasePath}");
					MessageBox.Show($"File does not exist: {databasePath}", "Database load error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		/// <summary>
		/// Reads the file through FromSql and runs the license checks, then handles loaded
		/// databases with the same GUID and the model-generation check. Databases are closed and
		/// removed here, but adding the new one is left to the caller.
		/// </summary>
		private telvedor.sql.ClsDs5 OpenDatabase(string databasePath, ProgressBar progressBar)
		{
			// Read the database
			telvedor.sql.ClsDs5 newDatabase = telvedor.sql.ClsDs5.FromSql(Cores, databasePath, false, progressBar);

			// Check if it was read!
			if (newDatabase == null)
				throw new Exception("Unable to read SQL database.");

			// Check the speci5 license validity
			if (isSpeci5 && !ClsBootSeq.CheckBoot(false, eCheckLocation.Speci5OpenDb, newDatabase.Info.LastSave))
				throw new Exception("License is invalid.");

			// Check the pdp license validity
			if (isPdp && !ClsBootSeq.CheckBoot(false, eCheckLocation.PdpOpenDb, newDatabase.Info.LastSave))
			{
				// A failed PDP license check is let through when Mk5trukenDoosContains returns
				// true for "PDP_No_License".
				if (!Core5Funcs.Mk5trukenDoosContains("PDP_No_License"))
				{
					throw new Exception("License is invalid.");
				}
			}

			// Find databases with the same GUID
			List<telvedor.sql.ClsDs5> toRemoveDatabases = new List<telvedor.sql.ClsDs5>();
			// Same GUID with the same Edition.Revision is replaced without asking. Loaded G 2.3
			// with new G 2.3 is removed, while loaded G 2.1 goes to the prompt below. The query is
			// lazy, and AddRange reads it before databases is changed, so the removal loop does
			// not modify the list it enumerates.
			IEnumerable<telvedor.sql.ClsDs5> sameGuidDatabases = databases.Where(database => database.Info.Guid == newDatabase.Info.Guid && new Version(database.Info.Edition, database.Info.Revision) == new Version(newDatabase.Info.Edition, newDatabase.Info.Revision));
			if (sameGuidDatabases.Any())
				toRemoveDatabases.AddRange(sameGuidDatabases);
			// Same GUID with a different version is removed only if the user answers Yes; on No
			// both versions stay loaded.
			IEnumerable<telvedor.sql.ClsDs5> notTheSameVersions = databases.Where(database => database.Info.Guid == newDatabase.Info.Guid && new Version(database.Info.Edition, database.Info.Revision) != new Version(newDatabase.Info.Edition, newDatabase.Info.Revision));

			// Are there any duplicates found, if so ask the user if he wants to replace it
			if (notTheSameVersions.Any())
			{
				// The prompt covers all such versions at once, so one answer replaces all of them
				// or none.
				string message = "A database with the same GUID is already loaded: " + newDatabase.Info.Name;
				message += Environment.NewLine + Environment.NewLine;
				message += "Do you want to replace all database which have the same GUID?";
				if (MessageBox.Show(message, "Trying to load database...", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
					toRemoveDatabases.AddRange(notTheSameVersions);
			}

			// Remove all the database which need to be replaced
			foreach (telvedor.sql.ClsDs5 toRemoveDatabase in toRemoveDatabases)
			{
				// Replaced databases are closed and removed before the duplicate check below, so
				// that check runs against the remaining list, and they stay removed even if the
				// check then throws.
				toRemoveDatabase.Close(true);
				databases.Remove(toRemoveDatabase);
			}

			// Do not allow a ds5 with a duplicate model-generation
			if (HasDuplicateModelGeneration(databases, newDatabase))
				throw new Exception("Duplicate Model-Generation found.");

			// Return our database
			return newDatabase;
		}

		/// <summary>
		/// Compares each unique model of the new database with each unique model of every loaded
		/// one and returns true at the first same-named model with shared generations, after
		/// showing one message. It returns false when no such pair exists.
		/// </summary>
		private bool HasDuplicateModelGeneration(List<telvedor.sql.ClsDs5> databases, telvedor.sql.ClsDs5 newDatabase)
		{
			foreach (var database in databases)
			{
				foreach (ClsUsedModelLinking newLinking in newDatabase.ModelLinkings.GetUniqueModelList())
				foreach (var savedLinking in database.ModelLinkings.GetUniqueModelList())
				{
					// The overlap is computed for every pair, and only then is the model name
					// compared.
					var duplicates = savedLinking.GetDuplicateGenerationsWith(newLinking);
					if (savedLinking.Model == newLinking.Model && duplicates.Any())
					{
						// Just a check to know how to show our message
						int count = duplicates.Count();
						// Builds the wording from the count: one duplicate gives "version 3 is",
						// two give "versions 3,4 are".
						string gens = $"version{(count > 1 ? "s" : "")} {string.Join(",", duplicates)} {(count > 1 ? "are" : "is")}";
						MessageBox.Show($"Model '{newLinking.Model}' {gens} defined in more than one database!\nThe following database can not be used: {newDatabase.OrigFileName}",
							"Model conflict", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Asks before closing the selected database, then closes it, removes it from databases and
		/// from the saved settings, and saves the settings.
		/// </summary>
		private void btCloseDb_Click(object sender, EventArgs e)
		{
			if (lbDatabases.SelectedIndex < 0)
				return;
			if (MessageBox.Show("Are you sure to close this database?\n\nDb = " + lbDatabases.SelectedItem.Text, "Close database", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Disable the maintab
				tabControlMain.Enabled = false;

				// Remove the database
				var db = databases[lbDatabases.SelectedIndex];
				// SelectedIndex is used as an index into databases, so this relies on the list box
				// order matching databases.
				db.Close();
				databases.Remove(db);
				// The settings entry is removed by OrigFileName, so the closed database is dropped
				// from the saved list.
				settingsHandler.RemoveDatabase(db.OrigFileName);
				settingsHandler.SaveSettings();

				RefreshProgramSettings();
				RefreshDownloadSettings();
				RefreshDatabaseLoadedLabel();

				// Enable the maintab
				tabControlMain.Enabled = true;

				// Disable the button
				btnDbInfo.Enabled = false;
			}
		}

		/// <summary>
		/// Shows the info dialog of the selected database and disables its own button if nothing is
		/// selected.
		/// </summary>
		private void btnDbInfo_Click(object sender, EventArgs e)
		{
			if (lbDatabases.SelectedIndex < 0)
			{
				MessageBox.Show("Please select one database");
				btnDbInfo.Enabled = false;
				return;
			}
			databases[lbDatabases.SelectedIndex].ShowInfoDialog(dc5, tc5);
		}

		/// <summary>
		/// Both buttons need a selected row, so they are enabled together, only when the index is 0
		/// or more.
		/// </summary>
		private void lbDatabases_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Enable the db info button when an item is selected
			btnDbInfo.Enabled = btCloseDb.Enabled = (lbDatabases.SelectedIndex >= 0);
		}
		#endregion

		#region Program settings
		private void btnRefresh_Click(object sender, EventArgs e)
		{
			ReloadSettings();
		}

		#region Manual download
		private void btLanguages_Click(object sender, EventArgs e)
		{
			// The current text is passed in so the dialog starts from the saved languages, and
			// what it returns becomes the new text.
			tbGuaranteedLanguages.Text = FrmLanguages.GetLanguages(tc5, tbGuaranteedLanguages.Text);
			UpdateSettings();
		}

		private void btSpecTestUnits_Click(object sender, EventArgs e)
		{
			// The dialog works on datasetTestUnits itself. On OK the new value is written back as
			// text; on cancel it is rebuilt from tbTestUnits.Text, which holds the last accepted
			// value.
			FrmDisplayUnits dialog = new FrmDisplayUnits(datasetTestUnits);
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				// Update and save the (units) settings
				tbTestUnits.Text = datasetTestUnits.ToString();
				UpdateSettings();
			}
			else
				datasetTestUnits.FromString(tbTestUnits.Text);
		}

		private void btSelectSpecialsFolder_Click(object sender, EventArgs e)
		{
			// FolderSelector gets the current folder and its text box, and its return value
			// becomes the stored setting.
			settingsHandler.ExtraSettings.SpecialsFolder = FolderSelector(settingsHandler.ExtraSettings.SpecialsFolder, tbSpecialsFolder);
		}

		private void btnFileServerFolder_Click(object sender, EventArgs e)
		{
			settingsHandler.ExtraSettings.FileServerFolder = FolderSelector(settingsHandler.ExtraSettings.FileServerFolder, tbFileServerFolder);
		}

		private void cboRetrieveProductDef_SelectedIndexChanged(object sender, EventArgs e)
		{
			settingsHandler.ExtraSettings.RetrieveProductDef = cboRetrieveProductDef.Text;
		}
		#endregion

		#region Manual configuration
		private bool CheckIP(string ip, string illegalIp)
		{
			if (string.IsNullOrEmpty(ip) || string.IsNullOrEmpty(illegalIp))
				return false;

			if (ip == illegalIp)
			{
				MessageBox.Show("The chosen IP address cannot be the same as already used IP address " + illegalIp, "Illegal IP Address", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return true;
		}

		private void tbDefaultControllerIP_Click(object sender, EventArgs e)
		{
			// bewerk het default Controller IP
			TextBox textBox = (sender as TextBox);
			// A click opens the IP editor; a null or empty result leaves the text and the settings
			// unchanged.
			string strIPval = FrmEditIP.GetIP(textBox);
			if (!string.IsNullOrEmpty(strIPval))
			{
				textBox.Text = strIPval;
				UpdateSettings();
			}
		}

		private void tbDefaultControllerIP_KeyPress(object sender, KeyPressEventArgs e)
		{
			// bewerk het default Controller IP
			TextBox textBox = (sender as TextBox);

			// Any key press opens the same editor as a click, so typing goes through FrmEditIP
			// rather than straight into the box.
			string strIPval = FrmEditIP.GetIP(textBox);
			if (!string.IsNullOrEmpty(strIPval))
			{
				textBox.Text = strIPval;
				UpdateSettings();
			}
		}

		private void tbDefaultControllerIP_TextChanged(object sender, EventArgs e)
		{
			txtDefaultControllerIP.ForeColor = (txtDefaultControllerIP.Text.StartsWith("192.168.100")) ? SystemColors.ControlText : Color.Red;

			// Only on Speci5 and while the form is visible, and only when the connected
			// controller's address differs from the new default, is the user asked whether to
			// switch to it.
			if (isSpeci5 && this.Visible && lbSelectedController.Text != txtDefaultControllerIP.Text)
			{
				FrmPopUp popUpForm = new FrmPopUp("Default IP address is changed\nto " + txtDefaultControllerIP.Text, show_buttons: false, showProgressbar: false) { CloseOnDeactivation = false, Left = this.Left };
				popUpForm.Show();
				// Top is set after Show so the popup's final height is known, which places it just
				// above the status strip.
				popUpForm.Top = this.Bottom - statusStrip1.Height - popUpForm.Height;

				Core5Funcs.BlinkControl(lbSelectedController, this, 3, Color.Red, Color.Yellow);

				if(MessageBox.Show("You are connected to a controller with IP address " +
									lbSelectedController.Text + ".\nUpdate this address to the new default ip " +
									txtDefaultControllerIP.Text + "?", "Connected controller IP",
									MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					lbSelectedController.Text = txtDefaultControllerIP.Text;
				}
				// The popup stays open only while the question is asked.
				popUpForm.Close();

			}
		}
		#endregion

		#region Download settings
		private void cbDownload_CheckedChanged(object sender, EventArgs e)
		{
			// The OS/HTTP download and COP update options are shown only while download is
			// enabled.
			cbDownloadOS_P_App_Http.Visible = cbDownload.Checked;
			cbUpdateCOP.Visible = cbDownload.Checked;
		}

		private void cbDownload_Click(object sender, EventArgs e)
		{
			UpdateSettings();
		}

		private void cbSensorTest_Click(object sender, EventArgs e)
		{
			UpdateSettings();
		}

		private void cbSensorOneByOneTest_Click(object sender, EventArgs e)
		{
			UpdateSettings();
		}

		private void cbSensorTest_CheckedChanged(object sender, EventArgs e)
		{
			// Sensor test and one-by-one sensor test exclude each other. Checking sensor test
			// unchecks one-by-one, and unchecking it also clears the no-analog option it had
			// shown.
			tssSensorTest.Visible = cbNoAnalogSensBeforeTest.Visible = cbSensorTest.Checked;
			cbNoAnalogSensBeforeTest.Checked = cbSensorTest.Checked ? cbNoAnalogSensBeforeTest.Checked : false;
			cbSensorOneByOneTest.Checked = cbSensorTest.Checked ? false : cbSensorOneByOneTest.Checked;
		}

		private void cbSensorOneByOneTest_CheckedChanged(object sender, EventArgs e)
		{
			tssSensorTest.Visible = cbSensorOneByOneTest.Checked;
			// Checking one-by-one unchecks the plain sensor test, which raises that box's
			// CheckedChanged as well.
			cbSensorTest.Checked = cbSensorOneByOneTest.Checked ? false : cbSensorTest.Checked;
		}

		private void cbRelaisTest_CheckedChanged(object sender, EventArgs e)
		{
			tsRelaisTest.Visible = cbUserCanRestartRelaisTest.Visible = cbRelaisTest.Checked;
		}

		private void cbUserCanRestartRelaisTest_CheckedChanged(object sender, EventArgs e)
		{
		}


		private void cbRelaisTest_Click(object sender, EventArgs e)
		{
			UpdateSettings();
		}

		private void cbRetainLss_Click(object sender, EventArgs e)
		{
			UpdateSettings();
		}

		private void cbDownloadOSandP_CheckedChanged(object sender, EventArgs e)
		{
			// Reads the box from sender, so this handler shows the always-download-OS hint for
			// whichever box it is attached to.
			if (((CheckBox) sender).Checked)
				tssAlwaysDownloadOS.Visible = true;
			else
				tssAlwaysDownloadOS.Visible = false;
		}

		private void cbUpdateCOP_CheckedChanged(object sender, EventArgs e)
		{
			// Settings are updated first, and then the start button follows the box.
			UpdateSettings();
			btnStartUpdateCOP.Enabled = cbUpdateCOP.Checked;
		}

		private void cbDownloadOSandP_Click(object sender, EventArgs e)
		{
			UpdateSettings();
		}

		private void cbUseTestUnits_CheckedChanged(object sender, EventArgs e)
		{
			UpdateSettings();
		}

		private void cbAllowManualDownload_Click(object sender, EventArgs e)
		{
			// UpdateSettings runs first so ExtraSettings.AllowManualDownload holds the new value.
			// On PDP the manual download button and the configuration tab follow that value.
			UpdateSettings();
			if (isPdp)
			{
				btnManualDownload.Enabled = databases.Count >= 0 && settingsHandler.ExtraSettings.AllowManualDownload;
				if (!btnManualDownload.Enabled)
					tabDownload.TabPages.Remove(tpConfiguration);
				else
					tabDownload.TabPages.Add(tpConfiguration);
			}
			else
				btnManualDownload.Enabled = databases.Count >= 0;
		}
		#endregion

		#region Login language
		private void cbLanguage1_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// An empty selection is ignored so it never overwrites the saved default language.
			if (cbLanguage1.Text != "")
			{
				Properties.Settings.Default.DefLang01 = cbLanguage1.Text;
				UpdateSettings();
			}
		}

		private void cbLanguage2_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (cbLanguage2.Text != "")
			{
				Properties.Settings.Default.DefLang2 = cbLanguage2.Text;
				UpdateSettings();
			}
		}

		private void cbLanguage3_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (cbLanguage3.Text != "")
			{
				Properties.Settings.Default.DefLang3 = cbLanguage3.Text;
				UpdateSettings();
			}
		}

		private void cbModel_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Sla het default model op
			if (!cbModel.Text.Equals(""))
			{
				Properties.Settings.Default.defModel = cbModel.Text;
			}
			ModelChanged();
		}
		#endregion

		#region Test settings
		private void cboTestLanguage_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (cboTestLanguage.Text != "")
				UpdateSettings();
		}
		
		private void cboTestMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndexChanged also fires on changes made in code, so an empty text is skipped
			// here; the commit handler below updates without that check.
			if (cboTestMode.Text != "")
				UpdateSettings();
		}

		private void cbUpdateTestSettings_CheckedChanged(object sender, EventArgs e)
		{
			UpdateSettings();
		}

		private void cboTestMode_SelectionChangeCommitted(object sender, EventArgs e)
		{
			UpdateSettings();
		}
		#endregion

		#region Advanced settings
		private void cbAllowPing_Click(object sender, EventArgs e)
		{
			UpdateSettings();
		}

		private void cbVerifyFTP_Click(object sender, EventArgs e)
		{
			UpdateSettings();
		}

		private void cbSkipExpansions_Click(object sender, EventArgs e)
		{
			UpdateSettings();
		}

		private void ucUnitSettings1_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
		{
			// Cell edits are stored as the UnitSettings string only while the grid's AutoRedraw is
			// on.
			if (ucUnitSettings1.AutoRedraw)
				Properties.Settings.Default.UnitSettings = ucUnitSettings1.UnitSettings.ToString();
		}
		#endregion
		#endregion

		#region Monitor folders
		private void cbDoPnvDownload_CheckedChanged(object sender, EventArgs e)
		{
			settingsHandler.ExtraSettings.DoPnvDownload = cbDoPnvDownload.Checked;
			// The PNV folder and regex controls are enabled only while PNV download is on.
			btnPnvInputFolder.Enabled = btnPnvOutputFolder.Enabled = txtPnvInputFolder.Enabled = txtPnvOutputFolder.Enabled = txtPnvSerialNumberRegex.Enabled = txtPnvMaterialDescriptionRegex.Enabled = cbDoPnvDownload.Checked;

			// PNV download and manual automatic download exclude each other: turning PNV on hides
			// the serial-number entry and clears its text.
			btnAutomaticDownload.Visible = lblSerial.Visible = txtSerialNumberAutomaticDownload.Visible = !settingsHandler.ExtraSettings.DoPnvDownload;
			txtSerialNumberAutomaticDownload.Text = settingsHandler.ExtraSettings.DoPnvDownload ? string.Empty : txtSerialNumberAutomaticDownload.Text;
		}

		private void btnPnvInputFolder_Click(object sender, EventArgs e)
		{
			settingsHandler.ExtraSettings.PnvInputFolder = FolderSelector(settingsHandler.ExtraSettings.PnvInputFolder, txtPnvInputFolder);
		}

		private void btnPnvOutputFolder_Click(object sender, EventArgs e)
		{
			settingsHandler.ExtraSettings.PnvOutputFolder = FolderSelector(settingsHandler.ExtraSettings.PnvOutputFolder, txtPnvOutputFolder);
		}

		private void txtPnvSerialNumberRegex_TextChanged(object sender, EventArgs e)
		{
			settingsHandler.ExtraSettings.PnvSerialNumberRegex = txtPnvSerialNumberRegex.Text;
		}

		private void txtPnvMaterialDescriptionRegex_TextChanged(object sender, EventArgs e)
		{
			settingsHandler.ExtraSettings.PnvMaterialDescriptionRegex = txtPnvMaterialDescriptionRegex.Text;
		}

		/// <summary>
		/// Rebuilds the list with every .cs5 file in the folder whose name contains the filter,
		/// ignoring case, so "ab" matches "XAB1.cs5" and an empty filter matches every file. If the
		/// folder does not exist, the list is left empty.
		/// </summary>
		private void RebuildCs5TreeView()
		{
			lvCs5Files.Items.Clear();
			if (Directory.Exists(tbCs5Folder.Text))
			{
				foreach (var file in Directory.GetFiles(tbCs5Folder.Text, "*.cs5"))
				{
					var fileName = Path.GetFileName(file);
					if(fileName.ToLower().Contains(tbCs5Filter.Text.ToLower()))
					{
						// Tag keeps the full path, while the shown text is only the file name.
						var item = new ListViewItem(fileName, "shape_square_go.png") { Tag = file };
						var modified = new FileInfo(file).LastWriteTime;
						item.SubItems.Add(modified.ToShortDateString() + " " + modified.ToShortTimeString()); // Add modified date
						lvCs5Files.Items.Add(item);
					}
				}
				// Auto resize column widths
				lvCs5Files.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);  // Name column
				// Columns are resized after all rows are added so the widths fit the longest name
				// and date.
				lvCs5Files.Columns[1].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent); // Modified column
			}
		}

		private void tbCs5Filter_TextChanged(object sender, EventArgs e)
		{
			// Change the color of the text box to have indication that we are filtering
			if (string.IsNullOrEmpty(tbCs5Filter.Text))
				tbCs5Filter.BackColor = SystemColors.Control;
			else
				tbCs5Filter.BackColor = SystemColors.ControlLightLight;
			// The list is rebuilt on each keystroke, so the filter applies as it is typed.
			RebuildCs5TreeView();
		}

		/// <summary>
		/// Reuses one watcher and only changes its Path. A blank or missing path returns early and
		/// leaves any existing watcher on its old folder.
		/// </summary>
		private void MonitorCs5Directory(string path)
		{
			// Check if the path is not empty
			if (string.IsNullOrWhiteSpace(path))
				return;

			// Check if the folder exists
			if (!Directory.Exists(path))
				return;

			// Create or modify the file watcher
			if (cs5FileWatcher == null)
			{
				cs5FileWatcher = new FileSystemWatcher(path: path, filter: "*.cs5");
				// Only file-name changes are watched, so creating, deleting or renaming a .cs5
				// file triggers a rebuild, while overwriting one does not refresh its date.
				cs5FileWatcher.NotifyFilter = NotifyFilters.FileName;
				cs5FileWatcher.EnableRaisingEvents = true;
				cs5FileWatcher.Created += OnCs5FileNameUpdate;
				cs5FileWatcher.Deleted += OnCs5FileNameUpdate;
				cs5FileWatcher.Renamed += OnCs5FileNameUpdate;
			}
			cs5FileWatcher.Path = path;
		}

		private void OnCs5FileNameUpdate(object sender, FileSystemEventArgs e)
		{
			// Watcher events arrive off the UI thread, so the rebuild is posted to the form with
			// BeginInvoke, which does not block the watcher.
			if (InvokeRequired)
			{
				BeginInvoke(new Action(RebuildCs5TreeView));
				return;
			}
			RebuildCs5TreeView();
		}


		/// <summary>
		/// Keeps the main tab disabled while DlFromFileAsync runs, then re-enables it and hides the
		/// progress bar.
		/// </summary>
		private async void btDownloadCs5_Click(object sender, EventArgs e)
		{
			// Disable the maintab
			tabControlMain.Enabled = false;

			// Do dl
			await DlFromFileAsync();

			// Enable the maintab
			tabControlMain.Enabled = true;

			// Hide the progress
			tspbProgress.Visible = false;
		}
		#endregion
	}
}
