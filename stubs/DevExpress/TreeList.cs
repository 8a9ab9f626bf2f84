// Stands in for the commercial DevExpress TreeList and its file-explorer extension: a WinForms
// TreeView of TreeListNodes, which the extension fills with the folders under its root folders,
// reading each folder's subfolders when it is expanded.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Dialogs.Core;
using DevExpress.Dialogs.Core.Controllers;
using DevExpress.Dialogs.Core.ViewModel;
using DevExpress.XtraDialogs.Adapters;
using DevExpress.XtraDialogs.FileExplorerExtensions;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : TreeView, ISupportInitialize
    {
        public event EventHandler SelectionChanged;

        public TreeListNode FocusedNode
        {
            get => SelectedNode as TreeListNode;
            set => SelectedNode = value;
        }

        public int FixedLineWidth { get; set; }
        public int HorzScrollStep { get; set; }
        public int MinWidth { get; set; }

        public int TreeLevelWidth
        {
            get => Indent;
            set => Indent = value;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
        public TreeListNode(string text) : base(text) { }

        public TreeListNode ParentNode => Parent as TreeListNode;

        /// <summary>
        /// The tree has one column: its text.
        /// </summary>
        public string GetDisplayText(int column) => Text;
    }
}

namespace DevExpress.Dialogs.Core
{
    public interface INode { }
}

namespace DevExpress.Dialogs.Core.Controllers
{
    public class TreeViewController { }
}

namespace DevExpress.Dialogs.Core.ViewModel
{
    public class TreeViewViewModel { }
}

namespace DevExpress.XtraDialogs.Adapters
{
    public class TreeListAdapter { }
}

namespace DevExpress.XtraDialogs
{
    public class FileExplorerAssistant : Component, ISupportInitialize
    {
        public FileExplorerAssistant(IContainer container) { container.Add(this); }

        public Collection<FileExplorerExtensionBase> Extensions { get; } = new Collection<FileExplorerExtensionBase>();
        public Control Form { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraDialogs.FileExplorerExtensions
{
    public class EnvironmentSpecialFolderNode : INode
    {
        public Environment.SpecialFolder Folder { get; set; }
    }

    public abstract class FileExplorerExtensionBase : Component, ISupportInitialize
    {
        public Collection<INode> RootNodes { get; } = new Collection<INode>();

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { Attach(); }

        protected abstract void Attach();
    }

    public abstract class FileExplorerExtensionBase<TControl, TController, TAdapter, TViewModel> : FileExplorerExtensionBase
        where TControl : Control
    {
        public TControl Control { get; set; }
    }

    public abstract class BaseItemsControlExtension<TControl, TController, TAdapter, TViewModel> : FileExplorerExtensionBase<TControl, TController, TAdapter, TViewModel>
        where TControl : Control
    {
        public Size IconSize { get; set; }
    }

    public class TreeListExtension : BaseItemsControlExtension<TreeList, TreeViewController, TreeListAdapter, TreeViewViewModel>
    {
        /// <summary>
        /// Puts one node per root folder into the tree; each node's Tag holds its folder path.
        /// </summary>
        protected override void Attach()
        {
            if (Control == null) return;
            Control.BeforeExpand += (s, e) => AddSubfolders(e.Node);
            foreach (INode root in RootNodes)
            {
                if (root is EnvironmentSpecialFolderNode folderNode)
                    Control.Nodes.Add(CreateNode(Environment.GetFolderPath(folderNode.Folder)));
            }
        }

        private static TreeListNode CreateNode(string path)
        {
            TreeListNode node = new TreeListNode(Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar))) { Tag = path };
            node.Nodes.Add(new TreeListNode(""));
            return node;
        }

        private static void AddSubfolders(TreeNode node)
        {
            if (node.Nodes.Count != 1 || node.Nodes[0].Tag != null) return;
            node.Nodes.Clear();
            try
            {
                foreach (string folder in Directory.GetDirectories((string)node.Tag))
                    node.Nodes.Add(CreateNode(folder));
            }
            catch (UnauthorizedAccessException)
            {
                // A folder the user may not read shows no subfolders.
            }
        }
    }
}
