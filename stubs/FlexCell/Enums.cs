// Stands in for the commercial FlexCell grid control (namespace FlexCell): the enums its callers name.
namespace FlexCell
{
	public enum CellTypeEnum { TextBox, ComboBox, CheckBox, Button }

	/// <summary>General: numbers right, other text left. Word*: wrapped text.</summary>
	public enum AlignmentEnum { General, GeneralLeft, LeftCenter, RightCenter, WordTopRight }

	public enum EdgeEnum { Left, Top, Right, Bottom, Outside }

	public enum LineStyleEnum { None, Thin }

	public enum BorderStyleEnum { None, FixedSingle }

	/// <summary>ByCell marks the active cell, Row and RowRange its whole row, None marks nothing.</summary>
	public enum SelectionModeEnum { ByCell, None, Row, RowRange }

	/// <summary>OwnerDraw raises OwnerDrawCell for every painted cell.</summary>
	public enum DrawModeEnum { Normal, OwnerDraw, OptimizeForCells }

	/// <summary>FirstLetter: a typed key picks the next item starting with it; NoSearch: typed keys pick nothing.</summary>
	public enum SearchModeEnum { FirstLetter, NoSearch }

	public enum ScrollBarsEnum { None, Horizontal, Vertical, Both }

	/// <summary>Where the Enter key moves the active cell to.</summary>
	public enum MoveToEnum { Down, MoveToRight }

	/// <summary>Focus rectangle on locked cells: None and Never draw none.</summary>
	public enum FocusRectEnum { Solid, None, Never }
}
