using System.Drawing;
using System.Windows.Forms;
using Main.UserControls;

namespace Main
{
    /// <summary>
    /// Finds a text in the cells of a week timer grid: Find marks every cell that holds it and
    /// tells how many there are; the marks go when the form closes.
    /// </summary>
    public class FrmFind : Form
    {
        private readonly UcWeekTimer grid;
        private readonly TextBox txtFind = new TextBox { Location = new Point(12, 12), Size = new Size(198, 20) };
        private readonly Label lblFound = new Label { Location = new Point(12, 40), Size = new Size(279, 20) };

        public FrmFind(UcWeekTimer grid)
        {
            this.grid = grid;
            Text = "Find";
            var btnFind = new Button { Location = new Point(216, 10), Size = new Size(75, 25), Text = "Find" };
            btnFind.Click += (s, e) => Mark(txtFind.Text);
            Controls.AddRange(new Control[] { txtFind, btnFind, lblFound });
            AcceptButton = btnFind;
            ClientSize = new Size(303, 66);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            FormClosed += (s, e) => Mark(null);
        }

        private void Mark(string text)
        {
            int found = 0;
            for (int row = 0; row < grid.Rows; row++)
            {
                for (int col = 0; col < grid.Cols; col++)
                {
                    bool match = !string.IsNullOrEmpty(text) && grid.Cell(row, col).Text.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0;
                    grid.Cell(row, col).BackColor = match ? Color.Yellow : Color.Empty;
                    if (match) found++;
                }
            }
            grid.Refresh();
            lblFound.Text = found + " cell(s) found";
        }
    }
}
