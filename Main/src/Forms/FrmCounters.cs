using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using telvedor.Ixnera;

namespace Main.Forms
{
    /// <summary>
    /// Form to program the counter values: one row per counter of the application, its previous
    /// and its new value; the new values can be edited or loaded from a .cnt file.
    /// </summary>
    public class FrmCounters : FrmDownloadPlus
    {
        private readonly ClsApp app;
        private readonly CounterValues oldValues;
        private CounterValues newValues;
        private readonly DataGridView grid = new DataGridView
        {
            Location = new Point(12, 12),
            Size = new Size(600, 380),
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };

        private FrmCounters(CounterValues oldValues, CounterValues newValues, ClsApp app)
        {
            this.oldValues = oldValues;
            this.newValues = newValues;
            this.app = app;
            Text = "Program Counter Values";
            grid.Columns.Add("Counter", "Counter");
            grid.Columns.Add("OldValue", "Previous Value");
            grid.Columns.Add("NewValue", "New Value");
            grid.Columns[0].ReadOnly = grid.Columns[1].ReadOnly = true;
            Controls.Add(grid);
            btnLoadFile.Click += BtnLoadFile_Click;
            Rebuild();
        }

        /// <summary>One row per counter, in the order of the counter object's subindexes.</summary>
        private void Rebuild()
        {
            grid.Rows.Clear();
            foreach (ClsAppCounter counter in app.Counters)
            {
                grid.Rows.Add(counter.Counter?.ToString() ?? counter.Mpl.ToString(),
                    oldValues.TryGetValue(counter.Mpl, out CounterValue oldValue) ? oldValue.Value.ToString() : string.Empty,
                    newValues.TryGetValue(counter.Mpl, out CounterValue newValue) ? newValue.Value.ToString() : string.Empty);
            }
        }

        /// <summary>
        /// Shows the form; OK writes every new value that is a number to its subindex of the
        /// counter object. False when the user cancels or a value is not taken.
        /// </summary>
        public static async Task<bool> UpdateCountersAsync(Mk5UdpSender udpSender, CounterValues oldValues, CounterValues newValues, ClsApp app)
        {
            using (var form = new FrmCounters(oldValues, newValues, app))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                bool written = true;
                for (int i = 0; i < app.Counters.Count; i++)
                {
                    if (uint.TryParse(Convert.ToString(form.grid.Rows[i].Cells["NewValue"].Value), out uint value))
                    {
                        written &= await udpSender.WriteSubIndexAsync(CounterValues.CounterIndex, (byte)(i + 1), value);
                    }
                }
                return written;
            }
        }

        private void BtnLoadFile_Click(object sender, EventArgs e)
        {
            using (var fileDialog = new OpenFileDialog { Filter = "Counter Values (*.cnt)|*.cnt", Title = "Open Counter Values file" })
            {
                if (fileDialog.ShowDialog() == DialogResult.OK &&
                    MessageBox.Show("Are you sure to use the counter values from this file? Current values will be lost!", "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    newValues = CounterValuesFile.Load(fileDialog.FileName);
                    Rebuild();
                }
            }
        }
    }
}
