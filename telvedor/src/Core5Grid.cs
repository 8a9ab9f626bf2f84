/*
 * Extends the FlexCell grid with small drop-down and button glyphs drawn in the right 15 pixels of
 * unlocked combo and button cells. Left clicks in that strip of a button cell become Button2Click
 * events. A ReadOnly flag is read by WndProc, the MouseDown handler and DoButton2Click; while it
 * is set, those clicks are suppressed and mouse-down, double-click and key-down messages are
 * swallowed. InitializeComponent, called from the constructor, switches the grid to owner drawing
 * and wires both handlers. The other members are helpers: rows that grow on access, enum column
 * indexes, gradient painters for owner-draw handlers, per-text fore colours and an upward search
 * for filled cells.
 */
using FlexCell;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace telvedor
{
	public class Core5Grid : Grid
	{
		/// <summary>
		/// Win32 message ids for key down, left button down and left double-click, which WndProc
		/// swallows while ReadOnly is set.
		/// </summary>
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONDBLCLK = 0x0203;

		private bool @readonly;

		private System.ComponentModel.IContainer components;

		[Browsable(true)]
		public event EventHandler ReadOnlyChanged;

		/// <summary>
		/// Converts the cursor from screen to client coordinates and hit-tests it; the result may
		/// be null over no cell, so callers check it as the MouseDown handler does.
		/// </summary>
		public Cell HoveredCell
		{
			get
			{
				Point point = PointToClient(MousePosition);
				return HitTest(point.X, point.Y);
			}
		}

		public bool ReadOnly
		{
			get
			{
				return @readonly;
			}
			// ReadOnlyChanged is raised on every assignment, even when the value stays the same.
			set
			{
				@readonly = value;
				NotifyReadOnlyChanged();
			}
		}
		/// <summary>
		/// Subscribers get a PropertyChangedEventArgs naming ReadOnly, so they can cast e to read
		/// the property name.
		/// </summary>
		private void NotifyReadOnlyChanged() 
			=> ReadOnlyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ReadOnly)));

		public System.Drawing.Brush ButtonBack { get; set; } = Brushes.White;

		public System.Drawing.Brush ButtonFace { get; set; } = Brushes.Black;

		/// <summary>
		/// Raised with the clicked button cell, after a merged cell has been resolved to the cell
		/// that spans it.
		/// </summary>
		public delegate void delButton2_Click(FlexCell.Cell clickedCell);
		public event delButton2_Click Button2Click;

		public Core5Grid()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Grows the grid on demand: asking for row 5 when Rows is 3 sets Rows to 6 before
		/// returning the row.
		/// </summary>
		public FlexCell.Row Row(int index)
		{
			if (this.Rows <= index) Rows = index + 1;

			return base.Row(index);
		}

		/// <summary>
		/// Paints the glyph after the cell is drawn; it skips a disabled grid, locked cells and
		/// fixed header rows, and a type set either on the cell or on its column counts.
		/// </summary>
		protected void Core5Grid_OwnerDrawCell(object sender, FlexCell.Grid.OwnerDrawCellEventArgs e)
		{
			if (e == null) throw new ArgumentNullException(nameof(e));
			if (!this.Enabled) return;

			if (!this.Cell(e.Row, e.Col).Locked && e.Row >= this.FixedRows)
			{
				if (this.Cell(e.Row, e.Col).CellType == CellTypeEnum.ComboBox || this.Column(e.Col).CellType == CellTypeEnum.ComboBox ||
					this.Cell(e.Row, e.Col).CellType == CellTypeEnum.Button || this.Column(e.Col).CellType == CellTypeEnum.Button)
				{
					Rectangle rectangle = new Rectangle(e.Bounds.Right - 15, e.Bounds.Top, 15, e.Bounds.Height);
					rectangle.Inflate(-1, -1);
					// The combo check comes first, so a cell that is a combo by one setting and a
					// button by the other shows only the triangle.
					if (this.Cell(e.Row, e.Col).CellType == CellTypeEnum.ComboBox || this.Column(e.Col).CellType == CellTypeEnum.ComboBox)
					{
						// Downward-pointing triangle, 7 pixels wide and 4 high, with its apex 8
						// pixels in from the right edge.
						e.Graphics.FillClosedCurve(ButtonFace, new Point[]
						{
						new Point(e.Bounds.Right - 11, e.Bounds.Top + 6), 
						new Point(e.Bounds.Right - 4, e.Bounds.Top + 6), 
						new Point(e.Bounds.Right - 8, e.Bounds.Top + 10), 
						new Point(e.Bounds.Right - 11, e.Bounds.Top + 6)
						}, FillMode.Alternate, 0f);
						return;
					}
					if (this.Cell(e.Row, e.Col).CellType == CellTypeEnum.Button || this.Column(e.Col).CellType == CellTypeEnum.Button)
					{
						// Alternates one-pixel segments in ButtonFace and the cell's back colour
						// along the row at Top + 8 to form a dotted mark.
						Pen pen = new Pen(this.Cell(e.Row, e.Col).BackColor);
						e.Graphics.DrawLine(new Pen(ButtonFace), new Point(e.Bounds.Right - 10, e.Bounds.Top + 8), new Point(e.Bounds.Right - 9, e.Bounds.Top + 8));
						e.Graphics.DrawLine(pen, new Point(e.Bounds.Right - 9, e.Bounds.Top + 8), new Point(e.Bounds.Right - 8, e.Bounds.Top + 8));
						e.Graphics.DrawLine(new Pen(ButtonFace), new Point(e.Bounds.Right - 8, e.Bounds.Top + 8), new Point(e.Bounds.Right - 7, e.Bounds.Top + 8));
						e.Graphics.DrawLine(pen, new Point(e.Bounds.Right - 7, e.Bounds.Top + 8), new Point(e.Bounds.Right - 6, e.Bounds.Top + 8));
						e.Graphics.DrawLine(new Pen(ButtonFace), new Point(e.Bounds.Right - 6, e.Bounds.Top + 8), new Point(e.Bounds.Right - 5, e.Bounds.Top + 8));
						e.Graphics.DrawLine(pen, new Point(e.Bounds.Right - 5, e.Bounds.Top + 8), new Point(e.Bounds.Right - 4, e.Bounds.Top + 8));
					}
				}
			}
		}

		protected void DoButton2Click(FlexCell.Cell clickedCell)
		{
			if (ReadOnly) return;
			
			this.Button2Click?.Invoke(clickedCell);
		}

		/// <summary>
		/// Only left clicks in the rightmost 15 pixels of an unlocked cell count, the same strip
		/// the glyph uses; with Bounds.Right at 200, a click at X 190 passes and one at X 180 is
		/// ignored.
		/// </summary>
		private void Core5Grid_MouseDown(object sender, MouseEventArgs e)
		{
			if (ReadOnly) return;

			if (e.Button == MouseButtons.Left)
			{
				Cell cell = this.HitTest(e.X, e.Y);
				if (cell == null || cell.Locked || e.X < cell.Bounds.Right - 15)
				{
					return;
				}

				// A click on a cell covered by a merge is redirected to the spanning cell, so the
				// type check and the event both use that cell.
				cell = GetLeftOverLayCell(cell);

				if (cell.CellType == CellTypeEnum.Button || this.Column(cell.Col).CellType == CellTypeEnum.Button)
				{
					this.Button2Click?.Invoke(cell);
				}
			}
		}

		/// <summary>
		/// Scans the same row from column 0 up to the cell's own column and returns the first cell
		/// whose right edge passes the given cell's left edge; for a cell at X 100, a column-1 cell
		/// spanning 40 to 130 is returned. With no such cell the input comes back unchanged.
		/// </summary>
		public FlexCell.Cell GetLeftOverLayCell(FlexCell.Cell cell)
		{
			if (cell == null) throw new ArgumentNullException(nameof(cell));

			for (int i = 0; i < cell.Col; i++)
			{
				Cell cell2 = this.Cell(cell.Row, i);
				if (cell2.Bounds.X + cell2.Bounds.Width > cell.Bounds.X)
				{
					return cell2;
				}
			}

			return cell;
		}

		/// <summary>
		/// Draws one horizontal line per pixel row in a blue-grey tone; direction -1 lightens
		/// toward the bottom, 1 toward the top, and any other value gives a flat colour from shade
		/// = Height. With Height 20 and direction 1 the top line is (90, 140, 170).
		/// </summary>
		public static void DrawCellHeader(Grid.OwnerDrawCellEventArgs e, int direction)
		{
			if (e == null) throw new ArgumentNullException(nameof(e));

			for (int i = 0; i < e.Bounds.Height; i++)
			{
				int shade = e.Bounds.Height;
				
				if (direction == -1)
				{
					shade = i;
				}
				else if (direction == 1)
				{
					shade = e.Bounds.Height - i;
				}

				Pen pen = new Pen(Color.FromArgb(90, Math.Min(255, 100 + shade * 2), Math.Min(255, 110 + shade * 3)));
				e.Graphics.DrawLine(pen, e.Bounds.X, e.Bounds.Y + i, e.Bounds.Right, e.Bounds.Y + i);
			}
		}

		/// <summary>
		/// Same per-row technique, fading from pale yellow at the top; with Height 20 the top line
		/// clamps to (255, 255, 200) and the last is (222, 222, 200).
		/// </summary>
		protected static void DrawCellYellowGradient(Grid.OwnerDrawCellEventArgs e)
		{
			if (e == null) throw new ArgumentNullException(nameof(e));

			for (int i = 0; i < e.Bounds.Height; i++)
			{
				int shade = e.Bounds.Height - i;
				Pen pen = new Pen(Color.FromArgb(Math.Min(255, 220 + shade * 2), Math.Min(255, 220 + shade * 2), 200));
				e.Graphics.DrawLine(pen, e.Bounds.X, e.Bounds.Y + i, e.Bounds.Right, e.Bounds.Y + i);
			}
		}

		/// <summary>
		/// Walks the inclusive row range and gives each distinct non-empty text an index in order
		/// of first appearance, so texts A, B, A get colours 0, 1, 0; empty cells keep their
		/// colour.
		/// </summary>
		public void GiveUniqueColors(int col, int startRow, int endRow)
		{
			List<string> list = new List<string>();
			for (int i = startRow; i <= endRow; i++)
			{
				string text = this.Cell(i, col).Text;
				if (!string.IsNullOrEmpty(text))
				{
					if (!list.Contains(text))
					{
						list.Add(text);
					}
					this.Cell(i, col).ForeColor = Core5Funcs.GetDarkcolor(list.IndexOf(text));
				}
			}
		}

		/// <summary>
		/// Searches from row up to row 0 inclusive; if every cell there is empty it returns the
		/// starting cell rather than null.
		/// </summary>
		public FlexCell.Cell CellNotEmptyUp(int row, int col)
		{
			for (int i = row; i >= 0; i--)
			{
				Cell cell = this.Cell(i, col);
				if (!string.IsNullOrEmpty(cell.Text))
				{
					return cell;
				}
			}
			return this.Cell(row, col);
		}

		/// <summary>
		/// These overloads let callers name a column by an enum member whose underlying number is
		/// the column index.
		/// </summary>
		public Cell Cell(int row, Enum col) => this.Cell(row, Convert.ToInt32(col));

		public Range Range(int firstRow, Enum firstCol, int lastRow, Enum lastCol)
		{
			return base.Range(firstRow, Convert.ToInt32(firstCol), lastRow, Convert.ToInt32(lastCol));
		}

		protected override void WndProc(ref Message m)
		{
			// While ReadOnly is set, these messages never reach the base grid; the grid only takes
			// focus.
			if (ReadOnly && (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLK || m.Msg == WM_KEYDOWN))
			{
				Focus();
				return;
			}

			base.WndProc(ref m);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Sets the grid to owner-draw mode and subscribes the glyph painter and the button-strip
		/// click handler.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();

			BackColorBkg = SystemColors.Control;
			BoldFixedCell = false;
			BorderStyle = BorderStyleEnum.None;
			DefaultFont = Cte.GridFont;
			DisplayFocusRect = false;
			DrawMode = DrawModeEnum.OwnerDraw;
			Font = Cte.GridFont;
			LockButton = true;
			MultiSelect = false;
			Name = "Core5Grid";
			SelectionMode = SelectionModeEnum.ByCell;
			OwnerDrawCell += new OwnerDrawCellEventHandler(Core5Grid_OwnerDrawCell);
			MouseDown += new MouseDownEventHandler(Core5Grid_MouseDown);
			ResumeLayout(false);
		}
	}
}
