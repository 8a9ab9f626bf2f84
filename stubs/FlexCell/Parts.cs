// Stands in for the commercial FlexCell grid control (namespace FlexCell): the cell, row, column,
// range and combo-box objects that Grid hands out. They hold no state of their own: each reads and
// writes the grid's cell store.
using System;
using System.Drawing;

namespace FlexCell
{
	internal sealed class CellData
	{
		public string Text = "";
		public string Tag;
		public bool Locked;
		public Color BackColor = Color.Empty;
		public Color ForeColor = Color.Empty;
		public bool FontBold;
		public CellTypeEnum? CellType;
		public AlignmentEnum? Alignment;
		public bool WrapText;
		/// <summary>Left, Top, Right, Bottom.</summary>
		public readonly LineStyleEnum[] Borders = new LineStyleEnum[4];

		public void ClearFormat()
		{
			BackColor = ForeColor = Color.Empty;
			FontBold = WrapText = false;
			CellType = null;
			Alignment = null;
			Array.Clear(Borders, 0, 4);
		}
	}

	public class Cell
	{
		private readonly Grid grid;

		internal Cell(Grid grid, int row, int col)
		{
			this.grid = grid;
			Row = row;
			Col = col;
		}

		public int Row { get; }

		public int Col { get; }

		private CellData Data => grid.Data(Row, Col);

		/// <summary>Setting a new text raises CellChange, as an edit by the user does.</summary>
		public string Text
		{
			get => grid.PeekData(Row, Col)?.Text ?? "";
			set => grid.SetCellText(Row, Col, value);
		}

		public string Tag
		{
			get => grid.PeekData(Row, Col)?.Tag;
			set => Data.Tag = value;
		}

		public bool Locked
		{
			get => grid.PeekData(Row, Col)?.Locked ?? false;
			set { Data.Locked = value; grid.Redraw(); }
		}

		public Color BackColor
		{
			get => grid.CellBackColor(Row, Col);
			set { Data.BackColor = value; grid.Redraw(); }
		}

		public Color ForeColor
		{
			get => grid.CellForeColor(Row, Col);
			set { Data.ForeColor = value; grid.Redraw(); }
		}

		public bool FontBold
		{
			get => grid.PeekData(Row, Col)?.FontBold ?? false;
			set { Data.FontBold = value; grid.Redraw(); }
		}

		/// <summary>The cell's own type, else its column's.</summary>
		public CellTypeEnum CellType
		{
			get => grid.CellType(Row, Col);
			set { Data.CellType = value; grid.Redraw(); }
		}

		public AlignmentEnum Alignment
		{
			get => grid.PeekData(Row, Col)?.Alignment ?? grid.Column(Col).Alignment;
			set { Data.Alignment = value; grid.Redraw(); }
		}

		public bool WrapText
		{
			get => grid.PeekData(Row, Col)?.WrapText ?? false;
			set { Data.WrapText = value; grid.Redraw(); }
		}

		/// <summary>True when the cell lies in a merged range.</summary>
		public bool MergeCell => grid.MergeArea(Row, Col) != null;

		/// <summary>Client rectangle of the cell, or of the whole merged range it lies in.</summary>
		public Rectangle Bounds => grid.CellBounds(Row, Col);

		/// <summary>Ends an edit in progress and makes this the active cell.</summary>
		public void SetFocus() => grid.SetActiveCell(Row, Col, true);

		public void set_Border(EdgeEnum edge, LineStyleEnum style)
		{
			if (edge == EdgeEnum.Outside)
			{
				for (int i = 0; i < 4; i++) Data.Borders[i] = style;
			}
			else
			{
				Data.Borders[(int)edge] = style;
			}
			grid.Redraw();
		}
	}

	public class Row
	{
		private readonly Grid grid;
		private readonly int index;

		internal Row(Grid grid, int index)
		{
			this.grid = grid;
			this.index = index;
		}

		public short Height
		{
			get => grid.RowHeights[index] < 0 ? grid.DefaultRowHeight : grid.RowHeights[index];
			set { grid.RowHeights[index] = value; grid.Redraw(); }
		}

		public bool Visible
		{
			get => !grid.RowHidden[index];
			set { grid.RowHidden[index] = !value; grid.Redraw(); }
		}
	}

	public class Column
	{
		internal const short DefaultWidth = 64;

		private readonly Grid grid;
		internal short width = -1;
		internal bool visible = true;
		internal CellTypeEnum cellType;
		internal AlignmentEnum alignment;

		internal Column(Grid grid) => this.grid = grid;

		public short Width
		{
			get => width < 0 ? DefaultWidth : width;
			set { width = value; grid.Redraw(); }
		}

		public bool Visible
		{
			get => visible;
			set { visible = value; grid.Redraw(); }
		}

		/// <summary>False: Tab and the arrow keys pass over the column.</summary>
		public bool TabStop { get; set; } = true;

		public CellTypeEnum CellType
		{
			get => cellType;
			set { cellType = value; grid.Redraw(); }
		}

		public AlignmentEnum Alignment
		{
			get => alignment;
			set { alignment = value; grid.Redraw(); }
		}
	}

	public class Range
	{
		private readonly Grid grid;
		private readonly int row1, col1, row2, col2;

