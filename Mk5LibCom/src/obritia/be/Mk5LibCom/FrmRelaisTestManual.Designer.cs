namespace obritia.be.Mk5LibCom
{
    partial class FrmRelaisTestManual
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRelaisTestManual));
            this.scRelayPanels = new System.Windows.Forms.SplitContainer();
            this.flpNotOk = new System.Windows.Forms.FlowLayoutPanel();
            this.peNetworkError = new DevExpress.XtraEditors.PictureEdit();
            this.btnStart = new DevExpress.XtraEditors.SimpleButton();
            this.btnStop = new DevExpress.XtraEditors.SimpleButton();
            this.lblNotOk = new System.Windows.Forms.Label();
            this.flpOk = new System.Windows.Forms.FlowLayoutPanel();
            this.lblOk = new System.Windows.Forms.Label();
            this.pbRightArrow = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.btAbort = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.scRelayPanels)).BeginInit();
            this.scRelayPanels.Panel1.SuspendLayout();
            this.scRelayPanels.Panel2.SuspendLayout();
            this.scRelayPanels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.peNetworkError.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRightArrow)).BeginInit();
            this.SuspendLayout();
            // 
            // scRelayPanels
            // 
            this.scRelayPanels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scRelayPanels.IsSplitterFixed = true;
            this.scRelayPanels.Location = new System.Drawing.Point(1, 40);
            this.scRelayPanels.Name = "scRelayPanels";
            // 
            // scRelayPanels.Panel1
            // 
            this.scRelayPanels.Panel1.Controls.Add(this.flpNotOk);
            this.scRelayPanels.Panel1.Controls.Add(this.peNetworkError);
            this.scRelayPanels.Panel1.Controls.Add(this.btnStart);
            this.scRelayPanels.Panel1.Controls.Add(this.btnStop);
            this.scRelayPanels.Panel1.Controls.Add(this.lblNotOk);
            // 
            // scRelayPanels.Panel2
            // 
            this.scRelayPanels.Panel2.Controls.Add(this.flpOk);
            this.scRelayPanels.Panel2.Controls.Add(this.lblOk);
            this.scRelayPanels.Size = new System.Drawing.Size(792, 401);
            this.scRelayPanels.SplitterDistance = 394;
            this.scRelayPanels.SplitterWidth = 2;
            this.scRelayPanels.TabIndex = 0;
            // 
            // flpNotOk
            // 
            this.flpNotOk.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpNotOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpNotOk.BackColor = System.Drawing.SystemColors.Window;
            this.flpNotOk.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flpNotOk.Location = new System.Drawing.Point(3, 28);
            this.flpNotOk.Name = "flpNotOk";
            this.flpNotOk.Size = new System.Drawing.Size(390, 300);
            this.flpNotOk.TabIndex = 3;
            // 
            // peNetworkError
            // 
            this.peNetworkError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.peNetworkError.EditValue = resources.GetObject("peNetworkError.EditValue");
            this.peNetworkError.Location = new System.Drawing.Point(277, 334);
            this.peNetworkError.Margin = new System.Windows.Forms.Padding(0);
            this.peNetworkError.Name = "peNetworkError";
            this.peNetworkError.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.peNetworkError.Properties.Appearance.Options.UseBackColor = true;
            this.peNetworkError.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.peNetworkError.Properties.ReadOnly = true;
            this.peNetworkError.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.peNetworkError.Properties.ShowEditMenuItem = DevExpress.Utils.DefaultBoolean.False;
            this.peNetworkError.Size = new System.Drawing.Size(35, 35);
            this.peNetworkError.TabIndex = 9;
            this.peNetworkError.Visible = false;
            // 
            // btnStart
            // 
            this.btnStart.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnStart.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.btnStart.Appearance.Options.UseBackColor = true;
            this.btnStart.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnStart.ImageOptions.Image")));
            this.btnStart.Location = new System.Drawing.Point(352, 334);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(35, 35);
            this.btnStart.TabIndex = 3;
            this.btnStart.Click += new System.EventHandler(this.btnStart_ClickAsync);
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.btnStop.Appearance.Options.UseBackColor = true;
            this.btnStop.Enabled = false;
            this.btnStop.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.ImageOptions.Image")));
            this.btnStop.Location = new System.Drawing.Point(315, 334);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(35, 35);
            this.btnStop.TabIndex = 4;
            this.btnStop.Click += new System.EventHandler(this.btnStop_ClickAsync);
            // 
            // lblNotOk
            // 
            this.lblNotOk.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblNotOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 16.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNotOk.ForeColor = System.Drawing.Color.Red;
            this.lblNotOk.Location = new System.Drawing.Point(0, 0);
            this.lblNotOk.Name = "lblNotOk";
            this.lblNotOk.Size = new System.Drawing.Size(394, 25);
            this.lblNotOk.TabIndex = 2;
            this.lblNotOk.Text = "Unapproved Relays";
            this.lblNotOk.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // flpOk
            // 
            this.flpOk.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpOk.BackColor = System.Drawing.SystemColors.Window;
            this.flpOk.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flpOk.Location = new System.Drawing.Point(3, 28);
            this.flpOk.Name = "flpOk";
            this.flpOk.Size = new System.Drawing.Size(390, 300);
            this.flpOk.TabIndex = 4;
            // 
            // lblOk
            // 
            this.lblOk.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 16.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOk.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblOk.Location = new System.Drawing.Point(0, 0);
            this.lblOk.Name = "lblOk";
            this.lblOk.Size = new System.Drawing.Size(396, 25);
            this.lblOk.TabIndex = 2;
            this.lblOk.Text = "Approved Relays";
            this.lblOk.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pbRightArrow
            // 
            this.pbRightArrow.BackColor = System.Drawing.Color.Transparent;
            this.pbRightArrow.Image = ((System.Drawing.Image)(resources.GetObject("pbRightArrow.Image")));
            this.pbRightArrow.InitialImage = ((System.Drawing.Image)(resources.GetObject("pbRightArrow.InitialImage")));
            this.pbRightArrow.Location = new System.Drawing.Point(396, 45);
            this.pbRightArrow.Name = "pbRightArrow";
            this.pbRightArrow.Size = new System.Drawing.Size(32, 20);
            this.pbRightArrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbRightArrow.TabIndex = 8;
            this.pbRightArrow.TabStop = false;
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.DarkBlue;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(792, 35);
            this.label3.TabIndex = 3;
            this.label3.Text = "Check Relays";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblError
            // 
            this.lblError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblError.AutoSize = true;
            this.lblError.Location = new System.Drawing.Point(133, 438);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(87, 13);
            this.lblError.TabIndex = 1;
            this.lblError.Text = "Checking Relays";
            // 
            // btAbort
            // 
            this.btAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btAbort.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btAbort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btAbort.Image = ((System.Drawing.Image)(resources.GetObject("btAbort.Image")));
            this.btAbort.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btAbort.Location = new System.Drawing.Point(12, 425);
            this.btAbort.Name = "btAbort";
            this.btAbort.Size = new System.Drawing.Size(115, 32);
            this.btAbort.TabIndex = 4;
            this.btAbort.Text = "Abort";
            this.btAbort.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btAbort.UseVisualStyleBackColor = true;
            this.btAbort.Click += new System.EventHandler(this.btAbort_Click);
            // 
            // FrmRelaisTestManual
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 460);
            this.ControlBox = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pbRightArrow);
            this.Controls.Add(this.btAbort);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.scRelayPanels);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(792, 460);
            this.Name = "FrmRelaisTestManual";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Relais Test";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmRelaisTestManual_Load);
            this.Resize += new System.EventHandler(this.FrmRelaisTestManual_Resize);
            this.scRelayPanels.Panel1.ResumeLayout(false);
            this.scRelayPanels.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scRelayPanels)).EndInit();
            this.scRelayPanels.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.peNetworkError.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRightArrow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.SplitContainer scRelayPanels;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Button btAbort;
        private System.Windows.Forms.Label lblNotOk;
        private System.Windows.Forms.Label lblOk;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pbRightArrow;
        private System.Windows.Forms.FlowLayoutPanel flpNotOk;
        private System.Windows.Forms.FlowLayoutPanel flpOk;
        private DevExpress.XtraEditors.SimpleButton btnStop;
        private DevExpress.XtraEditors.SimpleButton btnStart;
        private DevExpress.XtraEditors.PictureEdit peNetworkError;
    }
}
