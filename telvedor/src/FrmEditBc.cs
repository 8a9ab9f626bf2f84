/*
 * Shows a modal grid dialog for editing an array of named bits taken from a field's value. EditBc
 * builds the form around that same array and writes one row per bit, and the drop-down handler
 * fills the shared combo with that row's two value strings from Bits. On OK the chosen texts are
 * read back into the array's Value flags, so the caller's objects change directly.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using static FlexCell.Grid;

namespace telvedor;

[ExcludeFromCodeCoverage]
internal class FrmEditBc : Form
{
	private IContainer components;

	private Button btnCancel;

	private Button btnOK;

	private Core5Grid grid1;

	/// <summary>
	/// Same array that EditBc reads and later writes. Grid row r shows Bits[r - 1].
	/// </summary>
	private ClsBitCodingBitObj[] Bits;

	private FrmEditBc(ClsBitCodingBitObj[] _Bits)
	{
		InitializeComponent();
		Bits = _Bits;
		// Column 0 holds names, and column 1 holds the value text that the OK path compares with
		// FalseValue.
		grid1.Column(0).Width = 200;
		grid1.Cell(0, 0).Text = "Parameter";
		grid1.Cell(0, 1).Text = "Value";
	}

	/// <summary>
	/// Edits the bits of the field in place and returns true only when OK is pressed. Rows with an
	/// empty name are greyed and locked.
	/// </summary>
	public static bool EditBc(IFieldBc _Bc)
	{
		var bits = (ClsBitCodingBitObj[])_Bc.Value;
		var formEditBc = new FrmEditBc(bits);
		// One extra row holds the header at row 0, so three bits give four rows.
		formEditBc.grid1.Rows = bits.Length + 1;
		formEditBc.grid1.ComboBox(0).Locked = true;
		for (var i = 0; i < bits.Length; i++)
		{
			formEditBc.grid1.Cell(i + 1, 0).Text = bits[i].Name;
			if (bits[i].Name == "")
			{
				formEditBc.grid1.Cell(i + 1, 1).BackColor = SystemColors.Control;
				formEditBc.grid1.Cell(i + 1, 1).Locked = true;
				continue;
			}
			formEditBc.grid1.Cell(i + 1, 1).Text = (bits[i].Value ? bits[i].TrueValue : bits[i].FalseValue);
			formEditBc.grid1.Cell(i + 1, 1).CellType = CellTypeEnum.ComboBox;
		}
		if (formEditBc.ShowDialog() == DialogResult.OK)
		{
			for (var j = 0; j < bits.Length; j++)
			{
				// Locked unnamed rows keep their value; on other rows any text other than FalseValue
				// sets the bit.
				if (bits[j].Name == "")
				{
					continue;
				}
				bits[j].Value = formEditBc.grid1.Cell(j + 1, 1).Text != bits[j].FalseValue;
			}
			return true;
		}
		return false;
	}

	private void grid1_ComboDropDown(object Sender, ComboDropDownEventArgs e)
	{
		// Items are cleared on each drop-down, and grid row r maps to Bits[r - 1], so only that
		// row's two values are listed.
		grid1.ComboBox(0).Items.Clear();
		if (e.Row > 0)
		{
			grid1.ComboBox(0).Items.Add(Bits[e.Row - 1].FalseValue);
			grid1.ComboBox(0).Items.Add(Bits[e.Row - 1].TrueValue);
		}
	}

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
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(telvedor.FrmEditBc));
		btnCancel = new System.Windows.Forms.Button();
		btnOK = new System.Windows.Forms.Button();
		grid1 = new telvedor.Core5Grid();
		SuspendLayout();
		btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		btnCancel.ForeColor = System.Drawing.Color.Brown;
		btnCancel.Image = (System.Drawing.Image)resources.GetObject("btnCancel.Image");
		btnCancel.Location = new System.Drawing.Point(280, 615);
		btnCancel.Name = "btnCancel";
		btnCancel.Size = new System.Drawing.Size(105, 27);
		btnCancel.TabIndex = 22;
		btnCancel.Text = "Cancel";
		btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		btnCancel.UseVisualStyleBackColor = true;
		btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
		btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		btnOK.ForeColor = System.Drawing.Color.Green;
		btnOK.Image = (System.Drawing.Image)resources.GetObject("btnOK.Image");
		btnOK.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
		btnOK.Location = new System.Drawing.Point(158, 615);
		btnOK.Name = "btnOK";
		btnOK.Size = new System.Drawing.Size(116, 27);
		btnOK.TabIndex = 21;
		btnOK.Text = "Ok";
		btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		btnOK.UseVisualStyleBackColor = true;
		grid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		grid1.BackColorBkg = System.Drawing.SystemColors.Control;
		grid1.BoldFixedCell = false;
		grid1.BorderStyle = FlexCell.BorderStyleEnum.None;
		grid1.CheckedImage = (System.Drawing.Bitmap)resources.GetObject("grid1.CheckedImage");
		grid1.Cols = 2;
		grid1.DefaultFont = new System.Drawing.Font("Arial Unicode MS", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		grid1.DisplayFocusRect = false;
		grid1.DrawMode = FlexCell.DrawModeEnum.OptimizeForCells;
		grid1.ExtendLastCol = true;
		grid1.Font = new System.Drawing.Font("Arial Unicode MS", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		grid1.Location = new System.Drawing.Point(12, 12);
		grid1.LockButton = true;
		grid1.MultiSelect = false;
		grid1.Name = "grid1";
		grid1.Rows = 33;
		grid1.SelectionMode = FlexCell.SelectionModeEnum.None;
		grid1.Size = new System.Drawing.Size(373, 597);
		grid1.TabIndex = 23;
		grid1.UncheckedImage = (System.Drawing.Bitmap)resources.GetObject("grid1.UncheckedImage");
		grid1.ComboDropDown += new FlexCell.Grid.ComboDropDownEventHandler(grid1_ComboDropDown);
		AcceptButton = btnOK;
		AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		CancelButton = btnCancel;
		ClientSize = new System.Drawing.Size(392, 654);
		Controls.Add(grid1);
		Controls.Add(btnCancel);
		Controls.Add(btnOK);
		Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
		Name = "FrmEditBc";
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = "Edit bitcoding";
		ResumeLayout(performLayout: false);
	}
}
