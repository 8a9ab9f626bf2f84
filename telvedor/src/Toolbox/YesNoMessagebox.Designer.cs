using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.VisualBasic.CompilerServices;

namespace telvedor.Toolbox
{
    public partial class YesNoMessagebox : Form
    {
        // Form overrides dispose to clean up the component list.

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private IContainer components;
        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(YesNoMessagebox));
            lblDescription = new Label();
            btNo = new Button();
            btYes = new Button();
            pictureBox1 = new PictureBox();
            btCancel = new Button();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // lblDescription
            // 
            lblDescription.Location = new Point(98, 25);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(427, 94);
            lblDescription.TabIndex = 0;
            lblDescription.Text = "label1";
            // 
            // btNo
            // 
            btNo.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            btNo.DialogResult = DialogResult.No;
            btNo.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("0"));
            btNo.ForeColor = Color.Brown;
            btNo.Image = (Image)resources.GetObject("btNo.Image");
            btNo.ImageAlign = ContentAlignment.MiddleRight;
            btNo.Location = new Point(399, 132);
            btNo.Name = "btNo";
            btNo.Size = new Size(126, 27);
            btNo.TabIndex = 10;
            btNo.Text = "No";
            btNo.TextImageRelation = TextImageRelation.ImageBeforeText;
            btNo.UseVisualStyleBackColor = true;
            // 
            // btYes
            // 
            btYes.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            btYes.DialogResult = DialogResult.Yes;
            btYes.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("0"));
            btYes.ForeColor = Color.Green;
            btYes.Image = (Image)resources.GetObject("btYes.Image");
            btYes.ImageAlign = ContentAlignment.MiddleRight;
            btYes.Location = new Point(267, 132);
            btYes.Name = "btYes";
            btYes.Size = new Size(126, 27);
            btYes.TabIndex = 9;
            btYes.Text = "Yes";
            btYes.TextImageRelation = TextImageRelation.ImageBeforeText;
            btYes.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(30, 39);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(32, 32);
            pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox1.TabIndex = 11;
            pictureBox1.TabStop = false;
            // 
            // btCancel
            // 
            btCancel.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("0"));
            btCancel.ForeColor = Color.Brown;
            btCancel.Image = (Image)resources.GetObject("btCancel.Image");
            btCancel.ImageAlign = ContentAlignment.MiddleRight;
            btCancel.Location = new Point(12, 132);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(95, 27);
            btCancel.TabIndex = 12;
            btCancel.Text = "Cancel";
            btCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Visible = false;
            // 
            // YesNoMessagebox
            // 
            AcceptButton = btYes;
            AutoScaleDimensions = new SizeF(6.0F, 13.0F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(537, 171);
            Controls.Add(btCancel);
            Controls.Add(pictureBox1);
            Controls.Add(btNo);
            Controls.Add(btYes);
            Controls.Add(lblDescription);
            Name = "YesNoMessagebox";
            Text = "YesNoMessagebox";
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private Label lblDescription;
        private Button btNo;
        private Button btYes;
        private PictureBox pictureBox1;
        private Button btCancel;
    }
}
