namespace Modi5.Forms
{
	using System;
    using FlexCell;
	public partial class FrmResLangAdd : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;

#region Windows-Code
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmResLangAdd));
            this.label1 = new System.Windows.Forms.Label();
            this.grid1 = new FlexCell.Grid();
            this.lblSourceLang = new System.Windows.Forms.Label();
            this.cboSourceLanguage = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAddLanguagues = new System.Windows.Forms.Button();
            this.clbLanguage = new DevExpress.XtraEditors.CheckedListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.clbLanguage)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Add Language:";
            // 
            // grid1
            // 
            this.grid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid1.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.CheckedImage")));
            this.grid1.Cols = 2;
            this.grid1.DefaultFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.grid1.DefaultRowHeight = ((short)(20));
            this.grid1.DisplayFocusRect = false;
            this.grid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.grid1.GridColor = System.Drawing.Color.FromArgb(192, 192, 192);
            this.grid1.Location = new System.Drawing.Point(12, 442);
            this.grid1.Name = "grid1";
            this.grid1.Rows = 1;
            this.grid1.Size = new System.Drawing.Size(625, 276);
            this.grid1.TabIndex = 2;
            this.grid1.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.UncheckedImage")));
            this.grid1.Visible = false;
            this.grid1.CellChange += new FlexCell.Grid.CellChangeEventHandler(grid1_CellChange);
            // 
            // lblSourceLang
            // 
            this.lblSourceLang.AutoSize = true;
            this.lblSourceLang.Location = new System.Drawing.Point(344, 17);
            this.lblSourceLang.Name = "lblSourceLang";
            this.lblSourceLang.Size = new System.Drawing.Size(91, 13);
            this.lblSourceLang.TabIndex = 3;
            this.lblSourceLang.Text = "Source language:";
            this.lblSourceLang.Visible = false;
            // 
            // cboSourceLanguage
            // 
            this.cboSourceLanguage.DropDownHeight = 600;
            this.cboSourceLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSourceLanguage.FormattingEnabled = true;
            this.cboSourceLanguage.IntegralHeight = false;
            this.cboSourceLanguage.Location = new System.Drawing.Point(441, 14);
            this.cboSourceLanguage.Name = "cboSourceLanguage";
            this.cboSourceLanguage.Size = new System.Drawing.Size(172, 21);
            this.cboSourceLanguage.TabIndex = 1;
            this.cboSourceLanguage.Visible = false;
            this.cboSourceLanguage.SelectedIndexChanged += new System.EventHandler(this.cboSourceLanguage_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnCancel.ForeColor = System.Drawing.Color.Brown;
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.Location = new System.Drawing.Point(532, 724);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(105, 27);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnAddLanguagues
            // 
            this.btnAddLanguagues.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddLanguagues.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAddLanguagues.Enabled = false;
            this.btnAddLanguagues.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnAddLanguagues.ForeColor = System.Drawing.Color.Green;
            this.btnAddLanguagues.Image = ((System.Drawing.Image)(resources.GetObject("btnAddLanguagues.Image")));
            this.btnAddLanguagues.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnAddLanguagues.Location = new System.Drawing.Point(393, 724);
            this.btnAddLanguagues.Name = "btnAddLanguagues";
            this.btnAddLanguagues.Size = new System.Drawing.Size(133, 27);
            this.btnAddLanguagues.TabIndex = 3;
            this.btnAddLanguagues.Text = "Add languague(s)";
            this.btnAddLanguagues.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAddLanguagues.UseVisualStyleBackColor = true;
            this.btnAddLanguagues.Click += new System.EventHandler(this.btnAddLanguagues_Click);
            // 
            // clbLanguage
            // 
            this.clbLanguage.Location = new System.Drawing.Point(15, 41);
            this.clbLanguage.Name = "clbLanguage";
            this.clbLanguage.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.clbLanguage.Size = new System.Drawing.Size(622, 395);
            this.clbLanguage.TabIndex = 5;
            this.clbLanguage.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.CheckForCustomTexts);
            // 
            // FrmResLangAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(649, 756);
            this.Controls.Add(this.clbLanguage);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAddLanguagues);
            this.Controls.Add(this.lblSourceLang);
            this.Controls.Add(this.grid1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cboSourceLanguage);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmResLangAdd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add new language to the resource memory";
            ((System.ComponentModel.ISupportInitialize)(this.clbLanguage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
#endregion
        private System.Windows.Forms.Label label1;
		private Grid grid1;
        private System.Windows.Forms.Label lblSourceLang;
        private System.Windows.Forms.ComboBox cboSourceLanguage;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAddLanguagues;
        private DevExpress.XtraEditors.CheckedListBoxControl clbLanguage;
	}
}
