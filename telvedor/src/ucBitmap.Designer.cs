namespace telvedor
{
    partial class UcBitmap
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuGridLines = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSize1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSize3 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSize5 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSize10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuGridLines,
            this.toolStripMenuItem1,
            this.mnuSize1,
            this.mnuSize3,
            this.mnuSize5,
            this.mnuSize10});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 142);
            // 
            // mnuGridLines
            // 
            this.mnuGridLines.CheckOnClick = true;
            this.mnuGridLines.Name = "mnuGridLines";
            this.mnuGridLines.Size = new System.Drawing.Size(152, 22);
            this.mnuGridLines.Text = "GridLines";
            this.mnuGridLines.Click += new System.EventHandler(this.mnuGridLines_Click);
            // 
            // mnuSize1
            // 
            this.mnuSize1.Name = "mnuSize1";
            this.mnuSize1.Size = new System.Drawing.Size(152, 22);
            this.mnuSize1.Text = "Size 1";
            this.mnuSize1.Click += new System.EventHandler(this.mnuSize1_Click);
            // 
            // mnuSize3
            // 
            this.mnuSize3.Name = "mnuSize3";
            this.mnuSize3.Size = new System.Drawing.Size(152, 22);
            this.mnuSize3.Text = "Size 3";
            this.mnuSize3.Click += new System.EventHandler(this.mnuSize3_Click);
            // 
            // mnuSize5
            // 
            this.mnuSize5.Name = "mnuSize5";
            this.mnuSize5.Size = new System.Drawing.Size(152, 22);
            this.mnuSize5.Text = "Size 5";
            this.mnuSize5.Click += new System.EventHandler(this.mnuSize5_Click);
            // 
            // mnuSize10
            // 
            this.mnuSize10.Name = "mnuSize10";
            this.mnuSize10.Size = new System.Drawing.Size(152, 22);
            this.mnuSize10.Text = "Size 10";
            this.mnuSize10.Click += new System.EventHandler(this.mnuSize10_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            this.toolStripMenuItem1.Click += new System.EventHandler(this.mnuGridLines_Click);
            // 
            // UcBitmap
            // 
            this.BackColorBkg = System.Drawing.SystemColors.Control;
            this.BoldFixedCell = false;
            this.BorderStyle = FlexCell.BorderStyleEnum.FixedSingle;
            this.Cols = 1;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.DefaultRowHeight = ((short)(5));
            this.DisplayFocusRect = false;
            this.LockButton = true;
            this.Name = "UcBitmap";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        public telvedor.Ixnera.ClsImageDef ImageDef;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuGridLines;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuSize1;
        private System.Windows.Forms.ToolStripMenuItem mnuSize3;
        private System.Windows.Forms.ToolStripMenuItem mnuSize5;
        private System.Windows.Forms.ToolStripMenuItem mnuSize10;
    }
}
