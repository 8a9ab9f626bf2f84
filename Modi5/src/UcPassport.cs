/*
 * Shows a controller passport as read-only fields and two grids, and compares the controller's
 * current settings with other copies of them. The constructor fills every field from the passport
 * and the installed Dc5/Tc5 cores, and it decides once whether the memory-usage group is shown.
 * SetController supplies the live controller and the download blocks. Rebuild, the compare menu
 * handlers and the app-number edit all read that state, so SetController must run before any of
 * those actions. Each compare handler builds a second controller from a different source, passes
 * it to CompareToController and shows the returned text in FrmReport.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using core;
using core.Handlers;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;

namespace Modi5
{
	public partial class UcPassport : UserControl
	{
		/// <summary>
		/// Null until SetController runs. Rebuild checks for null, but the menu handlers and
		/// txtApp_DoubleClick use controller and dlBlocks without checking.
		/// </summary>
		private aClsController controller;
		private ClsDc5 dc5 { get; set; }
		private ClsTc5 tc5 { get; set; }
		private downloadBlocks dlBlocks;

		/// <summary>
		/// Column indices for HistGrid. The seven values 0..6 match the designer's Cols = 7. Row 0
		/// of the grid holds the headers.
		/// </summary>
		private enum Col
		{
			User = 0,
			Program,
			Comment,
			Date,
			Time,
			Dc5,
			Tc5,
		}

		public UcPassport(Mk5Passport _PassPort, ClsDc5 _Dc5, ClsTc5 _Tc5)
		{
			this.InitializeComponent();

			this.dc5 = _Dc5;
			this.tc5 = _Tc5;
			this.txtModelAndGen.Text = _PassPort.Modelname + " gen. " + _PassPort.Generation;
			this.txtSerial.Text = _PassPort.Serialnumber;
			this.tbBrand.Text = _PassPort.BrandName;

			ClsApp app = _Dc5.LoadApplication(_PassPort.Appnumber);
			// When the application lookup returns null, the raw app number is shown instead of the
			// file name and description.
			this.txtApp.Text = app == null ? _PassPort.Appnumber : app.FileNameAndDescription + " " + app.Info.CodeSource;
			if(app != null && app.IsTestApplication)
			{
				this.txtApp.Text += " | TESTVERSION |";
				this.txtApp.BackColor = Color.Tomato;
				this.txtApp.ForeColor = Color.Yellow;
			}
			this.txtOs.Text = _PassPort.Osnumber;
			this.txtWebApp.Text = _PassPort.Webappnumber;
			this.txtControllerType.Text = _PassPort.ControllerType.ToString();

			// A null memory map shows an "Unknown" marker here. It also hides the whole
			// used-memory group further down, because the bar maxima come from this map.
			ClsMemoryMap memoryMap = _Dc5.MemoryMaps[_PassPort.Memorymapcode];
			if(memoryMap == null)
			{
				this.txtMemMap.Text = "### Unknown: " + _PassPort.Memorymapcode + " ###";
			}
			else
			{
				this.txtMemMap.Text = memoryMap.CodeAndName;
			}

			this.txtDb.Text = _PassPort.Dbname + " - " + _PassPort.DbEdition.ToString() + " - " + _PassPort.DbRevision.ToString();
			// Turns the stored path into a breadcrumb, so that "dir\sub\file" is shown as "dir >
			// sub > file".
			this.txtDbFileName.Text = _PassPort.DbFileName.Replace("\\", " > ");
			this.txtDownloadDate.Text = _PassPort.DownloadDate.ToLongDateString() + "  " + _PassPort.DownloadDate.ToShortTimeString();
			this.txtDownloadProgram.Text = _PassPort.DownloadProgram;
			this.txtData_Core.Text = _PassPort.Data_Core;
			this.txtText_Core.Text = _PassPort.Text_Core;
			this.tbInfoText.Text = _PassPort.InfoText;

			// The Text_Core field turns red when the installed Tc5 is not compatible with the
			// passport's edition and revision. The tooltip then shows the installed
			// edition.revision.
			if(!_Tc5.Info.IsCompatible(_PassPort.GetTc5Edition(), _PassPort.GetTc5Revision()))
			{
				this.txtText_Core.ForeColor = Color.Red;
				this.txtText_Core.BackColor = Color.LightYellow;
				this.toolTip1.SetToolTip(this.txtText_Core, "The Text_Core is newer than the current installed! (" + _Tc5.Info.Edition.ToString() + "." + _Tc5.Info.Revision.ToString() + ")");
			}

			// Unlike the Tc5 test above, this is a plain comparison: the field is highlighted only
			// when the installed Dc5 history version is lower than the passport's Dc5 edition.
			if(_Dc5.History.Version < _PassPort.GetDc5Edition())
			{
				this.txtData_Core.ForeColor = Color.Red;
				this.txtData_Core.BackColor = Color.LightYellow;
				this.toolTip1.SetToolTip(this.txtData_Core, "The Data_Core is newer than the current installed! (" + _Dc5.History.Version.ToString() + ")");
			}

			//features & options
			this.FFVGrid.AutoRedraw = false;
			// Redraw stays off while the cells are filled and is switched back on, with a Refresh,
			// after the loop.
			this.FFVGrid.Cell(0, 0).Text = "Feature / Option";
			this.FFVGrid.Cell(0, 1).Text = "Value";
			// Sizes the key column so that the values line up with the text boxes above. Both
			// group boxes sit at x = 6, so the width is 125 - 9 = 116 and column 1 starts at the
			// same x as txtDb.
			this.FFVGrid.Column(0).Width = Convert.ToInt16(this.txtDb.Left - this.FFVGrid.Left);
			this.FFVGrid.Row(0).Visible = false;

			// One row per feature entry plus the hidden header row. An empty dictionary leaves
			// Rows = 1, which is why the range calls below are guarded.
			this.FFVGrid.Rows = _PassPort.FFvDic.Count + 1;

			int intRow = 0;
			foreach(var item in _PassPort.FFvDic)
			{
				intRow = intRow + 1;
				this.FFVGrid.Cell(intRow, 0).Text = item.Key + ": ";
				this.FFVGrid.Cell(intRow, 1).Text = item.Value;
			}

			if(this.FFVGrid.Rows > 1)
			{
				// Locks the value column and right-aligns the keys in column 0. Both ranges start
				// at row 1, so the hidden header is left untouched.
				this.FFVGrid.Range(1, 1, FFVGrid.Rows - 1, FFVGrid.Cols - 1).Locked = true;
				this.FFVGrid.Range(1, 0, FFVGrid.Rows - 1, 0).Alignment = FlexCell.AlignmentEnum.WordTopRight;
			}

			this.FFVGrid.AutoRedraw = true;
			this.FFVGrid.Refresh();

			// Places the control against the right edge of the primary screen and centres it
			// vertically. For example, with a 1080-pixel-high screen and a height of 622, Top =
			// (1080 - 622) / 2 = 229.
			this.Left = Screen.PrimaryScreen.Bounds.Right - this.Width;
			this.Top = (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2;

			//hist
			List<Mk5PassportLog> lstHist = _PassPort.Log;

			this.HistGrid.AutoRedraw = false;
			// One row per log entry plus the header row, in the order the passport's Log list
			// holds them.
			this.HistGrid.Rows = lstHist.Count + 1;
			this.HistGrid.Cell(0, (int)Col.User).Text = "User";
			this.HistGrid.Cell(0, (int)Col.Program).Text = "Program";
			this.HistGrid.Cell(0, (int)Col.Comment).Text = "Action / Comment";
			this.HistGrid.Cell(0, (int)Col.Date).Text = "Date";
			this.HistGrid.Cell(0, (int)Col.Time).Text = "Time";
			this.HistGrid.Cell(0, (int)Col.Dc5).Text = "Data_Core";
			this.HistGrid.Cell(0, (int)Col.Tc5).Text = "Text_Core";

			this.HistGrid.Column((int)Col.User).Width = 100;
			this.HistGrid.Column((int)Col.Program).Width = 100;
			this.HistGrid.Column((int)Col.Date).Width = 180;
			this.HistGrid.Column((int)Col.Time).Width = 60;
			this.HistGrid.Column((int)Col.Comment).Width = 300;
			this.HistGrid.Column((int)Col.Dc5).Width = 60;
			this.HistGrid.Column((int)Col.Tc5).Width = 60;

			this.HistGrid.Column((int)Col.Dc5).Alignment = FlexCell.AlignmentEnum.WordTopRight;
			this.HistGrid.Column((int)Col.Tc5).Alignment = FlexCell.AlignmentEnum.WordTopRight;
			// Header text is white because header cells are painted by HistGrid_OwnerDrawCell.
			this.HistGrid.Range(0, 0, 0, this.HistGrid.Cols - 1).ForeColor = Color.White;

			intRow = 0;
			foreach(Mk5PassportLog userAction in lstHist)
			{
				intRow = intRow + 1;
				this.HistGrid.Cell(intRow, (int)Col.User).Text = userAction.User;
				this.HistGrid.Cell(intRow, (int)Col.Program).Text = userAction.Program.ToString() + "  " + userAction.ProgramVersion;
				this.HistGrid.Cell(intRow, (int)Col.Date).Text = userAction.Time.ToLongDateString();
				this.HistGrid.Cell(intRow, (int)Col.Time).Text = userAction.Time.ToShortTimeString();
				this.HistGrid.Cell(intRow, (int)Col.Dc5).Text = userAction.Dc5Version.ToString();
				this.HistGrid.Cell(intRow, (int)Col.Tc5).Text = userAction.Tc5Edition.ToString() + "." + userAction.Tc5Revision.ToString();
				this.HistGrid.Cell(intRow, (int)Col.Comment).Text = userAction.FullComment;
			}

			//color the rows differently
			this.HistGrid.GiveUniqueColors((int)Col.Program, 1, this.HistGrid.Rows - 1);
			// Every colouring call covers data rows 1..Rows-1. With an empty log this range is
			// 1..0.
			this.HistGrid.GiveUniqueColors((int)Col.Dc5, 1, this.HistGrid.Rows - 1);
			this.HistGrid.GiveUniqueColors((int)Col.Tc5, 1, this.HistGrid.Rows - 1);

			//merge the cells with the same text
			for(int intY = this.HistGrid.Rows - 2; intY >= 1; intY--)
			{
				for(int intX = 0; intX < this.HistGrid.Cols; intX++)
				{
					// The loop walks from the second-to-last row upward and merges each cell with
					// the cell below it when their texts match. It checks every column, dates and
					// users included. Three equal consecutive users therefore collapse step by
					// step: rows 2–3 are merged first, then rows 1–2.
					if(this.HistGrid.Cell(intY, intX).Text == this.HistGrid.Cell(intY + 1, intX).Text)
					{
						this.HistGrid.Range(intY, intX, intY + 1, intX).Merge();
					}
				}
			}

			// As in FFVGrid, this locks every column from 1 onward in the data rows. Column 0
			// (User) is not included in the range.
			if(this.HistGrid.Rows > 1) { this.HistGrid.Range(1, 1, HistGrid.Rows - 1, HistGrid.Cols - 1).Locked = true; }

			this.HistGrid.AutoRedraw = true;
			this.HistGrid.Refresh();

			// The group is shown only when the memory map is known and the "Modi5_Power_User"
			// check passes. Otherwise the history box is stretched down to the bottom of groupFO:
			// 470 + 146 - 13 = 603.
			if(memoryMap == null || !Core5Funcs.Mk5trukenDoosContains("Modi5_Power_User"))
			{
				this.groupUsedMem.Visible = false;
				this.groupHistory.Height = this.groupFO.Height + this.groupFO.Top - this.groupHistory.Top;
			}
			else
			{
				// The passport bar counts bytes against a fixed maximum of 65536. The label
				// converts to KB with one decimal, so 20480 bytes reads "20 / 64 KB". A
				// ProgressBar rejects any Value outside 0..Maximum.
				this.pBarSizePassport.Maximum = 65536;
				this.pBarSizePassport.Value = (int)_PassPort.RawDataLength;
				this.lblSizePassport.Text = Math.Round(this.pBarSizePassport.Value / (double)1024, 1).ToString() + " / 64 KB";

				//websitemax is now system or user defined
				this.pbarSizeWebsite.Maximum = memoryMap.GetSectorBlock(eSectorBlockType.http_source).BlockLength;
				// The website value is converted to whole KB by integer division (150000 bytes
				// gives 146). The block length is used directly as the maximum.
				this.pbarSizeWebsite.Value = (int)(_PassPort.WebAppDataLength / 1024);
				this.lblSizeWebsite.Text = pbarSizeWebsite.Value.ToString() + " / " + pbarSizeWebsite.Maximum.ToString() + " KB";

				// Only the maxima are set here. The OD and resource values are filled later by
				// Rebuild, once SetController has supplied the download blocks.
				this.pBarSizeOD.Maximum = memoryMap.GetSectorBlock(eSectorBlockType.od2000).BlockLength;
				this.pBarSizeResources.Maximum = memoryMap.GetSectorBlock(eSectorBlockType.resources).BlockLength;

				// When the resources block is not downloaded, the whole resources row is hidden.
				// Rebuild checks pBarSizeResources.Visible before it fills that row.
				if(!memoryMap.GetSectorBlock(eSectorBlockType.resources).Download)
				{
					this.pBarSizeResources.Visible = false;
					this.lblSizeResources.Visible = false;
					this.lblRes.Visible = false;
				}
			};
		}

		/// <summary>
		/// Refreshes the OD and resource bars. It does nothing until the group is visible and both
		/// controller and dlBlocks are set. It is called from SetController and whenever the
		/// control is entered.
		/// </summary>
		private void Rebuild()
		{
			if(this.groupUsedMem.Visible)
			{
				if((controller != null) && (this.dlBlocks != null))
				{
					//OD
					double sizeKb = (this.dlBlocks.block[(sectorTypes)eSectorBlockType.od2000].stream.Length / 1024d);
					// The OD size in KB is the stream length divided by 1024; a 30720-byte stream
					// gives 30.0. The bar uses the full Maximum, but the label shows Maximum / 3
					// as an integer, so a maximum of 384 reads "30 / 128 KB".
					this.pBarSizeOD.Value = Convert.ToInt32(sizeKb);
					this.lblSizeOD.Text = Math.Round(sizeKb, 1).ToString() + " / " + (this.pBarSizeOD.Maximum / 3).ToString() + " KB";

					if(pBarSizeResources.Visible)
					{
						//resources
						sizeKb = (controller.ResMem.RawDataLength / 1024d);
						// The resource size comes from the controller's ResMem rather than from a
						// download block. It is shown against the full block maximum.
						this.pBarSizeResources.Value = Convert.ToInt32(sizeKb);
						this.lblSizeResources.Text = Math.Round(sizeKb, 1).ToString() + " / " + (this.pBarSizeResources.Maximum).ToString() + " KB";
					}
				}
			}
		}

		/// <summary>
		/// Stores the live controller and its blocks, decides whether the custom-design compare
		/// item is offered, and then fills the memory bars.
		/// </summary>
		public void SetController(aClsController _Controller, downloadBlocks _DlBlocks)
		{
			this.controller = _Controller;
			this.dlBlocks = _DlBlocks;
			
			this.mnuCompareToCustDl.Visible = false;
			if(this.dlBlocks.block.ContainsKey(sectorTypes.od2000_specials) && this.dlBlocks.block[sectorTypes.od2000_specials].stream != null)
			{
				// Peeks at the first byte of the special-settings stream, then restores the saved
				// position so that later readers are not disturbed. A first byte of 255 means no
				// custom settings and hides the item. An empty stream makes ReadByte return -1,
				// which shows the item.
				MemoryStream msSpecialSettings = (MemoryStream)this.dlBlocks.block[sectorTypes.od2000_specials].stream;
				long fPos = this.dlBlocks.block[sectorTypes.od2000_specials].stream.Position;
				msSpecialSettings.Position = 0;
				int firstByte = msSpecialSettings.ReadByte();
				msSpecialSettings.Position = fPos;
				this.mnuCompareToCustDl.Visible = (firstByte == 255) ? false : true;
			}

			Rebuild();
		}

		private void txtApp_DoubleClick(object sender, EventArgs e)
		{
			// Only users who pass the power-user check can edit the app number. A null answer from
			// the input box cancels the edit.
			if(Core5Funcs.Mk5trukenDoosContains("Modi5_Power_User"))
			{
				string strAnswer = FrmInputbox.AskString("Please enter the new app number", "New Appnumber", this.dlBlocks.passport.Appnumber, true);
				if(strAnswer == null) { return; }

				//log change
				Mk5Passport changedPassport = this.dlBlocks.passport;
				// The log entry is written before the number changes, so it records both the old
				// and the new value. changedPassport is the same object as dlBlocks.passport.
				Mk5PassportLog log = new Mk5PassportLog();
				log.Comment = "### DANGER!!! : Changed the appnumber from " + this.dlBlocks.passport.Appnumber + " to " + strAnswer + " ###";
				log.Dc5Version = this.controller.Source.App.Dc5.History.Version;
				log.Program = ePasspProgram.Modi5;
				log.ProgramVersion = Application.ProductVersion;
				log.Tc5Edition = (ushort)this.controller.Source.AppSettings.Cores.Tc5.Info.Edition;
				log.Tc5Revision = (ushort)this.controller.Source.AppSettings.Cores.Tc5.Info.Revision;
				changedPassport.AddLog(log);

				//change
				this.dlBlocks.passport.Appnumber = strAnswer;
			}
		}

		private void lblWebsite_Click(object sender, EventArgs e)
		{
			Process.Start("http://" + Properties.Settings.Default.ContIp);
		}

		private void UcPassport_Enter(object sender, EventArgs e)
		{
			// Re-reads the sizes each time focus enters the control, so the bars follow changes to
			// the download blocks.
			Rebuild();
		}

		#region Grids
		private void HistGrid_OwnerDrawCell(object Sender, FlexCell.Grid.OwnerDrawCellEventArgs e)
		{
			// Only header cells get custom painting, through Core5Grid.DrawCellHeader.
			if(e.Row == 0)
			{
				Core5Grid.DrawCellHeader(e, 1);
			}
		}
		#endregion

		private void btDiff_Click(object sender, EventArgs e)
		{
			// Opens the compare menu above the button: the point is shifted up by the menu's
			// height, so the menu's bottom edge meets the button's top edge.
			Point location = this.btDiff.PointToScreen(new Point(0, -this.cmnuConfigChanges.Height));
			this.cmnuConfigChanges.Show(location);
			this.cmnuConfigChanges.Top = location.Y; //problem with using windows language as language
		}

		/// <summary>
		/// Solves the live controller first. A failure there is only shown in a message box, and
		/// the comparison still runs. The other controller is passed first and the live one second.
		/// Callers turn "\n" into "\r\n" for FrmReport.
		/// </summary>
		private string CompareToController(aClsController backupController)
		{
			//solve some specific stuff in settings controller
			try
			{
				this.controller.Solve(null, dlBlocks.passport.BrandName, false);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

			return new CompareHandler().CompareControllers(backupController, controller, false, true);
		}

		private string compareAddedBf(aClsBaseFunction BF)
		{
			StringBuilder strResult = new StringBuilder();
			strResult.Append("Added basefunction '" + BF.Path + "'\n");
			// Builds a fresh default dataset for the base function and compares it with its
			// current dataset, so only values that differ from the defaults are listed. Each SDO
			// in the folder nodes then goes through the same comparison, and its indentation is
			// doubled to nest under its folder line.
			string changes = ClsSdo.Compare(BF.Dataset.SdoDef.CreateNewSdo(BF.Dataset.Indexoffset, this.controller.Source, BF.Dataset.OriginalTextType, BF, controller.ResMem, controller.FreeCSIs), BF.Dataset, false);
			if(!string.IsNullOrEmpty(changes)) { strResult.Append(changes + "\n"); }
			foreach(TreeNode folder in BF.Nodes)
			{
				foreach(ClsSdo sdo in folder.Nodes)
				{
					strResult.Append("    - Added " + folder.Text + " > " + sdo.Text + "\n");
					string strSubChanges = ClsSdo.Compare(sdo.SdoDef.CreateNewSdo(sdo.Indexoffset, controller.Source, sdo.OriginalTextType, null, controller.ResMem, controller.FreeCSIs), sdo, false);
					if (!string.IsNullOrEmpty(strSubChanges)) { strResult.Append(strSubChanges.Replace("  ", "    ") + "\n"); }
				}
			}
			strResult.Append("\n");

			return strResult.ToString();
		}

		private void mnuCompareToOrigDl_Click(object sender, EventArgs e)
		{
			// The control stays disabled with a wait cursor for the whole comparison. The finally
			// block restores both, even after an early return.
			this.Enabled = false;
			this.Cursor = Cursors.WaitCursor;

			try
			{
				MemoryStream originalProgStream;
				MemoryStream originalSpecialSettingsStream = null;
				try
				{
					// The resources block is used as the programming stream and od2000_backup as
					// the settings stream. A missing resources key throws here and ends up in the
					// catch below.
					originalProgStream = ((MemoryStream)this.dlBlocks.block[sectorTypes.resources].stream);
					if(this.dlBlocks.block.ContainsKey(sectorTypes.od2000_backup) && this.dlBlocks.block[sectorTypes.od2000_backup].stream != null)
					{
						originalSpecialSettingsStream = ((MemoryStream)this.dlBlocks.block[sectorTypes.od2000_backup].stream); //7f
					}
					else
					{
						MessageBox.Show("no original settings found");
						return;
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
					return;
				}

				// The stream is rewound so that reading starts at the first byte, whatever
				// position earlier readers left it at.
				originalSpecialSettingsStream.Position = 0; //set at begin
				aClsController originalController;

				// Without programming data, the settings alone are loaded into a
				// ClsSpookyController. Its type, text type and count argument (50 or 0) follow the
				// passport's IsMk5s flag.
				if(originalProgStream == null)
				{
					//no programming data so just create new spooky controller
					originalController = new ClsSpookyController(
						this.controller.Source.App,
						this.controller.Source.AppSettings,
						originalSpecialSettingsStream,
						this.dlBlocks.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5,
						this.dlBlocks.passport.IsMk5s ? eTextType.Mk5s : eTextType.Mk5,
						this.controller.ResMem,
						new List<ClsFreeCSI>(),
						this.dlBlocks.passport.IsMk5s ? 50 : 0, false, null);
				}
				else
				{
					originalProgStream.Position = 0; //set at begin
					originalController = null;

					switch(this.dlBlocks.passport.ControllerType)
					{
						case eControllerType.Mk5:
							{
								originalController = new ClsMk5Graphic(
									this.controller.Source.App,
									this.controller.Source.AppSettings,
									this.dlBlocks.passport.FreeCSIs,
									"Backup of controller",
									originalSpecialSettingsStream,
									originalProgStream,
									this.dlBlocks.passport.MplOtiTextTypeMap,
									this.dlBlocks.passport.IoLocker, false, false, null);
								break;
							}

						case eControllerType.Mk5s:
							{
								originalController = new ClsMk5sTouch(
									this.controller.Source.App,
									this.controller.Source.AppSettings,
									this.dlBlocks.passport.FreeCSIs,
									"Backup of controller",
									originalSpecialSettingsStream,
									originalProgStream,
									this.dlBlocks.passport.MplOtiTextTypeMap,
									this.dlBlocks.passport.IoLocker, false, this.dlBlocks.passport.BrandName, false, null);
								break;
							}

						default:
							{
								// Any other controller type ends in the outer catch, which shows
								// this message.
								throw new Exception("ControllerType is Unknown");
							}
					}
				}

				string strChanges = CompareToController(originalController);
				FrmReport.Show("Differences with original settings", strChanges.Replace("\n", "\r\n"));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				this.Cursor = Cursors.Arrow;
				this.Enabled = true;
			}
		}

		/// <summary>
		/// Works like mnuCompareToOrigDl_Click but reads the od2000_specials stream, using the same
		/// first-byte-255 rule as SetController, instead of the backup block.
		/// </summary>
		private void mnuCompareToCustDl_Click(object sender, EventArgs e)
		{
			this.Enabled = false;
			this.Cursor = Cursors.WaitCursor;

			try
			{
				MemoryStream originalProgStream;
				MemoryStream originalSpecialSettingsStream = null;
				aClsController originalController;

				//default
				try
				{
					originalProgStream = ((MemoryStream)this.dlBlocks.block[sectorTypes.resources].stream);

					bool bHasSpecialSettings = false;
					if(this.dlBlocks.block.ContainsKey(sectorTypes.od2000_specials) && this.dlBlocks.block[sectorTypes.od2000_specials].stream != null)
					{
						originalSpecialSettingsStream = ((MemoryStream)this.dlBlocks.block[sectorTypes.od2000_specials].stream);
						long fPos = this.dlBlocks.block[sectorTypes.od2000_specials].stream.Position;
						originalSpecialSettingsStream.Position = 0;
						int firstByte = originalSpecialSettingsStream.ReadByte();
						originalSpecialSettingsStream.Position = fPos;
						bHasSpecialSettings = (firstByte == 255) ? false : true;
					}

					if(!bHasSpecialSettings)
					{
						//no special settings 
						MessageBox.Show("no special settings found");
						return;
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
					return;
				}

				originalSpecialSettingsStream.Position = 0; //set at begin

				if(originalProgStream == null)
				{
					//no programming data => new spooky controller
					originalController = new ClsSpookyController(
						this.controller.Source.App,
						this.controller.Source.AppSettings,
						originalSpecialSettingsStream,
						this.dlBlocks.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5,
						this.dlBlocks.passport.IsMk5s ? eTextType.Mk5s : eTextType.Mk5,
						this.controller.ResMem,
						new List<ClsFreeCSI>(),
						this.dlBlocks.passport.IsMk5s ? 50 : 0, false, null);
				}
				else
				{
					originalProgStream.Position = 0; //set at begin
					originalController = null;

					// Here the type is chosen by IsMk5 rather than by a switch, so every passport
					// that is not Mk5 builds a ClsMk5sTouch.
					if(this.dlBlocks.passport.IsMk5)
					{
						originalController = new ClsMk5Graphic(
							this.controller.Source.App,
							this.controller.Source.AppSettings,
							this.dlBlocks.passport.FreeCSIs,
							"Backup of controller",
							originalSpecialSettingsStream,
							originalProgStream,
							this.dlBlocks.passport.MplOtiTextTypeMap,
							this.dlBlocks.passport.IoLocker, false, false, null);
					}
					else
					{
						originalController = new ClsMk5sTouch(
							this.controller.Source.App,
							this.controller.Source.AppSettings,
							this.dlBlocks.passport.FreeCSIs,
							"Backup of controller",
							originalSpecialSettingsStream,
							originalProgStream,
							this.dlBlocks.passport.MplOtiTextTypeMap,
							this.dlBlocks.passport.IoLocker, false, this.dlBlocks.passport.BrandName, false, null);
					}
				}

				string strChanges = CompareToController(originalController);
				FrmReport.Show("Differences with custom design settings", strChanges.Replace("\n", "\r\n"));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				this.Cursor = Cursors.Arrow;
				this.Enabled = true;
			}
		}

		private void mnuCompareToCs5_Click(object sender, EventArgs e)
		{
			try
			{
				using(OpenFileDialog ofd = new OpenFileDialog())
				{
					ofd.Filter = "Cs5 file (*.cs5)|*.cs5";
					// The dialog starts at the last compared file, but only when that file still
					// exists.
					if(File.Exists(Properties.Settings.Default.FilePath)) { ofd.FileName = Properties.Settings.Default.FilePath; }

					if(ofd.ShowDialog() == DialogResult.OK)
					{
						// EndsWith is case-sensitive, so a name ending in ".CS5" is rejected.
						if(!ofd.FileName.EndsWith(".cs5"))
						{
							MessageBox.Show("Comparison is only allowed with .cs5 files.");
							return;
						}

						Properties.Settings.Default.FilePath = ofd.FileName;
						Properties.Settings.Default.Save();

						string strBackupVersion;
						// The file is loaded into download blocks, and the controller type is
						// chosen from the backup's own passport, not from the current one.
						downloadBlocks dlBackup = downloadBlocks.FromFile(ofd.FileName, out strBackupVersion);
						aClsController backupController = dlBackup.CreateController(this.controller.Source.AppSettings, false, dlBackup.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5, true);

						string strResult = CompareToController(backupController);
						FrmReport.Show("Differences with " + Path.GetFileName(ofd.FileName), strResult.Replace("\n", "\r\n"));
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void mnuCompareToCont_Click(object sender, EventArgs e)
		{
			try
			{
				using(Modi5.Forms.FrmConnection frmConn = new Modi5.Forms.FrmConnection())
				{
					if(frmConn.ShowDialog() == DialogResult.OK)
					{
						// The sender's address is set from the saved setting, which the connection
						// dialog works with, before the blocks are read from the device.
						Mk5FtpSender.ControllerIPAddress = Properties.Settings.Default.ContIp;

						// The blocks are read from the connected device using the current cores.
						// ParentForm is passed so that the read has an owner window.
						downloadBlocks dlBackup = obritia.be.Mk5LibCom.downloadBlocks.FromController(this.controller.Source.AppSettings.Cores, true, false, false, false, true, this.ParentForm);
						aClsController onlineController = dlBackup.CreateController(this.controller.Source.AppSettings, false, dlBackup.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5, false);

						string strResult = CompareToController(onlineController);
						FrmReport.Show("Differences to settings in controller", strResult.Replace("\n", "\r\n"));
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
