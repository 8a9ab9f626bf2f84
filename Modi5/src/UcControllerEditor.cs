using System.Linq;
using System.Windows.Forms;
using telvedor;
using telvedor.Ixnera;

namespace Modi5
{
    /// <summary>
    /// The configuration of one controller: a tree with its active modules, general settings and
    /// special alarms. A module opens in a UcModule, a dataset in a UcSdoObj beside it.
    /// </summary>
    public class UcControllerEditor : UserControl
    {
        private readonly TreeView tvController;
        private readonly SplitContainer splitModule;
        private readonly ClsUnitSettings unitSettings;
        private aClsModule shownModule;
        private UcModule ucModule;
        private UcSdoObj ucSdoObj;

        public aClsController Controller { get; }

        public UcControllerEditor(aClsController controller, ClsUnitSettings unitSettings)
        {
            Controller = controller;
            this.unitSettings = unitSettings;

            tvController = new TreeView { Name = "tvController", Dock = DockStyle.Fill, HideSelection = false };
            splitModule = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 400 };
            SplitContainer splitTree = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1, SplitterDistance = 200 };
            splitTree.Panel1.Controls.Add(tvController);
            splitTree.Panel2.Controls.Add(splitModule);
            Controls.Add(splitTree);

            foreach (aClsModule module in controller.Source.Hardware.GetAllModules().Where(m => m.IsActive))
            {
                tvController.Nodes.Add(new TreeNode(module.Name) { Tag = module });
            }
            controller.Source.GenSettings.Text = "General Settings";
            controller.Source.SpecialAlarms.Text = "Special Alarms";
            tvController.Nodes.Add(controller.Source.GenSettings);
            tvController.Nodes.Add(controller.Source.SpecialAlarms);
            tvController.AfterSelect += (sender, e) =>
            {
                if (e.Node.Tag is aClsModule module) ShowModule(module);
                ShowDataset(e.Node as ClsSdo);
            };
        }

        /// <summary>
        /// Selects a base function, a function or a dataset (also one of a protection, service or
        /// start check) where it is shown: in the module that holds it, or in the tree. False when
        /// the controller doesn't hold it.
        /// </summary>
        public bool TryToSelect(object item)
        {
            // The trees select, and the dataset editor is made, only on the tab page in front.
            if (Parent is TabPage page) ((TabControl)page.Parent).SelectedTab = page;
            // A base function's own dataset is no child node: it is found through its base function.
            TreeNode node = item as TreeNode;
            TreeNode owner = item is ClsSdo sdo && sdo.Parent == null ? sdo.ParentFunction as TreeNode : node;
            if (owner == null) return false;
            TreeNode root = owner;
            while (root.Parent != null) root = root.Parent;

            aClsModule module = Controller.Source.Hardware.GetAllModules().FirstOrDefault(m => m.IOs.Contains(root as aClsIo) || m.Functions.Contains(root as aClsFunction));
            if (module != null)
            {
                tvController.SelectedNode = tvController.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Tag == module);
                ShowModule(module);
                ucModule.SelectNode(node);
                return true;
            }
            if (root.TreeView == tvController)
            {
                tvController.SelectedNode = node;
                return true;
            }
            return false;
        }

        private void ShowModule(aClsModule module)
        {
            if (module == shownModule) return;
            // DetachNodesAndDispose takes the IO nodes out of the old trees, so a module can be
            // shown again.
            ucModule?.DetachNodesAndDispose();
            shownModule = module;
            ucModule = new UcModule(module, this, Controller) { Dock = DockStyle.Fill };
            ucModule.ShowSdo += (sender, e) => ShowDataset(e.Sdo);
            ucModule.ShowFunction += (sender, e) => ShowDataset(null);
            ucModule.SelectionLeft += (sender, e) => { if ("hardremove".Equals(sender)) ShowDataset(null); };
            splitModule.Panel1.Controls.Add(ucModule);
        }

        private void ShowDataset(ClsSdo sdo)
        {
            if (ucSdoObj != null && ucSdoObj.Sdo == sdo) return;
            ucSdoObj?.Dispose();
            ucSdoObj = null;
            if (sdo == null) return;
            ucSdoObj = new UcSdoObj(sdo, unitSettings, Controller.ResMem, Controller.FreeCSIs) { Dock = DockStyle.Fill };
            splitModule.Panel2.Controls.Add(ucSdoObj);
        }
    }
}
