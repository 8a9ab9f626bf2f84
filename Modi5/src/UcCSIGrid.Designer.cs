namespace Modi5
{
    partial class UcCSIGrid
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Cols = 2;
            this.Name = "UcCSIGrid";
            this.Rows = 1;
            this.Size = new System.Drawing.Size(548, 320);
            this.DoubleClick += new FlexCell.Grid.DoubleClickEventHandler(this.UcCSIGrid_DoubleClick);
            this.OwnerDrawCell += new FlexCell.Grid.OwnerDrawCellEventHandler(this.UcCSIGrid_OwnerDrawCell);
            this.ResumeLayout(false);
        }
    }
}
