/*
 * Shows the texts of every language in a resource memory side by side in a grid, with one column
 * per language and one row per text index. Each cell's colour shows its state: dark red for null,
 * silver for empty, pink for text containing a NUL character, and black "### MISSING ###" where a
 * language has fewer texts than the longest list.
 */
using telvedor.PF.Mk5_Source;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace Modi5.Forms
{
    public partial class FrmResMemViewAll : Form
    {

        public FrmResMemViewAll(aClsResMem ResMem)
        {
            InitializeComponent();
            // Redrawing is paused while cells are filled, and a single Refresh at the end repaints
            // the grid once.
            grid1.AutoRedraw = false;

            //Build Columns
            grid1.Cols = ResMem.UniqueLanguages.Count + 1;
            // Column 0 is hidden, so language columns start at 1. That is why the counter is
            // incremented before it is used.
            grid1.Column(0).Visible = false;
            // Row 0 holds the names, so the row count is the longest text list plus one; it is set
            // before any language is filled, so each one's missing rows below run to the end.
            foreach (aClsResLang U in ResMem.UniqueLanguages.Values)
                grid1.Rows = Math.Max(grid1.Rows, U.Texts.Count + 1);
            int CntLanguage = 0;
            foreach (aClsResLang U in ResMem.UniqueLanguages.Values)
            {
                grid1.Cell(0, ++CntLanguage).Text = U.Language.Name;
                grid1.Column(CntLanguage).Width = 200;
                for (int T = 0; T < U.Texts.Count; T++)
                {
                    if (U.Texts[T] == null) { grid1.Cell(T + 1, CntLanguage).BackColor = Color.DarkRed; continue; }
                    else if (U.Texts[T] == "") { grid1.Cell(T + 1, CntLanguage).BackColor = Color.Silver; continue; }
                    else {
                        // Backslashes are doubled before newlines are turned into \n, so a real
                        // line break and a literal backslash followed by n still look different.
                        // For example, a line break shows as \n, while a literal backslash-n shows
                        // as \\n.
                        grid1.Cell(T + 1, CntLanguage).Text = U.Texts[T].Replace("\\", "\\\\").Replace("\n", "\\n");
                        if (U.Texts[T].Contains("\0"))
                        {
                            grid1.Cell(T + 1, CntLanguage).BackColor = Color.LightPink;
                        }
                    }
                }
                // Fills from the end of this language's list to the last row. For example, with 12
                // rows (11 texts at most), a language with 8 texts marks rows 9 to 11.
                for (int T = U.Texts.Count; T < (grid1.Rows - 1); T++)
                {
                    grid1.Cell(T + 1, CntLanguage).BackColor = Color.Black;
                    grid1.Cell(T + 1, CntLanguage).ForeColor = Color.White;
                    grid1.Cell(T + 1, CntLanguage).Text = "### MISSING ###";
                }
            }
            grid1.AutoRedraw = true;
            grid1.Refresh();
        }
       
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

      

    }
}
