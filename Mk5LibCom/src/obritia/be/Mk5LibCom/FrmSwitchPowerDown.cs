/*
 * Shows a modal prompt to switch off machine power, and enables the "Power is down" button (OK
 * result) only once the controller seems unreachable. A 500 ms timer looks up the named adapter
 * through ScanListener. If the adapter still has an address, the timer pings the controller
 * without blocking. A missing adapter, a missing address, an exception or a failed ping reply
 * enables the button. Abort closes with an Abort result, but only after the operator confirms.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
	public class FrmSwitchPowerDown : XtraForm
	{
		/// <summary>
		/// Adapter name looked up again on every tick.
		/// </summary>
		private string CardName;

		/// <summary>
		/// Controller address pinged with a 500 ms timeout on each tick.
		/// </summary>
		private string ContIp;

		private IContainer components = null;

		private Timer tmrUpdate;

		protected LabelControl lblMainText;

		private Button btAbort;

		protected LabelControl lblText;

		protected Button btnOk;

		protected PictureEdit pbIcon;

		[Obsolete("Designer only", true)]
		public FrmSwitchPowerDown()
		{
			InitializeComponent();
			// Unhooked so the designer never polls the adapter or pings.
			tmrUpdate.Tick -= tmrUpdate_Tick;
		}

		/// <summary>
		/// The values are stored before InitializeComponent, which starts the enabled timer.
		/// </summary>
		public FrmSwitchPowerDown(string _CardName, string _ContIp)
		{
			CardName = _CardName;
			ContIp = _ContIp;
			InitializeComponent();
		}

		private void tmrUpdate_Tick(object sender, EventArgs e)
		{
			// Paused while a check runs so ticks cannot overlap; every return below leaves it off,
			// which ends the polling.
			tmrUpdate.Enabled = false;
			try
			{
				NICDetail networkCard = ScanListener.GetNetworkCard(CardName);
				if (networkCard == null)
				{
					MessageBox.Show("Networkcard is dissapeared. Make sure to switch of machine power!", "Network error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					btnOk.Enabled = true;
					return;
				}
				else
				{
					// An adapter without an address is treated like a lost link.
					if (networkCard.IpAddress == null)
					{
						btnOk.Enabled = true;
						return;
					}
					// A new Ping is made on each tick, and its result arrives later in
					// PingerCompleted.
					Ping obj = new Ping();
					obj.PingCompleted += PingerCompleted;
					obj.SendAsync(ContIp, 500);
				}
			}
			catch (Exception)
			{
				btnOk.Enabled = true;
				return;
			}
			// Reached only after a ping was sent, so polling goes on every 500 ms whatever that
			// ping's outcome.
			tmrUpdate.Enabled = true;
		}

		protected virtual void PingerCompleted(object sender, PingCompletedEventArgs e)
		{
			// A missing reply or any non-success status counts as the controller no longer
			// answering.
			if (e.Reply == null || e.Reply.Status != IPStatus.Success)
			{
				btnOk.Enabled = true;
			}
		}

		private void btAbort_Click(object sender, EventArgs e)
		{
			// The button's Cancel result would close the form; None keeps it open unless the
			// operator confirms.
			base.DialogResult = DialogResult.None;
			if (MessageBox.Show("Are you sure to abort?", "Abort", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				base.DialogResult = DialogResult.Abort;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The timer was created in components, so disposing it here also stops the polling.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSwitchPowerDown));
			tmrUpdate = new Timer(components);
			lblMainText = new DevExpress.XtraEditors.LabelControl();
			lblText = new DevExpress.XtraEditors.LabelControl();
			btnOk = new System.Windows.Forms.Button();
			btAbort = new System.Windows.Forms.Button();
			pbIcon = new DevExpress.XtraEditors.PictureEdit();
			((System.ComponentModel.ISupportInitialize)pbIcon.Properties).BeginInit();
			SuspendLayout();
			tmrUpdate.Enabled = true;
			tmrUpdate.Interval = 500;
			tmrUpdate.Tick += new System.EventHandler(tmrUpdate_Tick);
			lblMainText.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
			lblMainText.Appearance.Options.UseFont = true;
			lblMainText.Location = new System.Drawing.Point(138, 4);
			lblMainText.Name = "lblMainText";
			lblMainText.Size = new System.Drawing.Size(364, 25);
			lblMainText.TabIndex = 0;
			lblMainText.Text = "Please switch off machine power now!";
			lblText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			lblText.Location = new System.Drawing.Point(140, 40);
			lblText.Name = "lblText";
			lblText.Size = new System.Drawing.Size(380, 26);
			lblText.TabIndex = 1;
			lblText.Text = "Download was successfull. To finish the download process in a proper way it is advisable to switch off machine power before using the controller.";
			btnOk.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			btnOk.Enabled = false;
			btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
			btnOk.ForeColor = System.Drawing.Color.Green;
			btnOk.Image = (System.Drawing.Image)(resources.GetObject("btnOk.Image"));
			btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			btnOk.Location = new System.Drawing.Point(294, 87);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(226, 34);
			btnOk.TabIndex = 1;
			btnOk.Text = "Power is down";
			btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			btnOk.UseVisualStyleBackColor = true;
			btAbort.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			btAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btAbort.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
			btAbort.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
			btAbort.Image = (System.Drawing.Image)(resources.GetObject("btAbort.Image"));
			btAbort.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			btAbort.Location = new System.Drawing.Point(140, 87);
			btAbort.Name = "btAbort";
			btAbort.Size = new System.Drawing.Size(145, 34);
			btAbort.TabIndex = 0;
			btAbort.Text = "Abort";
			btAbort.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			btAbort.UseVisualStyleBackColor = true;
			btAbort.Click += new System.EventHandler(btAbort_Click);
			pbIcon.EditValue = resources.GetObject("pbIcon.EditValue");
			pbIcon.Location = new System.Drawing.Point(21, 12);
			pbIcon.Name = "pbIcon";
			pbIcon.Properties.AllowFocused = false;
			pbIcon.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			pbIcon.Properties.Appearance.Options.UseBackColor = true;
			pbIcon.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			pbIcon.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
			pbIcon.Properties.ShowMenu = false;
			pbIcon.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
			pbIcon.Size = new System.Drawing.Size(96, 100);
			pbIcon.TabIndex = 3;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = btAbort;
			base.ClientSize = new System.Drawing.Size(532, 127);
			base.ControlBox = false;
			base.Controls.Add(pbIcon);
			base.Controls.Add(btAbort);
			base.Controls.Add(btnOk);
			base.Controls.Add(lblText);
			base.Controls.Add(lblMainText);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			base.LookAndFeel.UseDefaultLookAndFeel = false;
			base.Name = "FrmSwitchPowerDown";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Switch power down";
			((System.ComponentModel.ISupportInitialize)pbIcon.Properties).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
