using System.Windows.Forms;

namespace Mk5Common.UI.UserControls
{
    /// <summary>
    /// A tree view with its own context menu to expand or collapse all nodes. A node with a context
    /// menu of its own shows that one instead.
    /// </summary>
    public class UcTreeViewWithCollapsAllExpandAll : TreeView
    {
        public UcTreeViewWithCollapsAllExpandAll()
        {
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("Expand all", null, (sender, e) => ExpandAll());
            ContextMenuStrip.Items.Add("Collapse all", null, (sender, e) => CollapseAll());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ContextMenuStrip?.Dispose();
            base.Dispose(disposing);
        }
    }
}
