namespace telvedor
{
    partial class UcTooltips2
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
            this.flpToolTips = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flpToolTips
            // 
            this.flpToolTips.AutoScroll = true;
            this.flpToolTips.BackColor = System.Drawing.Color.Transparent;
            this.flpToolTips.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpToolTips.Location = new System.Drawing.Point(0, 0);
            this.flpToolTips.Name = "flow";
            this.flpToolTips.Size = new System.Drawing.Size(558, 446);
            this.flpToolTips.TabIndex = 0;
            // 
            // UcTooltips2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flpToolTips);
            this.Name = "UcTooltips2";
            this.Size = new System.Drawing.Size(558, 446);
            this.VisibleChanged += new System.EventHandler(this.UcTooltips2_VisibleChanged);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flpToolTips;
    }
}
