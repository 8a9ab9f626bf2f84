namespace obritia.be.Mk5LibCom
{
    partial class FrmSensorTest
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSensorTest));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label1 = new System.Windows.Forms.Label();
            this.lvNotOk = new System.Windows.Forms.ListView();
            this.colNotOkName = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.lvOk = new System.Windows.Forms.ListView();
            this.colOkName = new System.Windows.Forms.ColumnHeader();
            this.pbRightArrow = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlChangingSensor = new System.Windows.Forms.Panel();
            this.lblChangingValue = new System.Windows.Forms.Label();
            this.btCloseGraph = new System.Windows.Forms.Button();
            this.lblChangingSensor = new System.Windows.Forms.Label();
            this.graphSensor = new telvedor.Toolbox.UcMinActMax();
            this.lblChangingRange = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.btAbort = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbRightArrow)).BeginInit();
            this.pnlChangingSensor.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(1, 40);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.lvNotOk);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.lvOk);
            this.splitContainer1.Size = new System.Drawing.Size(792, 401);
            this.splitContainer1.SplitterDistance = 394;
            this.splitContainer1.SplitterWidth = 2;
            this.splitContainer1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 16.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(394, 25);
            this.label1.TabIndex = 2;
            this.label1.Text = "Sensors out of range:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lvNotOk
            // 
            this.lvNotOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lvNotOk.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colNotOkName });
            this.lvNotOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lvNotOk.ForeColor = System.Drawing.Color.Red;
            this.lvNotOk.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvNotOk.HideSelection = false;
            this.lvNotOk.Location = new System.Drawing.Point(0, 25);
            this.lvNotOk.Name = "lvNotOk";
            this.lvNotOk.ShowItemToolTips = true;
            this.lvNotOk.Size = new System.Drawing.Size(394, 300);
            this.lvNotOk.TabIndex = 1;
            this.lvNotOk.UseCompatibleStateImageBehavior = false;
            this.lvNotOk.View = System.Windows.Forms.View.Details;
            // 
            // colNotOkName
            // 
            this.colNotOkName.Width = 500;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 16.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(396, 25);
            this.label2.TabIndex = 2;
            this.label2.Text = "Sensors ok:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lvOk
            // 
            this.lvOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lvOk.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colOkName });
            this.lvOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lvOk.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvOk.HideSelection = false;
            this.lvOk.Location = new System.Drawing.Point(0, 25);
            this.lvOk.Name = "lvOk";
            this.lvOk.ShowItemToolTips = true;
            this.lvOk.Size = new System.Drawing.Size(404, 300);
            this.lvOk.TabIndex = 0;
            this.lvOk.UseCompatibleStateImageBehavior = false;
            this.lvOk.View = System.Windows.Forms.View.Details;
            // 
            // colOkName
            // 
            this.colOkName.Width = 500;
            // 
            // pbRightArrow
            // 
            this.pbRightArrow.BackColor = System.Drawing.Color.Transparent;
            this.pbRightArrow.Image = (System.Drawing.Image)resources.GetObject("pbRightArrow.Image");
            this.pbRightArrow.InitialImage = (System.Drawing.Image)resources.GetObject("pbRightArrow.InitialImage");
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
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label3.ForeColor = System.Drawing.Color.DarkBlue;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(792, 35);
            this.label3.TabIndex = 3;
            this.label3.Text = "Connect all Sensors";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlChangingSensor
            // 
            this.pnlChangingSensor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.pnlChangingSensor.Controls.Add(this.lblChangingValue);
            this.pnlChangingSensor.Controls.Add(this.btCloseGraph);
            this.pnlChangingSensor.Controls.Add(this.lblChangingSensor);
            this.pnlChangingSensor.Controls.Add(this.graphSensor);
            this.pnlChangingSensor.Controls.Add(this.lblChangingRange);
            this.pnlChangingSensor.Location = new System.Drawing.Point(156, 230);
            this.pnlChangingSensor.Name = "pnlChangingSensor";
            this.pnlChangingSensor.Size = new System.Drawing.Size(385, 196);
            this.pnlChangingSensor.TabIndex = 3;
            this.pnlChangingSensor.Visible = false;
            // 
            // lblChangingValue
            // 
            this.lblChangingValue.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblChangingValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblChangingValue.Location = new System.Drawing.Point(3, 110);
            this.lblChangingValue.Name = "lblChangingValue";
            this.lblChangingValue.Size = new System.Drawing.Size(181, 52);
            this.lblChangingValue.TabIndex = 5;
            this.lblChangingValue.Text = "32306";
            this.lblChangingValue.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btCloseGraph
            // 
            this.btCloseGraph.Image = (System.Drawing.Image)resources.GetObject("btCloseGraph.Image");
            this.btCloseGraph.Location = new System.Drawing.Point(0, 0);
            this.btCloseGraph.Name = "btCloseGraph";
            this.btCloseGraph.Size = new System.Drawing.Size(21, 20);
            this.btCloseGraph.TabIndex = 4;
            this.btCloseGraph.UseVisualStyleBackColor = true;
            this.btCloseGraph.Click += new System.EventHandler(this.btCloseGraph_Click);
            // 
            // lblChangingSensor
            // 
            this.lblChangingSensor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblChangingSensor.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblChangingSensor.Location = new System.Drawing.Point(3, 0);
            this.lblChangingSensor.Name = "lblChangingSensor";
            this.lblChangingSensor.Size = new System.Drawing.Size(181, 110);
            this.lblChangingSensor.TabIndex = 3;
            this.lblChangingSensor.Text = "[506] Compressor Outlet";
            this.lblChangingSensor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // graphSensor
            // 
            this.graphSensor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.graphSensor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.graphSensor.Location = new System.Drawing.Point(186, -1);
            this.graphSensor.Name = "graphSensor";
            this.graphSensor.ScaleAngleMax = 45;
            this.graphSensor.ScaleAngleMin = -225;
            this.graphSensor.ScaleLogaritmic = true;
            this.graphSensor.ScaleMax = 100;
            this.graphSensor.ScaleMin = -100;
            this.graphSensor.ScaleOutColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.graphSensor.Size = new System.Drawing.Size(199, 197);
            this.graphSensor.TabIndex = 2;
            this.graphSensor.Value = 40;
            this.graphSensor.ValueMax = 80;
            this.graphSensor.ValueMin = 20;
            this.graphSensor.ValueOkColor = System.Drawing.Color.FromArgb(192, 255, 192);
            // 
            // lblChangingRange
            // 
            this.lblChangingRange.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblChangingRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblChangingRange.Location = new System.Drawing.Point(3, 162);
            this.lblChangingRange.Name = "lblChangingRange";
            this.lblChangingRange.Size = new System.Drawing.Size(181, 34);
            this.lblChangingRange.TabIndex = 6;
            this.lblChangingRange.Text = "[0; 300]";
            this.lblChangingRange.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblError
            // 
            this.lblError.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblError.AutoSize = true;
            this.lblError.Location = new System.Drawing.Point(133, 438);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(112, 13);
            this.lblError.TabIndex = 1;
            this.lblError.Text = "Starting Sensor Test...";
            // 
            // btAbort
            // 
            this.btAbort.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btAbort.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btAbort.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.btAbort.Image = (System.Drawing.Image)resources.GetObject("btAbort.Image");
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
            // FrmSensorTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 460);
            this.ControlBox = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pbRightArrow);
            this.Controls.Add(this.btAbort);
            this.Controls.Add(this.pnlChangingSensor);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.splitContainer1);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new System.Drawing.Size(792, 460);
            this.Name = "FrmSensorTest";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sensor Test";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmSensorTest_Load);
            this.Shown += new System.EventHandler(this.FrmSensorTest2_Shown);
            this.SizeChanged += new System.EventHandler(this.FrmSensorTest2_SizeChanged);
            this.Resize += new System.EventHandler(this.FrmSensorTest_Resize);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbRightArrow)).EndInit();
            this.pnlChangingSensor.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView lvNotOk;
        private System.Windows.Forms.ListView lvOk;
        private telvedor.Toolbox.UcMinActMax graphSensor;
        private System.Windows.Forms.Panel pnlChangingSensor;
        private System.Windows.Forms.Label lblChangingSensor;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.ColumnHeader colNotOkName;
        private System.Windows.Forms.ColumnHeader colOkName;
        private System.Windows.Forms.Button btAbort;
        private System.Windows.Forms.Button btCloseGraph;
        private System.Windows.Forms.Label lblChangingRange;
        private System.Windows.Forms.Label lblChangingValue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pbRightArrow;
    }
}
