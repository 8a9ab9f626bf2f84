// Stands in for the commercial DevExpress CheckedListBoxControl: a WinForms list box that draws a
// check box before each item and keeps the checks itself. Unlike WinForms' CheckedListBox, it
// raises ItemCheck after the check state has changed, so handlers read the new checks.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using ItemCheckEventArgs = DevExpress.XtraEditors.Controls.ItemCheckEventArgs;
using ItemCheckEventHandler = DevExpress.XtraEditors.Controls.ItemCheckEventHandler;

namespace DevExpress.XtraEditors
{
    public class CheckedListBoxControl : ListBox, ISupportInitialize
    {
        private readonly List<bool> checks = new List<bool>();

        public CheckedListBoxControl()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            Items = new CheckedListBoxItemCollection(this);
        }

        public new CheckedListBoxItemCollection Items { get; }

        public event ItemCheckEventHandler ItemCheck;

        public List<object> CheckedItems => CheckedIndices.Select(i => base.Items[i]).ToList();

        public List<int> CheckedIndices => Enumerable.Range(0, checks.Count).Where(i => checks[i]).ToList();

        public int CheckedItemsCount => checks.Count(c => c);

        public object GetItemValue(int index) => base.Items[index];

        public void CheckAll()
        {
            for (int i = 0; i < checks.Count; i++) SetItemChecked(i, true);
        }

        public void UnCheckAll()
        {
            for (int i = 0; i < checks.Count; i++) SetItemChecked(i, false);
        }

        /// <summary>
        /// The check a click on the box or the space key makes; ItemCheck follows a change.
        /// </summary>
        public void SetItemChecked(int index, bool value)
        {
            if (checks[index] == value) return;
            checks[index] = value;
            Invalidate();
            ItemCheck?.Invoke(this, new ItemCheckEventArgs(index, value ? CheckState.Checked : CheckState.Unchecked));
        }

        internal int Add(object value, bool isChecked)
        {
            checks.Add(isChecked);
            return base.Items.Add(value);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= checks.Count) return;
            int box = Math.Min(13, e.Bounds.Height);
            ControlPaint.DrawCheckBox(e.Graphics, new Rectangle(e.Bounds.X + 1, e.Bounds.Y + (e.Bounds.Height - box) / 2, box, box),
                checks[e.Index] ? ButtonState.Checked : ButtonState.Normal);
            TextRenderer.DrawText(e.Graphics, GetItemText(base.Items[e.Index]), e.Font,
                new Rectangle(e.Bounds.X + box + 4, e.Bounds.Y, e.Bounds.Width - box - 4, e.Bounds.Height), e.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = IndexFromPoint(e.Location);
            if (index >= 0 && index < checks.Count && e.X < GetItemRectangle(index).X + 16)
                SetItemChecked(index, !checks[index]);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == ' ' && SelectedIndex >= 0)
                SetItemChecked(SelectedIndex, !checks[SelectedIndex]);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItemCollection
    {
        private readonly CheckedListBoxControl owner;

        internal CheckedListBoxItemCollection(CheckedListBoxControl owner) { this.owner = owner; }

        public int Add(object value) => owner.Add(value, false);

        public int Add(object value, bool isChecked) => owner.Add(value, isChecked);
    }

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state)
        {
            Index = index;
            State = state;
        }

        public int Index { get; }
        public CheckState State { get; }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);
}
