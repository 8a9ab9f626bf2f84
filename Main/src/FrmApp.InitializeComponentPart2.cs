/*
 * Lays out and wires many of the form's controls (download buttons, configuration, file and
 * upgrade tabs), setting their size, position, images and click handlers.
 */
using Main.Forms;
using Mk5LibCom;
using ServiceFileUploader.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Windows.Forms;

namespace Main
{
    public partial class FrmApp : System.Windows.Forms.Form, IMainForm
    {


        /// <summary>
        /// Images and long label texts come from FrmApp's resources by name, so each name used here
        /// must exist there.
        /// </summary>
        private void InitializeComponentPart2()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmApp));
            this.btStopDDTest.Name = "btStopDDTest";
            this.btStopDDTest.Size = new System.Drawing.Size(74, 25);
            this.btStopDDTest.TabIndex = 10;
            this.btStopDDTest.Text = "Stop";
            this.btStopDDTest.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btStopDDTest.UseVisualStyleBackColor = false;
            this.btStopDDTest.Click += new System.EventHandler(this.btStopDDTest_Click);
            // 
            // lblDDTest
            // 
            this.lblDDTest.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblDDTest.BackColor = System.Drawing.SystemColors.Control;
            this.lblDDTest.Location = new System.Drawing.Point(5, 51);
            this.lblDDTest.Name = "lblDDTest";
            this.lblDDTest.Size = new System.Drawing.Size(220, 20);
            this.lblDDTest.TabIndex = 12;
            this.lblDDTest.Text = "lblDDTest";
            this.lblDDTest.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btDesiccantDryerTest
            // 
            this.btDesiccantDryerTest.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btDesiccantDryerTest.Image = ((System.Drawing.Image)(resources.GetObject("btDesiccantDryerTest.Image")));
            this.btDesiccantDryerTest.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btDesiccantDryerTest.Location = new System.Drawing.Point(543, 415);
            this.btDesiccantDryerTest.Name = "btDesiccantDryerTest";
            this.btDesiccantDryerTest.Size = new System.Drawing.Size(228, 34);
            this.btDesiccantDryerTest.TabIndex = 7;
            this.btDesiccantDryerTest.Text = "Desiccant Dryer Advance";
            this.btDesiccantDryerTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btDesiccantDryerTest.UseVisualStyleBackColor = true;
            this.btDesiccantDryerTest.Click += new System.EventHandler(this.btDesiccantDryerTest_Click);
            // 
            // btPostLocalReports
            // 
            this.btPostLocalReports.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btPostLocalReports.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btPostLocalReports.ImageKey = "reports";
            this.btPostLocalReports.ImageList = this.imageList1;
            this.btPostLocalReports.Location = new System.Drawing.Point(543, 375);
            this.btPostLocalReports.Name = "btPostLocalReports";
            this.btPostLocalReports.Size = new System.Drawing.Size(228, 34);
            this.btPostLocalReports.TabIndex = 6;
            this.btPostLocalReports.Text = "Post local reports";
            this.btPostLocalReports.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btPostLocalReports.UseVisualStyleBackColor = true;
            this.btPostLocalReports.Click += new System.EventHandler(this.btPostLocalReports_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "EditTableHS.png");
            this.imageList1.Images.SetKeyName(1, "OptionsHS.png");
            this.imageList1.Images.SetKeyName(2, "PublishToWebHS.png");
            this.imageList1.Images.SetKeyName(3, "NETHOOD.ICO");
            this.imageList1.Images.SetKeyName(4, "UtilityText.ico");
            this.imageList1.Images.SetKeyName(5, "repair.ico");
            this.imageList1.Images.SetKeyName(6, "PropertiesHS.png");
            this.imageList1.Images.SetKeyName(7, "infoBubble.bmp");
            this.imageList1.Images.SetKeyName(8, "arrow_up.PNG");
            this.imageList1.Images.SetKeyName(9, "arrow_down.png");
            this.imageList1.Images.SetKeyName(10, "page_white_gear.png");
            this.imageList1.Images.SetKeyName(11, "page_white_get.png");
            this.imageList1.Images.SetKeyName(12, "shape_square_go.png");
            this.imageList1.Images.SetKeyName(13, "css_valid.png");
            this.imageList1.Images.SetKeyName(14, "Speed.bmp");
            this.imageList1.Images.SetKeyName(15, "counter2.bmp");
            this.imageList1.Images.SetKeyName(16, "reports");
            this.imageList1.Images.SetKeyName(17, "SaveFormDesignHS.png");
            this.imageList1.Images.SetKeyName(18, "delete.bmp");
            this.imageList1.Images.SetKeyName(19, "RelationshipsHS.png");
            this.imageList1.Images.SetKeyName(20, "appwindow_info_annotation_16.bmp");
            this.imageList1.Images.SetKeyName(21, "infoBubble.bmp");
            this.imageList1.Images.SetKeyName(22, "Upgrade.png");
            this.imageList1.Images.SetKeyName(23, "Calendar_scheduleHS.png");
            this.imageList1.Images.SetKeyName(24, "binoculars.ico");
            this.imageList1.Images.SetKeyName(25, "manually.ico");
            this.imageList1.Images.Add("lock.png", Main.Properties.Resources.@lock);
            // 
            // btBootToRun
            // 
            this.btBootToRun.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btBootToRun.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btBootToRun.ImageKey = "Speed.bmp";
            this.btBootToRun.ImageList = this.imageList1;
            this.btBootToRun.Location = new System.Drawing.Point(543, 335);
            this.btBootToRun.Name = "btBootToRun";
            this.btBootToRun.Size = new System.Drawing.Size(228, 34);
            this.btBootToRun.TabIndex = 5;
            this.btBootToRun.Text = "Boot to run";
            this.btBootToRun.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btBootToRun.UseVisualStyleBackColor = true;
            this.btBootToRun.Click += new System.EventHandler(this.btBootToRun_Click);
            // 
            // btSetTestSettings
            // 
            this.btSetTestSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btSetTestSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSetTestSettings.ImageList = this.imageList1;
            this.btSetTestSettings.Location = new System.Drawing.Point(543, 295);
            this.btSetTestSettings.Name = "btSetTestSettings";
            this.btSetTestSettings.Size = new System.Drawing.Size(228, 34);
            this.btSetTestSettings.TabIndex = 4;
            this.btSetTestSettings.Text = "Set controller in Special test";
            this.btSetTestSettings.UseVisualStyleBackColor = true;
            this.btSetTestSettings.Click += new System.EventHandler(this.btSetTestSettings_Click);
            // 
            // txtSerialNumberAutomaticDownload
            // 
            this.txtSerialNumberAutomaticDownload.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.txtSerialNumberAutomaticDownload.CausesValidation = false;
            this.txtSerialNumberAutomaticDownload.Location = new System.Drawing.Point(581, 72);
            this.txtSerialNumberAutomaticDownload.Name = "txtSerialNumberAutomaticDownload";
            this.txtSerialNumberAutomaticDownload.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSerialNumberAutomaticDownload.Properties.Appearance.Options.UseFont = true;
            this.txtSerialNumberAutomaticDownload.Size = new System.Drawing.Size(148, 32);
            this.txtSerialNumberAutomaticDownload.TabIndex = 0;
            this.txtSerialNumberAutomaticDownload.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.txtSerialNumber_InvalidValue);
            this.txtSerialNumberAutomaticDownload.TextChanged += new System.EventHandler(this.txtSerialNumberAutomaticDownload_TextChanged);
            this.txtSerialNumberAutomaticDownload.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSerialNumberAutomaticDownload_KeyDown);
            this.txtSerialNumberAutomaticDownload.Validating += new System.ComponentModel.CancelEventHandler(this.txtSerialNumber_Validating);
            // 
            // btChangeProgramSettings
            // 
            this.btChangeProgramSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btChangeProgramSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btChangeProgramSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btChangeProgramSettings.ImageKey = "OptionsHS.png";
            this.btChangeProgramSettings.ImageList = this.imageList1;
            this.btChangeProgramSettings.Location = new System.Drawing.Point(543, 255);
            this.btChangeProgramSettings.Name = "btChangeProgramSettings";
            this.btChangeProgramSettings.Size = new System.Drawing.Size(228, 34);
            this.btChangeProgramSettings.TabIndex = 3;
            this.btChangeProgramSettings.Text = "Change program settings";
            this.btChangeProgramSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btChangeProgramSettings.UseVisualStyleBackColor = true;
            this.btChangeProgramSettings.Click += new System.EventHandler(this.btChangeProgramSettings_Click);
            // 
            // btnManualDownload
            // 
            this.btnManualDownload.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnManualDownload.Enabled = false;
            this.btnManualDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnManualDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnManualDownload.ImageKey = "arrow_down.png";
            this.btnManualDownload.ImageList = this.imageList1;
            this.btnManualDownload.Location = new System.Drawing.Point(543, 150);
            this.btnManualDownload.Name = "btnManualDownload";
            this.btnManualDownload.Size = new System.Drawing.Size(228, 34);
            this.btnManualDownload.TabIndex = 2;
            this.btnManualDownload.Text = "Manual download";
            this.btnManualDownload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnManualDownload.UseVisualStyleBackColor = true;
            this.btnManualDownload.Click += new System.EventHandler(this.btnManualDownload_Click);
            // 
            // lblSerial
            // 
            this.lblSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblSerial.AutoSize = true;
            this.lblSerial.Location = new System.Drawing.Point(525, 83);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new System.Drawing.Size(52, 13);
            this.lblSerial.TabIndex = 11;
            this.lblSerial.Text = "Serial # : ";
            // 
            // btnAutomaticDownload
            // 
            this.btnAutomaticDownload.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnAutomaticDownload.Enabled = false;
            this.btnAutomaticDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAutomaticDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAutomaticDownload.ImageKey = "arrow_down.png";
            this.btnAutomaticDownload.ImageList = this.imageList1;
            this.btnAutomaticDownload.Location = new System.Drawing.Point(261, 150);
            this.btnAutomaticDownload.Name = "btnAutomaticDownload";
            this.btnAutomaticDownload.Size = new System.Drawing.Size(236, 34);
            this.btnAutomaticDownload.TabIndex = 1;
            this.btnAutomaticDownload.Text = "Automatic Download";
            this.btnAutomaticDownload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAutomaticDownload.UseVisualStyleBackColor = true;
            this.btnAutomaticDownload.Click += new System.EventHandler(this.btAutomaticDownload_Click);
            // 
            // tpConfiguration
            // 
            this.tpConfiguration.Controls.Add(this.btnConfigMakeMapping);
            this.tpConfiguration.Controls.Add(this.flpButtons);
            this.tpConfiguration.Controls.Add(this.groupParameters);
            this.tpConfiguration.Controls.Add(this.groupBox2);
            this.tpConfiguration.Controls.Add(this.groupBox1);
            this.tpConfiguration.ImageKey = "EditTableHS.png";
            this.tpConfiguration.Location = new System.Drawing.Point(4, 26);
            this.tpConfiguration.Name = "tpConfiguration";
            this.tpConfiguration.Padding = new System.Windows.Forms.Padding(3);
            this.tpConfiguration.Size = new System.Drawing.Size(1261, 602);
            this.tpConfiguration.TabIndex = 1;
            this.tpConfiguration.Text = "Configuration  ";
            // 
            // btnConfigMakeMapping
            // 
            this.btnConfigMakeMapping.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnConfigMakeMapping.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnConfigMakeMapping.Enabled = false;
            this.btnConfigMakeMapping.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConfigMakeMapping.Image = ((System.Drawing.Image)(resources.GetObject("btnConfigMakeMapping.Image")));
            this.btnConfigMakeMapping.Location = new System.Drawing.Point(957, 549);
            this.btnConfigMakeMapping.Name = "btnConfigMakeMapping";
            this.btnConfigMakeMapping.Size = new System.Drawing.Size(255, 49);
            this.btnConfigMakeMapping.TabIndex = 5;
            this.btnConfigMakeMapping.Text = "Address Mapping";
            this.btnConfigMakeMapping.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnConfigMakeMapping.UseVisualStyleBackColor = true;
            this.btnConfigMakeMapping.Click += new System.EventHandler(this.btnConfigMakeMapping_Click);
            // 
            // flpButtons
            // 
            this.flpButtons.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.flpButtons.Controls.Add(this.btnDownloadToController);
            this.flpButtons.Controls.Add(this.btnDownloadToFile);
            this.flpButtons.Controls.Add(this.btnPrepareManualDownload);
            this.flpButtons.Location = new System.Drawing.Point(14, 546);
            this.flpButtons.Name = "flpButtons";
            this.flpButtons.Size = new System.Drawing.Size(921, 55);
            this.flpButtons.TabIndex = 8;
            // 
            // btnDownloadToController
            // 
            this.btnDownloadToController.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.btnDownloadToController.AutoSize = true;
            this.btnDownloadToController.Enabled = false;
            this.btnDownloadToController.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadToController.Image = ((System.Drawing.Image)(resources.GetObject("btnDownloadToController.Image")));
            this.btnDownloadToController.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDownloadToController.Location = new System.Drawing.Point(3, 3);
            this.btnDownloadToController.Name = "btnDownloadToController";
            this.btnDownloadToController.Padding = new System.Windows.Forms.Padding(1);
            this.btnDownloadToController.Size = new System.Drawing.Size(280, 49);
            this.btnDownloadToController.TabIndex = 3;
            this.btnDownloadToController.Text = "Download to controller";
            this.btnDownloadToController.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDownloadToController.UseVisualStyleBackColor = true;
            this.btnDownloadToController.Click += new System.EventHandler(this.btnDownloadToController_Click);
            // 
            // btnDownloadToFile
            // 
            this.btnDownloadToFile.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnDownloadToFile.Enabled = false;
            this.btnDownloadToFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadToFile.Image = ((System.Drawing.Image)(resources.GetObject("btnDownloadToFile.Image")));
            this.btnDownloadToFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDownloadToFile.Location = new System.Drawing.Point(289, 3);
            this.btnDownloadToFile.Name = "btnDownloadToFile";
            this.btnDownloadToFile.Padding = new System.Windows.Forms.Padding(1);
            this.btnDownloadToFile.Size = new System.Drawing.Size(280, 49);
            this.btnDownloadToFile.TabIndex = 4;
            this.btnDownloadToFile.Text = "Download to file";
            this.btnDownloadToFile.UseVisualStyleBackColor = true;
            this.btnDownloadToFile.Click += new System.EventHandler(this.btnDownloadToFile_Click);
            // 
            // btnPrepareManualDownload
            // 
            this.btnPrepareManualDownload.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnPrepareManualDownload.Enabled = false;
            this.btnPrepareManualDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrepareManualDownload.Image = ((System.Drawing.Image)(resources.GetObject("btnPrepareManualDownload.Image")));
            this.btnPrepareManualDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrepareManualDownload.Location = new System.Drawing.Point(575, 3);
            this.btnPrepareManualDownload.Name = "btnPrepareManualDownload";
            this.btnPrepareManualDownload.Padding = new System.Windows.Forms.Padding(1);
            this.btnPrepareManualDownload.Size = new System.Drawing.Size(280, 49);
            this.btnPrepareManualDownload.TabIndex = 6;
            this.btnPrepareManualDownload.Text = "Prepare Download";
            this.toolTip1.SetToolTip(this.btnPrepareManualDownload, "prepare download for CAN Modules by sending LSS info to Service Connect");
            this.btnPrepareManualDownload.UseVisualStyleBackColor = true;
            this.btnPrepareManualDownload.Click += new System.EventHandler(this.btnPrepareManualDownload_Click);
            // 
            // groupParameters
            // 
            this.groupParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupParameters.Controls.Add(this.flpParameters);
            this.groupParameters.Controls.Add(this.flpFeatures);
            this.groupParameters.Location = new System.Drawing.Point(6, 277);
            this.groupParameters.Name = "groupParameters";
            this.groupParameters.Size = new System.Drawing.Size(929, 264);
            this.groupParameters.TabIndex = 2;
            this.groupParameters.TabStop = false;
            this.groupParameters.Text = "Parameter Configuration";
            // 
            // flpParameters
            // 
            this.flpParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flpParameters.AutoScroll = true;
            this.flpParameters.AutoSize = true;
            this.flpParameters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpParameters.Location = new System.Drawing.Point(10, 19);
            this.flpParameters.MinimumSize = new System.Drawing.Size(940, 5);
            this.flpParameters.Name = "flpParameters";
            this.flpParameters.Size = new System.Drawing.Size(940, 5);
            this.flpParameters.TabIndex = 2;
            this.flpParameters.Resize += new System.EventHandler(this.tlpParameters_Resize);
            // 
            // flpFeatures
            // 
            this.flpFeatures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flpFeatures.AutoScroll = true;
            this.flpFeatures.Location = new System.Drawing.Point(10, 30);
            this.flpFeatures.Name = "flpFeatures";
            this.flpFeatures.Size = new System.Drawing.Size(913, 228);
            this.flpFeatures.TabIndex = 1;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.groupInfoText);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.tbUnits);
            this.groupBox2.Controls.Add(this.btUnits);
            this.groupBox2.Controls.Add(this.cbLanguage1);
            this.groupBox2.Controls.Add(this.cbLanguage3);
            this.groupBox2.Controls.Add(this.cbLanguage2);
            this.groupBox2.Location = new System.Drawing.Point(6, 180);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(929, 91);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Display Configuration";
            // 
            // groupInfoText
            // 
            this.groupInfoText.Controls.Add(this.btHelpTextMaker);
            this.groupInfoText.Controls.Add(this.cbInfoText);
            this.groupInfoText.Location = new System.Drawing.Point(626, 19);
            this.groupInfoText.Name = "groupInfoText";
            this.groupInfoText.Size = new System.Drawing.Size(222, 56);
            this.groupInfoText.TabIndex = 10;
            this.groupInfoText.TabStop = false;
            this.groupInfoText.Text = "Info Text";
            this.groupInfoText.Visible = false;
            // 
            // btHelpTextMaker
            // 
            this.btHelpTextMaker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btHelpTextMaker.Location = new System.Drawing.Point(190, 25);
            this.btHelpTextMaker.Name = "btHelpTextMaker";
            this.btHelpTextMaker.Size = new System.Drawing.Size(26, 21);
            this.btHelpTextMaker.TabIndex = 8;
            this.btHelpTextMaker.TabStop = false;
            this.btHelpTextMaker.Text = "...";
            this.btHelpTextMaker.UseVisualStyleBackColor = true;
            this.btHelpTextMaker.Click += new System.EventHandler(this.btHelpTextMaker_Click);
            // 
            // cbInfoText
            // 
            this.cbInfoText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbInfoText.DropDownHeight = 500;
            this.cbInfoText.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbInfoText.FormattingEnabled = true;
            this.cbInfoText.IntegralHeight = false;
            this.cbInfoText.Location = new System.Drawing.Point(9, 25);
            this.cbInfoText.Name = "cbInfoText";
            this.cbInfoText.Size = new System.Drawing.Size(175, 21);
            this.cbInfoText.TabIndex = 4;
            this.cbInfoText.SelectedIndexChanged += new System.EventHandler(this.cbHelpText_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(49, 58);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Units:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 31);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Languages:";
            // 
            // tbUnits
            // 
            this.tbUnits.Location = new System.Drawing.Point(89, 55);
            this.tbUnits.Name = "tbUnits";
            this.tbUnits.Properties.ReadOnly = true;
            this.tbUnits.Size = new System.Drawing.Size(408, 20);
            this.tbUnits.TabIndex = 3;
            // 
            // btUnits
            // 
            this.btUnits.Location = new System.Drawing.Point(503, 55);
            this.btUnits.Name = "btUnits";
            this.btUnits.Size = new System.Drawing.Size(26, 20);
            this.btUnits.TabIndex = 3;
            this.btUnits.TabStop = false;
            this.btUnits.Text = "...";
            this.btUnits.UseVisualStyleBackColor = true;
            this.btUnits.Click += new System.EventHandler(this.btUnits_Click);
            // 
            // cbLanguage1
            // 
            this.cbLanguage1.DropDownHeight = 500;
            this.cbLanguage1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage1.FormattingEnabled = true;
            this.cbLanguage1.IntegralHeight = false;
            this.cbLanguage1.Location = new System.Drawing.Point(89, 28);
            this.cbLanguage1.Name = "cbLanguage1";
            this.cbLanguage1.Size = new System.Drawing.Size(132, 21);
            this.cbLanguage1.TabIndex = 0;
            this.cbLanguage1.SelectionChangeCommitted += new System.EventHandler(this.cbLanguage1_SelectionChangeCommitted);
            // 
            // cbLanguage3
            // 
            this.cbLanguage3.DropDownHeight = 500;
            this.cbLanguage3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage3.FormattingEnabled = true;
            this.cbLanguage3.IntegralHeight = false;
            this.cbLanguage3.Location = new System.Drawing.Point(365, 28);
            this.cbLanguage3.Name = "cbLanguage3";
            this.cbLanguage3.Size = new System.Drawing.Size(132, 21);
            this.cbLanguage3.TabIndex = 2;
            this.cbLanguage3.SelectionChangeCommitted += new System.EventHandler(this.cbLanguage3_SelectionChangeCommitted);
            // 
            // cbLanguage2
            // 
            this.cbLanguage2.DropDownHeight = 500;
            this.cbLanguage2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage2.FormattingEnabled = true;
            this.cbLanguage2.IntegralHeight = false;
            this.cbLanguage2.Location = new System.Drawing.Point(227, 28);
            this.cbLanguage2.Name = "cbLanguage2";
            this.cbLanguage2.Size = new System.Drawing.Size(132, 21);
            this.cbLanguage2.TabIndex = 1;
            this.cbLanguage2.SelectionChangeCommitted += new System.EventHandler(this.cbLanguage2_SelectionChangeCommitted);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.btnManuallySetSerial);
            this.groupBox1.Controls.Add(this.btnAutosetConfiguration);
            this.groupBox1.Controls.Add(this.lblOperatingSystem);
            this.groupBox1.Controls.Add(this.pbBrand);
            this.groupBox1.Controls.Add(this.tbProgram);
            this.groupBox1.Controls.Add(this.tbController);
            this.groupBox1.Controls.Add(this.btnGetFromServConnect);
            this.groupBox1.Controls.Add(this.btGUID);
            this.groupBox1.Controls.Add(this.tbGUID);
            this.groupBox1.Controls.Add(this.cbModel);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbGeneration);
            this.groupBox1.Controls.Add(this.txtSerialNumberManualDownload);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label43);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.tbFamily);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(929, 168);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Machine";
            // 
            // btnManuallySetSerial
            // 
            this.btnManuallySetSerial.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnManuallySetSerial.ImageIndex = 25;
            this.btnManuallySetSerial.ImageList = this.imageList1;
            this.btnManuallySetSerial.Location = new System.Drawing.Point(272, 46);
            this.btnManuallySetSerial.Name = "btnManuallySetSerial";
            this.btnManuallySetSerial.Size = new System.Drawing.Size(29, 21);
            this.btnManuallySetSerial.TabIndex = 25;
            this.toolTip1.SetToolTip(this.btnManuallySetSerial, "manually set Serial Number");
            this.btnManuallySetSerial.UseVisualStyleBackColor = true;
            this.btnManuallySetSerial.Click += new System.EventHandler(this.btnManuallySetSerial_Click);
            // 
            // btnAutosetConfiguration
            // 
            this.btnAutosetConfiguration.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAutosetConfiguration.ImageIndex = 24;
            this.btnAutosetConfiguration.ImageList = this.imageList1;
            this.btnAutosetConfiguration.Location = new System.Drawing.Point(238, 46);
            this.btnAutosetConfiguration.Name = "btnAutosetConfiguration";
            this.btnAutosetConfiguration.Size = new System.Drawing.Size(29, 21);
            this.btnAutosetConfiguration.TabIndex = 24;
            this.toolTip1.SetToolTip(this.btnAutosetConfiguration, "Try setting Configuration automatically");
            this.btnAutosetConfiguration.UseVisualStyleBackColor = true;
            this.btnAutosetConfiguration.Click += new System.EventHandler(this.btnAutosetConfiguration_Click);
            // 
            // lblOperatingSystem
            // 
            this.lblOperatingSystem.Location = new System.Drawing.Point(106, 102);
            this.lblOperatingSystem.Name = "lblOperatingSystem";
            this.lblOperatingSystem.Size = new System.Drawing.Size(258, 21);
            this.lblOperatingSystem.TabIndex = 23;
            // 
            // pbBrand
            // 
            this.pbBrand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbBrand.BackColor = System.Drawing.Color.White;
            this.pbBrand.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbBrand.Location = new System.Drawing.Point(769, 67);
            this.pbBrand.Name = "pbBrand";
            this.pbBrand.Size = new System.Drawing.Size(154, 74);
            this.pbBrand.TabIndex = 22;
            this.pbBrand.TabStop = false;
            // 
            // tbProgram
            // 
            this.tbProgram.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbProgram.Location = new System.Drawing.Point(109, 122);
            this.tbProgram.Name = "tbProgram";
            this.tbProgram.ReadOnly = true;
            this.tbProgram.Size = new System.Drawing.Size(531, 13);
            this.tbProgram.TabIndex = 19;
            this.tbProgram.TabStop = false;
            // 
            // tbController
            // 
            this.tbController.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbController.Location = new System.Drawing.Point(109, 143);
            this.tbController.Name = "tbController";
            this.tbController.ReadOnly = true;
            this.tbController.Size = new System.Drawing.Size(236, 13);
            this.tbController.TabIndex = 4;
            this.tbController.TabStop = false;
            // 
            // btnGetFromServConnect
            // 
            this.btnGetFromServConnect.Enabled = false;
            this.btnGetFromServConnect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnGetFromServConnect.Image = ((System.Drawing.Image)(resources.GetObject("btnGetFromServConnect.Image")));
            this.btnGetFromServConnect.Location = new System.Drawing.Point(306, 46);
            this.btnGetFromServConnect.Name = "btnGetFromServConnect";
            this.btnGetFromServConnect.Size = new System.Drawing.Size(29, 21);
            this.btnGetFromServConnect.TabIndex = 20;
            this.btnGetFromServConnect.TabStop = false;
            this.toolTip1.SetToolTip(this.btnGetFromServConnect, "Retrieve Weblink Data for this Serial Number");
            this.btnGetFromServConnect.UseVisualStyleBackColor = true;
            this.btnGetFromServConnect.Visible = false;
            this.btnGetFromServConnect.Click += new System.EventHandler(this.btnGetFromServConnect_Click);
            // 
            // btGUID
            // 
            this.btGUID.Location = new System.Drawing.Point(660, 46);
            this.btGUID.Name = "btGUID";
            this.btGUID.Size = new System.Drawing.Size(88, 20);
            this.btGUID.TabIndex = 13;
            this.btGUID.TabStop = false;
            this.btGUID.Text = "Create GUID";
            this.btGUID.UseVisualStyleBackColor = true;
            this.btGUID.Click += new System.EventHandler(this.btGUID_Click);
            // 
            // tbGUID
            // 
            this.tbGUID.Location = new System.Drawing.Point(399, 46);
            this.tbGUID.Name = "tbGUID";
            this.tbGUID.Size = new System.Drawing.Size(255, 20);
            this.tbGUID.TabIndex = 3;
            // 
            // cbModel
            // 
            this.cbModel.DropDownHeight = 500;
            this.cbModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbModel.FormattingEnabled = true;
            this.cbModel.IntegralHeight = false;
            this.cbModel.Location = new System.Drawing.Point(89, 19);
            this.cbModel.Name = "cbModel";
            this.cbModel.Size = new System.Drawing.Size(144, 21);
            this.cbModel.TabIndex = 0;
            this.cbModel.SelectionChangeCommitted += new System.EventHandler(this.cbModel_SelectionChangeCommitted);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(331, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Generation:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbGeneration
            // 
            this.cbGeneration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbGeneration.DropDownHeight = 300;
            this.cbGeneration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGeneration.FormattingEnabled = true;
            this.cbGeneration.IntegralHeight = false;
            this.cbGeneration.Location = new System.Drawing.Point(399, 19);
            this.cbGeneration.Name = "cbGeneration";
            this.cbGeneration.Size = new System.Drawing.Size(523, 21);
            this.cbGeneration.TabIndex = 1;
            this.cbGeneration.SelectionChangeCommitted += new System.EventHandler(this.cbGeneration_SelectionChangeCommitted);
            // 
            // txtSerialNumberManualDownload
            // 
            this.txtSerialNumberManualDownload.CausesValidation = false;
            this.txtSerialNumberManualDownload.Enabled = false;
            this.txtSerialNumberManualDownload.Location = new System.Drawing.Point(89, 46);
            this.txtSerialNumberManualDownload.Name = "txtSerialNumberManualDownload";
            this.txtSerialNumberManualDownload.Properties.BeepOnError = true;
            this.txtSerialNumberManualDownload.Size = new System.Drawing.Size(144, 20);
            this.txtSerialNumberManualDownload.TabIndex = 2;
            this.txtSerialNumberManualDownload.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.txtSerialNumber_InvalidValue);
            this.txtSerialNumberManualDownload.TextChanged += new System.EventHandler(this.tbSerialNumber_TextChanged);
            this.txtSerialNumberManualDownload.Validating += new System.ComponentModel.CancelEventHandler(this.txtSerialNumber_Validating);
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(356, 49);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(37, 13);
            this.label13.TabIndex = 12;
            this.label13.Text = "GUID:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label43
            // 
            this.label43.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(5, 102);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(93, 13);
            this.label43.TabIndex = 12;
            this.label43.Text = "Operating System:";
            this.label43.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Location = new System.Drawing.Point(43, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Model:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(59, 82);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(39, 13);
            this.label9.TabIndex = 14;
            this.label9.Text = "Family:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(49, 122);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(49, 13);
            this.label10.TabIndex = 18;
            this.label10.Text = "Program:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(44, 144);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(54, 13);
            this.label8.TabIndex = 17;
            this.label8.Text = "Controller:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbFamily
            // 
            this.tbFamily.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbFamily.Location = new System.Drawing.Point(109, 86);
            this.tbFamily.Name = "tbFamily";
            this.tbFamily.ReadOnly = true;
            this.tbFamily.Size = new System.Drawing.Size(536, 13);
            this.tbFamily.TabIndex = 7;
            this.tbFamily.TabStop = false;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 49);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Serial Number:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageFile
            // 
            this.tabPageFile.Controls.Add(this.label27);
            this.tabPageFile.Controls.Add(this.tbCs5Filter);
            this.tabPageFile.Controls.Add(this.tbCS5FileComment);
            this.tabPageFile.Controls.Add(this.splitContainer1);
            this.tabPageFile.Controls.Add(this.label12);
            this.tabPageFile.Controls.Add(this.tbCs5Folder);
            this.tabPageFile.Controls.Add(this.btnFileMakeMapping);
            this.tabPageFile.Controls.Add(this.btDownloadCs5);
            this.tabPageFile.Controls.Add(this.treeList2);
            this.tabPageFile.ImageKey = "UtilityText.ico";
            this.tabPageFile.Location = new System.Drawing.Point(4, 26);
            this.tabPageFile.Name = "tabPageFile";
            this.tabPageFile.Size = new System.Drawing.Size(1261, 602);
            this.tabPageFile.TabIndex = 2;
            this.tabPageFile.Text = "File";
            this.tabPageFile.UseVisualStyleBackColor = true;
            this.tabPageFile.Enter += new System.EventHandler(this.tabPageFile_Enter);
            // 
            // label27
            // 
            this.label27.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label27.Image = ((System.Drawing.Image)(resources.GetObject("label27.Image")));
            this.label27.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label27.Location = new System.Drawing.Point(1049, 491);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(50, 17);
            this.label27.TabIndex = 6;
            this.label27.Text = "Filter:";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbCs5Filter
            // 
            this.tbCs5Filter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCs5Filter.BackColor = System.Drawing.SystemColors.Control;
            this.tbCs5Filter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbCs5Filter.Location = new System.Drawing.Point(1104, 491);
            this.tbCs5Filter.Name = "tbCs5Filter";
            this.tbCs5Filter.Size = new System.Drawing.Size(100, 20);
            this.tbCs5Filter.TabIndex = 7;
            this.tbCs5Filter.TextChanged += new System.EventHandler(this.tbCs5Filter_TextChanged);
            // 
            // tbCS5FileComment
            // 
            this.tbCS5FileComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCS5FileComment.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbCS5FileComment.Location = new System.Drawing.Point(277, 528);
            this.tbCS5FileComment.Name = "tbCS5FileComment";
            this.tbCS5FileComment.ReadOnly = true;
            this.tbCS5FileComment.Size = new System.Drawing.Size(927, 20);
            this.tbCS5FileComment.TabIndex = 7;
            this.tbCS5FileComment.TabStop = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(276, 36);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pbCs5Brand);
            this.splitContainer1.Panel1.Controls.Add(this.rtbPassport);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvCs5Files);
            this.splitContainer1.Panel2.Controls.Add(this.btDownloadEmpty);
            this.splitContainer1.Size = new System.Drawing.Size(929, 448);
            this.splitContainer1.SplitterDistance = 328;
            this.splitContainer1.TabIndex = 9;
            // 
            // pbCs5Brand
            // 
            this.pbCs5Brand.BackColor = System.Drawing.SystemColors.Control;
            this.pbCs5Brand.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pbCs5Brand.Location = new System.Drawing.Point(0, 374);
            this.pbCs5Brand.Name = "pbCs5Brand";
            this.pbCs5Brand.Size = new System.Drawing.Size(328, 74);
            this.pbCs5Brand.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbCs5Brand.TabIndex = 23;
            this.pbCs5Brand.TabStop = false;
            this.pbCs5Brand.Visible = false;
            // 
            // rtbPassport
            // 
            this.rtbPassport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbPassport.Location = new System.Drawing.Point(0, 0);
            this.rtbPassport.Name = "rtbPassport";
            this.rtbPassport.ReadOnly = true;
            this.rtbPassport.Size = new System.Drawing.Size(328, 367);
            this.rtbPassport.TabIndex = 0;
            this.rtbPassport.TabStop = false;
            this.rtbPassport.Text = "";
            // 
            // lvCs5Files
            // 
            this.lvCs5Files.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvCs5Files.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colCs5Name,
            this.colCs5Date});
            this.lvCs5Files.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCs5Files.HideSelection = false;
            this.lvCs5Files.LabelWrap = false;
            this.lvCs5Files.LargeImageList = this.imageList1;
            this.lvCs5Files.Location = new System.Drawing.Point(0, 0);
            this.lvCs5Files.MultiSelect = false;
            this.lvCs5Files.Name = "lvCs5Files";
            this.lvCs5Files.Size = new System.Drawing.Size(597, 448);
            this.lvCs5Files.SmallImageList = this.imageList1;
            this.lvCs5Files.TabIndex = 5;
            this.lvCs5Files.TabStop = false;
            this.lvCs5Files.UseCompatibleStateImageBehavior = false;
            this.lvCs5Files.View = System.Windows.Forms.View.Details;
            this.lvCs5Files.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvCs5Files_ColumnClick);
            this.lvCs5Files.SelectedIndexChanged += new System.EventHandler(this.lvCs5Files_SelectedIndexChanged);
            // 
            // colCs5Name
            // 
            this.colCs5Name.Text = "Name";
            this.colCs5Name.Width = 400;
            // 
            // colCs5Date
            // 
            this.colCs5Date.Text = "Date";
            this.colCs5Date.Width = 100;
            // 
            // btDownloadEmpty
            // 
            this.btDownloadEmpty.Location = new System.Drawing.Point(0, 3);
            this.btDownloadEmpty.Name = "btDownloadEmpty";
            this.btDownloadEmpty.Size = new System.Drawing.Size(75, 23);
            this.btDownloadEmpty.TabIndex = 4;
            this.btDownloadEmpty.Text = "button2";
            this.btDownloadEmpty.UseVisualStyleBackColor = true;
            this.btDownloadEmpty.Visible = false;
            this.btDownloadEmpty.Click += new System.EventHandler(this.btDownloadEmpty_Click);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(273, 6);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(68, 13);
            this.label12.TabIndex = 3;
            this.label12.Text = "Folder (CS5):";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbCs5Folder
            // 
            this.tbCs5Folder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCs5Folder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbCs5Folder.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::Main.Properties.Settings.Default, "DefaultCS5Folder", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tbCs5Folder.Location = new System.Drawing.Point(347, 3);
            this.tbCs5Folder.Name = "tbCs5Folder";
            this.tbCs5Folder.ReadOnly = true;
            this.tbCs5Folder.Size = new System.Drawing.Size(859, 20);
            this.tbCs5Folder.TabIndex = 0;
            this.tbCs5Folder.TabStop = false;
            this.tbCs5Folder.Text = global::Main.Properties.Settings.Default.DefaultCS5Folder;
            // 
            // btnFileMakeMapping
            // 
            this.btnFileMakeMapping.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnFileMakeMapping.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFileMakeMapping.Image = ((System.Drawing.Image)(resources.GetObject("btnFileMakeMapping.Image")));
            this.btnFileMakeMapping.Location = new System.Drawing.Point(993, 554);
            this.btnFileMakeMapping.Name = "btnFileMakeMapping";
            this.btnFileMakeMapping.Size = new System.Drawing.Size(211, 37);
            this.btnFileMakeMapping.TabIndex = 1;
            this.btnFileMakeMapping.Text = "Address Mapping";
            this.btnFileMakeMapping.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFileMakeMapping.UseVisualStyleBackColor = true;
            this.btnFileMakeMapping.Click += new System.EventHandler(this.btnFileMakeMapping_Click);
            // 
            // btDownloadCs5
            // 
            this.btDownloadCs5.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.btDownloadCs5.AutoSize = true;
            this.btDownloadCs5.Enabled = false;
            this.btDownloadCs5.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btDownloadCs5.Image = ((System.Drawing.Image)(resources.GetObject("btDownloadCs5.Image")));
            this.btDownloadCs5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btDownloadCs5.Location = new System.Drawing.Point(277, 552);
            this.btDownloadCs5.MaximumSize = new System.Drawing.Size(0, 40);
            this.btDownloadCs5.Name = "btDownloadCs5";
            this.btDownloadCs5.Padding = new System.Windows.Forms.Padding(1);
            this.btDownloadCs5.Size = new System.Drawing.Size(254, 40);
            this.btDownloadCs5.TabIndex = 0;
            this.btDownloadCs5.Text = "Download to controller";
            this.btDownloadCs5.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btDownloadCs5.UseVisualStyleBackColor = true;
            this.btDownloadCs5.Click += new System.EventHandler(this.btDownloadCs5_Click);
            // 
            // treeList2
            // 
            this.treeList2.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeList2.FixedLineWidth = 1;
            this.treeList2.HorzScrollStep = 2;
            this.treeList2.Location = new System.Drawing.Point(0, 0);
            this.treeList2.Margin = new System.Windows.Forms.Padding(2);
            this.treeList2.MinWidth = 16;
            this.treeList2.Name = "treeList2";
            this.treeList2.Size = new System.Drawing.Size(267, 602);
            this.treeList2.TabIndex = 10;
            this.treeList2.TreeLevelWidth = 12;
            this.treeList2.SelectionChanged += new System.EventHandler(this.treeList2_SelectionChanged);
            // 
            // tabUpgrade
            // 
            this.tabUpgrade.Controls.Add(this.label54);
            this.tabUpgrade.Controls.Add(this.label55);
            this.tabUpgrade.Controls.Add(this.label68);
            this.tabUpgrade.Controls.Add(this.label69);
            this.tabUpgrade.Controls.Add(this.label70);
            this.tabUpgrade.Controls.Add(this.label71);
            this.tabUpgrade.Controls.Add(this.label72);
            this.tabUpgrade.Controls.Add(this.label73);
            this.tabUpgrade.Controls.Add(this.label74);
            this.tabUpgrade.Controls.Add(this.label75);
            this.tabUpgrade.Controls.Add(this.label76);
            this.tabUpgrade.Controls.Add(this.label77);
            this.tabUpgrade.Controls.Add(this.btnUpgrade_ShowFilePaspport);
            this.tabUpgrade.Controls.Add(this.btnUpgrade_ShowControllerPaspport);
            this.tabUpgrade.Controls.Add(this.btnUpgradeFile);
            this.tabUpgrade.Controls.Add(this.btnUpgradeController);
            this.tabUpgrade.ImageKey = "Upgrade.png";
            this.tabUpgrade.Location = new System.Drawing.Point(4, 26);
            this.tabUpgrade.Name = "tabUpgrade";
            this.tabUpgrade.Size = new System.Drawing.Size(1261, 602);
            this.tabUpgrade.TabIndex = 5;
            this.tabUpgrade.Text = "Upgrade";
            this.tabUpgrade.UseVisualStyleBackColor = true;
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label54.Location = new System.Drawing.Point(3, 372);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(750, 32);
            this.label54.TabIndex = 57;
            this.label54.Text = resources.GetString("label54.Text");
            // 
            // label55
            // 
            this.label55.AutoSize = true;
            this.label55.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label55.Location = new System.Drawing.Point(3, 329);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(787, 32);
            this.label55.TabIndex = 56;
            this.label55.Text = "The comparison only works for settings, not for statuses.\r\nE.g. Control Mode (Lo" +
    "cal-Remote-LAN), Pressure band or Pressure Setpoint selection still has to be se" +
    "t manually after the download.";
            // 
            // label68
            // 
            this.label68.AutoSize = true;
            this.label68.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label68.Location = new System.Drawing.Point(3, 298);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(80, 20);
            this.label68.TabIndex = 55;
            this.label68.Text = "Remarks";
            // 
            // label69
            // 
            this.label69.AutoSize = true;
            this.label69.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label69.Location = new System.Drawing.Point(4, 259);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(1043, 16);
            this.label69.TabIndex = 54;
            this.label69.Text = "- In the last step, a [Download] is started. A pop-up screen gives you the possib" +
    "ility to enter the original counters of the connected controller (only in case " +
    "of [Upgrade Controller]).";
            // 
            // label70
            // 
            this.label70.AutoSize = true;
            this.label70.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label70.Location = new System.Drawing.Point(4, 233);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(645, 16);
            this.label70.TabIndex = 53;
            this.label70.Text = "- After the comparison is done, you will be able to download (or save) your new" +
    " custom defined configuration.";
            // 
            // label71
            // 
            this.label71.AutoSize = true;
            this.label71.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label71.Location = new System.Drawing.Point(4, 205);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(976, 16);
            this.label71.TabIndex = 52;
            this.label71.Text = "- If differences are found between both configurations, each time a pop-up screen" +
    " will let you select the one you wish to download (or to save in case of Upgrad" +
    "e File).";
            // 
            // label72
            // 
            this.label72.AutoSize = true;
            this.label72.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label72.Location = new System.Drawing.Point(4, 177);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(983, 16);
            this.label72.TabIndex = 51;
            this.label72.Text = "- If the same model is found, a comparison is executed on the configuration of th" +
    "e connected controller (or file) and the configuration of the model found in th" +
    "e database.";
            // 
            // label73
            // 
            this.label73.AutoSize = true;
            this.label73.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label73.Location = new System.Drawing.Point(4, 136);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(932, 32);
            this.label73.TabIndex = 50;
            this.label73.Text = resources.GetString("label73.Text");
            // 
            // label74
            // 
            this.label74.AutoSize = true;
            this.label74.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label74.Location = new System.Drawing.Point(3, 111);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(445, 16);
            this.label74.TabIndex = 49;
            this.label74.Text = "- First the configuration of the connected controller (or file) will be uploaded" +
    ".";
            // 
            // label75
            // 
            this.label75.AutoSize = true;
            this.label75.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label75.Location = new System.Drawing.Point(3, 79);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(155, 20);
            this.label75.TabIndex = 48;
            this.label75.Text = "How does it work?";
            // 
            // label76
            // 
            this.label76.AutoSize = true;
            this.label76.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label76.Location = new System.Drawing.Point(3, 10);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(138, 20);
            this.label76.TabIndex = 47;
            this.label76.Text = "Why upgrading?";
            // 
            // label77
            // 
            this.label77.AutoSize = true;
            this.label77.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label77.Location = new System.Drawing.Point(3, 42);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(717, 16);
            this.label77.TabIndex = 46;
            this.label77.Text = "This function can be used to upgrade a machine to an higher software version, wi" +
    "thout losing custom defined parameters.";
            // 
            // btnUpgrade_ShowFilePaspport
            // 
            this.btnUpgrade_ShowFilePaspport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.btnUpgrade_ShowFilePaspport.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpgrade_ShowFilePaspport.Image = Main.Properties.Resources.Info;
            this.btnUpgrade_ShowFilePaspport.Location = new System.Drawing.Point(764, 493);
            this.btnUpgrade_ShowFilePaspport.Name = "btnUpgrade_ShowFilePaspport";
            this.btnUpgrade_ShowFilePaspport.Size = new System.Drawing.Size(40, 40);
            this.btnUpgrade_ShowFilePaspport.TabIndex = 45;
            this.btnUpgrade_ShowFilePaspport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnUpgrade_ShowFilePaspport, "Show File Passport");
            this.btnUpgrade_ShowFilePaspport.UseVisualStyleBackColor = true;
            this.btnUpgrade_ShowFilePaspport.Click += new System.EventHandler(this.btnUpgrade_ShowFilePaspport_Click);
            // 
            // btnUpgrade_ShowControllerPaspport
            // 
            this.btnUpgrade_ShowControllerPaspport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.btnUpgrade_ShowControllerPaspport.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpgrade_ShowControllerPaspport.Image = Main.Properties.Resources.Info;
            this.btnUpgrade_ShowControllerPaspport.Location = new System.Drawing.Point(764, 436);
            this.btnUpgrade_ShowControllerPaspport.Name = "btnUpgrade_ShowControllerPaspport";
            this.btnUpgrade_ShowControllerPaspport.Size = new System.Drawing.Size(40, 40);
            this.btnUpgrade_ShowControllerPaspport.TabIndex = 43;
            this.btnUpgrade_ShowControllerPaspport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnUpgrade_ShowControllerPaspport, "Show Controller Passport");
            this.btnUpgrade_ShowControllerPaspport.UseVisualStyleBackColor = true;
            this.btnUpgrade_ShowControllerPaspport.Click += new System.EventHandler(this.btnUpgrade_ShowControllerPaspport_Click);
            // 
            // btnUpgradeFile
            // 
            this.btnUpgradeFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.btnUpgradeFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpgradeFile.Image = ((System.Drawing.Image)(resources.GetObject("btnUpgradeFile.Image")));
            this.btnUpgradeFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUpgradeFile.Location = new System.Drawing.Point(524, 493);
            this.btnUpgradeFile.Name = "btnUpgradeFile";
            this.btnUpgradeFile.Size = new System.Drawing.Size(235, 40);
            this.btnUpgradeFile.TabIndex = 44;
            this.btnUpgradeFile.Text = "Upgrade File";
            this.btnUpgradeFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnUpgradeFile.UseVisualStyleBackColor = true;
            this.btnUpgradeFile.Click += new System.EventHandler(this.btnUpgradeFile_Click);
            // 
            // btnUpgradeController
            // 
            this.btnUpgradeController.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.btnUpgradeController.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpgradeController.Image = ((System.Drawing.Image)(resources.GetObject("btnUpgradeController.Image")));
            this.btnUpgradeController.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUpgradeController.Location = new System.Drawing.Point(524, 436);
            this.btnUpgradeController.Name = "btnUpgradeController";
            this.btnUpgradeController.Size = new System.Drawing.Size(235, 40);
            this.btnUpgradeController.TabIndex = 42;
            this.btnUpgradeController.Text = "Upgrade Controller";
            this.btnUpgradeController.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnUpgradeController.UseVisualStyleBackColor = true;
            this.btnUpgradeController.Click += new System.EventHandler(this.btnUpgradeController_Click);
            // 
            // tabLicence
            // 
            this.tabLicence.Controls.Add(this.groupBox11);
            this.tabLicence.ImageKey = "css_valid.png";
            this.tabLicence.Location = new System.Drawing.Point(4, 26);
            this.tabLicence.Name = "tabLicence";
            this.tabLicence.Padding = new System.Windows.Forms.Padding(3);
            this.tabLicence.Size = new System.Drawing.Size(1261, 602);
            this.tabLicence.TabIndex = 3;
            this.tabLicence.Text = "Licences";
            this.tabLicence.UseVisualStyleBackColor = true;
            // 
            // groupBox11
            // 
            this.groupBox11.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.groupBox11.Controls.Add(this.btRemoveLicence);
            this.groupBox11.Controls.Add(this.btDownloadLicenceToSD);
            this.groupBox11.Controls.Add(this.btDownloadLicence);
            this.groupBox11.Location = new System.Drawing.Point(245, 58);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(456, 212);
        }

    }
}
