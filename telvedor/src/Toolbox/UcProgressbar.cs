/*
 * A user control that paints its own progress bar: a green vertical gradient filled in proportion
 * to Value over Max, with a centred caption under it. Setting Min, Max, Value or Text calls
 * Refresh, so the change shows at once. The caption is either stored free text or, when
 * TextIsPercentage is on, Value as a whole percentage of Max.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace telvedor.Toolbox
{
    public partial class UcProgressbar : UserControl
    {
        private int m_Max = 100;


        private string m_Text = "";

        private int m_Min;

        private int m_Value;

        public int Min
        {
            get
            {
                return m_Min;
            }

            set
            {
                // Repaint only on a real change, so setting the same value again costs nothing.
                if (value != m_Min)
                {
                    m_Min = value;
                    Refresh();
                }
            }
        }

        public int Max
        {
            get
            {
                return m_Max;
            }

            set
            {
                if (value != m_Max)
                {
                    m_Max = value;
                    Refresh();
                }
            }
        }

        public int Value
        {
            get
            {
                return m_Value;
            }

            set
            {
                if (m_Value != value)
                {
                    m_Value = value;
                    Refresh();
                }
            }
        }
        public bool TextIsPercentage { get; set; }

        public string Text
        {
            get
            {
                if (TextIsPercentage)
                {
                    // Integer math with Max clamped to at least 1, so Max 0 cannot divide by zero;
                    // e.g. Value 37, Max 200 gives 3700 / 200 = "18 %".
                    return (Value * 100 / Math.Max(1, Max)).ToString() + " %";
                }
                else
                {
                    return m_Text;
                }
            }

            set
            {
                // The stored text is kept while TextIsPercentage is on and shows again once it is
                // switched off.
                m_Text = value;
                Refresh();
            }
        }

        public UcProgressbar()
        {
            InitializeComponent();
        }

        private void UcProgressbar_Paint(object sender, PaintEventArgs e)
        {
            // The bar leaves out the bottom 4 pixels, and a control too small for a 3 by 3 bar
            // draws nothing.
            var r = new Rectangle(0, 0, Width, Height - 4);
            if (r.Width < 3 || r.Height < 3)
            {
                return;
            }

            Brush backbrush = new LinearGradientBrush(r, Color.LightGreen, Color.DarkGreen, 90.0F);
            var valuerect = r;
            // Multiplying before dividing keeps integer precision; e.g. width 166, Value 50, Max
            // 100 gives 83 pixels.
            valuerect.Width = (valuerect.Width * Value) / Math.Max(1, Max);
            if (valuerect.Width > 0)
            {
                e.Graphics.FillRectangle(backbrush, valuerect);
            }

            // draw text twice to get the shade effect
            var point = r;
            // The black pass goes first and the ForeColor pass one pixel up and left covers it, so
            // the black shows as a shadow down and right.
            e.Graphics.DrawString(Text, Font, Brushes.Black, point, new StringFormat()
            {
                LineAlignment = StringAlignment.Far,
                Alignment = StringAlignment.Center
            });

            point.X -= 1;
            point.Y -= 1;
            e.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor), point, new StringFormat()
            {
                LineAlignment = StringAlignment.Far,
                Alignment = StringAlignment.Center
            });
        }
    }
}
