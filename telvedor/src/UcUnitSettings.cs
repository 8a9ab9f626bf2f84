/*
 * Shows one row per unit base from Dc5, with the preferred unit from UnitSettings in a combo-box
 * column. Both fields must be set before Rebuild. When a combo drops down, it is refilled with the
 * units of that row's base. A change is stored through SetPreferedUnit, and then Rebuild redraws
 * the grid from the stored settings.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using static FlexCell.Grid;

namespace telvedor;

[ExcludeFromCodeCoverage]
public class UcUnitSettings : Core5Grid
{
	public telvedor.Ixnera.ClsDc5 Dc5;

	public telvedor.Ixnera.ClsUnitSettings UnitSettings;

	private IContainer components;

	public bool AcceptEmptyUnits { get; set; }

	/// <summary>
	/// Row 0 is hidden, so data starts at row 1. ComboBox(0) is the combo editor that the drop-down
	/// handler refills for each row.
	/// </summary>
	public UcUnitSettings()
	{
		InitializeComponent();
		Row(0).Visible = false;
		Column(0).Width = 150;
		ComboBox(0).Locked = true;
		ComboBox(0).SearchMode = SearchModeEnum.NoSearch;
		ComboBox(0).AutoComplete = false;
	}

	public void Rebuild()
	{
		if (Dc5 == null)
		{
			throw new Exception("Dc5 file is not set!");
		}
		if (UnitSettings == null)
		{
			throw new Exception("Unitsettings are not set!");
		}
		if (!base.AutoRedraw)
		{
			return;
		}
		base.AutoRedraw = false;
		// One extra row stands for the hidden row 0. The column 0 tag keeps the type code, which
		// later drop-downs and saves look up.
		base.Rows = Dc5.UnitDefs.UnitBases.Count + 1;
		var row = 0;
		foreach (telvedor.Ixnera.ClsUnitBase unitBase in Dc5.UnitDefs.UnitBases)
		{
			row++;
			Cell(row, 0).Text = unitBase.TypeName;
			Cell(row, 0).Tag = unitBase.TypeCode;
			var newUnit = UnitSettings.GetNewUnit(unitBase.TypeCode);
			Cell(row, 1).Text = telvedor.Ixnera.ClsUnitDef2.GetShortType(newUnit);
			Cell(row, 1).Tag = newUnit;
			Cell(row, 1).CellType = CellTypeEnum.ComboBox;
			// A row with no unit set is drawn in the plain control colour.
			Cell(row, 1).BackColor = ((newUnit == "") ? SystemColors.Control : SystemColors.ControlLightLight);
		}
		base.AutoRedraw = true;
		Refresh();
	}

	private void UcUnitSettings_ComboDropDown(object Sender, ComboDropDownEventArgs e)
	{
		if (base.ActiveCell.Row <= 0)
		{
			return;
		}
		ComboBox(0).Items.Clear();
		// An empty choice is offered first only when AcceptEmptyUnits is true.
		if (AcceptEmptyUnits)
		{
			ComboBox(0).Items.Add("");
		}
		foreach (telvedor.Ixnera.ClsUnitDef2 unit in Dc5.UnitDefs.GetUnitBase(Cell(base.ActiveCell.Row, 0).Tag).Units)
		{
			ComboBox(0).Items.Add(unit.Unit);
		}
	}

	private void UcUnitSettings_CellChange(object Sender, CellChangeEventArgs e)
	{
		if (base.AutoRedraw && base.ActiveCell.Row >= 1)
		{
			// An empty choice is not saved unless allowed, but Rebuild still runs and puts the
			// stored unit back in the cell. The setting is passed as "TypeCode - Unit".
			if (base.ActiveCell.Text != "" || AcceptEmptyUnits)
			{
				UnitSettings.SetPreferedUnit(Cell(base.ActiveCell.Row, 0).Tag + " - " + base.ActiveCell.Text);
			}
			Rebuild();
		}
	}

	private void UcUnitSettings_ComboClick(object Sender, ComboClickEventArgs e)
	{
		base.ActiveCell.SetFocus();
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
		SuspendLayout();
		BackColorBkg = System.Drawing.SystemColors.Control;
		BoldFixedCell = false;
		BorderStyle = FlexCell.BorderStyleEnum.None;
		Cols = 2;
		DisplayFocusRect = false;
		ExtendLastCol = true;
		LockButton = true;
		MultiSelect = false;
		Name = "UcUnitSettings";
		Rows = 1;
		SelectionMode = FlexCell.SelectionModeEnum.None;
		ComboClick += new FlexCell.Grid.ComboClickEventHandler(UcUnitSettings_ComboClick);
		ComboDropDown += new FlexCell.Grid.ComboDropDownEventHandler(UcUnitSettings_ComboDropDown);
		CellChange += new FlexCell.Grid.CellChangeEventHandler(UcUnitSettings_CellChange);
		ResumeLayout(performLayout: false);
	}
}
