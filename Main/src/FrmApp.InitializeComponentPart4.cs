using System;
using System.Drawing;
using System.Windows.Forms;
using Main.Forms;

namespace Main
{
    public partial class FrmApp : Form, IMainForm
    {
        /// <summary>
        /// Lays out the rest of the test settings, the advanced (connection) settings and the
        /// Tools tab: its sub-tabs, the Repair tabs (boot to run, reset IP, COP update, hardware
        /// test) and their handlers.
        /// </summary>
        private void InitializeComponentPart4()
        {
            this.lblBootToRunActive.Click += new EventHandler(this.lblBootToRunActive_Click);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Name = "label21";
            this.label21.Size = new Size(33, 13);
            this.label21.TabIndex = 8;
            this.label21.Text = "hours";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new Point(96, 51);
            this.label20.Name = "label20";
            this.label20.Size = new Size(55, 13);
            this.label20.TabIndex = 7;
            this.label20.Text = "Test time:";
            // 
            // nmrTestTime
            // 
            this.nmrTestTime.Location = new Point(157, 49);
            this.nmrTestTime.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nmrTestTime.Name = "nmrTestTime";
            this.nmrTestTime.Size = new Size(44, 20);
            this.nmrTestTime.TabIndex = 2;
            this.nmrTestTime.Value = new decimal(new int[] { 24, 0, 0, 0 });
            // 
            // btSpecTestUnits
            // 
            this.btSpecTestUnits.Location = new Point(343, 72);
            this.btSpecTestUnits.Name = "btSpecTestUnits";
            this.btSpecTestUnits.Size = new Size(50, 23);
            this.btSpecTestUnits.TabIndex = 6;
            this.btSpecTestUnits.Text = "...";
            this.toolTip1.SetToolTip(this.btSpecTestUnits, "Choose the units of the special test");
            this.btSpecTestUnits.UseVisualStyleBackColor = true;
            this.btSpecTestUnits.Click += new EventHandler(this.btSpecTestUnits_Click);
            // 
            // cboTestLanguage
            // 
            this.cboTestLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboTestLanguage.Location = new Point(157, 21);
            this.cboTestLanguage.Name = "cboTestLanguage";
            this.cboTestLanguage.Size = new Size(121, 21);
            this.cboTestLanguage.TabIndex = 1;
            this.cboTestLanguage.SelectionChangeCommitted += new EventHandler(this.cboTestLanguage_SelectionChangeCommitted);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(92, 77);
            this.label6.Name = "label6";
            this.label6.Size = new Size(59, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "Test units:";
            // 
            // tbTestUnits
            // 
            this.tbTestUnits.Location = new Point(157, 74);
            this.tbTestUnits.Name = "tbTestUnits";
            this.tbTestUnits.ReadOnly = true;
            this.tbTestUnits.Size = new Size(180, 20);
            this.tbTestUnits.TabIndex = 5;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new Point(72, 24);
            this.label19.Name = "label19";
            this.label19.Size = new Size(79, 13);
            this.label19.TabIndex = 0;
            this.label19.Text = "Test language:";
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.groupBox4.Controls.Add(this.tbVSDtimeout);
            this.groupBox4.Controls.Add(this.label58);
            this.groupBox4.Controls.Add(this.label57);
            this.groupBox4.Controls.Add(this.cbVerifyFTP);
            this.groupBox4.Controls.Add(this.label28);
            this.groupBox4.Controls.Add(this.tbResetTimeout);
            this.groupBox4.Controls.Add(this.label29);
            this.groupBox4.Controls.Add(this.cbAllowPing);
            this.groupBox4.Controls.Add(this.label25);
            this.groupBox4.Controls.Add(this.tbTCPtimeout);
            this.groupBox4.Controls.Add(this.label22);
            this.groupBox4.Controls.Add(this.txtDefaultControllerIP);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Location = new Point(8, 191);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(1264, 85);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Advanced Settings";
            // 
            // tbVSDtimeout
            // 
            this.tbVSDtimeout.Location = new Point(400, 50);
            this.tbVSDtimeout.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.tbVSDtimeout.Name = "tbVSDtimeout";
            this.tbVSDtimeout.Size = new Size(50, 20);
            this.tbVSDtimeout.TabIndex = 5;
            this.toolTip1.SetToolTip(this.tbVSDtimeout, "Number of attempts to read the drive identifier of the controller");
            this.tbVSDtimeout.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label58
            // 
            this.label58.AutoSize = true;
            this.label58.Location = new Point(456, 52);
            this.label58.Name = "label58";
            this.label58.Size = new Size(27, 13);
            this.label58.TabIndex = 12;
            this.label58.Text = "tries";
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.Location = new Point(320, 52);
            this.label57.Name = "label57";
            this.label57.Size = new Size(70, 13);
            this.label57.TabIndex = 11;
            this.label57.Text = "VSD timeout:";
            // 
            // cbVerifyFTP
            // 
            this.cbVerifyFTP.AutoSize = true;
            this.cbVerifyFTP.Location = new Point(240, 51);
            this.cbVerifyFTP.Name = "cbVerifyFTP";
            this.cbVerifyFTP.Size = new Size(74, 17);
            this.cbVerifyFTP.TabIndex = 4;
            this.cbVerifyFTP.Text = "Verify FTP";
            this.toolTip1.SetToolTip(this.cbVerifyFTP, "Every file sent by FTP is read back and compared");
            this.cbVerifyFTP.UseVisualStyleBackColor = true;
            this.cbVerifyFTP.Click += new EventHandler(this.cbVerifyFTP_Click);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new Point(500, 24);
            this.label28.Name = "label28";
            this.label28.Size = new Size(76, 13);
            this.label28.TabIndex = 9;
            this.label28.Text = "Reset timeout:";
            // 
            // tbResetTimeout
            // 
            this.tbResetTimeout.Location = new Point(585, 22);
            this.tbResetTimeout.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.tbResetTimeout.Name = "tbResetTimeout";
            this.tbResetTimeout.Size = new Size(50, 20);
            this.tbResetTimeout.TabIndex = 2;
            this.toolTip1.SetToolTip(this.tbResetTimeout, "Seconds to wait for the controller after a reset");
            this.tbResetTimeout.Value = new decimal(new int[] { 150, 0, 0, 0 });
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new Point(641, 24);
            this.label29.Name = "label29";
            this.label29.Size = new Size(12, 13);
            this.label29.TabIndex = 10;
            this.label29.Text = "s";
            // 
            // cbAllowPing
            // 
            this.cbAllowPing.AutoSize = true;
            this.cbAllowPing.Location = new Point(157, 51);
            this.cbAllowPing.Name = "cbAllowPing";
            this.cbAllowPing.Size = new Size(75, 17);
            this.cbAllowPing.TabIndex = 3;
            this.cbAllowPing.Text = "Allow ping";
            this.toolTip1.SetToolTip(this.cbAllowPing, "The controller is pinged before it is connected");
            this.cbAllowPing.UseVisualStyleBackColor = true;
            this.cbAllowPing.Click += new EventHandler(this.cbAllowPing_Click);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new Point(456, 24);
            this.label25.Name = "label25";
            this.label25.Size = new Size(12, 13);
            this.label25.TabIndex = 8;
            this.label25.Text = "s";
            // 
            // tbTCPtimeout
            // 
            this.tbTCPtimeout.Location = new Point(400, 22);
            this.tbTCPtimeout.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.tbTCPtimeout.Name = "tbTCPtimeout";
            this.tbTCPtimeout.Size = new Size(50, 20);
            this.tbTCPtimeout.TabIndex = 1;
            this.toolTip1.SetToolTip(this.tbTCPtimeout, "Seconds to wait for an answer of the controller");
            this.tbTCPtimeout.Value = new decimal(new int[] { 30, 0, 0, 0 });
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new Point(320, 24);
            this.label22.Name = "label22";
            this.label22.Size = new Size(70, 13);
            this.label22.TabIndex = 7;
            this.label22.Text = "TCP timeout:";
            // 
            // txtDefaultControllerIP
            // 
            this.txtDefaultControllerIP.BackColor = SystemColors.Window;
            this.txtDefaultControllerIP.Location = new Point(157, 21);
            this.txtDefaultControllerIP.Name = "txtDefaultControllerIP";
            this.txtDefaultControllerIP.ReadOnly = true;
            this.txtDefaultControllerIP.Size = new Size(120, 20);
            this.txtDefaultControllerIP.TabIndex = 0;
            this.toolTip1.SetToolTip(this.txtDefaultControllerIP, "Click to change the IP address of the controller");
            this.txtDefaultControllerIP.Click += new EventHandler(this.tbDefaultControllerIP_Click);
            this.txtDefaultControllerIP.TextChanged += new EventHandler(this.tbDefaultControllerIP_TextChanged);
            this.txtDefaultControllerIP.KeyPress += new KeyPressEventHandler(this.tbDefaultControllerIP_KeyPress);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(43, 24);
            this.label11.Name = "label11";
            this.label11.Size = new Size(108, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "Default controller IP:";
            // 
            // tabTools
            // 
            this.tabTools.Controls.Add(this.tabControlTools);
            this.tabTools.ImageKey = "repair.ico";
            this.tabTools.Location = new Point(4, 23);
            this.tabTools.Name = "tabTools";
            this.tabTools.Padding = new Padding(3);
            this.tabTools.Size = new Size(1275, 638);
            this.tabTools.TabIndex = 4;
            this.tabTools.Text = "Tools  ";
            this.tabTools.UseVisualStyleBackColor = true;
            // 
            // tabControlTools
            // 
            this.tabControlTools.Appearance = TabAppearance.FlatButtons;
            this.tabControlTools.Controls.Add(this.tabRepair);
            this.tabControlTools.Controls.Add(this.tabRemoteControl);
            this.tabControlTools.Controls.Add(this.tabControllerInfo);
            this.tabControlTools.Controls.Add(this.tabEsCompCommissioning);
            this.tabControlTools.Controls.Add(this.tabGwCommissioning);
            this.tabControlTools.Controls.Add(this.tabEsDryerCommissioning);
            this.tabControlTools.Controls.Add(this.tabCiCommissioning);
            this.tabControlTools.Controls.Add(this.tabWeekTimers);
            this.tabControlTools.Controls.Add(this.tabSecurity);
            this.tabControlTools.Dock = DockStyle.Fill;
            this.tabControlTools.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.tabControlTools.ImageList = this.imageList1;
            this.tabControlTools.Location = new Point(3, 3);
            this.tabControlTools.Name = "tabControlTools";
            this.tabControlTools.SelectedIndex = 0;
            this.tabControlTools.Size = new Size(1269, 632);
            this.tabControlTools.SizeMode = TabSizeMode.FillToRight;
            this.tabControlTools.TabIndex = 0;
            this.tabControlTools.DrawItem += new DrawItemEventHandler(this.tabcontrolTools_DrawItem);
            // 
            // tabRepair
            // 
            this.tabRepair.Controls.Add(this.tabsRepair);
            this.tabRepair.ImageKey = "repair.ico";
            this.tabRepair.Location = new Point(4, 26);
            this.tabRepair.Name = "tabRepair";
            this.tabRepair.Padding = new Padding(3);
            this.tabRepair.Size = new Size(1261, 602);
            this.tabRepair.TabIndex = 0;
            this.tabRepair.Text = "Repair  ";
            this.tabRepair.UseVisualStyleBackColor = true;
            // 
            // tabsRepair
            // 
            this.tabsRepair.Controls.Add(this.tabAutoBootToRun);
            this.tabsRepair.Controls.Add(this.tabBootToRun);
            this.tabsRepair.Controls.Add(this.tabResetIP);
            this.tabsRepair.Controls.Add(this.tabUpdateCOP);
            this.tabsRepair.Controls.Add(this.tabHardwareTest);
            this.tabsRepair.Dock = DockStyle.Fill;
            this.tabsRepair.Location = new Point(3, 3);
            this.tabsRepair.Name = "tabsRepair";
            this.tabsRepair.SelectedIndex = 0;
            this.tabsRepair.Size = new Size(1255, 596);
            this.tabsRepair.TabIndex = 0;
            // 
            // tabAutoBootToRun
            // 
            this.tabAutoBootToRun.Controls.Add(this.rtbAutoBootToRun);
            this.tabAutoBootToRun.Controls.Add(this.label53);
            this.tabAutoBootToRun.Controls.Add(this.btnAutoStartBootToRun);
            this.tabAutoBootToRun.Location = new Point(4, 22);
            this.tabAutoBootToRun.Name = "tabAutoBootToRun";
            this.tabAutoBootToRun.Padding = new Padding(3);
            this.tabAutoBootToRun.Size = new Size(1247, 570);
            this.tabAutoBootToRun.TabIndex = 0;
            this.tabAutoBootToRun.Text = "Auto Boot To Run";
            this.tabAutoBootToRun.UseVisualStyleBackColor = true;
            // 
            // rtbAutoBootToRun
            // 
            this.rtbAutoBootToRun.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.rtbAutoBootToRun.BackColor = SystemColors.Window;
            this.rtbAutoBootToRun.BorderStyle = BorderStyle.None;
            this.rtbAutoBootToRun.Location = new Point(20, 110);
            this.rtbAutoBootToRun.Name = "rtbAutoBootToRun";
            this.rtbAutoBootToRun.ReadOnly = true;
            this.rtbAutoBootToRun.Size = new Size(1207, 440);
            this.rtbAutoBootToRun.TabIndex = 2;
            this.rtbAutoBootToRun.Text = "";
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label53.Location = new Point(20, 20);
            this.label53.Name = "label53";
            this.label53.Size = new Size(150, 20);
            this.label53.TabIndex = 1;
            this.label53.Text = "Auto Boot To Run";
            // 
            // btnAutoStartBootToRun
            // 
            this.btnAutoStartBootToRun.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnAutoStartBootToRun.Location = new Point(20, 55);
            this.btnAutoStartBootToRun.Name = "btnAutoStartBootToRun";
            this.btnAutoStartBootToRun.Size = new Size(246, 40);
            this.btnAutoStartBootToRun.TabIndex = 0;
            this.btnAutoStartBootToRun.Text = "Start";
            this.btnAutoStartBootToRun.UseVisualStyleBackColor = true;
            this.btnAutoStartBootToRun.Click += new EventHandler(this.btnAutoStartBootToRun_Click);
            // 
            // tabBootToRun
            // 
            this.tabBootToRun.Controls.Add(this.panelBootToRun);
            this.tabBootToRun.Location = new Point(4, 22);
            this.tabBootToRun.Name = "tabBootToRun";
            this.tabBootToRun.Padding = new Padding(3);
            this.tabBootToRun.Size = new Size(1247, 570);
            this.tabBootToRun.TabIndex = 1;
            this.tabBootToRun.Text = "Boot To Run";
            this.tabBootToRun.UseVisualStyleBackColor = true;
            // 
            // panelBootToRun
            // 
            this.panelBootToRun.AutoScroll = true;
            this.panelBootToRun.Controls.Add(this.rtbManualBootToRun);
            this.panelBootToRun.Controls.Add(this.groupBox19);
            this.panelBootToRun.Controls.Add(this.groupBox16);
            this.panelBootToRun.Controls.Add(this.groupBox15);
            this.panelBootToRun.Controls.Add(this.btStartBootToRun);
            this.panelBootToRun.Controls.Add(this.btStopBootToRun);
            this.panelBootToRun.Controls.Add(this.label40);
            this.panelBootToRun.Dock = DockStyle.Fill;
            this.panelBootToRun.Location = new Point(3, 3);
            this.panelBootToRun.Name = "panelBootToRun";
            this.panelBootToRun.Size = new Size(1241, 564);
            this.panelBootToRun.TabIndex = 0;
            // 
            // rtbManualBootToRun
            // 
            this.rtbManualBootToRun.BackColor = SystemColors.Window;
            this.rtbManualBootToRun.BorderStyle = BorderStyle.None;
            this.rtbManualBootToRun.Location = new Point(20, 100);
            this.rtbManualBootToRun.Name = "rtbManualBootToRun";
            this.rtbManualBootToRun.ReadOnly = true;
            this.rtbManualBootToRun.Size = new Size(1200, 80);
            this.rtbManualBootToRun.TabIndex = 3;
            this.rtbManualBootToRun.Text = "";
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.pictureBox8);
            this.groupBox19.Controls.Add(this.richTextBox3);
            this.groupBox19.Location = new Point(820, 190);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Size = new Size(390, 360);
            this.groupBox19.TabIndex = 6;
            this.groupBox19.TabStop = false;
            this.groupBox19.Text = "Mk5s Swipe";
            // 
            // pictureBox8
            // 
            this.pictureBox8.Location = new Point(15, 20);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new Size(360, 200);
            this.pictureBox8.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox8.TabIndex = 1;
            this.pictureBox8.TabStop = false;
            // 
            // richTextBox3
            // 
            this.richTextBox3.BackColor = SystemColors.Window;
            this.richTextBox3.BorderStyle = BorderStyle.None;
            this.richTextBox3.Location = new Point(15, 230);
            this.richTextBox3.Name = "richTextBox3";
            this.richTextBox3.ReadOnly = true;
            this.richTextBox3.Size = new Size(360, 120);
            this.richTextBox3.TabIndex = 0;
            this.richTextBox3.Text = "";
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.pictureBox4);
            this.groupBox16.Controls.Add(this.pictureBox6);
            this.groupBox16.Controls.Add(this.richTextBox2);
            this.groupBox16.Location = new Point(420, 190);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new Size(390, 360);
            this.groupBox16.TabIndex = 5;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Mk5s Touch";
            // 
            // pictureBox4
            // 
            this.pictureBox4.Location = new Point(15, 20);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new Size(175, 200);
            this.pictureBox4.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabIndex = 2;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Location = new Point(200, 20);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new Size(175, 200);
            this.pictureBox6.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox6.TabIndex = 1;
            this.pictureBox6.TabStop = false;
            // 
            // richTextBox2
            // 
            this.richTextBox2.BackColor = SystemColors.Window;
            this.richTextBox2.BorderStyle = BorderStyle.None;
            this.richTextBox2.Location = new Point(15, 230);
            this.richTextBox2.Name = "richTextBox2";
            this.richTextBox2.ReadOnly = true;
            this.richTextBox2.Size = new Size(360, 120);
            this.richTextBox2.TabIndex = 0;
            this.richTextBox2.Text = "";
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.pictureBox7);
            this.groupBox15.Controls.Add(this.pictureBox1);
            this.groupBox15.Controls.Add(this.richTextBox1);
            this.groupBox15.Location = new Point(20, 190);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new Size(390, 360);
            this.groupBox15.TabIndex = 4;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Mk5";
            // 
            // pictureBox7
            // 
            this.pictureBox7.Location = new Point(15, 20);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new Size(175, 200);
            this.pictureBox7.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox7.TabIndex = 2;
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new Point(200, 20);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(175, 200);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = SystemColors.Window;
            this.richTextBox1.BorderStyle = BorderStyle.None;
            this.richTextBox1.Location = new Point(15, 230);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new Size(360, 120);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "Mk5 controller: start it in boot mode, as its manual describes, while boot to run is active.";
            // 
            // btStartBootToRun
            // 
            this.btStartBootToRun.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btStartBootToRun.Location = new Point(20, 45);
            this.btStartBootToRun.Name = "btStartBootToRun";
            this.btStartBootToRun.Size = new Size(160, 40);
            this.btStartBootToRun.TabIndex = 1;
            this.btStartBootToRun.Text = "Start";
            this.btStartBootToRun.UseVisualStyleBackColor = true;
            this.btStartBootToRun.Click += new EventHandler(this.btStartBootToRun_Click);
            // 
            // btStopBootToRun
            // 
            this.btStopBootToRun.Enabled = false;
            this.btStopBootToRun.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btStopBootToRun.Location = new Point(190, 45);
            this.btStopBootToRun.Name = "btStopBootToRun";
            this.btStopBootToRun.Size = new Size(160, 40);
            this.btStopBootToRun.TabIndex = 2;
            this.btStopBootToRun.Text = "Stop";
            this.btStopBootToRun.UseVisualStyleBackColor = true;
            this.btStopBootToRun.Click += new EventHandler(this.btStopBootToRun_Click);
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label40.Location = new Point(20, 15);
            this.label40.Name = "label40";
            this.label40.Size = new Size(108, 20);
            this.label40.TabIndex = 0;
            this.label40.Text = "Boot To Run";
            // 
            // tabResetIP
            // 
            this.tabResetIP.Controls.Add(this.panelResetIP);
            this.tabResetIP.Location = new Point(4, 22);
            this.tabResetIP.Name = "tabResetIP";
            this.tabResetIP.Padding = new Padding(3);
            this.tabResetIP.Size = new Size(1247, 570);
            this.tabResetIP.TabIndex = 2;
            this.tabResetIP.Text = "Reset IP";
            this.tabResetIP.UseVisualStyleBackColor = true;
            // 
            // panelResetIP
            // 
            this.panelResetIP.AutoScroll = true;
            this.panelResetIP.Controls.Add(this.groupBox20);
            this.panelResetIP.Controls.Add(this.groupBox17);
            this.panelResetIP.Controls.Add(this.groupBox18);
            this.panelResetIP.Dock = DockStyle.Fill;
            this.panelResetIP.Location = new Point(3, 3);
            this.panelResetIP.Name = "panelResetIP";
            this.panelResetIP.Size = new Size(1241, 564);
            this.panelResetIP.TabIndex = 0;
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.pictureBox9);
            this.groupBox20.Controls.Add(this.label49);
            this.groupBox20.Controls.Add(this.label48);
            this.groupBox20.Location = new Point(820, 20);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Size = new Size(390, 330);
            this.groupBox20.TabIndex = 2;
            this.groupBox20.TabStop = false;
            this.groupBox20.Text = "Mk5s Swipe";
            // 
            // pictureBox9
            // 
            this.pictureBox9.Location = new Point(15, 20);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new Size(360, 200);
            this.pictureBox9.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox9.TabIndex = 2;
            this.pictureBox9.TabStop = false;
            // 
            // label49
            // 
            this.label49.Location = new Point(15, 230);
            this.label49.Name = "label49";
            this.label49.Size = new Size(360, 40);
            this.label49.TabIndex = 1;
            this.label49.Text = "The controller keeps its IP address until the connection parameters are cleared.";
            // 
            // label48
            // 
            this.label48.Location = new Point(15, 275);
            this.label48.Name = "label48";
            this.label48.Size = new Size(360, 40);
            this.label48.TabIndex = 0;
            this.label48.Text = "After the reset it answers on its default address again.";
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.label39);
            this.groupBox17.Controls.Add(this.pictureBox3);
            this.groupBox17.Controls.Add(this.label38);
            this.groupBox17.Controls.Add(this.btResetIPClearOD);
            this.groupBox17.Controls.Add(this.label36);
            this.groupBox17.Controls.Add(this.label35);
            this.groupBox17.Location = new Point(20, 20);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new Size(390, 330);
            this.groupBox17.TabIndex = 0;
            this.groupBox17.TabStop = false;
            this.groupBox17.Text = "Reset IP / Clear connection parameters";
            // 
            // label39
            // 
            this.label39.Location = new Point(15, 25);
            this.label39.Name = "label39";
            this.label39.Size = new Size(360, 30);
            this.label39.TabIndex = 0;
            this.label39.Text = "1. Connect the controller directly to this PC.";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Location = new Point(15, 60);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(360, 120);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 5;
            this.pictureBox3.TabStop = false;
            // 
            // label38
            // 
            this.label38.Location = new Point(15, 185);
            this.label38.Name = "label38";
            this.label38.Size = new Size(360, 30);
            this.label38.TabIndex = 1;
            this.label38.Text = "2. Press the button: the connection parameters of the controller are erased.";
            // 
            // btResetIPClearOD
            // 
            this.btResetIPClearOD.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btResetIPClearOD.Location = new Point(15, 220);
            this.btResetIPClearOD.Name = "btResetIPClearOD";
            this.btResetIPClearOD.Size = new Size(360, 40);
            this.btResetIPClearOD.TabIndex = 2;
            this.btResetIPClearOD.Text = "Reset IP / Clear parameters";
            this.btResetIPClearOD.UseVisualStyleBackColor = true;
            this.btResetIPClearOD.Click += new EventHandler(this.btResetIPClearOD_Click);
            // 
            // label36
            // 
            this.label36.Location = new Point(15, 265);
            this.label36.Name = "label36";
            this.label36.Size = new Size(360, 30);
            this.label36.TabIndex = 3;
            this.label36.Text = "3. Restart the controller.";
            // 
            // label35
            // 
            this.label35.Location = new Point(15, 295);
            this.label35.Name = "label35";
            this.label35.Size = new Size(360, 30);
            this.label35.TabIndex = 4;
            this.label35.Text = "4. Download the controller again from the download page.";
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.label47);
            this.groupBox18.Controls.Add(this.pictureBox5);
            this.groupBox18.Controls.Add(this.label41);
            this.groupBox18.Location = new Point(420, 20);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new Size(390, 330);
            this.groupBox18.TabIndex = 1;
            this.groupBox18.TabStop = false;
            this.groupBox18.Text = "Mk5s Touch";
            // 
            // label47
            // 
            this.label47.Location = new Point(15, 275);
            this.label47.Name = "label47";
            this.label47.Size = new Size(360, 40);
            this.label47.TabIndex = 0;
            this.label47.Text = "After the reset it answers on its default address again.";
            // 
            // pictureBox5
            // 
            this.pictureBox5.Location = new Point(15, 20);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new Size(360, 200);
            this.pictureBox5.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox5.TabIndex = 2;
            this.pictureBox5.TabStop = false;
            // 
            // label41
            // 
            this.label41.Location = new Point(15, 230);
            this.label41.Name = "label41";
            this.label41.Size = new Size(360, 40);
            this.label41.TabIndex = 1;
            this.label41.Text = "The controller keeps its IP address until the connection parameters are cleared.";
            // 
            // tabUpdateCOP
            // 
            this.tabUpdateCOP.Controls.Add(this.groupBox14);
            this.tabUpdateCOP.Controls.Add(this.rtbUpdateCOP);
            this.tabUpdateCOP.Controls.Add(this.label51);
            this.tabUpdateCOP.Controls.Add(this.btnStartUpdateCOP);
            this.tabUpdateCOP.Location = new Point(4, 22);
            this.tabUpdateCOP.Name = "tabUpdateCOP";
            this.tabUpdateCOP.Padding = new Padding(3);
            this.tabUpdateCOP.Size = new Size(1247, 570);
            this.tabUpdateCOP.TabIndex = 3;
            this.tabUpdateCOP.Text = "Update COP";
            this.tabUpdateCOP.UseVisualStyleBackColor = true;
            this.tabUpdateCOP.Enter += new EventHandler(this.TabUpdateCOP_Enter);
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.lblCOPVersionTouch4GOriginal);
            this.groupBox14.Controls.Add(this.lblCOPVersionTouch4GUpdated);
            this.groupBox14.Controls.Add(this.lblCOPVersionTouch3GUpdated);
            this.groupBox14.Controls.Add(this.lblCOPVersionTouch3GOriginal);
            this.groupBox14.Controls.Add(this.lblCOPVersionSwipe);
            this.groupBox14.Location = new Point(290, 55);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new Size(400, 140);
            this.groupBox14.TabIndex = 3;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Latest COP versions";
            // 
            // lblCOPVersionTouch4GOriginal
            // 
            this.lblCOPVersionTouch4GOriginal.AutoSize = true;
            this.lblCOPVersionTouch4GOriginal.Location = new Point(15, 95);
            this.lblCOPVersionTouch4GOriginal.Name = "lblCOPVersionTouch4GOriginal";
            this.lblCOPVersionTouch4GOriginal.Size = new Size(0, 13);
            this.lblCOPVersionTouch4GOriginal.TabIndex = 3;
            // 
            // lblCOPVersionTouch4GUpdated
            // 
            this.lblCOPVersionTouch4GUpdated.AutoSize = true;
            this.lblCOPVersionTouch4GUpdated.Location = new Point(15, 115);
            this.lblCOPVersionTouch4GUpdated.Name = "lblCOPVersionTouch4GUpdated";
            this.lblCOPVersionTouch4GUpdated.Size = new Size(0, 13);
            this.lblCOPVersionTouch4GUpdated.TabIndex = 4;
            // 
            // lblCOPVersionTouch3GUpdated
            // 
            this.lblCOPVersionTouch3GUpdated.AutoSize = true;
            this.lblCOPVersionTouch3GUpdated.Location = new Point(15, 70);
            this.lblCOPVersionTouch3GUpdated.Name = "lblCOPVersionTouch3GUpdated";
            this.lblCOPVersionTouch3GUpdated.Size = new Size(0, 13);
            this.lblCOPVersionTouch3GUpdated.TabIndex = 2;
            // 
            // lblCOPVersionTouch3GOriginal
            // 
            this.lblCOPVersionTouch3GOriginal.AutoSize = true;
            this.lblCOPVersionTouch3GOriginal.Location = new Point(15, 48);
            this.lblCOPVersionTouch3GOriginal.Name = "lblCOPVersionTouch3GOriginal";
            this.lblCOPVersionTouch3GOriginal.Size = new Size(0, 13);
            this.lblCOPVersionTouch3GOriginal.TabIndex = 1;
            // 
            // lblCOPVersionSwipe
            // 
            this.lblCOPVersionSwipe.AutoSize = true;
            this.lblCOPVersionSwipe.Location = new Point(15, 25);
            this.lblCOPVersionSwipe.Name = "lblCOPVersionSwipe";
            this.lblCOPVersionSwipe.Size = new Size(0, 13);
            this.lblCOPVersionSwipe.TabIndex = 0;
            // 
            // rtbUpdateCOP
            // 
            this.rtbUpdateCOP.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.rtbUpdateCOP.BackColor = SystemColors.Window;
            this.rtbUpdateCOP.BorderStyle = BorderStyle.None;
            this.rtbUpdateCOP.Location = new Point(20, 210);
            this.rtbUpdateCOP.Name = "rtbUpdateCOP";
            this.rtbUpdateCOP.ReadOnly = true;
            this.rtbUpdateCOP.Size = new Size(1207, 340);
            this.rtbUpdateCOP.TabIndex = 2;
            this.rtbUpdateCOP.Text = "";
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label51.Location = new Point(20, 20);
            this.label51.Name = "label51";
            this.label51.Size = new Size(216, 20);
            this.label51.TabIndex = 1;
            this.label51.Text = "Display panel (COP) update";
            // 
            // btnStartUpdateCOP
            // 
            this.btnStartUpdateCOP.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnStartUpdateCOP.Location = new Point(20, 55);
            this.btnStartUpdateCOP.Name = "btnStartUpdateCOP";
            this.btnStartUpdateCOP.Size = new Size(246, 40);
            this.btnStartUpdateCOP.TabIndex = 0;
            this.btnStartUpdateCOP.Text = "Start";
            this.btnStartUpdateCOP.UseVisualStyleBackColor = true;
            this.btnStartUpdateCOP.Click += new EventHandler(this.BtnStartUpdateCOP_Click);
            // 
            // tabHardwareTest
            // 
            this.tabHardwareTest.Controls.Add(this.lblWarning);
            this.tabHardwareTest.Controls.Add(this.hllblWarningText);
            this.tabHardwareTest.Controls.Add(this.gbFeedbackMainController);
            this.tabHardwareTest.Controls.Add(this.gbFeedbackExpanions);
            this.tabHardwareTest.Controls.Add(this.gbTestExpanions);
            this.tabHardwareTest.Controls.Add(this.gbTestMain);
            this.tabHardwareTest.Controls.Add(this.gbDownloadTestProgram);
            this.tabHardwareTest.Location = new Point(4, 22);
            this.tabHardwareTest.Name = "tabHardwareTest";
            this.tabHardwareTest.Padding = new Padding(3);
            this.tabHardwareTest.Size = new Size(1247, 570);
            this.tabHardwareTest.TabIndex = 4;
            this.tabHardwareTest.Text = "Hardware Test";
            this.tabHardwareTest.UseVisualStyleBackColor = true;
            // 
            // lblWarning
            // 
            this.lblWarning.AutoSize = true;
            this.lblWarning.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblWarning.ForeColor = Color.Red;
            this.lblWarning.Location = new Point(115, 15);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new Size(64, 16);
            this.lblWarning.TabIndex = 0;
            this.lblWarning.Text = "Caution:";
            // 
            // hllblWarningText
            // 
            this.hllblWarningText.Location = new Point(185, 15);
            this.hllblWarningText.Name = "hllblWarningText";
            this.hllblWarningText.Size = new Size(955, 16);
            this.hllblWarningText.TabIndex = 1;
            this.hllblWarningText.Text = "A test runs only on a controller with the test program; restart the controller to test again.";
            this.hllblWarningText.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.hllblCautionText_HyperlinkClick);
            // 
            // gbFeedbackMainController
            // 
            this.gbFeedbackMainController.Anchor = AnchorStyles.None;
            this.gbFeedbackMainController.Controls.Add(this.btnSaveTestReportMain);
            this.gbFeedbackMainController.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.gbFeedbackMainController.Location = new Point(115, 380);
            this.gbFeedbackMainController.Name = "gbFeedbackMainController";
            this.gbFeedbackMainController.Size = new Size(450, 80);
            this.gbFeedbackMainController.TabIndex = 5;
            this.gbFeedbackMainController.TabStop = false;
            this.gbFeedbackMainController.Text = "Feedback Main Controller";
            // 
            // btnSaveTestReportMain
            // 
            this.btnSaveTestReportMain.Appearance.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnSaveTestReportMain.Appearance.Options.UseFont = true;
            this.btnSaveTestReportMain.Location = new Point(26, 28);
            this.btnSaveTestReportMain.Name = "btnSaveTestReportMain";
            this.btnSaveTestReportMain.Size = new Size(399, 37);
            this.btnSaveTestReportMain.TabIndex = 0;
            this.btnSaveTestReportMain.Text = "Save Test Report";
            this.btnSaveTestReportMain.Click += new EventHandler(this.btnSaveTestReportMain_Click);
            // 
            // gbFeedbackExpanions
            // 
            this.gbFeedbackExpanions.Anchor = AnchorStyles.None;
            this.gbFeedbackExpanions.Controls.Add(this.btnSaveTestReportExpanions);
            this.gbFeedbackExpanions.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.gbFeedbackExpanions.Location = new Point(690, 380);
            this.gbFeedbackExpanions.Name = "gbFeedbackExpanions";
            this.gbFeedbackExpanions.Size = new Size(450, 80);
            this.gbFeedbackExpanions.TabIndex = 6;
            this.gbFeedbackExpanions.TabStop = false;
            this.gbFeedbackExpanions.Text = "Feedback Expansions";
            // 
            // btnSaveTestReportExpanions
            // 
            this.btnSaveTestReportExpanions.Appearance.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnSaveTestReportExpanions.Appearance.Options.UseFont = true;
            this.btnSaveTestReportExpanions.Location = new Point(26, 28);
            this.btnSaveTestReportExpanions.Name = "btnSaveTestReportExpanions";
            this.btnSaveTestReportExpanions.Size = new Size(399, 37);
            this.btnSaveTestReportExpanions.TabIndex = 0;
            this.btnSaveTestReportExpanions.Text = "Save Test Report";
            this.btnSaveTestReportExpanions.Click += new EventHandler(this.btnSaveTestReportExpanions_Click);
            // 
            // gbTestExpanions
            // 
            this.gbTestExpanions.Anchor = AnchorStyles.None;
            this.gbTestExpanions.Controls.Add(this.btnStopRunInTestExpanions);
            this.gbTestExpanions.Controls.Add(this.btnStartRunInTestIO2);
            this.gbTestExpanions.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.gbTestExpanions.Location = new Point(690, 185);
            this.gbTestExpanions.Name = "gbTestExpanions";
            this.gbTestExpanions.Size = new Size(450, 165);
            this.gbTestExpanions.TabIndex = 4;
            this.gbTestExpanions.TabStop = false;
            this.gbTestExpanions.Text = "Test Expansions";
            // 
            // btnStopRunInTestExpanions
            // 
            this.btnStopRunInTestExpanions.Appearance.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnStopRunInTestExpanions.Appearance.Options.UseFont = true;
            this.btnStopRunInTestExpanions.ImageOptions.Image = global::Main.Properties.Resources.Stop;
            this.btnStopRunInTestExpanions.Location = new Point(26, 69);
            this.btnStopRunInTestExpanions.Name = "btnStopRunInTestExpanions";
            this.btnStopRunInTestExpanions.Size = new Size(399, 37);
            this.btnStopRunInTestExpanions.TabIndex = 1;
            this.btnStopRunInTestExpanions.Text = "Run-In Test";
            this.btnStopRunInTestExpanions.Click += new EventHandler(this.btnStopRunInTestExpanions_Click);
            // 
            // btnStartRunInTestIO2
            // 
            this.btnStartRunInTestIO2.Appearance.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnStartRunInTestIO2.Appearance.Options.UseFont = true;
            this.btnStartRunInTestIO2.Location = new Point(26, 26);
            this.btnStartRunInTestIO2.Name = "btnStartRunInTestIO2";
            this.btnStartRunInTestIO2.Size = new Size(399, 37);
            this.btnStartRunInTestIO2.TabIndex = 0;
            this.btnStartRunInTestIO2.Text = "Run-In Test Expansions";
            this.btnStartRunInTestIO2.Click += new EventHandler(this.btnStartRunInTestExpansions_Click);
            // 
            // gbTestMain
            // 
            this.gbTestMain.Anchor = AnchorStyles.None;
            this.gbTestMain.Controls.Add(this.btnAssemblySkipTest);
            this.gbTestMain.Controls.Add(this.btnStartRunInTestMain);
            this.gbTestMain.Controls.Add(this.btnStartAssemblyTest);
            this.gbTestMain.Controls.Add(this.btnStopRunInTestMain);
            this.gbTestMain.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.gbTestMain.Location = new Point(115, 185);
            this.gbTestMain.Name = "gbTestMain";
            this.gbTestMain.Size = new Size(450, 165);
            this.gbTestMain.TabIndex = 3;
            this.gbTestMain.TabStop = false;
            this.gbTestMain.Text = "Test Main Controller";
            // 
            // btnAssemblySkipTest
            // 
            this.btnAssemblySkipTest.Appearance.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnAssemblySkipTest.Appearance.Options.UseFont = true;
            this.btnAssemblySkipTest.Enabled = false;
            this.btnAssemblySkipTest.Location = new Point(228, 112);
            this.btnAssemblySkipTest.Name = "btnAssemblySkipTest";
            this.btnAssemblySkipTest.Size = new Size(197, 37);
            this.btnAssemblySkipTest.TabIndex = 3;
            this.btnAssemblySkipTest.Text = "Skip Test";
            this.btnAssemblySkipTest.Click += new EventHandler(this.btnAssemblySkipTest_Click);
            // 
            // btnStartRunInTestMain
            // 
            this.btnStartRunInTestMain.Appearance.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnStartRunInTestMain.Appearance.Options.UseFont = true;
            this.btnStartRunInTestMain.Location = new Point(26, 26);
            this.btnStartRunInTestMain.Name = "btnStartRunInTestMain";
            this.btnStartRunInTestMain.Size = new Size(399, 37);
            this.btnStartRunInTestMain.TabIndex = 0;
            this.btnStartRunInTestMain.Text = "Run-In Test Main Controller";
            this.btnStartRunInTestMain.Click += new EventHandler(this.btnStartRunInTestMain_Click);
            // 
            // btnStartAssemblyTest
            // 
            this.btnStartAssemblyTest.Appearance.BackColor = Color.FromArgb(224, 224, 224);
            this.btnStartAssemblyTest.Appearance.BorderColor = Color.Gray;
        }
    }
}
