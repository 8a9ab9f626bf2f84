using System;
using System.Drawing;
using System.Windows.Forms;

namespace telvedor.Toolbox
{
    /// <summary>
    /// A dial from ScaleMin to ScaleMax (drawn from ScaleAngleMin to ScaleAngleMax degrees) with
    /// the band ValueMin..ValueMax in ValueOkColor, the rest in ScaleOutColor and a needle at
    /// Value. A logarithmic scale spreads the values near zero.
    /// </summary>
    public class UcMinActMax : UserControl
    {
        private int value;
        private int valueMin;
        private int valueMax;
        private int scaleMin = -100;
        private int scaleMax = 100;

        public UcMinActMax()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public int Value { get => value; set { this.value = value; Invalidate(); } }
        public int ValueMin { get => valueMin; set { valueMin = value; Invalidate(); } }
        public int ValueMax { get => valueMax; set { valueMax = value; Invalidate(); } }
        public int ScaleMin { get => scaleMin; set { scaleMin = value; Invalidate(); } }
        public int ScaleMax { get => scaleMax; set { scaleMax = value; Invalidate(); } }
        public int ScaleAngleMin { get; set; } = -225;
        public int ScaleAngleMax { get; set; } = 45;
        public bool ScaleLogaritmic { get; set; }
        public Color ScaleOutColor { get; set; } = Color.LightCoral;
        public Color ValueOkColor { get; set; } = Color.LightGreen;

        /// <summary>Angle in degrees of a value, clipped to the scale.</summary>
        private float Angle(int v)
        {
            double Map(double x) => ScaleLogaritmic ? Math.Sign(x) * Math.Log(1 + Math.Abs(x)) : x;
            double min = Map(scaleMin), max = Map(scaleMax);
            double fraction = max == min ? 0 : (Map(Math.Max(scaleMin, Math.Min(scaleMax, v))) - min) / (max - min);
            return (float)(ScaleAngleMin + fraction * (ScaleAngleMax - ScaleAngleMin));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int size = Math.Min(ClientSize.Width, ClientSize.Height) - 10;
            if (size <= 0)
            {
                return;
            }
            Rectangle dial = new Rectangle((ClientSize.Width - size) / 2, (ClientSize.Height - size) / 2, size, size);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (Pen outPen = new Pen(ScaleOutColor, 8))
            using (Pen okPen = new Pen(ValueOkColor, 8))
            using (Pen needle = new Pen(ForeColor, 2))
            {
                e.Graphics.DrawArc(outPen, dial, ScaleAngleMin, ScaleAngleMax - ScaleAngleMin);
                e.Graphics.DrawArc(okPen, dial, Angle(valueMin), Angle(valueMax) - Angle(valueMin));
                double radians = Angle(value) * Math.PI / 180;
                PointF centre = new PointF(dial.X + size / 2f, dial.Y + size / 2f);
                e.Graphics.DrawLine(needle, centre, new PointF(centre.X + (float)Math.Cos(radians) * size / 2, centre.Y + (float)Math.Sin(radians) * size / 2));
            }
            TextRenderer.DrawText(e.Graphics, value.ToString(), Font, dial, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom);
        }
    }
}
