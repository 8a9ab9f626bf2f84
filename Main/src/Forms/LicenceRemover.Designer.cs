namespace Main.Forms
{
    partial class LicenceRemover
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
            this.tvLicences = new System.Windows.Forms.TreeView();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnDeleteLicences = new System.Windows.Forms.Button();
            this.btnSelectAllLicences = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tvLicences
            // 
            this.tvLicences.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvLicences.CheckBoxes = true;
            this.tvLicences.Location = new System.Drawing.Point(17, 36);
            this.tvLicences.Name = "tvLicences";
            this.tvLicences.Size = new System.Drawing.Size(394, 283);
            this.tvLicences.TabIndex = 0;
            this.tvLicences.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvLicences_AfterCheck);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(13, 13);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(145, 20);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "Remove Licence(s)";
            // 
            // btnDeleteLicences
            // 
            this.btnDeleteLicences.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteLicences.Location = new System.Drawing.Point(282, 331);
            this.btnDeleteLicences.Name = "btnDeleteLicences";
            this.btnDeleteLicences.Size = new System.Drawing.Size(129, 44);
            this.btnDeleteLicences.TabIndex = 2;
            this.btnDeleteLicences.Text = "Delete selected licences";
            this.btnDeleteLicences.UseVisualStyleBackColor = true;
            this.btnDeleteLicences.Click += new System.EventHandler(this.btnDeleteLicences_Click);
            // 
            // btnSelectAllLicences
            // 
            this.btnSelectAllLicences.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSelectAllLicences.Location = new System.Drawing.Point(17, 332);
            this.btnSelectAllLicences.Name = "btnSelectAllLicences";
            this.btnSelectAllLicences.Size = new System.Drawing.Size(129, 44);
            this.btnSelectAllLicences.TabIndex = 3;
            this.btnSelectAllLicences.Text = "Select all Licences";
            this.btnSelectAllLicences.UseVisualStyleBackColor = true;
            this.btnSelectAllLicences.Click += new System.EventHandler(this.btnSelectAllLicences_Click);
            // 
            // LicenceRemover
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(419, 388);
            this.Controls.Add(this.btnSelectAllLicences);
            this.Controls.Add(this.btnDeleteLicences);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.tvLicences);
            this.Name = "LicenceRemover";
            this.Text = "LicenceRemover";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TreeView tvLicences;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btnDeleteLicences;
        private System.Windows.Forms.Button btnSelectAllLicences;
    }
}
