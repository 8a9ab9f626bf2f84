using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mk5Common.UI.UserControls;
using telvedor;
using Telvedor.Tests.Model;
using Xunit;

namespace Telvedor.Tests.Common
{
    [Collection("Model")]
    public class UcModuleBaseTests
    {
        /// <summary>
        /// The module panel as 005's UcModule joins it: a menu dropping down on a node prepares
        /// that node's menu.
        /// </summary>
        private sealed class ModulePanel : UcModuleBase
        {
            public ModulePanel(aClsModule module, aClsMk5Source source) : base(module, source) { }

            public TabControl Tabs => tabOverviewIO;

            public void DropDownOn(TreeNode node) => IoMenuDroppedDown(Module, node);

            public void Add(aClsBaseFunction baseFunction) => AddBaseFunction(baseFunction);

            public List<string> TextTypes = new List<string>();

            protected override List<string> GetTextTypes() => TextTypes;

            public bool[] AddItemsEnabled()
            {
                Initialize();
                return new[] { tsmiTemperatureAdd, mnuKavAddPressMbar, mnuCalcInCalcPress_mBar, mnuCalcTempSum }.Select(i => i.Enabled).ToArray();
            }

            protected override void IoMenuDroppedDown(aClsModule module, TreeNode node)
            {
                MnuDropDownNode = node;
                node.TreeView.SelectedNode = node;
                if (node is aClsIo io && SetIoContextMenu(module, node, io))
                    ConfigurateIOContextMenu(io);
                else if (node is aClsBaseFunction)
                    SetBaseFunctionContextMenu(node);
            }
        }

        private static ToolStripMenuItem Item(TreeNode node, string text) =>
            node.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);

        [Fact]
        public void Panel_ShowsEachIoOfTheModuleOnItsTab()
        {
            using (var model = new ModelFixture())
            {
                aClsModule master = CommonBlocks.NewController(model).Source.Hardware.Master;
                using (var panel = new ModulePanel(master, master.Mk5Src))
                {
                    Assert.Equal(new[] { "tabKavlico", "tabPT1000", "tabDI", "tabDO" }, panel.Tabs.TabPages.Cast<TabPage>().Select(t => t.Name));
                    TreeNode[] shown = panel.Tabs.TabPages.Cast<TabPage>().SelectMany(t => t.Controls.OfType<TreeView>().Single().Nodes.Cast<TreeNode>()).ToArray();
                    Assert.Equal(master.IOs.Cast<TreeNode>(), shown);
                }
            }
        }

        [Fact]
        public void AddItems_FollowTheTextTypesOfTheController()
        {
            using (var model = new ModelFixture())
            {
                aClsModule master = CommonBlocks.NewController(model).Source.Hardware.Master;
                using (var panel = new ModulePanel(master, master.Mk5Src) { TextTypes = { "TEMP", "CPRES" } })
                {
                    Assert.Equal(new[] { true, false, true, false }, panel.AddItemsEnabled());
                }
            }
        }

        [Fact]
        public void LockCommand_LocksTheIoAndItsMenuThenOffersUnlock()
        {
            using (var model = new ModelFixture())
            {
                aClsModule master = CommonBlocks.NewController(model).Source.Hardware.Master;
                aClsIo pt1 = master.IOs.OfType<ClsIoPt1000In>().First();
                using (var panel = new ModulePanel(master, master.Mk5Src))
                {
                    master.Mk5Src.State = eFamilyState.ready_for_dl;
                    panel.DropDownOn(pt1);
                    Item(pt1, "Lock").PerformClick();

                    Assert.True(pt1.IsBlocked);
                    Assert.Equal(eFamilyState.modified, master.Mk5Src.State);
                    panel.DropDownOn(pt1);
                    Assert.True(Item(pt1, "Unlock").Checked);
                    Assert.All(pt1.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Where(i => IOContextMenuItems.Add.Equals(i.Tag)), i => Assert.False(i.Enabled));
                }
            }
        }

        [Fact]
        public void BaseFunctionCommands_AddTheBaseFunctionAndItsProtection()
        {
            using (var model = new ModelFixture())
            {
                ClsMk5Standard controller = CommonBlocks.NewController(model);
                aClsModule master = controller.Source.Hardware.Master;
                aClsIo pt1 = master.IOs.OfType<ClsIoPt1000In>().First();
                using (var form = new Form())
                using (var panel = new ModulePanel(master, master.Mk5Src))
                {
                    form.Controls.Add(panel);
                    form.Show();
                    panel.Tabs.SelectedTab = (TabPage)pt1.TreeView.Parent;
                    ClsSdo shown = null;
                    panel.ShowSdo += (sender, e) => shown = e.Sdo;
                    ClsBFTemperature temperature = CommonBlocks.NewTemperature(controller);
                    panel.DropDownOn(pt1);
                    panel.Add(temperature);

                    Assert.Same(temperature, pt1.Nodes.Cast<TreeNode>().Single());
                    Assert.Equal("Temperature [new]", temperature.Text);
                    Assert.Same(temperature.Dataset, shown);

                    panel.DropDownOn(temperature);
                    Assert.False(Item(temperature, "Add Service").Enabled);
                    master.Mk5Src.State = eFamilyState.ready_for_dl;
                    Item(temperature, "Add Protection").PerformClick();

                    ClsFuncProtection protection = temperature.Nodes.OfType<ClsFuncProtection>().Single();
                    Assert.Same(temperature, protection.BF);
                    Assert.Equal(eFamilyState.modified, master.Mk5Src.State);
                }
            }
        }
    }
}
