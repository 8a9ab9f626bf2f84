// Stands in for the commercial FlexCell grid control (namespace FlexCell): a WinForms control that
// keeps cell text and state, paints the visible cells and lets the user edit text cells, pick from
// combo cells, tick check-box cells and press button cells. Only the members the project calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace FlexCell
{
	public class Grid : UserControl
	{
		public delegate void CellChangeEventHandler(object Sender, CellChangeEventArgs e);
		public delegate void ComboDropDownEventHandler(object Sender, ComboDropDownEventArgs e);
		public delegate void ComboClickEventHandler(object Sender, ComboClickEventArgs e);
		public delegate void ButtonClickEventHandler(object Sender, ButtonClickEventArgs e);
		public delegate void OwnerDrawCellEventHandler(object Sender, OwnerDrawCellEventArgs e);
		public delegate void KeyDownEventHandler(object Sender, KeyEventArgs e);
		public delegate void DoubleClickEventHandler(object Sender, EventArgs e);
		public delegate void MouseDownEventHandler(object Sender, MouseEventArgs e);

		public class CellEventArgs : EventArgs
		{
			public CellEventArgs(int row, int col)
			{
				Row = row;
				Col = col;
			}

			public int Row { get; }

			public int Col { get; }
		}

		/// <summary>The text of a cell changed, by the user or by code.</summary>
		public class CellChangeEventArgs : CellEventArgs
		{
			public CellChangeEventArgs(int row, int col) : base(row, col) { }
		}

		/// <summary>A combo cell opens its list: fill ComboBox(0).Items (or the column's) here.</summary>
		public class ComboDropDownEventArgs : CellEventArgs
		{
			public ComboDropDownEventArgs(int row, int col) : base(row, col) { }
		}

		/// <summary>The user picked an item of a combo cell's list.</summary>
		public class ComboClickEventArgs : CellEventArgs
		{
			public ComboClickEventArgs(int row, int col) : base(row, col) { }
		}

		public class ButtonClickEventArgs : CellEventArgs
		{
			public ButtonClickEventArgs(int row, int col) : base(row, col) { }
		}

		/// <summary>Raised after the cell's background is filled and before its text is drawn.</summary>
		public class OwnerDrawCellEventArgs : CellEventArgs
		{
			public OwnerDrawCellEventArgs(int row, int col, Rectangle bounds, Graphics graphics) : base(row, col)
			{
				Bounds = bounds;
				Graphics = graphics;
			}

			public Rectangle Bounds { get; }

			public Graphics Graphics { get; }
		}

		private const int FixedCols = 1;
		private const int ButtonWidth = 15;

		private int rows, cols;
		private CellData[,] cells = new CellData[0, 0];
		internal short[] RowHeights = new short[0];
		internal bool[] RowHidden = new bool[0];
		private readonly List<Column> columns = new List<Column>();
		/// <summary>Merged ranges: X = first column, Y = first row.</summary>
		internal readonly List<Rectangle> Merges = new List<Rectangle>();
		private readonly Dictionary<int, ComboBox> combos = new Dictionary<int, ComboBox>();
		private int activeRow = 1, activeCol = 1;
		private Control activeEditor;
		private int editRow, editCol;
		private EditBox textEditor;
		private System.Windows.Forms.Button cellButton;
		private bool autoRedraw = true, hideGridLines;
		private short defaultRowHeight = 18;
		private Font defaultFont, boldFont;

		public event CellChangeEventHandler CellChange;
		public event ComboDropDownEventHandler ComboDropDown;
		public event ComboClickEventHandler ComboClick;
		public event ButtonClickEventHandler ButtonClick;
		public event OwnerDrawCellEventHandler OwnerDrawCell;
		public new event KeyDownEventHandler KeyDown;
		public new event DoubleClickEventHandler DoubleClick;
		public new event MouseDownEventHandler MouseDown;

		public Grid()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			ResizeGrid(10, 5);
		}

		#region Shape and appearance

		public int Rows
		{
			get => rows;
			set => ResizeGrid(Math.Max(0, value), cols);
		}

		public int Cols
		{
			get => cols;
			set => ResizeGrid(rows, Math.Max(0, value));
		}

		public int FixedRows { get; set; } = 1;

		/// <summary>False: changes are not painted until it is set again and Refresh is called.</summary>
		public bool AutoRedraw
		{
			get => autoRedraw;
			set { autoRedraw = value; }
		}

		public short DefaultRowHeight
		{
			get => defaultRowHeight;
			set { defaultRowHeight = value; Redraw(); }
		}

		public new Font DefaultFont
		{
			get => defaultFont ?? Font;
			set { defaultFont = value; boldFont = null; Redraw(); }
		}

		/// <summary>Background of odd and even data rows.</summary>
		public Color BackColor1 { get; set; } = SystemColors.Window;
		public Color BackColor2 { get; set; } = SystemColors.Window;
		/// <summary>Background outside the cells.</summary>
		public Color BackColorBkg { get; set; } = SystemColors.AppWorkspace;
		/// <summary>Background of the active cell; Empty leaves it as it is.</summary>
		public Color BackColorActiveCellSel { get; set; } = Color.Empty;
		public Color BorderColor { get; set; } = Color.Empty;
		public new BorderStyleEnum BorderStyle { get; set; } = BorderStyleEnum.FixedSingle;
		public bool BoldFixedCell { get; set; } = true;
		/// <summary>Colour of the borders set with set_Border/set_Borders.</summary>
		public Color CellBorderColor { get; set; } = Color.Black;
		/// <summary>Colour of the grid lines of fixed cells.</summary>
		public Color CellBorderColorFixed { get; set; } = SystemColors.ControlDark;
		public Color GridColor { get; set; } = Color.FromArgb(192, 192, 192);
		public Color SelectionBorderColor { get; set; } = Color.Empty;
		public Bitmap CheckedImage { get; set; }
		public Bitmap UncheckedImage { get; set; }
		public bool DisplayFocusRect { get; set; } = true;
		public FocusRectEnum ReadonlyFocusRect { get; set; }
		public DrawModeEnum DrawMode { get; set; }
		public MoveToEnum EnterKeyMoveTo { get; set; }
		/// <summary>The last visible column reaches to the right edge.</summary>
		public bool ExtendLastCol { get; set; }
		/// <summary>True: the buttons of locked button cells can't be pressed.</summary>
		public bool LockButton { get; set; }
		/// <summary>True: no cell can be edited.</summary>
		public bool Locked { get; set; }
		public bool MultiSelect { get; set; }
		public SelectionModeEnum SelectionMode { get; set; }
		public ScrollBarsEnum ScrollBars { get; set; } = ScrollBarsEnum.Both;

		public bool HideGridLines
		{
			get => hideGridLines;
			set { hideGridLines = value; Redraw(); }
		}

		#endregion

		#region Cells, rows, columns, ranges

		public Cell ActiveCell => Cell(activeRow, activeCol);

		/// <summary>The cell, or null outside the grid.</summary>
		public Cell Cell(int row, int col) => InRange(row, col) ? new Cell(this, row, col) : null;

		public Row Row(int index) => index >= 0 && index < rows ? new Row(this, index) : null;

		public Column Column(int index) => index >= 0 && index < cols ? columns[index] : null;

		public Range Range(int firstRow, int firstCol, int lastRow, int lastCol) => new Range(this, firstRow, firstCol, lastRow, lastCol);

		/// <summary>ComboBox(0) lists for cells of type ComboBox, ComboBox(c) for a ComboBox column c.</summary>
		public ComboBox ComboBox(int index)
		{
			if (!combos.TryGetValue(index, out var combo))
			{
				combo = new ComboBox();
				combos.Add(index, combo);
				var editor = combo.Editor;
				editor.SelectionChangeCommitted += (s, e) =>
				{
					if (activeEditor != editor) return;
					ComboClick?.Invoke(this, new ComboClickEventArgs(editRow, editCol));
					EndEdit(true);
				};
				editor.Leave += (s, e) => { if (activeEditor == editor) EndEdit(true); };
				editor.KeyDown += EditorKeyDown;
				Controls.Add(editor);
			}
			return combo;
		}

		/// <summary>The cell at a client point (the first cell of a merged range), or null.</summary>
		public Cell HitTest(int x, int y)
		{
			var layout = GetLayout();
			int cx = x - AutoScrollPosition.X, cy = y - AutoScrollPosition.Y;
			int row = Find(layout.Y, layout.H, cy), col = Find(layout.X, layout.W, cx);
			if (row < 0 || col < 0) return null;
			var merge = MergeArea(row, col);
			return merge == null ? Cell(row, col) : Cell(merge.Value.Y, merge.Value.X);
		}

		public override void Refresh()
		{
			UpdateScrollSize();
			UpdateButton();
			base.Refresh();
		}

		private bool InRange(int row, int col) => row >= 0 && col >= 0 && row < rows && col < cols;

		internal CellData PeekData(int row, int col) => InRange(row, col) ? cells[row, col] : null;

		internal CellData Data(int row, int col)
		{
			if (!InRange(row, col)) throw new ArgumentOutOfRangeException(nameof(row), $"Cell {row},{col} is outside the grid of {rows}x{cols}.");
			return cells[row, col] ?? (cells[row, col] = new CellData());
		}

		/// <summary>Stores a new text and raises CellChange; an unchanged text raises nothing.</summary>
		internal void SetCellText(int row, int col, string text)
		{
			var data = Data(row, col);
			text ??= "";
			if (data.Text == text) return;
			data.Text = text;
			Redraw();
			CellChange?.Invoke(this, new CellChangeEventArgs(row, col));
		}

		internal CellTypeEnum CellType(int row, int col) => PeekData(row, col)?.CellType ?? columns[col].cellType;

		private bool IsFixed(int row, int col) => row < FixedRows || col < FixedCols;

		internal Color CellBackColor(int row, int col)
		{
			var color = PeekData(row, col)?.BackColor ?? Color.Empty;
			if (!color.IsEmpty) return color;
			if (IsFixed(row, col)) return SystemColors.Control;
			return (row - FixedRows) % 2 == 0 ? BackColor1 : BackColor2;
		}

		internal Color CellForeColor(int row, int col)
		{
			var color = PeekData(row, col)?.ForeColor ?? Color.Empty;
			return color.IsEmpty ? ForeColor : color;
		}

		internal Rectangle? MergeArea(int row, int col)
		{
			foreach (var merge in Merges)
				if (merge.Contains(col, row)) return merge;
			return null;
		}

		internal void Unmerge(int row1, int col1, int row2, int col2)
		{
			var area = new Rectangle(col1, row1, col2 - col1 + 1, row2 - row1 + 1);
			Merges.RemoveAll(m => m.IntersectsWith(area));
			Redraw();
		}

		private void ResizeGrid(int newRows, int newCols)
		{
			if (newRows == rows && newCols == cols) return;
			EndEdit(false);
			var newCells = new CellData[newRows, newCols];
			for (int r = 0; r < Math.Min(rows, newRows); r++)
				for (int c = 0; c < Math.Min(cols, newCols); c++)
					newCells[r, c] = cells[r, c];
			cells = newCells;
			Array.Resize(ref RowHeights, newRows);
			Array.Resize(ref RowHidden, newRows);
			for (int r = rows; r < newRows; r++)
			{
				RowHeights[r] = -1;
				RowHidden[r] = false;
			}
			while (columns.Count < newCols) columns.Add(new Column(this));
			if (columns.Count > newCols) columns.RemoveRange(newCols, columns.Count - newCols);
			rows = newRows;
			cols = newCols;
			Merges.RemoveAll(m => m.Bottom > rows || m.Right > cols);
			activeRow = Math.Max(0, Math.Min(activeRow, rows - 1));
			activeCol = Math.Max(0, Math.Min(activeCol, cols - 1));
			Redraw();
		}

		internal void Redraw()
		{
			if (!autoRedraw) return;
			UpdateScrollSize();
			UpdateButton();
			Invalidate();
		}

		#endregion

		#region Layout

		private sealed class CellLayout
		{
			public int[] X, W, Y, H;
		}

		private CellLayout GetLayout()
		{
			var layout = new CellLayout { X = new int[cols], W = new int[cols], Y = new int[rows], H = new int[rows] };
			int pos = 0, last = -1;
			for (int c = 0; c < cols; c++)
			{
				layout.X[c] = pos;
				layout.W[c] = columns[c].visible ? Math.Max((short)0, columns[c].Width) : 0;
				if (layout.W[c] > 0) last = c;
				pos += layout.W[c];
			}
			if (ExtendLastCol && last >= 0)
				layout.W[last] = Math.Max(layout.W[last], ClientSize.Width - layout.X[last] - AutoScrollPosition.X);
			pos = 0;
			for (int r = 0; r < rows; r++)
			{
				layout.Y[r] = pos;
				layout.H[r] = RowHidden[r] ? 0 : Math.Max((short)0, RowHeights[r] < 0 ? defaultRowHeight : RowHeights[r]);
				pos += layout.H[r];
			}
			return layout;
		}

		private static int Find(int[] starts, int[] sizes, int pos)
		{
			for (int i = 0; i < starts.Length; i++)
				if (sizes[i] > 0 && pos >= starts[i] && pos < starts[i] + sizes[i]) return i;
			return -1;
		}

		private Rectangle RawRect(CellLayout layout, int row, int col)
			=> new Rectangle(layout.X[col] + AutoScrollPosition.X, layout.Y[row] + AutoScrollPosition.Y, layout.W[col], layout.H[row]);

		private Rectangle MergeRect(CellLayout layout, Rectangle merge)
			=> Rectangle.Union(RawRect(layout, merge.Y, merge.X), RawRect(layout, merge.Bottom - 1, merge.Right - 1));

		internal Rectangle CellBounds(int row, int col)
		{
			if (!InRange(row, col)) return Rectangle.Empty;
			var layout = GetLayout();
			var merge = MergeArea(row, col);
			return merge == null ? RawRect(layout, row, col) : MergeRect(layout, merge.Value);
		}

		private void UpdateScrollSize()
		{
			AutoScroll = ScrollBars != ScrollBarsEnum.None;
			if (!AutoScroll) return;
			int width = 0, height = 0;
			for (int c = 0; c < cols; c++) width += columns[c].visible ? columns[c].Width : 0;
			for (int r = 0; r < rows; r++) height += RowHidden[r] ? 0 : RowHeights[r] < 0 ? defaultRowHeight : RowHeights[r];
			var size = new Size(ScrollBars == ScrollBarsEnum.Vertical ? 0 : width, ScrollBars == ScrollBarsEnum.Horizontal ? 0 : height);
			if (AutoScrollMinSize != size) AutoScrollMinSize = size;
		}

		private void EnsureVisible(int row, int col)
		{
			var bounds = CellBounds(row, col);
			var pos = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
			if (bounds.Bottom > ClientSize.Height) pos.Y += bounds.Bottom - ClientSize.Height;
			if (bounds.Top < 0) pos.Y += bounds.Top;
			if (bounds.Right > ClientSize.Width) pos.X += bounds.Right - ClientSize.Width;
			if (bounds.Left < 0) pos.X += bounds.Left;
			AutoScrollPosition = pos;
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			var g = e.Graphics;
			g.Clear(BackColorBkg);
			var layout = GetLayout();
			var client = ClientRectangle;
			for (int r = 0; r < rows; r++)
			{
				if (!RowInView(layout, r, client)) continue;
				for (int c = 0; c < cols; c++)
				{
					var rect = RawRect(layout, r, c);
					if (rect.Width > 0 && rect.Height > 0 && rect.IntersectsWith(client) && MergeArea(r, c) == null)
						PaintCell(g, r, c, rect);
				}
			}
			foreach (var merge in Merges.ToArray())
			{
				var rect = MergeRect(layout, merge);
				if (rect.Width > 0 && rect.Height > 0 && rect.IntersectsWith(client))
					PaintCell(g, merge.Y, merge.X, rect);
			}
			using (var pen = new Pen(CellBorderColor))
			{
				for (int r = 0; r < rows; r++)
				{
					if (!RowInView(layout, r, client)) continue;
					for (int c = 0; c < cols; c++)
					{
						var borders = cells[r, c]?.Borders;
						var rect = RawRect(layout, r, c);
						if (borders == null || rect.Width == 0 || rect.Height == 0 || !rect.IntersectsWith(client)) continue;
						if (borders[0] != LineStyleEnum.None) g.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
						if (borders[1] != LineStyleEnum.None) g.DrawLine(pen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
						if (borders[2] != LineStyleEnum.None) g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
						if (borders[3] != LineStyleEnum.None) g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					}
				}
			}
			if (BorderStyle == BorderStyleEnum.FixedSingle)
			{
				using var pen = new Pen(BorderColor.IsEmpty ? SystemColors.ControlDark : BorderColor);
				g.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
			}
			base.OnPaint(e);
		}

		private bool RowInView(CellLayout layout, int row, Rectangle client)
		{
			int top = layout.Y[row] + AutoScrollPosition.Y;
			return layout.H[row] > 0 && top < client.Bottom && top + layout.H[row] > client.Top;
		}

		private void PaintCell(Graphics g, int row, int col, Rectangle rect)
		{
			bool isFixed = IsFixed(row, col), active = row == activeRow && col == activeCol;
			var data = cells[row, col];
			Color back = CellBackColor(row, col), fore = CellForeColor(row, col);
			if (!isFixed && row == activeRow && (SelectionMode == SelectionModeEnum.Row || SelectionMode == SelectionModeEnum.RowRange))
			{
				back = SystemColors.Highlight;
				fore = SystemColors.HighlightText;
			}
			else if (active && !isFixed && SelectionMode != SelectionModeEnum.None && !BackColorActiveCellSel.IsEmpty)
			{
				back = BackColorActiveCellSel;
			}
			var state = g.Save();
			g.SetClip(rect, CombineMode.Intersect);
			using (var brush = new SolidBrush(back)) g.FillRectangle(brush, rect);
			if (DrawMode == DrawModeEnum.OwnerDraw)
				OwnerDrawCell?.Invoke(this, new OwnerDrawCellEventArgs(row, col, rect, g));
			var type = CellType(row, col);
			string text = data?.Text ?? "";
			if (type == CellTypeEnum.CheckBox && !isFixed)
			{
				bool on = IsChecked(text);
				var image = on ? CheckedImage : UncheckedImage;
				var box = new Rectangle(rect.X + (rect.Width - 13) / 2, rect.Y + (rect.Height - 13) / 2, 13, 13);
				if (image != null) g.DrawImage(image, rect.X + (rect.Width - image.Width) / 2, rect.Y + (rect.Height - image.Height) / 2);
				else ControlPaint.DrawCheckBox(g, box, on ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
			}
			else if (text.Length > 0)
			{
				var font = (data?.FontBold ?? false) || (isFixed && BoldFixedCell) ? BoldFont : DefaultFont;
				var flags = TextFlags(data?.Alignment ?? columns[col].alignment, data?.WrapText ?? false, text);
				TextRenderer.DrawText(g, text, font, Rectangle.Inflate(rect, -2, 0), fore, flags);
			}
			if (active && type == CellTypeEnum.ComboBox && Editable(row, col) && activeEditor == null && rect.Width > ButtonWidth)
				ControlPaint.DrawComboButton(g, new Rectangle(rect.Right - ButtonWidth, rect.Top, ButtonWidth, rect.Height), ButtonState.Flat);
			if (!hideGridLines)
			{
				using var pen = new Pen(isFixed ? CellBorderColorFixed : GridColor);
				g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
				g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
			}
			if (active && DisplayFocusRect && Focused)
				ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(rect, -1, -1));
			g.Restore(state);
		}

		private Font BoldFont => boldFont ??= new Font(DefaultFont, FontStyle.Bold);

		private static TextFormatFlags TextFlags(AlignmentEnum alignment, bool wrap, string text)
		{
			var flags = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
			switch (alignment)
			{
				case AlignmentEnum.General:
					if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out _)) flags |= TextFormatFlags.Right;
					break;
				case AlignmentEnum.RightCenter:
					flags |= TextFormatFlags.Right;
					break;
				case AlignmentEnum.WordTopRight:
					flags = TextFormatFlags.NoPrefix | TextFormatFlags.Top | TextFormatFlags.Right;
					wrap = true;
					break;
			}
			return flags | (wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
		}

		private static bool IsChecked(string text) => text == "1" || string.Equals(text, "True", StringComparison.OrdinalIgnoreCase);

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			UpdateButton();
			Invalidate();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}

		#endregion

		#region User input

		/// <summary>Inside the grid, not fixed, not locked, and the grid not locked.</summary>
		private bool Editable(int row, int col)
			=> InRange(row, col) && !Locked && Enabled && !IsFixed(row, col) && !(PeekData(row, col)?.Locked ?? false);

		internal void SetActiveCell(int row, int col, bool focus)
		{
			EndEdit(true);
			if (!InRange(row, col)) return;
			activeRow = row;
			activeCol = col;
			if (focus) Focus();
			UpdateButton();
			if (autoRedraw) Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			MouseDown?.Invoke(this, e);
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left) return;
			Focus();
			var cell = HitTest(e.X, e.Y);
			if (cell == null) return;
			bool wasActive = cell.Row == activeRow && cell.Col == activeCol;
			SetActiveCell(cell.Row, cell.Col, false);
			if (!Editable(cell.Row, cell.Col)) return;
			switch (CellType(cell.Row, cell.Col))
			{
				case CellTypeEnum.CheckBox:
					Toggle();
					break;
				case CellTypeEnum.ComboBox:
					BeginCombo();
					break;
				case CellTypeEnum.TextBox:
					if (wasActive) BeginEdit(null);
					break;
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			DoubleClick?.Invoke(this, e);
			base.OnDoubleClick(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Tab:
				case Keys.Enter:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			KeyDown?.Invoke(this, e);
			base.OnKeyDown(e);
			if (e.Handled) return;
			var type = CellType(activeRow, activeCol);
			switch (e.KeyCode)
			{
				case Keys.Up: MoveActive(-1, 0); break;
				case Keys.Down: MoveActive(1, 0); break;
				case Keys.Left: MoveActive(0, -1); break;
				case Keys.Right: MoveActive(0, 1); break;
				case Keys.Tab: MoveActive(0, e.Shift ? -1 : 1); break;
				case Keys.Enter:
					if (EnterKeyMoveTo == MoveToEnum.MoveToRight) MoveActive(0, 1);
					else MoveActive(1, 0);
					break;
				case Keys.F2:
				case Keys.F4:
					if (type == CellTypeEnum.ComboBox) BeginCombo();
					else BeginEdit(null);
					break;
				case Keys.Space:
					if (type == CellTypeEnum.TextBox) return;
					Press();
					break;
				case Keys.Delete:
					if (type != CellTypeEnum.TextBox || !Editable(activeRow, activeCol)) return;
					SetCellText(activeRow, activeCol, "");
					break;
				default:
					return;
			}
			e.SuppressKeyPress = true;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.Handled || char.IsControl(e.KeyChar) || CellType(activeRow, activeCol) != CellTypeEnum.TextBox) return;
			e.Handled = true;
			BeginEdit(e.KeyChar.ToString());
		}

		/// <summary>Moves the active cell to the next visible, non-fixed cell that way (Tab stops only, sideways).</summary>
		private void MoveActive(int dRow, int dCol)
		{
			int row = activeRow + dRow, col = activeCol + dCol;
			while (InRange(row, col))
			{
				bool visible = !RowHidden[row] && columns[col].visible && (dCol == 0 || columns[col].TabStop);
				if (visible && !IsFixed(row, col))
				{
					SetActiveCell(row, col, false);
					EnsureVisible(row, col);
					return;
				}
				row += dRow;
				col += dCol;
			}
		}

		/// <summary>Space on the active cell: ticks a check box, opens a combo, presses a button.</summary>
		private void Press()
		{
			switch (CellType(activeRow, activeCol))
			{
				case CellTypeEnum.CheckBox:
					if (Editable(activeRow, activeCol)) Toggle();
					break;
				case CellTypeEnum.ComboBox:
					if (Editable(activeRow, activeCol)) BeginCombo();
					break;
				case CellTypeEnum.Button:
					if (ButtonEnabled(activeRow, activeCol)) ButtonClick?.Invoke(this, new ButtonClickEventArgs(activeRow, activeCol));
					break;
			}
		}

		private void Toggle() => SetCellText(activeRow, activeCol, IsChecked(Data(activeRow, activeCol).Text) ? "0" : "1");

		private bool ButtonEnabled(int row, int col)
			=> InRange(row, col) && !IsFixed(row, col) && !(LockButton && (PeekData(row, col)?.Locked ?? false));

		/// <summary>Shows the press button at the right of the active cell when that is a button cell.</summary>
		private void UpdateButton()
		{
			var bounds = CellBounds(activeRow, activeCol);
			bool show = CellType(activeRow, activeCol) == CellTypeEnum.Button && ButtonEnabled(activeRow, activeCol) && bounds.Width > ButtonWidth;
			if (!show)
			{
				if (cellButton != null) cellButton.Visible = false;
				return;
			}
			if (cellButton == null)
			{
				cellButton = new System.Windows.Forms.Button { Text = "...", TabStop = false, FlatStyle = FlatStyle.Flat };
				cellButton.FlatAppearance.BorderSize = 0;
				cellButton.Click += (s, e) =>
				{
					if (ButtonEnabled(activeRow, activeCol)) ButtonClick?.Invoke(this, new ButtonClickEventArgs(activeRow, activeCol));
				};
				Controls.Add(cellButton);
			}
			cellButton.Bounds = new Rectangle(bounds.Right - ButtonWidth, bounds.Top, ButtonWidth, bounds.Height);
			cellButton.Visible = true;
		}

		#endregion

		#region Editors

		private sealed class EditBox : TextBox
		{
			protected override bool IsInputKey(Keys keyData)
			{
				var key = keyData & Keys.KeyCode;
				return key == Keys.Enter || key == Keys.Tab || key == Keys.Escape || base.IsInputKey(keyData);
			}
		}

		/// <summary>Opens the text editor on the active cell, with the typed key or the cell's text.</summary>
		private void BeginEdit(string typed)
		{
			EndEdit(true);
			if (!Editable(activeRow, activeCol) || CellType(activeRow, activeCol) != CellTypeEnum.TextBox) return;
			if (textEditor == null)
			{
				textEditor = new EditBox { Visible = false, BorderStyle = System.Windows.Forms.BorderStyle.None, AutoSize = false };
				textEditor.KeyDown += EditorKeyDown;
				textEditor.Leave += (s, e) => { if (activeEditor == textEditor) EndEdit(true); };
				Controls.Add(textEditor);
			}
			EnsureVisible(activeRow, activeCol);
			editRow = activeRow;
			editCol = activeCol;
			activeEditor = textEditor;
			textEditor.Font = DefaultFont;
			textEditor.Bounds = Rectangle.Inflate(CellBounds(editRow, editCol), -2, -2);
			textEditor.Text = typed ?? Data(editRow, editCol).Text;
			textEditor.Visible = true;
			textEditor.Focus();
			if (typed == null) textEditor.SelectAll();
			else textEditor.Select(textEditor.Text.Length, 0);
		}

		/// <summary>Raises ComboDropDown and drops the list of the active combo cell down.</summary>
		private void BeginCombo()
		{
			EndEdit(true);
			if (!Editable(activeRow, activeCol) || CellType(activeRow, activeCol) != CellTypeEnum.ComboBox) return;
			bool ownType = cells[activeRow, activeCol]?.CellType == CellTypeEnum.ComboBox;
			var combo = ComboBox(ownType ? 0 : activeCol);
			if (ownType) combo.Items.Clear();
			EnsureVisible(activeRow, activeCol);
			editRow = activeRow;
			editCol = activeCol;
			ComboDropDown?.Invoke(this, new ComboDropDownEventArgs(editRow, editCol));
			var editor = combo.Editor;
			string text = Data(editRow, editCol).Text;
			editor.AutoCompleteMode = combo.AutoComplete && !combo.Locked ? AutoCompleteMode.SuggestAppend : AutoCompleteMode.None;
			editor.AutoCompleteSource = AutoCompleteSource.ListItems;
			editor.SelectedIndex = editor.FindStringExact(text);
			if (!combo.Locked) editor.Text = text;
			var bounds = CellBounds(editRow, editCol);
			editor.SetBounds(bounds.X, bounds.Y, bounds.Width, 0, BoundsSpecified.Location | BoundsSpecified.Width);
			activeEditor = editor;
			editor.Visible = true;
			editor.Focus();
			editor.DroppedDown = true;
		}

		/// <summary>Closes the open editor; with commit, its text goes to the cell (raising CellChange).</summary>
		private void EndEdit(bool commit)
		{
			var editor = activeEditor;
			if (editor == null) return;
			activeEditor = null;
			string text = editor.Text;
			if (editor is System.Windows.Forms.ComboBox list && list.DropDownStyle == ComboBoxStyle.DropDownList && list.SelectedIndex < 0)
				commit = false;
			bool hadFocus = editor.ContainsFocus;
			editor.Visible = false;
			if (hadFocus)
			{
				ActiveControl = null;
				Focus();
			}
			if (commit && InRange(editRow, editCol)) SetCellText(editRow, editCol, text);
			Invalidate();
		}

		private void EditorKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Escape:
					e.SuppressKeyPress = true;
					EndEdit(false);
					break;
				case Keys.Up:
				case Keys.Down:
					if (sender != textEditor) break;
					goto case Keys.Enter;
				case Keys.Enter:
				case Keys.Tab:
					e.SuppressKeyPress = true;
					EndEdit(true);
					OnKeyDown(new KeyEventArgs(e.KeyData));
					break;
			}
		}

		#endregion
	}
}
