/*
 * Shows a stored dataset beside its upgraded version, with a reason text above them. The two
 * buttons close the form with OK or Cancel through their DialogResult. When the form closes with
 * the ignore box checked, it raises an event carrying the upgraded dataset's index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.sql;

namespace telvedor.PF.Mk5_Source.Upgrade_SDO
{
	/// <summary>
	/// Asks whether a dataset is taken in its upgraded version: shows why, the stored dataset and
	/// the upgraded one. OK takes the upgrade, Cancel keeps the stored dataset. With "Don't ask
	/// again" checked, closing raises UpdateIgnoreSDO for the dataset's index.
	/// </summary>
	internal class FrmUpgradeSdo : Form
	{
		public event EventHandler<IgnoreSDOEventArgs> UpdateIgnoreSDO;

		private ClsSdo newSDO;

		private Label lblDescription;
		private Label lblOld;
		private Label lblNew;
		private UcSdoObj ucOld;
		private UcSdoObj ucNew;
		private CheckBox chkIgnore;
		private Button btnOK;
		private Button btnCancel;

		public FrmUpgradeSdo(string description, ClsSdo oldSdo, ClsSdo newSdo, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
		{
			newSDO = newSdo;
			// Both views must exist before InitializeComponent, which sets their layout and adds
			// them to Controls; otherwise it would dereference null fields.
			ucOld = new UcSdoObj(oldSdo, new ClsUnitSettings(), resMem, freeCSIs);
			ucNew = new UcSdoObj(newSdo, new ClsUnitSettings(), resMem, freeCSIs);
			InitializeComponent();
			lblDescription.Text = description;
			lblOld.Text = "Stored: " + oldSdo.Text + " (version " + oldSdo.SdoDef.Version + ")";
			lblNew.Text = "Upgraded: " + newSdo.Text + " (version " + newSdo.SdoDef.Version + ")";
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// This runs on every close, whether Upgrade, Keep stored or the window's close box, so
			// the event does not depend on the choice.
			if (chkIgnore.Checked)
				UpdateIgnoreSDO?.Invoke(this, new IgnoreSDOEventArgs { SDO = newSDO.SdoDef.Index });
			base.OnFormClosed(e);
		}

		private void InitializeComponent()
		{
			lblDescription = new Label();
			lblOld = new Label();
			lblNew = new Label();
			chkIgnore = new CheckBox();
			btnOK = new Button();
			btnCancel = new Button();
			SuspendLayout();
			lblDescription.Location = new System.Drawing.Point(12, 9);
			lblDescription.Size = new System.Drawing.Size(860, 40);
			lblOld.Location = new System.Drawing.Point(12, 52);
			lblOld.Size = new System.Drawing.Size(425, 18);
			lblNew.Location = new System.Drawing.Point(447, 52);
			lblNew.Size = new System.Drawing.Size(425, 18);
			ucOld.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			ucOld.Location = new System.Drawing.Point(12, 73);
			ucOld.Size = new System.Drawing.Size(425, 440);
			ucNew.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			ucNew.Location = new System.Drawing.Point(447, 73);
			ucNew.Size = new System.Drawing.Size(425, 440);
			chkIgnore.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			chkIgnore.Location = new System.Drawing.Point(12, 525);
			chkIgnore.Size = new System.Drawing.Size(300, 20);
			chkIgnore.Text = "Don't ask again for this dataset";
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new System.Drawing.Point(656, 522);
			btnOK.Size = new System.Drawing.Size(105, 27);
			btnOK.Text = "Upgrade";
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(767, 522);
			btnCancel.Size = new System.Drawing.Size(105, 27);
			btnCancel.Text = "Keep stored";
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(884, 561);
			Controls.Add(lblDescription);
			Controls.Add(lblOld);
			Controls.Add(lblNew);
			Controls.Add(ucOld);
			Controls.Add(ucNew);
			Controls.Add(chkIgnore);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			Name = "FrmUpgradeSdo";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Dataset upgrade";
			ResumeLayout(false);
		}
	}
}
