using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Main.Forms;
using System;

namespace Mk5LibCom
{
    partial class FrmUpload
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpload));
            this.ProgressPanel = new DevExpress.XtraWaitForm.ProgressPanel();
            this.btnAbortClose = new DevExpress.XtraEditors.SimpleButton();
            this.imageCollection2 = new DevExpress.Utils.ImageCollection(this.components);
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbtnDetails = new DevExpress.XtraEditors.CheckButton();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.LayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.ListBox = new DevExpress.XtraEditors.ListBoxControl();
            this.cbCloseWindow = new DevExpress.XtraEditors.CheckEdit();
            this.UploadSectorBlock = new Main.Forms.ucUploadSectorBlock();
            this.LayoutControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.ProgressBarItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.EmptySpaceItem = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection2)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControl)).BeginInit();
            this.LayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbCloseWindow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressBarItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmptySpaceItem)).BeginInit();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.AnimationElementCount = 7;
            this.ProgressPanel.AnimationSpeed = 8F;
            this.ProgressPanel.AnimationToTextDistance = 12;
            this.ProgressPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ProgressPanel.Appearance.ForeColor = System.Drawing.Color.SteelBlue;
            this.ProgressPanel.Appearance.Options.UseBackColor = true;
            this.ProgressPanel.Appearance.Options.UseForeColor = true;
            this.ProgressPanel.BarAnimationElementThickness = 2;
            this.ProgressPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ProgressPanel.Caption = "Uploading data, please wait...";
            this.ProgressPanel.ContentAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.ProgressPanel.Description = "Total estimated time left:";
            this.ProgressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProgressPanel.LineAnimationElementHeight = 11;
            this.ProgressPanel.Location = new System.Drawing.Point(0, 0);
            this.ProgressPanel.LookAndFeel.SkinName = "Office 2013";
            this.ProgressPanel.Name = "ProgressPanel";
            this.ProgressPanel.Padding = new System.Windows.Forms.Padding(2);
            this.ProgressPanel.Size = new System.Drawing.Size(684, 75);
            this.ProgressPanel.TabIndex = 1;
            this.ProgressPanel.Text = "ProgressPanel";
            this.ProgressPanel.WaitAnimationType = DevExpress.Utils.Animation.WaitingAnimatorType.Line;
            // 
            // btnAbortClose
            // 
            this.btnAbortClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAbortClose.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.btnAbortClose.Appearance.Options.UseFont = true;
            this.btnAbortClose.ImageIndex = 0;
            this.btnAbortClose.ImageList = this.imageCollection2;
            this.btnAbortClose.Location = new System.Drawing.Point(569, 3);
            this.btnAbortClose.Name = "btnAbortClose";
            this.btnAbortClose.Size = new System.Drawing.Size(103, 35);
            this.btnAbortClose.TabIndex = 2;
            this.btnAbortClose.Text = "Abort";
            this.btnAbortClose.Click += new System.EventHandler(this.btnAbortClose_Click);
            // 
            // imageCollection2
            // 
            this.imageCollection2.ImageSize = new System.Drawing.Size(32, 32);
            this.imageCollection2.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection2.ImageStream")));
            this.imageCollection2.InsertGalleryImage("cancel_32x32.png", "images/actions/cancel_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/cancel_32x32.png"), 0);
            this.imageCollection2.Images.SetKeyName(0, "cancel_32x32.png");
            this.imageCollection2.InsertGalleryImage("apply_32x32.png", "images/actions/apply_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/apply_32x32.png"), 1);
            this.imageCollection2.Images.SetKeyName(1, "apply_32x32.png");
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Office 2013";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbtnDetails);
            this.panel1.Controls.Add(this.btnAbortClose);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 297);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(684, 49);
            this.panel1.TabIndex = 2;
            // 
            // cbtnDetails
            // 
            this.cbtnDetails.ImageIndex = 0;
            this.cbtnDetails.ImageList = this.imageCollection1;
            this.cbtnDetails.Location = new System.Drawing.Point(12, 3);
            this.cbtnDetails.Name = "cbtnDetails";
            this.cbtnDetails.Size = new System.Drawing.Size(37, 35);
            this.cbtnDetails.TabIndex = 5;
            this.cbtnDetails.ToolTip = "Show details";
            this.cbtnDetails.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
            this.cbtnDetails.CheckedChanged += new System.EventHandler(this.cbtnDetails_CheckedChanged);
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.InsertGalleryImage("movedown_32x32.png", "images/arrows/movedown_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/movedown_32x32.png"), 0);
            this.imageCollection1.Images.SetKeyName(0, "movedown_32x32.png");
            this.imageCollection1.InsertGalleryImage("moveup_32x32.png", "images/arrows/moveup_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/moveup_32x32.png"), 1);
            this.imageCollection1.Images.SetKeyName(1, "moveup_32x32.png");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ProgressPanel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(684, 75);
            this.panel2.TabIndex = 4;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.Controls.Add(this.LayoutControl);
            this.panel3.Location = new System.Drawing.Point(0, 81);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(684, 213);
            this.panel3.TabIndex = 5;
            this.panel3.Visible = false;
            // 
            // LayoutControl
            // 
            this.LayoutControl.Controls.Add(this.ListBox);
            this.LayoutControl.Controls.Add(this.cbCloseWindow);
            this.LayoutControl.Controls.Add(this.UploadSectorBlock);
            this.LayoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayoutControl.Location = new System.Drawing.Point(0, 0);
            this.LayoutControl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.LayoutControl.Name = "LayoutControl";
            this.LayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(-1331, 201, 918, 539);
            this.LayoutControl.Root = this.LayoutControlGroup;
            this.LayoutControl.Size = new System.Drawing.Size(684, 213);
            this.LayoutControl.TabIndex = 0;
            this.LayoutControl.Text = "LayoutControl";
            // 
            // ListBox
            // 
            this.ListBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.ListBox.Location = new System.Drawing.Point(12, 92);
            this.ListBox.Name = "ListBox";
            this.ListBox.Size = new System.Drawing.Size(660, 86);
            this.ListBox.StyleController = this.LayoutControl;
            this.ListBox.TabIndex = 6;
            // 
            // cbCloseWindow
            // 
            this.cbCloseWindow.EditValue = true;
            this.cbCloseWindow.Location = new System.Drawing.Point(12, 182);
            this.cbCloseWindow.Name = "cbCloseWindow";
            this.cbCloseWindow.Properties.Caption = "Close window after completion";
            this.cbCloseWindow.Size = new System.Drawing.Size(660, 19);
            this.cbCloseWindow.StyleController = this.LayoutControl;
            this.cbCloseWindow.TabIndex = 5;
            // 
            // UploadSectorBlock
            // 
            this.UploadSectorBlock.Location = new System.Drawing.Point(12, 12);
            this.UploadSectorBlock.Name = "UploadSectorBlock";
            this.UploadSectorBlock.Size = new System.Drawing.Size(660, 61);
            this.UploadSectorBlock.TabIndex = 4;
            // 
            // LayoutControlGroup
            // 
            this.LayoutControlGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.LayoutControlGroup.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.LayoutControlGroup.GroupBordersVisible = false;
            this.LayoutControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ProgressBarItem,
            this.layoutControlItem2,
            this.layoutControlItem3,
            this.EmptySpaceItem});
            this.LayoutControlGroup.Location = new System.Drawing.Point(0, 0);
            this.LayoutControlGroup.Name = "LayoutControlGroup";
            this.LayoutControlGroup.Size = new System.Drawing.Size(684, 213);
            this.LayoutControlGroup.TextVisible = false;
            // 
            // ProgressBarItem
            // 
            this.ProgressBarItem.Control = this.UploadSectorBlock;
            this.ProgressBarItem.Location = new System.Drawing.Point(0, 0);
            this.ProgressBarItem.MaxSize = new System.Drawing.Size(0, 65);
            this.ProgressBarItem.MinSize = new System.Drawing.Size(104, 1);
            this.ProgressBarItem.Name = "ProgressBarItem";
            this.ProgressBarItem.Size = new System.Drawing.Size(664, 65);
            this.ProgressBarItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.ProgressBarItem.TextSize = new System.Drawing.Size(0, 0);
            this.ProgressBarItem.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.cbCloseWindow;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 170);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(664, 23);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.ListBox;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 80);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(664, 90);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // EmptySpaceItem
            // 
            this.EmptySpaceItem.AllowHotTrack = false;
            this.EmptySpaceItem.Location = new System.Drawing.Point(0, 65);
            this.EmptySpaceItem.MaxSize = new System.Drawing.Size(0, 20);
            this.EmptySpaceItem.MinSize = new System.Drawing.Size(10, 1);
            this.EmptySpaceItem.Name = "EmptySpaceItem";
            this.EmptySpaceItem.Size = new System.Drawing.Size(664, 15);
            this.EmptySpaceItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.EmptySpaceItem.TextSize = new System.Drawing.Size(0, 0);
            // 
            // FrmUpload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 346);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "Office 2013";
            this.Name = "FrmUpload";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Uploading Controller Data";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Shown += new System.EventHandler(this.Form_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection2)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControl)).EndInit();
            this.LayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbCloseWindow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressBarItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmptySpaceItem)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private DevExpress.XtraWaitForm.ProgressPanel ProgressPanel;
        private SimpleButton btnAbortClose;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private LayoutControl LayoutControl;
        private LayoutControlGroup LayoutControlGroup;
        private ucUploadSectorBlock UploadSectorBlock;
        private LayoutControlItem ProgressBarItem;
        private ListBoxControl ListBox;
        private CheckEdit cbCloseWindow;
        private LayoutControlItem layoutControlItem2;
        private LayoutControlItem layoutControlItem3;
        private EmptySpaceItem EmptySpaceItem;
        private CheckButton cbtnDetails;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.Utils.ImageCollection imageCollection2;
    }
}
