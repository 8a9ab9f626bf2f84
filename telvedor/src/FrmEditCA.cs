/*
 * Edits a 128-bit check area value as a two-column grid of check boxes grouped by group name, and
 * also summarises such a value as text. EditCA builds one VisCaItem per definition entry from the
 * matching bit, collects the distinct group names, sizes the grid, and calls Rebuild to paint it.
 * Each check-box change goes through grid_CellChange, which updates the items and calls Rebuild
 * again. Only when the dialog closes with OK are the item values written back into the field.
 * GetCaText repeats the same grouping without a form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using static FlexCell.Grid;
using telvedor.Ixnera;

namespace telvedor;

[ExcludeFromCodeCoverage]
public class FrmEditCA : Form
{
	private IContainer components;

	private Button btnCancel;

	private Button btnOK;

	private Core5Grid grid2;

	private Label lblValue;

	private List<VisCaItem> CaItems = new List<VisCaItem>();

	private List<VisCaGroup> CaGroups = new List<VisCaGroup>();

	private FrmEditCA()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Takes the check area definition from the field's own Sdo.Mk5Src.App chain.
	/// </summary>
	internal static bool EditCA(FieldCA128 _CA)
	{
		return EditCA(_CA, _CA.Sdo.Mk5Src.App.CheckArea);
	}

	public static bool EditCA(FieldCA128 _CA, ClsAppDefCheckArea CaDef)
	{
		var frmEditCA = new FrmEditCA();
		frmEditCA.grid2.Column(0).Width = 310;
		frmEditCA.grid2.Column(1).CellType = CellTypeEnum.CheckBox;
		// CaItems keeps definition order, so item i stands for bit i; the cell tags and the final
		// write-back both rely on this index.
		for (var i = 0; i < CaDef.Count; i++)
		{
			frmEditCA.CaItems.Add(new VisCaItem(CaDef[i], ((BitArray)_CA.Value)[i]));
		}
		// Row 0 is the fixed row. One row is added per named group and one per described item, so
		// the count matches the rows that Rebuild fills.
		frmEditCA.grid2.Rows = 1;
		// Entries without a description do not create groups here. The empty group name goes to
		// the front and gets no header row, so it adds no row.
		foreach (ClsCheckAreaItem group in CaDef)
		{
			if (string.IsNullOrEmpty(group.Description))
			{
				continue;
			}
			// isNewGroup stays true only if no group with this name exists yet, so each group is
			// added once.
			var isNewGroup = true;
			foreach (VisCaGroup caGroup in frmEditCA.CaGroups)
			{
				isNewGroup = isNewGroup && caGroup.GroupName != group.Group;
			}
			if (!isNewGroup)
			{
				continue;
			}
			if (group.Group == "")
			{
				frmEditCA.CaGroups.Insert(0, new VisCaGroup(group.Group));
				continue;
			}
			frmEditCA.CaGroups.Add(new VisCaGroup(group.Group));
			frmEditCA.grid2.Rows++;
		}
		// Items without a description join no group and get no row. They still keep their bit in
		// CaItems, and that bit is written back unchanged.
		foreach (VisCaGroup caGroup in frmEditCA.CaGroups)
		{
			foreach (VisCaItem caItem in frmEditCA.CaItems)
			{
				if (!string.IsNullOrEmpty(caItem.Description) && caItem.GroupName == caGroup.GroupName)
				{
					caGroup.Add(caItem);
					frmEditCA.grid2.Rows++;
				}
			}
		}
		frmEditCA.grid2.Column(0).Alignment = AlignmentEnum.LeftCenter;
		frmEditCA.Rebuild();
		// Only the first CaDef.Count bits are copied; any bit above that comes back false. For
		// example, with 40 definitions, bits 40 to 127 end up cleared.
		if (frmEditCA.ShowDialog() == DialogResult.OK)
		{
			var bitArray = new BitArray(128);
			for (var j = 0; j < CaDef.Count; j++)
			{
				bitArray[j] = frmEditCA.CaItems[j].Value;
			}
			_CA.Value = bitArray;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns "" when Sdo or Mk5Src is null. Unlike EditCA, entries without a description are
	/// counted here. A group with every item set adds "Name ", a partly set group adds "[Name] ",
	/// and an unset group adds nothing. For example, A = {true, true} and B = {true, false} give "A
	/// [B] ".
	/// </summary>
	public static string GetCaText(FieldCA128 _CA)
	{
		if (_CA.Sdo == null || _CA.Sdo.Mk5Src == null)
		{
			return "";
		}
		var app = _CA.Sdo.Mk5Src.App;
		var caDef = app.CheckArea;
		var caItems = new List<VisCaItem>();
		for (var i = 0; i < caDef.Count; i++)
		{
			caItems.Add(new VisCaItem(caDef[i], ((BitArray)_CA.Value)[i]));
		}
		var caGroups = new List<VisCaGroup>();
		foreach (ClsCheckAreaItem group in caDef)
		{
			var isNewGroup = true;
			foreach (VisCaGroup caGroup in caGroups)
			{
				isNewGroup = isNewGroup && caGroup.GroupName != group.Group;
			}
			if (!isNewGroup)
			{
				continue;
			}
			if (group.Group == "")
			{
				caGroups.Insert(0, new VisCaGroup(group.Group));
			}
			else
			{
				caGroups.Add(new VisCaGroup(group.Group));
			}
		}
		foreach (VisCaGroup caGroup in caGroups)
		{
			foreach (VisCaItem caItem in caItems)
			{
				if (caItem.GroupName == caGroup.GroupName)
				{
					caGroup.Add(caItem);
				}
			}
		}
		var text = "";
		foreach (VisCaGroup caGroup in caGroups)
		{
			var allSet = true;
			var anySet = false;
			foreach (VisCaItem caItem in caGroup)
			{
				if (caItem.Value)
				{
					anySet = true;
				}
				else
				{
					allSet = false;
				}
			}
			if (allSet)
			{
				text = text + caGroup.GroupName + " ";
			}
			else if (anySet)
			{
				text = text + "[" + caGroup.GroupName + "] ";
			}
		}
		return text;
	}

	/// <summary>
	/// Turning AutoRedraw off acts as a guard: cell writes below may raise CellChange, and
	/// grid_CellChange returns at once while AutoRedraw is false.
	/// </summary>
	private void Rebuild()
	{
		if (!grid2.AutoRedraw)
		{
			return;
		}
		grid2.AutoRedraw = false;
		var row = 0;
		foreach (VisCaGroup caGroup in CaGroups)
		{
			// A named group gets a header row whose check box shows Checked. Its tag is "Group"
			// plus the name, so the handler can tell it apart from an item.
			if (caGroup.GroupName != "")
			{
				row++;
				grid2.Range(row, 0, row, 1).BackColor = SystemColors.Control;
				grid2.Range(row, 0, row, 1).Borders[FlexCell.EdgeEnum.Right] = LineStyleEnum.Thin;
				grid2.Range(row, 0, row, 1).Borders[FlexCell.EdgeEnum.Left] = LineStyleEnum.Thin;
				grid2.Range(row, 0, row, 1).Borders[FlexCell.EdgeEnum.Top] = LineStyleEnum.Thin;
				grid2.Range(row, 0, row, 1).Borders[FlexCell.EdgeEnum.Bottom] = LineStyleEnum.Thin;
				grid2.Cell(row, 0).Text = caGroup.GroupName;
				grid2.Cell(row, 1).Text = (caGroup.Checked ? "1" : "0");
				grid2.Cell(row, 1).Tag = "Group" + caGroup.GroupName;
			}
			foreach (VisCaItem item in caGroup)
			{
				row++;
				grid2.Cell(row, 0).Text = (caGroup.GroupName == "" ? "" : "  - ") + item.Description;
				grid2.Cell(row, 1).Text = (item.Value ? "1" : "0");
				// The tag stores the item's index in CaItems, which lets the handler map the row
				// back to its bit.
				grid2.Cell(row, 1).Tag = CaItems.IndexOf(item).ToString();
				if (item.Description == "")
				{
					MessageBox.Show("Wasda???");
				}
			}
		}
		// Packs the items into four 32-bit words, lowest index in the lowest bit. Because the loop
		// runs from the highest index down, bit i ends up at position i mod 32 of its word. For
		// example, if only items 0 and 1 are set, word0 is 3 and shows as "00000003". The label
		// starts hidden.
		var word0 = 0;
		var word1 = 0;
		var word2 = 0;
		var word3 = 0;
		for (var i = CaItems.Count - 1; i >= 0; i--)
		{
			if (i < 32)
			{
				word0 = ((CaItems[i].Value ? 1 : 0) + (word0 * 2));
			}
			else if (i < 64)
			{
				word1 = ((CaItems[i].Value ? 1 : 0) + (word1 * 2));
			}
			else if (i < 96)
			{
				word2 = ((CaItems[i].Value ? 1 : 0) + (word2 * 2));
			}
			else if (i < 128)
			{
				word3 = ((CaItems[i].Value ? 1 : 0) + (word3 * 2));
			}
		}
		lblValue.Text = Convert.ToString(word0, 16).PadLeft(8, '0') + "\n" + Convert.ToString(word1, 16).PadLeft(8, '0') + "\n" + Convert.ToString(word2, 16).PadLeft(8, '0') + "\n" + Convert.ToString(word3, 16).PadLeft(8, '0');
		grid2.AutoRedraw = true;
		grid2.Refresh();
	}

	/// <summary>
	/// Only changes in the check-box column count. A group header sets or clears all items of that
	/// group; any other row parses its tag as an index. Rebuild then repaints, so each header shows
	/// the state of its items.
	/// </summary>
	private void grid_CellChange(object Sender, CellChangeEventArgs e)
	{
		var grid = (Grid)Sender;
		if (!grid.AutoRedraw || e.Col != 1)
		{
			return;
		}
		if (grid.ActiveCell.Tag.StartsWith("Group"))
		{
			// Removes the five-character "Group" prefix to get the group name.
			var groupName = grid.ActiveCell.Tag.Substring(5);
			foreach (VisCaGroup caGroup in CaGroups)
			{
				if (caGroup.GroupName == groupName)
				{
					caGroup.Checked = grid.ActiveCell.Text != "0";
				}
			}
		}
		else
		{
			var index = Convert2.ToInt32(grid.ActiveCell.Tag);
			CaItems[index].Value = grid.ActiveCell.Text != "0";
		}
		Rebuild();
	}

	/// <summary>
	/// Marks Delete as handled so the grid does not act on it.
	/// </summary>
	private void grid2_KeyDown(object Sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Delete)
		{
			e.Handled = true;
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
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(telvedor.FrmEditCA));
		btnCancel = new System.Windows.Forms.Button();
		btnOK = new System.Windows.Forms.Button();
		lblValue = new System.Windows.Forms.Label();
		grid2 = new telvedor.Core5Grid();
		SuspendLayout();
		btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		btnCancel.ForeColor = System.Drawing.Color.Brown;
		btnCancel.Image = (System.Drawing.Image)resources.GetObject("btnCancel.Image");
		btnCancel.Location = new System.Drawing.Point(324, 608);
		btnCancel.Name = "btnCancel";
		btnCancel.Size = new System.Drawing.Size(105, 27);
		btnCancel.TabIndex = 17;
		btnCancel.Text = "Cancel";
		btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		btnCancel.UseVisualStyleBackColor = true;
		btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
		btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		btnOK.ForeColor = System.Drawing.Color.Green;
		btnOK.Image = (System.Drawing.Image)resources.GetObject("btnOK.Image");
		btnOK.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
		btnOK.Location = new System.Drawing.Point(202, 608);
		btnOK.Name = "btnOK";
		btnOK.Size = new System.Drawing.Size(116, 27);
		btnOK.TabIndex = 16;
		btnOK.Text = "Ok";
		btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		btnOK.UseVisualStyleBackColor = true;
		lblValue.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		lblValue.Font = new System.Drawing.Font("Courier New", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		lblValue.Location = new System.Drawing.Point(370, 12);
		lblValue.Name = "lblValue";
		lblValue.Size = new System.Drawing.Size(75, 67);
		lblValue.TabIndex = 20;
		lblValue.Text = "00000000";
		lblValue.Visible = false;
		grid2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		grid2.BackColorBkg = System.Drawing.SystemColors.Control;
		grid2.BoldFixedCell = false;
		grid2.BorderStyle = FlexCell.BorderStyleEnum.None;
		grid2.CheckedImage = (System.Drawing.Bitmap)resources.GetObject("grid2.CheckedImage");
		grid2.Cols = 2;
		grid2.DefaultFont = new System.Drawing.Font("Arial Unicode MS", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		grid2.DisplayFocusRect = false;
		grid2.DrawMode = FlexCell.DrawModeEnum.OptimizeForCells;
		grid2.Font = new System.Drawing.Font("Arial Unicode MS", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		grid2.Location = new System.Drawing.Point(12, 12);
		grid2.LockButton = true;
		grid2.MultiSelect = false;
		grid2.Name = "grid2";
		grid2.Rows = 1;
		grid2.SelectionMode = FlexCell.SelectionModeEnum.None;
		grid2.Size = new System.Drawing.Size(417, 590);
		grid2.TabIndex = 19;
		grid2.UncheckedImage = (System.Drawing.Bitmap)resources.GetObject("grid2.UncheckedImage");
		grid2.CellChange += new FlexCell.Grid.CellChangeEventHandler(grid_CellChange);
		grid2.KeyDown += new FlexCell.Grid.KeyDownEventHandler(grid2_KeyDown);
		AcceptButton = btnOK;
		AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		CancelButton = btnCancel;
		ClientSize = new System.Drawing.Size(441, 647);
		Controls.Add(lblValue);
		Controls.Add(grid2);
		Controls.Add(btnCancel);
		Controls.Add(btnOK);
		Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
		Name = "FrmEditCA";
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = "Edit Checkarea";
		ResumeLayout(performLayout: false);
	}
}
