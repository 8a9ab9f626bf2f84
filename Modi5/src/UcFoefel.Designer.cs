namespace Modi5
{
	partial class UcFoefel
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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcFoefel));
			this.lbIndexes = new System.Windows.Forms.ListBox();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuAddIndex = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteIndex = new System.Windows.Forms.ToolStripMenuItem();
			this.grid1 = new FlexCell.Grid();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tbtnAddSI = new System.Windows.Forms.ToolStripButton();
			this.tbtnRemoveSI = new System.Windows.Forms.ToolStripButton();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.tbtnAddIx = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
			this.contextMenuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbIndexes
			// 
			this.lbIndexes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.lbIndexes.ContextMenuStrip = this.contextMenuStrip1;
			this.lbIndexes.FormattingEnabled = true;
			this.lbIndexes.Location = new System.Drawing.Point(3, 29);
			this.lbIndexes.Name = "lbIndexes";
			this.lbIndexes.Size = new System.Drawing.Size(177, 264);
			this.lbIndexes.TabIndex = 0;
			this.lbIndexes.SelectedIndexChanged += new System.EventHandler(this.lbIndexes_SelectedIndexChanged);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuAddIndex,
			this.mnuDeleteIndex});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(117, 48);
			// 
			// mnuAddIndex
			// 
			this.mnuAddIndex.Image = ((System.Drawing.Image)(resources.GetObject("mnuAddIndex.Image")));
			this.mnuAddIndex.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuAddIndex.Name = "mnuAddIndex";
			this.mnuAddIndex.Size = new System.Drawing.Size(116, 22);
			this.mnuAddIndex.Text = "Add";
			this.mnuAddIndex.Click += new System.EventHandler(this.mnuAddIndex_Click);
			// 
			// mnuDeleteIndex
			// 
			this.mnuDeleteIndex.Image = ((System.Drawing.Image)(resources.GetObject("mnuDeleteIndex.Image")));
			this.mnuDeleteIndex.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuDeleteIndex.Name = "mnuDeleteIndex";
			this.mnuDeleteIndex.Size = new System.Drawing.Size(116, 22);
			this.mnuDeleteIndex.Text = "Delete";
			this.mnuDeleteIndex.Click += new System.EventHandler(this.mnuDeleteIndex_Click);
			// 
			// grid1
			// 
			this.grid1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.grid1.BackColorBkg = System.Drawing.SystemColors.Control;
			this.grid1.BorderStyle = FlexCell.BorderStyleEnum.None;
			this.grid1.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.CheckedImage")));
			this.grid1.Cols = 5;
			this.grid1.DisplayFocusRect = false;
			this.grid1.Location = new System.Drawing.Point(186, 29);
			this.grid1.Name = "grid1";
			this.grid1.Rows = 1;
			this.grid1.Size = new System.Drawing.Size(367, 263);
			this.grid1.TabIndex = 1;
			this.grid1.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.UncheckedImage")));
			this.grid1.DoubleClick += new FlexCell.Grid.DoubleClickEventHandler(this.grid1_DoubleClick);
			this.grid1.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.grid1_CellChange);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tbtnAddSI,
			this.tbtnRemoveSI});
			this.toolStrip1.Location = new System.Drawing.Point(186, 1);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(209, 25);
			this.toolStrip1.TabIndex = 3;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tbtnAddSI
			// 
			this.tbtnAddSI.Image = ((System.Drawing.Image)(resources.GetObject("tbtnAddSI.Image")));
			this.tbtnAddSI.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbtnAddSI.Name = "tbtnAddSI";
			this.tbtnAddSI.Size = new System.Drawing.Size(93, 22);
			this.tbtnAddSI.Text = "Add Subindex";
			this.tbtnAddSI.Click += new System.EventHandler(this.tbtnAddSI_Click);
			// 
			// tbtnRemoveSI
			// 
			this.tbtnRemoveSI.Image = ((System.Drawing.Image)(resources.GetObject("tbtnRemoveSI.Image")));
			this.tbtnRemoveSI.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbtnRemoveSI.Name = "tbtnRemoveSI";
			this.tbtnRemoveSI.Size = new System.Drawing.Size(113, 22);
			this.tbtnRemoveSI.Text = "Remove Subindex";
			this.tbtnRemoveSI.Click += new System.EventHandler(this.tbtnRemoveSI_Click);
			// 
			// toolStrip2
			// 
			this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tbtnAddIx,
			this.toolStripButton2});
			this.toolStrip2.Location = new System.Drawing.Point(3, 1);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Size = new System.Drawing.Size(177, 25);
			this.toolStrip2.TabIndex = 4;
			this.toolStrip2.Text = "toolStrip2";
			// 
			// tbtnAddIx
			// 
			this.tbtnAddIx.Image = ((System.Drawing.Image)(resources.GetObject("tbtnAddIx.Image")));
			this.tbtnAddIx.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbtnAddIx.Name = "tbtnAddIx";
			this.tbtnAddIx.Size = new System.Drawing.Size(77, 22);
			this.tbtnAddIx.Text = "Add Index";
			this.tbtnAddIx.Click += new System.EventHandler(this.mnuAddIndex_Click);
			// 
			// toolStripButton2
			// 
			this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
			this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton2.Name = "toolStripButton2";
			this.toolStripButton2.Size = new System.Drawing.Size(97, 22);
			this.toolStripButton2.Text = "Remove Index";
			this.toolStripButton2.Click += new System.EventHandler(this.mnuDeleteIndex_Click);
			// 
			// UcFoefel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStrip2);
			this.Controls.Add(this.grid1);
			this.Controls.Add(this.lbIndexes);
			this.Controls.Add(this.toolStrip1);
			this.Name = "UcFoefel";
			this.Size = new System.Drawing.Size(554, 292);
			this.contextMenuStrip1.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.ListBox lbIndexes;
		private FlexCell.Grid grid1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem mnuAddIndex;
		private System.Windows.Forms.ToolStripMenuItem mnuDeleteIndex;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tbtnAddSI;
		private System.Windows.Forms.ToolStripButton tbtnRemoveSI;
		private System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.ToolStripButton tbtnAddIx;
		private System.Windows.Forms.ToolStripButton toolStripButton2;
	}
}
