namespace Modi5
{
	partial class UcPassport
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcPassport));
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.tbInfoText = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.txtMemMap = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtDownloadDate = new System.Windows.Forms.TextBox();
			this.txtDownloadProgram = new System.Windows.Forms.TextBox();
			this.txtText_Core = new System.Windows.Forms.TextBox();
			this.txtData_Core = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.tbBrand = new System.Windows.Forms.TextBox();
			this.txtSerial = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.txtModelAndGen = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.groupFO = new System.Windows.Forms.GroupBox();
			this.FFVGrid = new telvedor.Core5Grid();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.txtDbFileName = new System.Windows.Forms.TextBox();
			this.txtDb = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtControllerType = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.txtWebApp = new System.Windows.Forms.TextBox();
			this.txtOs = new System.Windows.Forms.TextBox();
			this.txtApp = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupUsedMem = new System.Windows.Forms.GroupBox();
			this.lblSizeOD = new System.Windows.Forms.Label();
			this.lblSizeResources = new System.Windows.Forms.Label();
			this.lblSizeWebsite = new System.Windows.Forms.Label();
			this.lblSizePassport = new System.Windows.Forms.Label();
			this.pBarSizeOD = new System.Windows.Forms.ProgressBar();
			this.label17 = new System.Windows.Forms.Label();
			this.pBarSizeResources = new System.Windows.Forms.ProgressBar();
			this.lblRes = new System.Windows.Forms.Label();
			this.pbarSizeWebsite = new System.Windows.Forms.ProgressBar();
			this.label7 = new System.Windows.Forms.Label();
			this.pBarSizePassport = new System.Windows.Forms.ProgressBar();
			this.label4 = new System.Windows.Forms.Label();
			this.groupHistory = new System.Windows.Forms.GroupBox();
			this.btDiff = new System.Windows.Forms.Button();
			this.HistGrid = new telvedor.Core5Grid();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.cmnuConfigChanges = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuCompareToOrigDl = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCompareToCustDl = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCompareToCs5 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCompareToCont = new System.Windows.Forms.ToolStripMenuItem();
			this.groupBox6.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupFO.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupUsedMem.SuspendLayout();
			this.groupHistory.SuspendLayout();
			this.cmnuConfigChanges.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.tbInfoText);
			this.groupBox6.Controls.Add(this.label16);
			this.groupBox6.Controls.Add(this.txtMemMap);
			this.groupBox6.Controls.Add(this.label5);
			this.groupBox6.Controls.Add(this.txtDownloadDate);
			this.groupBox6.Controls.Add(this.txtDownloadProgram);
			this.groupBox6.Controls.Add(this.txtText_Core);
			this.groupBox6.Controls.Add(this.txtData_Core);
			this.groupBox6.Controls.Add(this.label14);
			this.groupBox6.Controls.Add(this.label11);
			this.groupBox6.Controls.Add(this.label12);
			this.groupBox6.Controls.Add(this.label13);
			this.groupBox6.Location = new System.Drawing.Point(6, 213);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(391, 146);
			this.groupBox6.TabIndex = 12;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Original Download";
			// 
			// tbInfoText
			// 
			this.tbInfoText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tbInfoText.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbInfoText.Location = new System.Drawing.Point(125, 114);
			this.tbInfoText.Name = "tbInfoText";
			this.tbInfoText.ReadOnly = true;
			this.tbInfoText.Size = new System.Drawing.Size(260, 13);
			this.tbInfoText.TabIndex = 1;
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(67, 114);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(52, 13);
			this.label16.TabIndex = 0;
			this.label16.Text = "Info Text:";
			// 
			// txtMemMap
			// 
			this.txtMemMap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtMemMap.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtMemMap.Location = new System.Drawing.Point(125, 95);
			this.txtMemMap.Name = "txtMemMap";
			this.txtMemMap.ReadOnly = true;
			this.txtMemMap.Size = new System.Drawing.Size(260, 13);
			this.txtMemMap.TabIndex = 1;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(48, 95);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(71, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Memory Map:";
			// 
			// txtDownloadDate
			// 
			this.txtDownloadDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDownloadDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtDownloadDate.Location = new System.Drawing.Point(125, 19);
			this.txtDownloadDate.Name = "txtDownloadDate";
			this.txtDownloadDate.ReadOnly = true;
			this.txtDownloadDate.Size = new System.Drawing.Size(260, 13);
			this.txtDownloadDate.TabIndex = 0;
			// 
			// txtDownloadProgram
			// 
			this.txtDownloadProgram.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDownloadProgram.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtDownloadProgram.Location = new System.Drawing.Point(125, 38);
			this.txtDownloadProgram.Name = "txtDownloadProgram";
			this.txtDownloadProgram.ReadOnly = true;
			this.txtDownloadProgram.Size = new System.Drawing.Size(260, 13);
			this.txtDownloadProgram.TabIndex = 0;
			// 
			// txtText_Core
			// 
			this.txtText_Core.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtText_Core.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtText_Core.Location = new System.Drawing.Point(125, 76);
			this.txtText_Core.Name = "txtText_Core";
			this.txtText_Core.ReadOnly = true;
			this.txtText_Core.Size = new System.Drawing.Size(260, 13);
			this.txtText_Core.TabIndex = 1;
			// 
			// txtData_Core
			// 
			this.txtData_Core.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtData_Core.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtData_Core.Location = new System.Drawing.Point(125, 57);
			this.txtData_Core.Name = "txtData_Core";
			this.txtData_Core.ReadOnly = true;
			this.txtData_Core.Size = new System.Drawing.Size(260, 13);
			this.txtData_Core.TabIndex = 1;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(60, 76);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(59, 13);
			this.label14.TabIndex = 0;
			this.label14.Text = "Text_Core:";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(58, 57);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(61, 13);
			this.label11.TabIndex = 0;
			this.label11.Text = "Data_Core:";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(86, 19);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(33, 13);
			this.label12.TabIndex = 0;
			this.label12.Text = "Date:";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(19, 38);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(100, 13);
			this.label13.TabIndex = 0;
			this.label13.Text = "Download Program:";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.tbBrand);
			this.groupBox5.Controls.Add(this.txtSerial);
			this.groupBox5.Controls.Add(this.label15);
			this.groupBox5.Controls.Add(this.label9);
			this.groupBox5.Controls.Add(this.txtModelAndGen);
			this.groupBox5.Controls.Add(this.label8);
			this.groupBox5.Location = new System.Drawing.Point(6, 13);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(391, 83);
			this.groupBox5.TabIndex = 7;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Machine";
			// 
			// tbBrand
			// 
			this.tbBrand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tbBrand.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbBrand.Location = new System.Drawing.Point(125, 57);
			this.tbBrand.Name = "tbBrand";
			this.tbBrand.ReadOnly = true;
			this.tbBrand.Size = new System.Drawing.Size(256, 13);
			this.tbBrand.TabIndex = 1;
			// 
			// txtSerial
			// 
			this.txtSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSerial.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtSerial.Location = new System.Drawing.Point(125, 38);
			this.txtSerial.Name = "txtSerial";
			this.txtSerial.ReadOnly = true;
			this.txtSerial.Size = new System.Drawing.Size(256, 13);
			this.txtSerial.TabIndex = 1;
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(81, 57);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(38, 13);
			this.label15.TabIndex = 0;
			this.label15.Text = "Brand:";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(43, 38);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(76, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "Serial Number:";
			// 
			// txtModelAndGen
			// 
			this.txtModelAndGen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtModelAndGen.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtModelAndGen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtModelAndGen.Location = new System.Drawing.Point(125, 16);
			this.txtModelAndGen.Name = "txtModelAndGen";
			this.txtModelAndGen.ReadOnly = true;
			this.txtModelAndGen.Size = new System.Drawing.Size(256, 13);
			this.txtModelAndGen.TabIndex = 0;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(80, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(39, 13);
			this.label8.TabIndex = 0;
			this.label8.Text = "Model:";
			// 
			// groupFO
			// 
			this.groupFO.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.groupFO.Controls.Add(this.FFVGrid);
			this.groupFO.Location = new System.Drawing.Point(6, 470);
			this.groupFO.Name = "groupFO";
			this.groupFO.Size = new System.Drawing.Size(391, 146);
			this.groupFO.TabIndex = 11;
			this.groupFO.TabStop = false;
			this.groupFO.Text = "Features / Options";
			// 
			// FFVGrid
			// 
			this.FFVGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.FFVGrid.BackColor1 = System.Drawing.SystemColors.Control;
			this.FFVGrid.BackColor2 = System.Drawing.SystemColors.Control;
			this.FFVGrid.BackColorBkg = System.Drawing.SystemColors.Control;
			this.FFVGrid.BoldFixedCell = false;
			this.FFVGrid.BorderStyle = FlexCell.BorderStyleEnum.None;
			this.FFVGrid.CellBorderColorFixed = System.Drawing.SystemColors.Control;
			this.FFVGrid.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("FFVGrid.CheckedImage")));
			this.FFVGrid.Cols = 2;
			this.FFVGrid.DefaultFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FFVGrid.DisplayFocusRect = false;
			this.FFVGrid.DrawMode = FlexCell.DrawModeEnum.OwnerDraw;
			this.FFVGrid.ExtendLastCol = true;
			this.FFVGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FFVGrid.Location = new System.Drawing.Point(9, 19);
			this.FFVGrid.LockButton = true;
			this.FFVGrid.MultiSelect = false;
			this.FFVGrid.Name = "FFVGrid";
			this.FFVGrid.Rows = 1;
			this.FFVGrid.SelectionMode = FlexCell.SelectionModeEnum.ByCell;
			this.FFVGrid.Size = new System.Drawing.Size(376, 121);
			this.FFVGrid.TabIndex = 0;
			this.FFVGrid.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("FFVGrid.UncheckedImage")));
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.txtDbFileName);
			this.groupBox3.Controls.Add(this.txtDb);
			this.groupBox3.Controls.Add(this.label10);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Location = new System.Drawing.Point(6, 365);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(391, 95);
			this.groupBox3.TabIndex = 10;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Database";
			// 
			// txtDbFileName
			// 
			this.txtDbFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDbFileName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtDbFileName.Location = new System.Drawing.Point(125, 42);
			this.txtDbFileName.Multiline = true;
			this.txtDbFileName.Name = "txtDbFileName";
			this.txtDbFileName.ReadOnly = true;
			this.txtDbFileName.Size = new System.Drawing.Size(260, 47);
			this.txtDbFileName.TabIndex = 0;
			// 
			// txtDb
			// 
			this.txtDb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDb.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtDb.Location = new System.Drawing.Point(125, 23);
			this.txtDb.Name = "txtDb";
			this.txtDb.ReadOnly = true;
			this.txtDb.Size = new System.Drawing.Size(260, 13);
			this.txtDb.TabIndex = 0;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(65, 42);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(54, 13);
			this.label10.TabIndex = 0;
			this.label10.Text = "FileName:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(37, 23);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(82, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Name - Version:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.txtControllerType);
			this.groupBox1.Controls.Add(this.label18);
			this.groupBox1.Controls.Add(this.txtWebApp);
			this.groupBox1.Controls.Add(this.txtOs);
			this.groupBox1.Controls.Add(this.txtApp);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(6, 102);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(391, 105);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Controller Software";
			// 
			// txtControllerType
			// 
			this.txtControllerType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtControllerType.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtControllerType.Location = new System.Drawing.Point(125, 76);
			this.txtControllerType.Name = "txtControllerType";
			this.txtControllerType.ReadOnly = true;
			this.txtControllerType.Size = new System.Drawing.Size(257, 13);
			this.txtControllerType.TabIndex = 4;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Cursor = System.Windows.Forms.Cursors.Hand;
			this.label18.Location = new System.Drawing.Point(41, 76);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(81, 13);
			this.label18.TabIndex = 3;
			this.label18.Text = "Controller Type:";
			this.toolTip1.SetToolTip(this.label18, "Click to open the website");
			// 
			// txtWebApp
			// 
			this.txtWebApp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtWebApp.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtWebApp.Location = new System.Drawing.Point(125, 57);
			this.txtWebApp.Name = "txtWebApp";
			this.txtWebApp.ReadOnly = true;
			this.txtWebApp.Size = new System.Drawing.Size(257, 13);
			this.txtWebApp.TabIndex = 2;
			// 
			// txtOs
			// 
			this.txtOs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtOs.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtOs.Location = new System.Drawing.Point(125, 38);
			this.txtOs.Name = "txtOs";
			this.txtOs.ReadOnly = true;
			this.txtOs.Size = new System.Drawing.Size(257, 13);
			this.txtOs.TabIndex = 1;
			// 
			// txtApp
			// 
			this.txtApp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtApp.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtApp.Location = new System.Drawing.Point(125, 19);
			this.txtApp.Name = "txtApp";
			this.txtApp.ReadOnly = true;
			this.txtApp.Size = new System.Drawing.Size(257, 13);
			this.txtApp.TabIndex = 0;
			this.txtApp.DoubleClick += new System.EventHandler(this.txtApp_DoubleClick);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.label3.Location = new System.Drawing.Point(34, 57);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Web Application:";
			this.toolTip1.SetToolTip(this.label3, "Click to open the website");
			this.label3.Click += new System.EventHandler(this.lblWebsite_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(26, 38);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(93, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Operating System:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(57, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Application:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.groupUsedMem);
			this.groupBox2.Controls.Add(this.groupHistory);
			this.groupBox2.Controls.Add(this.groupBox6);
			this.groupBox2.Controls.Add(this.groupBox5);
			this.groupBox2.Controls.Add(this.groupFO);
			this.groupBox2.Controls.Add(this.groupBox3);
			this.groupBox2.Controls.Add(this.groupBox1);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox2.Location = new System.Drawing.Point(0, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(920, 622);
			this.groupBox2.TabIndex = 13;
			this.groupBox2.TabStop = false;
			// 
			// groupUsedMem
			// 
			this.groupUsedMem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupUsedMem.Controls.Add(this.lblSizeOD);
			this.groupUsedMem.Controls.Add(this.lblSizeResources);
			this.groupUsedMem.Controls.Add(this.lblSizeWebsite);
			this.groupUsedMem.Controls.Add(this.lblSizePassport);
			this.groupUsedMem.Controls.Add(this.pBarSizeOD);
			this.groupUsedMem.Controls.Add(this.label17);
			this.groupUsedMem.Controls.Add(this.pBarSizeResources);
			this.groupUsedMem.Controls.Add(this.lblRes);
			this.groupUsedMem.Controls.Add(this.pbarSizeWebsite);
			this.groupUsedMem.Controls.Add(this.label7);
			this.groupUsedMem.Controls.Add(this.pBarSizePassport);
			this.groupUsedMem.Controls.Add(this.label4);
			this.groupUsedMem.Location = new System.Drawing.Point(403, 494);
			this.groupUsedMem.Name = "groupUsedMem";
			this.groupUsedMem.Size = new System.Drawing.Size(500, 122);
			this.groupUsedMem.TabIndex = 15;
			this.groupUsedMem.TabStop = false;
			this.groupUsedMem.Text = "Used Memory";
			// 
			// lblSizeOD
			// 
			this.lblSizeOD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSizeOD.AutoSize = true;
			this.lblSizeOD.Location = new System.Drawing.Point(380, 38);
			this.lblSizeOD.Name = "lblSizeOD";
			this.lblSizeOD.Size = new System.Drawing.Size(54, 13);
			this.lblSizeOD.TabIndex = 2;
			this.lblSizeOD.Text = "Loading...";
			// 
			// lblSizeResources
			// 
			this.lblSizeResources.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSizeResources.AutoSize = true;
			this.lblSizeResources.Location = new System.Drawing.Point(380, 19);
			this.lblSizeResources.Name = "lblSizeResources";
			this.lblSizeResources.Size = new System.Drawing.Size(54, 13);
			this.lblSizeResources.TabIndex = 2;
			this.lblSizeResources.Text = "Loading...";
			// 
			// lblSizeWebsite
			// 
			this.lblSizeWebsite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSizeWebsite.AutoSize = true;
			this.lblSizeWebsite.Location = new System.Drawing.Point(380, 76);
			this.lblSizeWebsite.Name = "lblSizeWebsite";
			this.lblSizeWebsite.Size = new System.Drawing.Size(35, 13);
			this.lblSizeWebsite.TabIndex = 2;
			this.lblSizeWebsite.Text = "label7";
			// 
			// lblSizePassport
			// 
			this.lblSizePassport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSizePassport.AutoSize = true;
			this.lblSizePassport.Location = new System.Drawing.Point(380, 57);
			this.lblSizePassport.Name = "lblSizePassport";
			this.lblSizePassport.Size = new System.Drawing.Size(35, 13);
			this.lblSizePassport.TabIndex = 2;
			this.lblSizePassport.Text = "label7";
			// 
			// pBarSizeOD
			// 
			this.pBarSizeOD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pBarSizeOD.BackColor = System.Drawing.Color.Gainsboro;
			this.pBarSizeOD.ForeColor = System.Drawing.Color.Gray;
			this.pBarSizeOD.Location = new System.Drawing.Point(113, 38);
			this.pBarSizeOD.Name = "pBarSizeOD";
			this.pBarSizeOD.Size = new System.Drawing.Size(261, 13);
			this.pBarSizeOD.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.pBarSizeOD.TabIndex = 1;
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(81, 38);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(26, 13);
			this.label17.TabIndex = 0;
			this.label17.Text = "OD:";
			// 
			// pBarSizeResources
			// 
			this.pBarSizeResources.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pBarSizeResources.BackColor = System.Drawing.Color.Gainsboro;
			this.pBarSizeResources.ForeColor = System.Drawing.Color.Gray;
			this.pBarSizeResources.Location = new System.Drawing.Point(113, 19);
			this.pBarSizeResources.Name = "pBarSizeResources";
			this.pBarSizeResources.Size = new System.Drawing.Size(261, 13);
			this.pBarSizeResources.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.pBarSizeResources.TabIndex = 1;
			// 
			// lblRes
			// 
			this.lblRes.AutoSize = true;
			this.lblRes.Location = new System.Drawing.Point(46, 19);
			this.lblRes.Name = "lblRes";
			this.lblRes.Size = new System.Drawing.Size(61, 13);
			this.lblRes.TabIndex = 0;
			this.lblRes.Text = "Resources:";
			// 
			// pbarSizeWebsite
			// 
			this.pbarSizeWebsite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pbarSizeWebsite.BackColor = System.Drawing.Color.Gainsboro;
			this.pbarSizeWebsite.ForeColor = System.Drawing.Color.Gray;
			this.pbarSizeWebsite.Location = new System.Drawing.Point(113, 76);
			this.pbarSizeWebsite.Name = "pbarSizeWebsite";
			this.pbarSizeWebsite.Size = new System.Drawing.Size(261, 13);
			this.pbarSizeWebsite.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.pbarSizeWebsite.TabIndex = 1;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(58, 76);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(49, 13);
			this.label7.TabIndex = 0;
			this.label7.Text = "Website:";
			// 
			// pBarSizePassport
			// 
			this.pBarSizePassport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pBarSizePassport.BackColor = System.Drawing.Color.Gainsboro;
			this.pBarSizePassport.ForeColor = System.Drawing.Color.Gray;
			this.pBarSizePassport.Location = new System.Drawing.Point(113, 57);
			this.pBarSizePassport.Name = "pBarSizePassport";
			this.pBarSizePassport.Size = new System.Drawing.Size(261, 13);
			this.pBarSizePassport.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.pBarSizePassport.TabIndex = 1;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(56, 57);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(51, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Passport:";
			// 
			// groupHistory
			// 
			this.groupHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupHistory.Controls.Add(this.btDiff);
			this.groupHistory.Controls.Add(this.HistGrid);
			this.groupHistory.Location = new System.Drawing.Point(403, 13);
			this.groupHistory.Name = "groupHistory";
			this.groupHistory.Size = new System.Drawing.Size(511, 475);
			this.groupHistory.TabIndex = 14;
			this.groupHistory.TabStop = false;
			this.groupHistory.Text = "History";
			// 
			// btDiff
			// 
			this.btDiff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btDiff.Image = ((System.Drawing.Image)(resources.GetObject("btDiff.Image")));
			this.btDiff.Location = new System.Drawing.Point(6, 427);
			this.btDiff.Name = "btDiff";
			this.btDiff.Size = new System.Drawing.Size(125, 42);
			this.btDiff.TabIndex = 17;
			this.btDiff.Text = "Show Config Changes";
			this.btDiff.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.btDiff.UseVisualStyleBackColor = true;
			this.btDiff.Click += new System.EventHandler(this.btDiff_Click);
			// 
			// HistGrid
			// 
			this.HistGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.HistGrid.BackColorBkg = System.Drawing.SystemColors.Control;
			this.HistGrid.BoldFixedCell = false;
			this.HistGrid.BorderStyle = FlexCell.BorderStyleEnum.None;
			this.HistGrid.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("HistGrid.CheckedImage")));
			this.HistGrid.Cols = 7;
			this.HistGrid.DefaultFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.HistGrid.DisplayFocusRect = false;
			this.HistGrid.DrawMode = FlexCell.DrawModeEnum.OwnerDraw;
			this.HistGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.HistGrid.Location = new System.Drawing.Point(6, 19);
			this.HistGrid.LockButton = true;
			this.HistGrid.MultiSelect = false;
			this.HistGrid.Name = "HistGrid";
			this.HistGrid.Rows = 1;
			this.HistGrid.SelectionMode = FlexCell.SelectionModeEnum.ByCell;
			this.HistGrid.Size = new System.Drawing.Size(499, 402);
			this.HistGrid.TabIndex = 13;
			this.HistGrid.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("HistGrid.UncheckedImage")));
			this.HistGrid.OwnerDrawCell += new FlexCell.Grid.OwnerDrawCellEventHandler(this.HistGrid_OwnerDrawCell);
			// 
			// cmnuConfigChanges
			// 
			this.cmnuConfigChanges.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuCompareToOrigDl,
			this.mnuCompareToCustDl,
			this.toolStripMenuItem1,
			this.mnuCompareToCs5,
			this.mnuCompareToCont});
			this.cmnuConfigChanges.Name = "cmnuConfigChanges";
			this.cmnuConfigChanges.Size = new System.Drawing.Size(263, 98);
			// 
			// mnuCompareToOrigDl
			// 
			this.mnuCompareToOrigDl.Image = ((System.Drawing.Image)(resources.GetObject("mnuCompareToOrigDl.Image")));
			this.mnuCompareToOrigDl.Name = "mnuCompareToOrigDl";
			this.mnuCompareToOrigDl.Size = new System.Drawing.Size(262, 22);
			this.mnuCompareToOrigDl.Text = "Compare to original settings";
			this.mnuCompareToOrigDl.ToolTipText = "Factory settings after first download";
			this.mnuCompareToOrigDl.Click += new System.EventHandler(this.mnuCompareToOrigDl_Click);
			// 
			// mnuCompareToCustDl
			// 
			this.mnuCompareToCustDl.Image = ((System.Drawing.Image)(resources.GetObject("mnuCompareToCustDl.Image")));
			this.mnuCompareToCustDl.Name = "mnuCompareToCustDl";
			this.mnuCompareToCustDl.Size = new System.Drawing.Size(262, 22);
			this.mnuCompareToCustDl.Text = "Compare to custom design settings";
			this.mnuCompareToCustDl.ToolTipText = "Factory settings after custom design modifications (replaces orignal settings)";
			this.mnuCompareToCustDl.Visible = false;
			this.mnuCompareToCustDl.Click += new System.EventHandler(this.mnuCompareToCustDl_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(259, 6);
			// 
			// mnuCompareToCs5
			// 
			this.mnuCompareToCs5.Image = ((System.Drawing.Image)(resources.GetObject("mnuCompareToCs5.Image")));
			this.mnuCompareToCs5.Name = "mnuCompareToCs5";
			this.mnuCompareToCs5.Size = new System.Drawing.Size(262, 22);
			this.mnuCompareToCs5.Text = "Compare to cs5";
			this.mnuCompareToCs5.ToolTipText = "Compare settings to a local saved cs5 file";
			this.mnuCompareToCs5.Click += new System.EventHandler(this.mnuCompareToCs5_Click);
			// 
			// mnuCompareToCont
			// 
			this.mnuCompareToCont.Image = ((System.Drawing.Image)(resources.GetObject("mnuCompareToCont.Image")));
			this.mnuCompareToCont.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuCompareToCont.Name = "mnuCompareToCont";
			this.mnuCompareToCont.Size = new System.Drawing.Size(262, 22);
			this.mnuCompareToCont.Text = "Compare to connected controller";
			this.mnuCompareToCont.ToolTipText = "Compare settings to a connected mk5 controller";
			this.mnuCompareToCont.Click += new System.EventHandler(this.mnuCompareToCont_Click);
			// 
			// UcPassport
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox2);
			this.Name = "UcPassport";
			this.Size = new System.Drawing.Size(920, 622);
			this.Enter += new System.EventHandler(this.UcPassport_Enter);
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupFO.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupUsedMem.ResumeLayout(false);
			this.groupUsedMem.PerformLayout();
			this.groupHistory.ResumeLayout(false);
			this.cmnuConfigChanges.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.TextBox txtMemMap;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtDownloadDate;
		private System.Windows.Forms.TextBox txtDownloadProgram;
		private System.Windows.Forms.TextBox txtText_Core;
		private System.Windows.Forms.TextBox txtData_Core;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.TextBox txtSerial;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtModelAndGen;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.GroupBox groupFO;
		private telvedor.Core5Grid FFVGrid;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox txtDbFileName;
		private System.Windows.Forms.TextBox txtDb;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtWebApp;
		private System.Windows.Forms.TextBox txtOs;
		private System.Windows.Forms.TextBox txtApp;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupHistory;
		private telvedor.Core5Grid HistGrid;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.GroupBox groupUsedMem;
		private System.Windows.Forms.Label lblSizePassport;
		private System.Windows.Forms.ProgressBar pBarSizePassport;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lblSizeWebsite;
		private System.Windows.Forms.ProgressBar pbarSizeWebsite;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lblSizeOD;
		private System.Windows.Forms.Label lblSizeResources;
		private System.Windows.Forms.ProgressBar pBarSizeOD;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.ProgressBar pBarSizeResources;
		private System.Windows.Forms.Label lblRes;
		private System.Windows.Forms.Button btDiff;
		private System.Windows.Forms.TextBox tbBrand;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox tbInfoText;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.ContextMenuStrip cmnuConfigChanges;
		private System.Windows.Forms.ToolStripMenuItem mnuCompareToOrigDl;
		private System.Windows.Forms.ToolStripMenuItem mnuCompareToCs5;
		private System.Windows.Forms.ToolStripMenuItem mnuCompareToCont;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem mnuCompareToCustDl;
		private System.Windows.Forms.TextBox txtControllerType;
		private System.Windows.Forms.Label label18;
	}
}