		internal Range(Grid grid, int row1, int col1, int row2, int col2)
		{
			this.grid = grid;
			this.row1 = Math.Min(row1, row2);
			this.row2 = Math.Max(row1, row2);
			this.col1 = Math.Min(col1, col2);
			this.col2 = Math.Max(col1, col2);
		}

		private void ForEach(Action<CellData> action)
		{
			for (int r = row1; r <= row2; r++)
				for (int c = col1; c <= col2; c++)
					action(grid.Data(r, c));
			grid.Redraw();
		}

		public bool Locked
		{
			get => grid.Cell(row1, col1).Locked;
			set => ForEach(d => d.Locked = value);
		}

		public Color BackColor
		{
			get => grid.Cell(row1, col1).BackColor;
			set => ForEach(d => d.BackColor = value);
		}

		public Color ForeColor
		{
			get => grid.Cell(row1, col1).ForeColor;
			set => ForEach(d => d.ForeColor = value);
		}

		public bool FontBold
		{
			get => grid.Cell(row1, col1).FontBold;
			set => ForEach(d => d.FontBold = value);
		}

		public CellTypeEnum CellType
		{
			get => grid.Cell(row1, col1).CellType;
			set => ForEach(d => d.CellType = value);
		}

		public AlignmentEnum Alignment
		{
			get => grid.Cell(row1, col1).Alignment;
			set => ForEach(d => d.Alignment = value);
		}

		/// <summary>Setting false splits every merged range that overlaps this one; true merges it.</summary>
		public bool MergeCells
		{
			get => grid.MergeArea(row1, col1) != null;
			set
			{
				if (value) Merge();
				else grid.Unmerge(row1, col1, row2, col2);
			}
		}

		/// <summary>Joins the range into one cell that shows the text and format of its top-left cell.</summary>
		public void Merge()
		{
			grid.Unmerge(row1, col1, row2, col2);
			if (row1 != row2 || col1 != col2)
				grid.Merges.Add(new Rectangle(col1, row1, col2 - col1 + 1, row2 - row1 + 1));
			grid.Redraw();
		}

		/// <summary>Clears text, tags and format of the cells; the lock state stays.</summary>
		public void ClearAll()
		{
			ForEach(d => { d.Text = ""; d.Tag = null; d.ClearFormat(); });
			grid.Unmerge(row1, col1, row2, col2);
		}

		/// <summary>Clears colours, font, type, alignment, borders and merges; text and lock state stay.</summary>
		public void ClearFormat()
		{
			ForEach(d => d.ClearFormat());
			grid.Unmerge(row1, col1, row2, col2);
		}

		public void set_Borders(EdgeEnum edge, LineStyleEnum style)
		{
			for (int r = row1; r <= row2; r++)
			{
				for (int c = col1; c <= col2; c++)
				{
					var borders = grid.Data(r, c).Borders;
					if (edge == EdgeEnum.Outside)
					{
						if (c == col1) borders[(int)EdgeEnum.Left] = style;
						if (c == col2) borders[(int)EdgeEnum.Right] = style;
						if (r == row1) borders[(int)EdgeEnum.Top] = style;
						if (r == row2) borders[(int)EdgeEnum.Bottom] = style;
					}
					else if ((edge == EdgeEnum.Left && c == col1) || (edge == EdgeEnum.Right && c == col2)
						|| (edge == EdgeEnum.Top && r == row1) || (edge == EdgeEnum.Bottom && r == row2))
					{
						borders[(int)edge] = style;
					}
				}
			}
			grid.Redraw();
		}

		/// <summary>Borders[edge] = style, the indexed form of set_Borders.</summary>
		public BorderSetter Borders => new BorderSetter(this);

		public sealed class BorderSetter
		{
			private readonly Range range;

			internal BorderSetter(Range range) => this.range = range;

			public LineStyleEnum this[EdgeEnum edge]
			{
				set => range.set_Borders(edge, value);
			}
		}
	}

	/// <summary>
	/// The drop-down list of combo cells: ComboBox(0) serves cells whose own type is ComboBox (its
	/// items are cleared before each ComboDropDown), ComboBox(c) the cells of a ComboBox column c.
	/// </summary>
	public class ComboBox
	{
		internal readonly System.Windows.Forms.ComboBox Editor = new System.Windows.Forms.ComboBox
		{
			Visible = false,
			DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown,
			IntegralHeight = false
		};

		public ComboBox()
		{
			Editor.KeyPress += (s, e) =>
			{
				if (Locked && SearchMode == SearchModeEnum.NoSearch && !char.IsControl(e.KeyChar)) e.Handled = true;
			};
		}

		public System.Windows.Forms.ComboBox.ObjectCollection Items => Editor.Items;

		/// <summary>True: only the listed items can be picked, no text typed.</summary>
		public bool Locked
		{
			get => Editor.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDownList;
			set => Editor.DropDownStyle = value ? System.Windows.Forms.ComboBoxStyle.DropDownList : System.Windows.Forms.ComboBoxStyle.DropDown;
		}

		public int DropDownRows
		{
			get => Editor.MaxDropDownItems;
			set => Editor.MaxDropDownItems = Math.Max(1, Math.Min(100, value));
		}

		public Font DropDownFont
		{
			get => Editor.Font;
			set => Editor.Font = value;
		}

		public SearchModeEnum SearchMode { get; set; }

		/// <summary>Completes typed text from the items (editable combos only).</summary>
		public bool AutoComplete { get; set; } = true;
	}
}
