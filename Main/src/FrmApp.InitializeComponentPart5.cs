/*
 * Sets the layout, styling, nesting and click handlers of several main-form tabs and their
 * controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using Main.Forms;

namespace Main
{
	public partial class FrmApp : System.Windows.Forms.Form, IMainForm
	{
		/// <summary>
		/// Every control must already be constructed before this runs, or a property assignment
		/// throws.
		/// </summary>
		private void InitializeComponentPart5()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmApp));
			btnStartAssemblyTest.Appearance.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btnStartAssemblyTest.Appearance.Options.UseBackColor = true;
			btnStartAssemblyTest.Appearance.Options.UseBorderColor = true;
			btnStartAssemblyTest.Appearance.Options.UseFont = true;
			btnStartAssemblyTest.BackgroundImageLayout = ImageLayout.None;
			btnStartAssemblyTest.ImageOptions.Image = ((Image)(resources.GetObject("btnStartAssemblyTest.ImageOptions.Image")));
			btnStartAssemblyTest.Location = new Point(25, 112);
			btnStartAssemblyTest.LookAndFeel.SkinName = "Visual Studio 2013 Light";
			btnStartAssemblyTest.LookAndFeel.Style = LookAndFeelStyle.UltraFlat;
			btnStartAssemblyTest.LookAndFeel.UseDefaultLookAndFeel = false;
			btnStartAssemblyTest.LookAndFeel.UseWindowsXPTheme = true;
			btnStartAssemblyTest.Name = "btnStartAssemblyTest";
			btnStartAssemblyTest.PaintStyle = PaintStyles.Light;
			btnStartAssemblyTest.Size = new Size(197, 37);
			btnStartAssemblyTest.TabIndex = 18;
			btnStartAssemblyTest.Text = "Assembly Test";
			btnStartAssemblyTest.Click += new EventHandler(this.btnStartAssemblyTest_Click);
		
			//
			// btnStopRunInTestMain
			//
			btnStopRunInTestMain.Appearance.BackColor = Color.FromArgb(224, 224, 224);
			btnStopRunInTestMain.Appearance.BorderColor = Color.Gray;
			btnStopRunInTestMain.Appearance.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btnStopRunInTestMain.Appearance.Options.UseBackColor = true;
			btnStopRunInTestMain.Appearance.Options.UseBorderColor = true;
			btnStopRunInTestMain.Appearance.Options.UseFont = true;
			btnStopRunInTestMain.Appearance.Options.UseTextOptions = true;
			btnStopRunInTestMain.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
			btnStopRunInTestMain.BackgroundImageLayout = ImageLayout.None;
			btnStopRunInTestMain.ImageOptions.Image = global::Main.Properties.Resources.Stop;
			btnStopRunInTestMain.Location = new Point(26, 69);
			btnStopRunInTestMain.LookAndFeel.SkinName = "Visual Studio 2013 Light";
			btnStopRunInTestMain.LookAndFeel.Style = LookAndFeelStyle.UltraFlat;
			btnStopRunInTestMain.LookAndFeel.UseDefaultLookAndFeel = false;
			btnStopRunInTestMain.LookAndFeel.UseWindowsXPTheme = true;
			btnStopRunInTestMain.Name = "btnStopRunInTestMain";
			btnStopRunInTestMain.PaintStyle = PaintStyles.Light;
			btnStopRunInTestMain.Size = new Size(399, 37);
			btnStopRunInTestMain.TabIndex = 17;
			btnStopRunInTestMain.Text = "Run-In Test";
			btnStopRunInTestMain.Click += new EventHandler(this.btnStopRunInTestMain_Click);
		
			//
			// gbDownloadTestProgram
			//
			gbDownloadTestProgram.Anchor = ((AnchorStyles)(AnchorStyles.None));
			gbDownloadTestProgram.Controls.Add(this.peTestController);
			gbDownloadTestProgram.Controls.Add(this.lblTestController);
			gbDownloadTestProgram.Controls.Add(this.btnDownloadTestProgram);
			gbDownloadTestProgram.Controls.Add(this.btnDownloadTestProgramExpansions);
			gbDownloadTestProgram.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((0)));
			gbDownloadTestProgram.Location = new Point(115, 48);
			gbDownloadTestProgram.Name = "gbDownloadTestProgram";
			gbDownloadTestProgram.Size = new Size(1025, 124);
			gbDownloadTestProgram.TabIndex = 19;
			gbDownloadTestProgram.TabStop = false;
			gbDownloadTestProgram.Text = "Download Test Program";
		
			//
			// peTestController
			//
			peTestController.EditValue = resources.GetObject("peTestController.EditValue");
			peTestController.Location = new Point(718, 77);
			peTestController.Name = "peTestController";
			peTestController.Properties.Appearance.BackColor = Color.Transparent;
			peTestController.Properties.Appearance.Options.UseBackColor = true;
			peTestController.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			peTestController.Properties.ReadOnly = true;
			peTestController.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
			peTestController.Size = new Size(39, 33);
			peTestController.TabIndex = 17;
			peTestController.MouseClick += new MouseEventHandler(this.peTestController_MouseClick);
			peTestController.MouseHover += new EventHandler(this.peTestController_MouseHover);
		
			//
			// lblTestController
			//
			lblTestController.AutoSize = true;
			lblTestController.Font = new Font("Microsoft Sans Serif", 8.25F);
			lblTestController.Location = new Point(757, 89);
			lblTestController.Name = "lblTestController";
			lblTestController.Size = new Size(0, 13);
			lblTestController.TabIndex = 16;
		
			//
			// btnDownloadTestProgram
			//
			btnDownloadTestProgram.Anchor = ((AnchorStyles)(AnchorStyles.None));
			btnDownloadTestProgram.Appearance.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btnDownloadTestProgram.Appearance.Options.UseFont = true;
			btnDownloadTestProgram.ImageOptions.Image = ((Image)(resources.GetObject("btnDownloadTestProgram.ImageOptions.Image")));
			btnDownloadTestProgram.ImageOptions.ImageList = this.imageList1;
			btnDownloadTestProgram.Location = new Point(312, 30);
			btnDownloadTestProgram.LookAndFeel.Style = LookAndFeelStyle.UltraFlat;
			btnDownloadTestProgram.LookAndFeel.UseDefaultLookAndFeel = false;
			btnDownloadTestProgram.LookAndFeel.UseWindowsXPTheme = true;
			btnDownloadTestProgram.Name = "btnDownloadTestProgram";
			btnDownloadTestProgram.Size = new Size(400, 37);
			btnDownloadTestProgram.TabIndex = 11;
			btnDownloadTestProgram.Text = "Main Controller";
			btnDownloadTestProgram.ToolTip = "Download a test program for a Mk5 or Mk5s Main Controller";
			btnDownloadTestProgram.Click += new EventHandler(this.btnDownloadTestProgram_Click);
		
			//
			// btnDownloadTestProgramExpansions
			//
			btnDownloadTestProgramExpansions.Anchor = ((AnchorStyles)(AnchorStyles.None));
			btnDownloadTestProgramExpansions.Appearance.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btnDownloadTestProgramExpansions.Appearance.Options.UseFont = true;
			btnDownloadTestProgramExpansions.ImageOptions.Image = ((Image)(resources.GetObject("btnDownloadTestProgramExpansions.ImageOptions.Image")));
			btnDownloadTestProgramExpansions.ImageOptions.ImageList = this.imageList1;
			btnDownloadTestProgramExpansions.Location = new Point(312, 73);
			btnDownloadTestProgramExpansions.LookAndFeel.Style = LookAndFeelStyle.UltraFlat;
			btnDownloadTestProgramExpansions.LookAndFeel.UseDefaultLookAndFeel = false;
			btnDownloadTestProgramExpansions.LookAndFeel.UseWindowsXPTheme = true;
			btnDownloadTestProgramExpansions.Name = "btnDownloadTestProgramExpansions";
			btnDownloadTestProgramExpansions.Size = new Size(400, 37);
			btnDownloadTestProgramExpansions.TabIndex = 14;
			btnDownloadTestProgramExpansions.Text = "Test Controller (Graphic)";
			btnDownloadTestProgramExpansions.ToolTip = "Download a test program in a Graphic Controller that is required to test a Swipe, Standard, IO2 or IO34";
			btnDownloadTestProgramExpansions.Click += new EventHandler(this.btnDownloadTestProgramExpansion_Click);
		
			//
			// tabSecurity
			//
			tabSecurity.Controls.Add(this.lblSecurityMessage);
			tabSecurity.Controls.Add(this.grpSecurityStatus);
			tabSecurity.Controls.Add(this.grpCustomerPasswords);
			tabSecurity.Controls.Add(this.btnExportPasswords);
			tabSecurity.ImageKey = "lock.png";
			tabSecurity.Location = new Point(4, 26);
			tabSecurity.Name = "tabSecurity";
			tabSecurity.Padding = new System.Windows.Forms.Padding(3);
			tabSecurity.Size = new Size(1261, 602);
			tabSecurity.TabIndex = 8;
			tabSecurity.Text = "Security";
			tabSecurity.UseVisualStyleBackColor = true;
		
			//
			// lblSecurityMessage
			//
			lblSecurityMessage.Anchor = ((AnchorStyles)(AnchorStyles.None));
			lblSecurityMessage.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold);
			lblSecurityMessage.ForeColor = Color.Red;
			lblSecurityMessage.Location = new Point(380, 30);
			lblSecurityMessage.Name = "lblSecurityMessage";
			lblSecurityMessage.Size = new Size(500, 40);
			lblSecurityMessage.TextAlign = ContentAlignment.MiddleCenter;
			lblSecurityMessage.Visible = false;
		
			//
			// grpSecurityStatus
			//
			grpSecurityStatus.Anchor = ((AnchorStyles)(AnchorStyles.None));
			grpSecurityStatus.Controls.Add(this.btnEnableCyberSecurity);
			grpSecurityStatus.Controls.Add(this.btnDisableCyberSecurity);
			grpSecurityStatus.Controls.Add(this.lblSecurityStatus);
			grpSecurityStatus.Location = new Point(320, 80);
			grpSecurityStatus.Name = "grpSecurityStatus";
			grpSecurityStatus.Size = new Size(620, 120);
			grpSecurityStatus.TabIndex = 0;
			grpSecurityStatus.TabStop = false;
			grpSecurityStatus.Text = "Cyber Security Control";
			grpSecurityStatus.Visible = false;
		
			//
			// btnEnableCyberSecurity
			//
			btnEnableCyberSecurity.Location = new Point(90, 30);
			btnEnableCyberSecurity.Name = "btnEnableCyberSecurity";
			btnEnableCyberSecurity.Size = new Size(200, 35);
			btnEnableCyberSecurity.TabIndex = 0;
			btnEnableCyberSecurity.Text = "Enable Cyber Security";
			btnEnableCyberSecurity.UseVisualStyleBackColor = true;
			btnEnableCyberSecurity.Click += new EventHandler(this.BtnEnableCyberSecurity_Click);
		
			//
			// btnDisableCyberSecurity
			//
			btnDisableCyberSecurity.Location = new Point(300, 30);
			btnDisableCyberSecurity.Name = "btnDisableCyberSecurity";
			btnDisableCyberSecurity.Size = new Size(200, 35);
			btnDisableCyberSecurity.TabIndex = 1;
			btnDisableCyberSecurity.Text = "Temporary Disable Cyber Security";
			btnDisableCyberSecurity.UseVisualStyleBackColor = true;
			btnDisableCyberSecurity.Click += new EventHandler(this.BtnDisableCyberSecurity_Click);
		
			//
			// lblSecurityStatus
			//
			lblSecurityStatus.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
			lblSecurityStatus.Location = new Point(90, 75);
			lblSecurityStatus.Name = "lblSecurityStatus";
			lblSecurityStatus.Size = new Size(390, 30);
			lblSecurityStatus.TextAlign = ContentAlignment.MiddleCenter;
		
			//
			// grpCustomerPasswords
			//
			grpCustomerPasswords.Anchor = ((AnchorStyles)(AnchorStyles.None));
			grpCustomerPasswords.Location = new Point(320, 210);
			grpCustomerPasswords.Name = "grpCustomerPasswords";
			grpCustomerPasswords.Size = new Size(620, 290);
			grpCustomerPasswords.TabIndex = 1;
			grpCustomerPasswords.TabStop = false;
			grpCustomerPasswords.Text = "Customer Passwords";
			grpCustomerPasswords.Visible = false;
		
			//
			// btnExportPasswords
			//
			btnExportPasswords.Anchor = ((AnchorStyles)(AnchorStyles.None));
			btnExportPasswords.Location = new Point(550, 510);
			btnExportPasswords.Name = "btnExportPasswords";
			btnExportPasswords.Size = new Size(160, 32);
			btnExportPasswords.TabIndex = 2;
			btnExportPasswords.Text = "Export Passwords";
			btnExportPasswords.UseVisualStyleBackColor = true;
			btnExportPasswords.Visible = false;
			btnExportPasswords.Click += new EventHandler(this.BtnExportPasswords_Click);
		
			//
			// tabRemoteControl
			//
			tabRemoteControl.Controls.Add(this.groupRemoteControl);
			tabRemoteControl.ImageKey = "NETHOOD.ICO";
			tabRemoteControl.Location = new Point(4, 26);
			tabRemoteControl.Name = "tabRemoteControl";
			tabRemoteControl.Padding = new System.Windows.Forms.Padding(3);
			tabRemoteControl.Size = new Size(1261, 602);
			tabRemoteControl.TabIndex = 1;
			tabRemoteControl.Text = "Remote Control  ";
			tabRemoteControl.UseVisualStyleBackColor = true;
		
			//
			// groupRemoteControl
			//
			groupRemoteControl.Anchor = ((AnchorStyles)(AnchorStyles.None));
			groupRemoteControl.Controls.Add(this.pnlRemotePresSens);
			groupRemoteControl.Controls.Add(this.btRemContSendToController);
			groupRemoteControl.Controls.Add(this.pnlRemoteLoadUnload);
			groupRemoteControl.Controls.Add(this.pnlRemoteStartStop);
			groupRemoteControl.Location = new Point(401, 57);
			groupRemoteControl.Name = "groupRemoteControl";
			groupRemoteControl.Size = new Size(408, 191);
			groupRemoteControl.TabIndex = 15;
			groupRemoteControl.TabStop = false;
		
			//
			// pnlRemotePresSens
			//
			pnlRemotePresSens.Controls.Add(this.btRemContPresSens);
			pnlRemotePresSens.Controls.Add(this.tbRemContPresSens);
			pnlRemotePresSens.Controls.Add(this.label34);
			pnlRemotePresSens.Location = new Point(6, 102);
			pnlRemotePresSens.Name = "pnlRemotePresSens";
			pnlRemotePresSens.Size = new Size(387, 32);
			pnlRemotePresSens.TabIndex = 6;
		
			//
			// btRemContPresSens
			//
			btRemContPresSens.Location = new Point(257, 3);
			btRemContPresSens.Name = "btRemContPresSens";
			btRemContPresSens.Size = new Size(100, 22);
			btRemContPresSens.TabIndex = 2;
			btRemContPresSens.UseVisualStyleBackColor = true;
			btRemContPresSens.Click += new EventHandler(this.btRemContPresSens_Click);
		
			//
			// tbRemContPresSens
			//
			tbRemContPresSens.Location = new Point(151, 4);
			tbRemContPresSens.Name = "tbRemContPresSens";
			tbRemContPresSens.Properties.Appearance.Options.UseTextOptions = true;
			tbRemContPresSens.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
			tbRemContPresSens.Properties.ReadOnly = true;
			tbRemContPresSens.Size = new Size(100, 20);
			tbRemContPresSens.TabIndex = 1;
		
			//
			// label34
			//
			label34.AutoSize = true;
			label34.Location = new Point(13, 7);
			label34.Name = "label34";
			label34.Size = new Size(132, 13);
			label34.TabIndex = 0;
			label34.Text = "Remote Pressure Sensing:";
		
			//
			// btRemContSendToController
			//
			btRemContSendToController.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btRemContSendToController.Image = ((Image)(resources.GetObject("btRemContSendToController.Image")));
			btRemContSendToController.Location = new Point(41, 149);
			btRemContSendToController.Name = "btRemContSendToController";
			btRemContSendToController.Size = new Size(322, 36);
			btRemContSendToController.TabIndex = 5;
			btRemContSendToController.Text = "Download To Controller";
			btRemContSendToController.TextImageRelation = TextImageRelation.ImageBeforeText;
			btRemContSendToController.UseVisualStyleBackColor = true;
			btRemContSendToController.Click += new EventHandler(this.btRemContSendToController_Click);
		
			//
			// pnlRemoteLoadUnload
			//
			pnlRemoteLoadUnload.Controls.Add(this.btRemContLoadUnload);
			pnlRemoteLoadUnload.Controls.Add(this.tbRemContLoadUnload);
			pnlRemoteLoadUnload.Controls.Add(this.label33);
			pnlRemoteLoadUnload.Location = new Point(22, 64);
			pnlRemoteLoadUnload.Name = "pnlRemoteLoadUnload";
			pnlRemoteLoadUnload.Size = new Size(347, 32);
			pnlRemoteLoadUnload.TabIndex = 4;
		
			//
			// btRemContLoadUnload
			//
			btRemContLoadUnload.Location = new Point(241, 3);
			btRemContLoadUnload.Name = "btRemContLoadUnload";
			btRemContLoadUnload.Size = new Size(100, 22);
			btRemContLoadUnload.TabIndex = 2;
			btRemContLoadUnload.UseVisualStyleBackColor = true;
			btRemContLoadUnload.Click += new EventHandler(this.btRemContLoadUnload_Click);
		
			//
			// tbRemContLoadUnload
			//
			tbRemContLoadUnload.Location = new Point(135, 4);
			tbRemContLoadUnload.Name = "tbRemContLoadUnload";
			tbRemContLoadUnload.Properties.Appearance.Options.UseTextOptions = true;
			tbRemContLoadUnload.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
			tbRemContLoadUnload.Properties.ReadOnly = true;
			tbRemContLoadUnload.Size = new Size(100, 20);
			tbRemContLoadUnload.TabIndex = 1;
		
			//
			// label33
			//
			label33.AutoSize = true;
			label33.Location = new Point(16, 7);
			label33.Name = "label33";
			label33.Size = new Size(113, 13);
			label33.TabIndex = 0;
			label33.Text = "Remote Load/Unload:";
		
			//
			// pnlRemoteStartStop
			//
			pnlRemoteStartStop.Controls.Add(this.btRemContStartStop);
			pnlRemoteStartStop.Controls.Add(this.label32);
			pnlRemoteStartStop.Controls.Add(this.tbRemContStartStop);
			pnlRemoteStartStop.Location = new Point(22, 22);
			pnlRemoteStartStop.Name = "pnlRemoteStartStop";
			pnlRemoteStartStop.Size = new Size(349, 39);
			pnlRemoteStartStop.TabIndex = 3;
		
			//
			// btRemContStartStop
			//
			btRemContStartStop.FlatStyle = FlatStyle.System;
			btRemContStartStop.Location = new Point(241, 9);
			btRemContStartStop.Name = "btRemContStartStop";
			btRemContStartStop.Size = new Size(100, 22);
			btRemContStartStop.TabIndex = 2;
			btRemContStartStop.UseVisualStyleBackColor = true;
			btRemContStartStop.Click += new EventHandler(this.btRemContStartStop_Click);
		
			//
			// label32
			//
			label32.AutoSize = true;
			label32.Location = new Point(30, 14);
			label32.Name = "label32";
			label32.Size = new Size(99, 13);
			label32.TabIndex = 0;
			label32.Text = "Remote Start/Stop:";
		
			//
			// tbRemContStartStop
			//
			tbRemContStartStop.Location = new Point(135, 10);
			tbRemContStartStop.Name = "tbRemContStartStop";
			tbRemContStartStop.Properties.Appearance.Options.UseTextOptions = true;
			tbRemContStartStop.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
			tbRemContStartStop.Properties.ReadOnly = true;
			tbRemContStartStop.Size = new Size(100, 20);
			tbRemContStartStop.TabIndex = 1;
		
			//
			// tabWeekTimers
			//
			tabWeekTimers.Controls.Add(this.ucWeekTimers);
			tabWeekTimers.Controls.Add(this.tsWeekTimers);
			tabWeekTimers.ImageKey = "Calendar_scheduleHS.png";
			tabWeekTimers.Location = new Point(4, 26);
			tabWeekTimers.Name = "tabWeekTimers";
			tabWeekTimers.Size = new Size(1261, 602);
			tabWeekTimers.TabIndex = 7;
			tabWeekTimers.Text = "Week Timers";
			tabWeekTimers.UseVisualStyleBackColor = true;
		
			//
			// ucWeekTimers
			//
			ucWeekTimers.Location = new Point(0, 27);
			ucWeekTimers.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			ucWeekTimers.Name = "ucWeekTimers";
			ucWeekTimers.Size = new Size(841, 470);
			ucWeekTimers.TabIndex = 0;
		
			//
			// tsWeekTimers
			//
			tsWeekTimers.ImageScalingSize = new Size(20, 20);
			tsWeekTimers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tbtWeekTimersOpenController,
			this.tbtWeekTimersConnect,
			this.toolStripSeparator11,
			this.tbtWeekTimersSaveController,
			this.tbtWeekTimersDownload,
			this.toolStripSeparator12});
			tsWeekTimers.Location = new Point(0, 0);
			tsWeekTimers.Name = "tsWeekTimers";
			tsWeekTimers.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			tsWeekTimers.Size = new Size(1261, 27);
			tsWeekTimers.TabIndex = 3;
			tsWeekTimers.Text = "toolStrip1";
		
			//
			// tbtWeekTimersOpenController
			//
			tbtWeekTimersOpenController.Image = ((Image)(resources.GetObject("tbtWeekTimersOpenController.Image")));
			tbtWeekTimersOpenController.ImageTransparentColor = Color.Magenta;
			tbtWeekTimersOpenController.Name = "tbtWeekTimersOpenController";
			tbtWeekTimersOpenController.Size = new Size(114, 24);
			tbtWeekTimersOpenController.Text = "Open controller";
			tbtWeekTimersOpenController.Click += new EventHandler(this.tbtWeekTimersOpenController_Click);
		
			//
			// tbtWeekTimersConnect
			//
			tbtWeekTimersConnect.Image = ((Image)(resources.GetObject("tbtWeekTimersConnect.Image")));
			tbtWeekTimersConnect.ImageTransparentColor = Color.Magenta;
			tbtWeekTimersConnect.Name = "tbtWeekTimersConnect";
			tbtWeekTimersConnect.Size = new Size(76, 24);
			tbtWeekTimersConnect.Text = "Connect";
			tbtWeekTimersConnect.Click += new EventHandler(this.tbtWeekTimersConnect_Click);
		
			//
			// toolStripSeparator11
			//
			toolStripSeparator11.Name = "toolStripSeparator11";
			toolStripSeparator11.Size = new Size(6, 27);
		
			//
			// tbtWeekTimersSaveController
			//
			tbtWeekTimersSaveController.ForeColor = Color.FromArgb(((0)), ((0)), ((192)));
			tbtWeekTimersSaveController.Image = ((Image)(resources.GetObject("tbtWeekTimersSaveController.Image")));
			tbtWeekTimersSaveController.ImageTransparentColor = Color.Magenta;
			tbtWeekTimersSaveController.Name = "tbtWeekTimersSaveController";
			tbtWeekTimersSaveController.Size = new Size(109, 24);
			tbtWeekTimersSaveController.Text = "Save controller";
			tbtWeekTimersSaveController.Visible = false;
			tbtWeekTimersSaveController.Click += new EventHandler(this.tbtWeekTimersSaveController_Click);
		
			//
			// tbtWeekTimersDownload
			//
			tbtWeekTimersDownload.ForeColor = Color.FromArgb(((0)), ((0)), ((192)));
			tbtWeekTimersDownload.Image = ((Image)(resources.GetObject("tbtWeekTimersDownload.Image")));
			tbtWeekTimersDownload.ImageTransparentColor = Color.Magenta;
			tbtWeekTimersDownload.Name = "tbtWeekTimersDownload";
			tbtWeekTimersDownload.Size = new Size(118, 24);
			tbtWeekTimersDownload.Text = "Quick download";
			tbtWeekTimersDownload.Visible = false;
			tbtWeekTimersDownload.Click += new EventHandler(this.tbtWeekTimersDownload_Click);
		
			//
			// toolStripSeparator12
			//
			toolStripSeparator12.Name = "toolStripSeparator12";
			toolStripSeparator12.Size = new Size(6, 27);
		
			//
			// tabCiCommissioning
			//
			tabCiCommissioning.Controls.Add(this.splitCiComm);
			tabCiCommissioning.ImageKey = "repair.ico";
			tabCiCommissioning.Location = new Point(4, 26);
			tabCiCommissioning.Name = "tabCiCommissioning";
			tabCiCommissioning.Size = new Size(1261, 602);
			tabCiCommissioning.TabIndex = 6;
			tabCiCommissioning.Text = "Interface Commissioning  ";
			tabCiCommissioning.UseVisualStyleBackColor = true;
		
			//
			// splitCiComm
			//
			splitCiComm.Dock = DockStyle.Fill;
			splitCiComm.FixedPanel = FixedPanel.Panel2;
			splitCiComm.Location = new Point(0, 0);
			splitCiComm.Name = "splitCiComm";
			splitCiComm.Orientation = System.Windows.Forms.Orientation.Horizontal;
		
			//
			// splitCiComm.Panel1
			//
			splitCiComm.Panel1.Controls.Add(this.ehCiCommissioning);
			splitCiComm.Panel1.Controls.Add(this.tsCiComm);
			splitCiComm.Panel2.Controls.Add(this.ucCiCommErrors);
			splitCiComm.Size = new Size(1261, 602);
			splitCiComm.SplitterDistance = 506;
			splitCiComm.TabIndex = 0;
		
			//
			// ehCiCommissioning
			//
			ehCiCommissioning.Dock = DockStyle.Fill;
			ehCiCommissioning.Location = new Point(0, 27);
			ehCiCommissioning.Name = "ehCiCommissioning";
			ehCiCommissioning.Size = new Size(1261, 479);
			ehCiCommissioning.TabIndex = 0;
			ehCiCommissioning.Text = "Element Host Competitor Interface Commissioning";
			ehCiCommissioning.Visible = false;
			ehCiCommissioning.Child = null;
		
			//
			// tsCiComm
			//
			tsCiComm.ImageScalingSize = new Size(20, 20);
			tsCiComm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tbtCiOpenController,
			this.tbtCiConnect,
			this.toolStripSeparator9,
			this.tbtCiSaveController,
			this.tbtCiDownload,
			this.toolStripSeparator10});
			tsCiComm.Location = new Point(0, 0);
			tsCiComm.Name = "tsCiComm";
			tsCiComm.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			tsCiComm.Size = new Size(1261, 27);
			tsCiComm.TabIndex = 1;
			tsCiComm.Text = "toolStrip1";
		
			//
			// tbtCiOpenController
			//
			tbtCiOpenController.Image = ((Image)(resources.GetObject("tbtCiOpenController.Image")));
			tbtCiOpenController.ImageTransparentColor = Color.Magenta;
			tbtCiOpenController.Name = "tbtCiOpenController";
			tbtCiOpenController.Size = new Size(114, 24);
			tbtCiOpenController.Text = "Open controller";
			tbtCiOpenController.Click += new EventHandler(this.tbtCiOpenController_Click);
		
			//
			// tbtCiConnect
			//
			tbtCiConnect.Image = ((Image)(resources.GetObject("tbtCiConnect.Image")));
			tbtCiConnect.ImageTransparentColor = Color.Magenta;
			tbtCiConnect.Name = "tbtCiConnect";
			tbtCiConnect.Size = new Size(76, 24);
			tbtCiConnect.Text = "Connect";
			tbtCiConnect.Click += new EventHandler(this.tbtCiConnect_Click);
		
			//
			// toolStripSeparator9
			//
			toolStripSeparator9.Name = "toolStripSeparator9";
			toolStripSeparator9.Size = new Size(6, 27);
		
			//
			// tbtCiSaveController
			//
			tbtCiSaveController.ForeColor = Color.FromArgb(((0)), ((0)), ((192)));
			tbtCiSaveController.Image = ((Image)(resources.GetObject("tbtCiSaveController.Image")));
			tbtCiSaveController.ImageTransparentColor = Color.Magenta;
			tbtCiSaveController.Name = "tbtCiSaveController";
			tbtCiSaveController.Size = new Size(109, 24);
			tbtCiSaveController.Text = "Save controller";
			tbtCiSaveController.Visible = false;
			tbtCiSaveController.Click += new EventHandler(this.tbtCiSaveController_Click);
		
			//
			// tbtCiDownload
			//
			tbtCiDownload.ForeColor = Color.FromArgb(((0)), ((0)), ((192)));
			tbtCiDownload.Image = ((Image)(resources.GetObject("tbtCiDownload.Image")));
			tbtCiDownload.ImageTransparentColor = Color.Magenta;
			tbtCiDownload.Name = "tbtCiDownload";
			tbtCiDownload.Size = new Size(118, 24);
			tbtCiDownload.Text = "Quick download";
			tbtCiDownload.Visible = false;
			tbtCiDownload.Click += new EventHandler(this.tbtCiDownload_Click);
		
			//
			// toolStripSeparator10
			//
			toolStripSeparator10.Name = "toolStripSeparator10";
			toolStripSeparator10.Size = new Size(6, 27);
		
			//
			// ucCiCommErrors
			//
			ucCiCommErrors.BackColor = Color.White;
			ucCiCommErrors.BorderStyle = BorderStyle.FixedSingle;
			ucCiCommErrors.Dock = DockStyle.Fill;
			ucCiCommErrors.Location = new Point(0, 0);
			ucCiCommErrors.Margin = new System.Windows.Forms.Padding(4);
			ucCiCommErrors.Name = "ucCiCommErrors";
			ucCiCommErrors.Size = new Size(1261, 92);
			ucCiCommErrors.TabIndex = 0;
		
			//
			// tabControllerInfo
			//
			tabControllerInfo.Controls.Add(this.groupBox10);
			tabControllerInfo.ImageKey = "appwindow_info_annotation_16.bmp";
			tabControllerInfo.Location = new Point(4, 26);
			tabControllerInfo.Name = "tabControllerInfo";
			tabControllerInfo.Padding = new System.Windows.Forms.Padding(3);
			tabControllerInfo.Size = new Size(1261, 602);
			tabControllerInfo.TabIndex = 2;
			tabControllerInfo.Text = "Controller Settings";
			tabControllerInfo.UseVisualStyleBackColor = true;
		
			//
			// groupBox10
			//
			groupBox10.Anchor = ((AnchorStyles)(AnchorStyles.None));
			groupBox10.Controls.Add(this.btnEraseRtxViewLog);
			groupBox10.Controls.Add(this.btnChangeMachineGUID);
			groupBox10.Controls.Add(this.btnEraseSoftwareLog);
			groupBox10.Controls.Add(this.btnControllerOperative);
			groupBox10.Controls.Add(this.btnChangeMk5Clock);
			groupBox10.Controls.Add(this.btChangeMachineSN);
			groupBox10.Controls.Add(this.btChangeInfoText);
			groupBox10.Location = new Point(388, 57);
			groupBox10.Name = "groupBox10";
			groupBox10.Size = new Size(439, 367);
			groupBox10.TabIndex = 0;
			groupBox10.TabStop = false;
		
			//
			// btnEraseRtxViewLog
			//
			btnEraseRtxViewLog.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btnEraseRtxViewLog.Location = new Point(42, 295);
			btnEraseRtxViewLog.Name = "btnEraseRtxViewLog";
			btnEraseRtxViewLog.Size = new Size(358, 37);
			btnEraseRtxViewLog.TabIndex = 27;
			btnEraseRtxViewLog.Text = "Erase RtxView Log";
			btnEraseRtxViewLog.UseVisualStyleBackColor = true;
			btnEraseRtxViewLog.Click += new EventHandler(this.btnEraseRtxViewLog_Click);
		
			//
			// btnChangeMachineGUID
			//
			btnChangeMachineGUID.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btnChangeMachineGUID.Image = global::Main.Properties.Resources.Arrow_Down;
			btnChangeMachineGUID.Location = new Point(42, 121);
			btnChangeMachineGUID.Name = "btnChangeMachineGUID";
			btnChangeMachineGUID.Size = new Size(358, 38);
			btnChangeMachineGUID.TabIndex = 26;
			btnChangeMachineGUID.Text = "Change Machine GUID";
			btnChangeMachineGUID.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnChangeMachineGUID.UseVisualStyleBackColor = true;
			btnChangeMachineGUID.Click += new EventHandler(this.btnChangeMachineGUID_Click);
		
			//
			// btnEraseSoftwareLog
			//
			btnEraseSoftwareLog.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btnEraseSoftwareLog.Location = new Point(42, 252);
			btnEraseSoftwareLog.Name = "btnEraseSoftwareLog";
			btnEraseSoftwareLog.Size = new Size(358, 37);
			btnEraseSoftwareLog.TabIndex = 25;
			btnEraseSoftwareLog.Text = "Erase Software Log";
			btnEraseSoftwareLog.UseVisualStyleBackColor = true;
			btnEraseSoftwareLog.Click += new EventHandler(this.btnEraseSoftwareLog_Click);
		
			//
			// btnControllerOperative
			//
			btnControllerOperative.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btnControllerOperative.ImageKey = "arrow_down.png";
			btnControllerOperative.Location = new Point(42, 208);
			btnControllerOperative.Name = "btnControllerOperative";
			btnControllerOperative.Size = new Size(358, 37);
			btnControllerOperative.TabIndex = 3;
			btnControllerOperative.Text = "Set Controller Operative";
			btnControllerOperative.TextImageRelation = TextImageRelation.ImageBeforeText;
			toolTip1.SetToolTip(this.btnControllerOperative, "Set mk5 controller operative.\r\nOnly possible when controller is  inoperative.");
			btnControllerOperative.UseVisualStyleBackColor = true;
			btnControllerOperative.Click += new EventHandler(this.btnControllerOperative_Click);
		
			//
			// btnChangeMk5Clock
			//
			btnChangeMk5Clock.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btnChangeMk5Clock.ImageKey = "arrow_down.png";
			btnChangeMk5Clock.ImageList = this.imageList1;
			btnChangeMk5Clock.Location = new Point(42, 165);
			btnChangeMk5Clock.Name = "btnChangeMk5Clock";
			btnChangeMk5Clock.Size = new Size(358, 37);
			btnChangeMk5Clock.TabIndex = 2;
			btnChangeMk5Clock.Text = "Sync Mk5 clock with PC clock";
			btnChangeMk5Clock.TextImageRelation = TextImageRelation.ImageBeforeText;
			toolTip1.SetToolTip(this.btnChangeMk5Clock, "Replace mk5 date/time with PC date/time.  Can be used for logging purpose or when machine is configured in a different time zone.");
			btnChangeMk5Clock.UseVisualStyleBackColor = true;
			btnChangeMk5Clock.Click += new EventHandler(this.btnChangeMk5Clock_Click);
		
			//
			// btChangeMachineSN
			//
			btChangeMachineSN.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btChangeMachineSN.ImageKey = "arrow_down.png";
			btChangeMachineSN.ImageList = this.imageList1;
			btChangeMachineSN.Location = new Point(42, 77);
			btChangeMachineSN.Name = "btChangeMachineSN";
			btChangeMachineSN.Size = new Size(358, 38);
			btChangeMachineSN.TabIndex = 1;
			btChangeMachineSN.Text = "Change Machine Serial Number";
			btChangeMachineSN.TextImageRelation = TextImageRelation.ImageBeforeText;
			btChangeMachineSN.UseVisualStyleBackColor = true;
			btChangeMachineSN.Click += new EventHandler(this.btChangeMachineSN_Click);
		
			//
			// btChangeInfoText
			//
			btChangeInfoText.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btChangeInfoText.ImageKey = "arrow_down.png";
			btChangeInfoText.ImageList = this.imageList1;
			btChangeInfoText.Location = new Point(42, 34);
			btChangeInfoText.Name = "btChangeInfoText";
			btChangeInfoText.Size = new Size(358, 37);
			btChangeInfoText.TabIndex = 0;
			btChangeInfoText.Text = "Change Display Info Text";
			btChangeInfoText.TextImageRelation = TextImageRelation.ImageBeforeText;
			btChangeInfoText.UseVisualStyleBackColor = true;
			btChangeInfoText.Click += new EventHandler(this.btChangeInfoText_Click);
		
			//
			// tabInfo
			//
			tabInfo.Controls.Add(this.groupBox3);
			tabInfo.ImageKey = "infoBubble.bmp";
			tabInfo.Location = new Point(4, 23);
			tabInfo.Name = "tabInfo";
			tabInfo.Size = new Size(1275, 638);
			tabInfo.TabIndex = 3;
			tabInfo.Text = "Info  ";
			tabInfo.UseVisualStyleBackColor = true;
		
			//
			// groupBox3
			//
			groupBox3.Anchor = ((AnchorStyles)(AnchorStyles.None));
			groupBox3.Controls.Add(this.groupProgramLicence);
			groupBox3.Controls.Add(this.lblDc5Tc5);
			groupBox3.Controls.Add(this.btHelp);
			groupBox3.Controls.Add(this.lblProductName);
			groupBox3.Controls.Add(this.lblProductVersion);
			groupBox3.Location = new Point(419, 87);
			groupBox3.Name = "groupBox3";
			groupBox3.Size = new Size(501, 512);
			groupBox3.TabIndex = 1;
			groupBox3.TabStop = false;
		
			//
			// groupProgramLicence
			//
			groupProgramLicence.Controls.Add(this.pictureBox2);
			groupProgramLicence.Controls.Add(this.btProgramLicence);
			groupProgramLicence.Controls.Add(this.lblProgramLicence);
			groupProgramLicence.Location = new Point(46, 350);
			groupProgramLicence.Name = "groupProgramLicence";
			groupProgramLicence.Size = new Size(364, 94);
			groupProgramLicence.TabIndex = 0;
			groupProgramLicence.TabStop = false;
			groupProgramLicence.Text = "Licence";
		
			//
			// pictureBox2
			//
			pictureBox2.Image = ((Image)(resources.GetObject("pictureBox2.Image")));
			pictureBox2.Location = new Point(18, 19);
			pictureBox2.Name = "pictureBox2";
			pictureBox2.Size = new Size(42, 34);
			pictureBox2.TabIndex = 30;
			pictureBox2.TabStop = false;
		
			//
			// btProgramLicence
			//
			btProgramLicence.Location = new Point(18, 59);
			btProgramLicence.Name = "btProgramLicence";
			btProgramLicence.Size = new Size(108, 21);
			btProgramLicence.TabIndex = 0;
			btProgramLicence.Text = "Enter new Licence";
			btProgramLicence.UseVisualStyleBackColor = true;
			btProgramLicence.Click += new EventHandler(this.btProgramLicence_Click);
		
			//
			// lblProgramLicence
			//
			lblProgramLicence.AutoSize = true;
			lblProgramLicence.Location = new Point(66, 30);
			lblProgramLicence.Name = "lblProgramLicence";
			lblProgramLicence.Size = new Size(25, 13);
			lblProgramLicence.TabIndex = 28;
			lblProgramLicence.Text = "???";
		
			//
			// lblDc5Tc5
			//
			lblDc5Tc5.AutoSize = true;
			lblDc5Tc5.Location = new Point(43, 210);
			lblDc5Tc5.Name = "lblDc5Tc5";
			lblDc5Tc5.Size = new Size(155, 13);
			lblDc5Tc5.TabIndex = 5;
			lblDc5Tc5.Text = "DC and TC version comes here";
		
			//
			// btHelp
			//
			btHelp.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			btHelp.Image = ((Image)(resources.GetObject("btHelp.Image")));
			btHelp.ImageAlign = ContentAlignment.MiddleRight;
			btHelp.Location = new Point(46, 297);
			btHelp.Name = "btHelp";
			btHelp.Size = new Size(364, 47);
			btHelp.TabIndex = 1;
			btHelp.Text = " Show Manual";
			btHelp.TextImageRelation = TextImageRelation.ImageBeforeText;
			btHelp.UseVisualStyleBackColor = true;
			btHelp.Click += new EventHandler(this.mnuHelp_Click);
		
			//
			// lblProductName
			//
			lblProductName.AutoSize = true;
			lblProductName.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			lblProductName.Location = new Point(41, 33);
			lblProductName.Name = "lblProductName";
			lblProductName.Size = new Size(142, 25);
			lblProductName.TabIndex = 2;
			lblProductName.Text = "ProductName";
		
			//
			// lblProductVersion
			//
			lblProductVersion.AutoSize = true;
			lblProductVersion.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			lblProductVersion.Location = new Point(43, 76);
			lblProductVersion.Name = "lblProductVersion";
			lblProductVersion.Size = new Size(99, 18);
			lblProductVersion.TabIndex = 2;
			lblProductVersion.Text = "Version = ???";
		
			//
			// tabLocReports
			//
			tabLocReports.Controls.Add(this.groupBox6);
			tabLocReports.ImageKey = "reports";
			tabLocReports.Location = new Point(4, 23);
			tabLocReports.Name = "tabLocReports";
			tabLocReports.Padding = new System.Windows.Forms.Padding(3);
			tabLocReports.Size = new Size(1275, 638);
			tabLocReports.TabIndex = 6;
			tabLocReports.Text = "Local Reports";
			tabLocReports.UseVisualStyleBackColor = true;
			tabLocReports.Enter += new EventHandler(this.tabLocReports_Enter);
		
			//
			// groupBox6
			//
			groupBox6.Controls.Add(this.splitLocReport);
			groupBox6.Controls.Add(this.lbLocalReports);
			groupBox6.Dock = DockStyle.Fill;
			groupBox6.Location = new Point(3, 3);
			groupBox6.Name = "groupBox6";
			groupBox6.Size = new Size(1269, 632);
			groupBox6.TabIndex = 0;
			groupBox6.TabStop = false;
		
			//
			// splitLocReport
			//
			splitLocReport.Dock = DockStyle.Fill;
			splitLocReport.Location = new Point(3, 72);
			splitLocReport.Name = "splitLocReport";
		
			//
			// splitLocReport.Panel1
			//
			splitLocReport.Panel1.Controls.Add(this.groupBox9);
		
			//
			// splitLocReport.Panel2
			//
			splitLocReport.Panel2.Controls.Add(this.groupBox7);
			splitLocReport.Size = new Size(1263, 557);
			splitLocReport.SplitterDistance = 518;
			splitLocReport.TabIndex = 1;
		
			//
			// groupBox9
			//
			groupBox9.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
			groupBox9.Controls.Add(this.splitContainer4);
			groupBox9.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((0)));
			groupBox9.Location = new Point(3, 3);
			groupBox9.Name = "groupBox9";
			groupBox9.Size = new Size(513, 553);
			groupBox9.TabIndex = 2;
			groupBox9.TabStop = false;
			groupBox9.Text = "File";
		
			//
			// splitContainer4
			//
			splitContainer4.Dock = DockStyle.Fill;
			splitContainer4.Location = new Point(3, 16);
			splitContainer4.Name = "splitContainer4";
			splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
		
			//
			// splitContainer4.Panel1
			//
			splitContainer4.Panel1.Controls.Add(this.label14);
			splitContainer4.Panel1.Controls.Add(this.tbLocReportFileProd);
		
			//
			// splitContainer4.Panel2
			//
			splitContainer4.Panel2.Controls.Add(this.label17);
			splitContainer4.Panel2.Controls.Add(this.tbLocReportFileProdDwnl);
			splitContainer4.Size = new Size(507, 534);
			splitContainer4.SplitterDistance = 269;
			splitContainer4.TabIndex = 1;
		
			//
			// label14
			//
			label14.AutoSize = true;
			label14.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			label14.Location = new Point(3, 10);
			label14.Name = "label14";
			label14.Size = new Size(154, 13);
			label14.TabIndex = 1;
			label14.Text = "As defined in Product Connect:";
		
			//
			// tbLocReportFileProd
			//
			tbLocReportFileProd.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			tbLocReportFileProd.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			tbLocReportFileProd.Location = new Point(3, 26);
			tbLocReportFileProd.Multiline = true;
			tbLocReportFileProd.Name = "tbLocReportFileProd";
			tbLocReportFileProd.ReadOnly = true;
			tbLocReportFileProd.ScrollBars = ScrollBars.Vertical;
			tbLocReportFileProd.Size = new Size(501, 240);
			tbLocReportFileProd.TabIndex = 0;
		
			//
			// label17
			//
			label17.AutoSize = true;
			label17.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			label17.Location = new Point(3, 6);
			label17.Name = "label17";
			label17.Size = new Size(134, 13);
			label17.TabIndex = 1;
			label17.Text = "What is really downloaded:";
		
			//
			// tbLocReportFileProdDwnl
			//
			tbLocReportFileProdDwnl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			tbLocReportFileProdDwnl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			tbLocReportFileProdDwnl.Location = new Point(3, 22);
			tbLocReportFileProdDwnl.Multiline = true;
			tbLocReportFileProdDwnl.Name = "tbLocReportFileProdDwnl";
			tbLocReportFileProdDwnl.ReadOnly = true;
			tbLocReportFileProdDwnl.ScrollBars = ScrollBars.Vertical;
			tbLocReportFileProdDwnl.Size = new Size(501, 229);
			tbLocReportFileProdDwnl.TabIndex = 0;
		
			//
			// groupBox7
			//
			groupBox7.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
			groupBox7.Controls.Add(this.btLocReportPostAndDelete);
			groupBox7.Controls.Add(this.btLocReportPost);
			groupBox7.Controls.Add(this.splitContainer3);
			groupBox7.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((0)));
			groupBox7.Location = new Point(3, 3);
			groupBox7.Name = "groupBox7";
			groupBox7.Size = new Size(725, 553);
			groupBox7.TabIndex = 1;
			groupBox7.TabStop = false;
			groupBox7.Text = "Post";
		
			//
			// btLocReportPostAndDelete
			//
			btLocReportPostAndDelete.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
			btLocReportPostAndDelete.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((0)));
			btLocReportPostAndDelete.Image = ((Image)(resources.GetObject("btLocReportPostAndDelete.Image")));
			btLocReportPostAndDelete.Location = new Point(653, 103);
			btLocReportPostAndDelete.Name = "btLocReportPostAndDelete";
			btLocReportPostAndDelete.Size = new Size(66, 65);
			btLocReportPostAndDelete.TabIndex = 2;
			btLocReportPostAndDelete.Text = "Post and\r\nDelete";
			btLocReportPostAndDelete.TextImageRelation = TextImageRelation.TextAboveImage;
			btLocReportPostAndDelete.UseVisualStyleBackColor = true;
			btLocReportPostAndDelete.Click += new EventHandler(this.btLocReportPostAndDelete_Click);
		
			//
			// btLocReportPost
			//
			btLocReportPost.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
			btLocReportPost.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((0)));
			btLocReportPost.Image = ((Image)(resources.GetObject("btLocReportPost.Image")));
			btLocReportPost.Location = new Point(653, 42);
			btLocReportPost.Name = "btLocReportPost";
			btLocReportPost.Size = new Size(66, 55);
			btLocReportPost.TabIndex = 2;
			btLocReportPost.Text = "Post";
			btLocReportPost.TextImageRelation = TextImageRelation.TextAboveImage;
			btLocReportPost.UseVisualStyleBackColor = true;
			btLocReportPost.Click += new EventHandler(this.btLocReportPost_Click);
		
			//
			// splitContainer3
			//
			splitContainer3.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
			splitContainer3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			splitContainer3.Location = new Point(6, 19);
			splitContainer3.Name = "splitContainer3";
			splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
		
			//
			// splitContainer3.Panel1
			//
			splitContainer3.Panel1.Controls.Add(this.label31);
			splitContainer3.Panel1.Controls.Add(this.tbLocReportPostProd);
			splitContainer3.Panel1.Controls.Add(this.rbLocReportPostProdProd);
			splitContainer3.Panel1.Controls.Add(this.rbLocReportPostProdServ);
			splitContainer3.Panel1.Controls.Add(this.rbLocReportPostProdFile);
		
			//
			// splitContainer3.Panel2
			//
			splitContainer3.Panel2.Controls.Add(this.label30);
			splitContainer3.Panel2.Controls.Add(this.tbLocReportPostProdDwnl);
			splitContainer3.Panel2.Controls.Add(this.rbLocReportPostProdDwnlServ);
			splitContainer3.Panel2.Controls.Add(this.rbLocReportPostProdDwnlFile);
			splitContainer3.Size = new Size(641, 529);
			splitContainer3.SplitterDistance = 264;
			splitContainer3.TabIndex = 0;
		
			//
			// label31
			//
			label31.AutoSize = true;
			label31.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			label31.Location = new Point(116, 7);
			label31.Name = "label31";
			label31.Size = new Size(154, 13);
			label31.TabIndex = 1;
			label31.Text = "As defined in Product Connect:";
		
			//
			// tbLocReportPostProd
			//
			tbLocReportPostProd.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			tbLocReportPostProd.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			tbLocReportPostProd.Location = new Point(120, 23);
			tbLocReportPostProd.Multiline = true;
			tbLocReportPostProd.Name = "tbLocReportPostProd";
			tbLocReportPostProd.ReadOnly = true;
			tbLocReportPostProd.ScrollBars = ScrollBars.Vertical;
			tbLocReportPostProd.Size = new Size(517, 237);
			tbLocReportPostProd.TabIndex = 0;
		
			//
			// rbLocReportPostProdProd
			//
			rbLocReportPostProdProd.AutoSize = true;
			rbLocReportPostProdProd.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			rbLocReportPostProdProd.Location = new Point(12, 47);
			rbLocReportPostProdProd.Name = "rbLocReportPostProdProd";
			rbLocReportPostProdProd.Size = new Size(102, 17);
			rbLocReportPostProdProd.TabIndex = 1;
			rbLocReportPostProdProd.TabStop = true;
			rbLocReportPostProdProd.Text = "ProductConnect";
			rbLocReportPostProdProd.UseVisualStyleBackColor = true;
			rbLocReportPostProdProd.CheckedChanged += new EventHandler(this.rbLocReportPostProdProd_CheckedChanged);
		
			//
			// rbLocReportPostProdServ
			//
			rbLocReportPostProdServ.AutoSize = true;
			rbLocReportPostProdServ.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			rbLocReportPostProdServ.Location = new Point(12, 70);
			rbLocReportPostProdServ.Name = "rbLocReportPostProdServ";
			rbLocReportPostProdServ.Size = new Size(101, 17);
			rbLocReportPostProdServ.TabIndex = 1;
			rbLocReportPostProdServ.TabStop = true;
			rbLocReportPostProdServ.Text = "ServiceConnect";
			rbLocReportPostProdServ.UseVisualStyleBackColor = true;
			rbLocReportPostProdServ.CheckedChanged += new EventHandler(this.rbLocReportPostProdServ_CheckedChanged);
		
			//
			// rbLocReportPostProdFile
			//
			rbLocReportPostProdFile.AutoSize = true;
			rbLocReportPostProdFile.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			rbLocReportPostProdFile.Location = new Point(12, 24);
			rbLocReportPostProdFile.Name = "rbLocReportPostProdFile";
			rbLocReportPostProdFile.Size = new Size(41, 17);
			rbLocReportPostProdFile.TabIndex = 1;
			rbLocReportPostProdFile.TabStop = true;
			rbLocReportPostProdFile.Text = "File";
			rbLocReportPostProdFile.UseVisualStyleBackColor = true;
			rbLocReportPostProdFile.CheckedChanged += new EventHandler(this.rbLocReportPostProdFile_CheckedChanged);
		
			//
			// label30
			//
			label30.AutoSize = true;
			label30.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			label30.Location = new Point(117, 7);
			label30.Name = "label30";
			label30.Size = new Size(134, 13);
			label30.TabIndex = 1;
			label30.Text = "What is really downloaded:";
		
			//
			// tbLocReportPostProdDwnl
			//
			tbLocReportPostProdDwnl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			tbLocReportPostProdDwnl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			tbLocReportPostProdDwnl.Location = new Point(119, 23);
			tbLocReportPostProdDwnl.Multiline = true;
			tbLocReportPostProdDwnl.Name = "tbLocReportPostProdDwnl";
			tbLocReportPostProdDwnl.ReadOnly = true;
			tbLocReportPostProdDwnl.ScrollBars = ScrollBars.Vertical;
			tbLocReportPostProdDwnl.Size = new Size(518, 226);
			tbLocReportPostProdDwnl.TabIndex = 0;
		
			//
			// rbLocReportPostProdDwnlServ
			//
			rbLocReportPostProdDwnlServ.AutoSize = true;
			rbLocReportPostProdDwnlServ.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			rbLocReportPostProdDwnlServ.Location = new Point(12, 47);
			rbLocReportPostProdDwnlServ.Name = "rbLocReportPostProdDwnlServ";
			rbLocReportPostProdDwnlServ.Size = new Size(101, 17);
			rbLocReportPostProdDwnlServ.TabIndex = 1;
			rbLocReportPostProdDwnlServ.TabStop = true;
			rbLocReportPostProdDwnlServ.Text = "ServiceConnect";
			rbLocReportPostProdDwnlServ.UseVisualStyleBackColor = true;
			rbLocReportPostProdDwnlServ.CheckedChanged += new EventHandler(this.rbLocReportPostProdDwnlServ_CheckedChanged);
		
			//
			// rbLocReportPostProdDwnlFile
			//
			rbLocReportPostProdDwnlFile.AutoSize = true;
			rbLocReportPostProdDwnlFile.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0)));
			rbLocReportPostProdDwnlFile.Location = new Point(12, 24);
			rbLocReportPostProdDwnlFile.Name = "rbLocReportPostProdDwnlFile";
			rbLocReportPostProdDwnlFile.Size = new Size(41, 17);
			rbLocReportPostProdDwnlFile.TabIndex = 1;
			rbLocReportPostProdDwnlFile.TabStop = true;
			rbLocReportPostProdDwnlFile.Text = "File";
			rbLocReportPostProdDwnlFile.UseVisualStyleBackColor = true;
		}
	}
}
