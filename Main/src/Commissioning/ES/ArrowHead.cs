/*
 * Draws an open arrowhead as a WPF shape: two line strokes that meet at a tip point and splay back
 * from it, opposite the chosen direction. The tip, direction, colour and thickness are fixed by
 * the constructors, and the geometry is rebuilt from them whenever WPF asks for it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Main.Commissioning.ES
{
	public class ArrowHead : Shape
	{
		/// <summary>
		/// Tip of the arrow; both strokes start here.
		/// </summary>
		double X, Y;
		eArrowHeadDirection Direction;

		public ArrowHead(double x, double y, eArrowHeadDirection direction) :
			this(x, y, direction, Colors.Black)
		{
		}

		public ArrowHead(double x, double y, eArrowHeadDirection direction, Color color) :
			this(x, y, direction, color, 0.5)
		{
		}

		/// <summary>
		/// The shorter constructors chain here with black and a thickness of 0.5.
		/// </summary>
		public ArrowHead(double x, double y, eArrowHeadDirection direction, Color color, double thickness)
		{
			this.X = x;
			this.Y = y;
			this.Direction = direction;
			this.Stroke = new SolidColorBrush(color);
			this.StrokeThickness = thickness;
		}

		/// <summary>
		/// Each read builds a new geometry group from the stored tip and direction.
		/// </summary>
		protected override Geometry DefiningGeometry
		{
			get
			{
				return ArrowGeometry();
			}
		}

		Geometry ArrowGeometry()
		{
			LineGeometry line1 = new LineGeometry();
			LineGeometry line2 = new LineGeometry();
			line1.StartPoint = line2.StartPoint = new Point(X, Y);

			// Each stroke ends 7 units back from the tip and 2 units to one side. For Up with the
			// tip at (10,10), the ends are (8,17) and (12,17); screen y grows downward, so they
			// sit below the tip and the arrow points up. For the diagonals, each leg swaps the 7
			// and 2 offsets.
			switch (Direction)
			{
				case eArrowHeadDirection.Up:
					line1.EndPoint = new Point(X - 2, Y + 7);
					line2.EndPoint = new Point(X + 2, Y + 7);
					break;
				case eArrowHeadDirection.UpRight:
					line1.EndPoint = new Point(X - 7, Y + 2);
					line2.EndPoint = new Point(X - 2, Y + 7);
					break;
				case eArrowHeadDirection.Right:
					line1.EndPoint = new Point(X - 7, Y - 2);
					line2.EndPoint = new Point(X - 7, Y + 2);
					break;
				case eArrowHeadDirection.DownRight:
					line1.EndPoint = new Point(X - 2, Y - 7);
					line2.EndPoint = new Point(X - 7, Y - 2);
					break;
				case eArrowHeadDirection.Down:
					line1.EndPoint = new Point(X - 2, Y - 7);
					line2.EndPoint = new Point(X + 2, Y - 7);
					break;
				case eArrowHeadDirection.DownLeft:
					line1.EndPoint = new Point(X + 7, Y - 2);
					line2.EndPoint = new Point(X + 2, Y - 7);
					break;
				case eArrowHeadDirection.Left:
					line1.EndPoint = new Point(X + 7, Y - 2);
					line2.EndPoint = new Point(X + 7, Y + 2);
					break;
				case eArrowHeadDirection.UpLeft:
					line1.EndPoint = new Point(X + 2, Y + 7);
					line2.EndPoint = new Point(X + 7, Y + 2);
					break;
			}

			GeometryGroup overall = new GeometryGroup();
			overall.Children.Add(line1);
			overall.Children.Add(line2);
			return overall;
		}
	}
}
