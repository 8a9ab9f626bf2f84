using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FlexCell;

namespace telvedor
{
    /// <summary>
    /// Drop-down list placed at a grid cell or text box. A double click or Enter chooses the
    /// item; values already used elsewhere are shown grey but can still be chosen.
    /// </summary>
    public class FrmComboBox<T> : Form
    {
        private readonly ListBox lstItems;
        private readonly List<string> usedValues;

        public T SelectedItem => (T)lstItems.SelectedItem;

        public FrmComboBox(T[] items, T selectedItem) : this(items, new List<string>(), selectedItem?.ToString())
        {
        }

        public FrmComboBox(T[] items, List<string> usedValues, string selectedText)
        {
            this.usedValues = usedValues ?? new List<string>();
            lstItems = new ListBox { Dock = DockStyle.Fill, DrawMode = DrawMode.OwnerDrawFixed, IntegralHeight = false };
            lstItems.Items.AddRange(items.Cast<object>().ToArray());
            lstItems.SelectedIndex = items.ToList().FindIndex(i => i?.ToString() == selectedText);
            lstItems.DrawItem += LstItems_DrawItem;
            lstItems.DoubleClick += (s, e) => Choose();
            lstItems.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Return) Choose();
                else if (e.KeyCode == Keys.Escape) { DialogResult = DialogResult.Cancel; Close(); }
            };
            Controls.Add(lstItems);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(300, System.Math.Min(400, lstItems.ItemHeight * (items.Length + 1) + 8));
            Deactivate += (s, e) => { if (DialogResult == DialogResult.None) { DialogResult = DialogResult.Cancel; } };
        }

        public void SetPosFromGridsActiveCell(Grid grid)
        {
            Core5Funcs.SetposFromGridsActiveCell(grid, this);
        }

        private void Choose()
        {
            if (lstItems.SelectedIndex < 0) return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void LstItems_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0) return;
            e.DrawBackground();
            string text = lstItems.Items[e.Index]?.ToString();
            Color color = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText
                        : usedValues.Contains(text) ? SystemColors.GrayText : SystemColors.WindowText;
            TextRenderer.DrawText(e.Graphics, text, e.Font, e.Bounds, color, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
        }
    }
}
