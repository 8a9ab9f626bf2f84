/*
 * Rescales the splitter positions of SplitContainers in a control tree by a scale factor. Fix
 * stores the factor in a static field and then walks every nested control. When the walk reaches a
 * SplitContainer, it adjusts it according to which panel is fixed and then continues into both
 * panels.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

namespace telvedor
{
    public static class DPIAdjustment
    {
        static SizeF _scale;

        public static void Fix(Control c, SizeF scale)
        {
            _scale = scale;
            FixSplitter(c);
        }

        static void FixSplitter(Control c)
        {
            foreach (Control ctrl in c.Controls)
            {
                if (ctrl is SplitContainer)
                {
                    SplitContainer ctnr = (SplitContainer)ctrl;
                    // The static type is SplitContainer, so this call picks the adjusting overload
                    // rather than the walking one.
                    FixSplitter(ctnr);
                    FixSplitter(ctnr.Panel1);
                    FixSplitter(ctnr.Panel2);
                }
                else
                {
                    FixSplitter(ctrl);
                }

            }
        }

        static void FixSplitter(SplitContainer sp)
        {
            // A vertical splitter moves horizontally, so it uses the width factor.
            float scale = sp.Orientation == Orientation.Vertical ? _scale.Width : _scale.Height;

            if (sp.FixedPanel == FixedPanel.Panel1)
            {
                   // A fixed Panel1 keeps its size, so the distance is scaled: 200 at a factor of
                   // 1.5 gives 300.
                   sp.SplitterDistance = (int)Math.Round((double)(sp.SplitterDistance * scale));

            }
            else if (sp.FixedPanel == FixedPanel.Panel2)
            {
                int size = sp.Orientation == Orientation.Vertical ? sp.Panel2.ClientSize.Width : sp.Panel2.ClientSize.Height;
                int newSize = (int)(size * scale);
                // A fixed Panel2 grows by the scaled amount, which comes off the splitter
                // distance: a width of 100 at 1.5 becomes 150, so the distance drops by 50. When
                // no panel is fixed, nothing changes.
                sp.SplitterDistance -= newSize - size;
            }
        }
    }
}
