using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace telvedor.Toolbox
{
    /// <summary>A list of labels, one under the other, of which one can be selected by clicking it.</summary>
    public class ListBoxLabel : FlowLayoutPanel
    {
        private readonly List<Label> items = new List<Label>();
        private int selectedIndex = -1;

        public event EventHandler SelectedIndexChanged;

        public ListBoxLabel()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
        }

        public List<Label> GetItems() => items;

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                selectedIndex = value;
                for (int i = 0; i < items.Count; i++) items[i].BackColor = i == value ? SystemColors.Highlight : BackColor;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Label SelectedItem => selectedIndex >= 0 && selectedIndex < items.Count ? items[selectedIndex] : null;

        public void Item_Add(Label label)
        {
            label.Click += (s, e) => SelectedIndex = items.IndexOf(label);
            items.Add(label);
            Controls.Add(label);
        }

        public void Items_RemoveAt(int index)
        {
            Controls.Remove(items[index]);
            items.RemoveAt(index);
            if (selectedIndex >= items.Count) SelectedIndex = -1;
        }
    }
}
