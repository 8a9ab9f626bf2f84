/*
 * Borderless, screen-centred splash form showing two resource images, the program name and the
 * product version set at construction, with a marquee progress bar exposed publicly as pBar.
 */
namespace Modi5;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class FrmSplash : Form
{
	private IContainer components;

	private PictureBox pictureBox1;

	private Label lblProgram;

	private Label lblVersion;

	public ProgressBar pBar;

	private PictureBox pictureBox2;

	public FrmSplash()
	{
		InitializeComponent();
		lblVersion.Text = Application.ProductVersion;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FrmSplash));
		this.pictureBox1 = new PictureBox();
		this.pBar = new ProgressBar();
		this.lblProgram = new Label();
		this.lblVersion = new Label();
		this.pictureBox2 = new PictureBox();
		((ISupportInitialize)this.pictureBox1).BeginInit();
		((ISupportInitialize)this.pictureBox2).BeginInit();
		this.SuspendLayout();
		this.pictureBox1.BorderStyle = BorderStyle.FixedSingle;
		this.pictureBox1.Image = (Image)componentResourceManager.GetObject("pictureBox1.Image");
		this.pictureBox1.Location = new Point(0, -91);
		this.pictureBox1.Name = "pictureBox1";
		this.pictureBox1.Size = new Size(425, 316);
		this.pictureBox1.TabIndex = 0;
		this.pictureBox1.TabStop = false;
		this.pBar.BackColor = Color.White;
		this.pBar.ForeColor = SystemColors.ButtonShadow;
		this.pBar.Location = new Point(122, 191);
		this.pBar.Name = "pBar";
		this.pBar.Size = new Size(179, 10);
		this.pBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
		this.pBar.TabIndex = 1;
		this.lblProgram.AutoSize = true;
		this.lblProgram.BackColor = Color.WhiteSmoke;
		this.lblProgram.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
		this.lblProgram.Location = new Point(53, 163);
		this.lblProgram.Name = "lblProgram";
		this.lblProgram.Size = new Size(57, 20);
		this.lblProgram.TabIndex = 2;
		this.lblProgram.Text = "Modi5";
		this.lblVersion.AutoSize = true;
		this.lblVersion.BackColor = Color.WhiteSmoke;
		this.lblVersion.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
		this.lblVersion.Location = new Point(119, 168);
		this.lblVersion.Name = "lblVersion";
		this.lblVersion.Size = new Size(47, 13);
		this.lblVersion.TabIndex = 2;
		this.lblVersion.Text = "?.?.?.?";
		this.pictureBox2.BackColor = Color.Transparent;
		this.pictureBox2.BorderStyle = BorderStyle.FixedSingle;
		this.pictureBox2.Image = (Image)componentResourceManager.GetObject("pictureBox2.Image");
		this.pictureBox2.Location = new Point(0, 0);
		this.pictureBox2.Name = "pictureBox2";
		this.pictureBox2.Size = new Size(425, 157);
		this.pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
		this.pictureBox2.TabIndex = 3;
		this.pictureBox2.TabStop = false;
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new Size(425, 225);
		this.Controls.Add(this.lblVersion);
		this.Controls.Add(this.lblProgram);
		this.Controls.Add(this.pBar);
		this.Controls.Add(this.pictureBox2);
		this.Controls.Add(this.pictureBox1);
		this.FormBorderStyle = FormBorderStyle.None;
		this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
		this.Name = "FrmSplash";
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = "Starting Modi5...";
		((ISupportInitialize)this.pictureBox1).EndInit();
		((ISupportInitialize)this.pictureBox2).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
