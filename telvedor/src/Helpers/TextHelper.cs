/*
 * Measures text through a temporary form's graphics, and lists indexes of characters above code
 * point 255, counting each surrogate pair once.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace telvedor.Helpers
{
    public class TextHelper
    {
        public static SizeF GetTextSize(string text, Font font)
        {
            // The hidden form exists only to supply a Graphics; both are disposed before
            // returning.
            using (Form form = new Form())
            using (Graphics g = form.CreateGraphics())
            {
                SizeF size = g.MeasureString(text, font, new PointF(000, 000),
                              StringFormat.GenericTypographic);

                return size;
            }
        }

        public static IEnumerable<int> GetNonAsciiCharPositions(string text)
        {
            if (string.IsNullOrEmpty(text))
                yield break;
            for (int i = 0; i < text.Length; i++)
            {
                if (char.ConvertToUtf32(text, i) > 255)
                    yield return i;
                // A surrogate pair at index 3 yields 3 once, and index 4 is skipped.
                if (char.IsHighSurrogate(text[i]))
                    i += 1;
            }
        }
    }
}
