namespace Mk5LibCom
{
    partial class FrmIgnoreExpansions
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmIgnoreExpansions));
            this.lblSetInOperative = new System.Windows.Forms.Label();
            this.picInOperative = new System.Windows.Forms.PictureBox();
            this.btnDownload = new System.Windows.Forms.Button();
            this.picExpansions = new System.Windows.Forms.PictureBox();
            this.lblExpansions = new System.Windows.Forms.Label();
            this.picOperative = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pbInoperative = new System.Windows.Forms.ProgressBar();
            this.pbExpansions = new System.Windows.Forms.ProgressBar();
            this.pbOperative = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.picInOperative)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picExpansions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOperative)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSetInOperative
            // 
            this.lblSetInOperative.AutoSize = true;
            this.lblSetInOperative.Location = new System.Drawing.Point(8, 15);
            this.lblSetInOperative.Name = "lblSetInOperative";
            this.lblSetInOperative.Size = new System.Drawing.Size(96, 13);
            this.lblSetInOperative.TabIndex = 0;
            this.lblSetInOperative.Text = "Setting Inoperative";
            // 
            // picInOperative
            // 
            this.picInOperative.Image = ((System.Drawing.Image)(resources.GetObject("picInOperative.Image")));
            this.picInOperative.Location = new System.Drawing.Point(134, 6);
            this.picInOperative.Name = "picInOperative";
            this.picInOperative.Size = new System.Drawing.Size(34, 29);
            this.picInOperative.TabIndex = 1;
            this.picInOperative.TabStop = false;
            // 
            // btnDownload
            // 
            this.btnDownload.Location = new System.Drawing.Point(38, 101);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(67, 23);
            this.btnDownload.TabIndex = 3;
            this.btnDownload.Text = "Download";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // picExpansions
            // 
            this.picExpansions.Image = ((System.Drawing.Image)(resources.GetObject("picExpansions.Image")));
            this.picExpansions.Location = new System.Drawing.Point(134, 36);
            this.picExpansions.Name = "picExpansions";
            this.picExpansions.Size = new System.Drawing.Size(34, 29);
            this.picExpansions.TabIndex = 6;
            this.picExpansions.TabStop = false;
            // 
            // lblExpansions
            // 
            this.lblExpansions.AutoSize = true;
            this.lblExpansions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblExpansions.Location = new System.Drawing.Point(8, 45);
            this.lblExpansions.Name = "lblExpansions";
            this.lblExpansions.Size = new System.Drawing.Size(16, 13);
            this.lblExpansions.TabIndex = 5;
            this.lblExpansions.Text = "...";
            // 
            // picOperative
            // 
            this.picOperative.Image = ((System.Drawing.Image)(resources.GetObject("picOperative.Image")));
            this.picOperative.Location = new System.Drawing.Point(134, 66);
            this.picOperative.Name = "picOperative";
            this.picOperative.Size = new System.Drawing.Size(34, 29);
            this.picOperative.TabIndex = 9;
            this.picOperative.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Setting Operative";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(112, 101);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pbInoperative
            // 
            this.pbInoperative.Location = new System.Drawing.Point(120, 13);
            this.pbInoperative.Name = "pbInoperative";
            this.pbInoperative.Size = new System.Drawing.Size(59, 15);
            this.pbInoperative.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbInoperative.TabIndex = 12;
            this.pbInoperative.Visible = false;
            // 
            // pbExpansions
            // 
            this.pbExpansions.Location = new System.Drawing.Point(120, 43);
            this.pbExpansions.Name = "pbExpansions";
            this.pbExpansions.Size = new System.Drawing.Size(59, 15);
            this.pbExpansions.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbExpansions.TabIndex = 13;
            this.pbExpansions.Visible = false;
            // 
            // pbOperative
            // 
            this.pbOperative.Location = new System.Drawing.Point(120, 73);
            this.pbOperative.Name = "pbOperative";
            this.pbOperative.Size = new System.Drawing.Size(59, 15);
            this.pbOperative.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbOperative.TabIndex = 14;
            this.pbOperative.Visible = false;
            // 
            // FrmIgnoreExpansions
            // 
            this.AcceptButton = this.btnDownload;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(191, 134);
            this.ControlBox = false;
            this.Controls.Add(this.pbOperative);
            this.Controls.Add(this.pbExpansions);
            this.Controls.Add(this.pbInoperative);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.picOperative);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.picExpansions);
            this.Controls.Add(this.lblExpansions);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.picInOperative);
            this.Controls.Add(this.lblSetInOperative);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmIgnoreExpansions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmExpansion";
            ((System.ComponentModel.ISupportInitialize)(this.picInOperative)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picExpansions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOperative)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblSetInOperative;
        private System.Windows.Forms.PictureBox picInOperative;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.PictureBox picExpansions;
        private System.Windows.Forms.Label lblExpansions;
        private System.Windows.Forms.PictureBox picOperative;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ProgressBar pbInoperative;
        private System.Windows.Forms.ProgressBar pbExpansions;
        private System.Windows.Forms.ProgressBar pbOperative;
    }
}
