namespace Modi5.Forms
{
    partial class FrmResMemViewAll
    {
        private System.ComponentModel.IContainer components;
        private FlexCell.Grid grid1;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmResMemViewAll));
            this.grid1 = new FlexCell.Grid();
            this.SuspendLayout();
            // 
            // grid1
            // 
            this.grid1.CheckedImage = (System.Drawing.Bitmap)resources.GetObject("grid1.CheckedImage");
            this.grid1.Cols = 1;
            this.grid1.DefaultFont = new System.Drawing.Font("Arial Unicode MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grid1.DefaultRowHeight = 20;
            this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid1.Font = new System.Drawing.Font("Arial Unicode MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grid1.Location = new System.Drawing.Point(0, 0);
            this.grid1.Name = "grid1";
            this.grid1.Rows = 1;
            this.grid1.Size = new System.Drawing.Size(922, 645);
            this.grid1.TabIndex = 0;
            this.grid1.UncheckedImage = (System.Drawing.Bitmap)resources.GetObject("grid1.UncheckedImage");
            // 
            // FrmResMemViewAll
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(922, 645);
            this.Controls.Add(this.grid1);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Name = "FrmResMemViewAll";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmResMemViewAll";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
    }
}
