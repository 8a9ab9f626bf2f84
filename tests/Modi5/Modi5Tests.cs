using System.Linq;
using System.Windows.Forms;
using Mk5Common.UI.UserControls;
using Modi5;
using telvedor;
using Xunit;

namespace Telvedor.Tests.Modi5
{
    /// <summary>The jobs of FrmModi5, on its screens, with a .cs5 the fixture makes.</summary>
    [Collection("Modi5")]
    public class Modi5Tests
    {
        private readonly Modi5Fixture modi5;

        public Modi5Tests(Modi5Fixture modi5) => this.modi5 = modi5;

        private aClsController Controller => modi5.Editor().Controller;

        /// <summary>The master module's digital input tree, as the editor shows it.</summary>
        private TreeView DigitalInputs()
        {
            UcControllerEditor editor = modi5.Editor();
            Assert.True(editor.TryToSelect(Controller.Source.Hardware.Master.IOs.OfType<ClsIoDI>().First()));
            return User.Find<TreeView>(User.Find<UcModule>(editor), "treeDI");
        }

        [Fact]
        public void Cs5_IsOpened_WithItsPassportAndModules()
        {
            Assert.True(modi5.Form.OpenCs5(modi5.NewCs5("open.cs5")));

            Assert.Equal("AIP123456", User.Find<TextBox>(User.Find<UcPassport>(modi5.Form), "txtSerial").Text);
            TreeView tree = User.Find<TreeView>(modi5.Editor(), "tvController");
            Assert.Equal(new[] { "Master module: Mk5_Standard", "General Settings", "Special Alarms" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void BaseFunction_IsAddedToAFreeInput_AndRemoved()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("add.cs5"));
            TreeView inputs = DigitalInputs();
            TreeNode io = inputs.Nodes[2];

            User.RightClick(io);
            io.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => IOContextMenuItems.Add.Equals(i.Tag)).PerformClick();
            Assert.IsType<ClsBFDigIn>(Assert.Single(io.Nodes.Cast<TreeNode>()));

            User.RightClick(io.Nodes[0]);
            User.Answer("Yes");
            io.Nodes[0].ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text.Contains("Remove")).PerformClick();
            Assert.Empty(io.Nodes);
        }

        [Fact]
        public void Protection_IsMovedToTheOtherDigitalInput()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("move.cs5"));
            TreeView inputs = DigitalInputs();
            string dump = string.Join("\n", inputs.Nodes.Cast<TreeNode>().Select(n => n.Text + ": " + string.Join(",", n.Nodes.Cast<TreeNode>().Select(b => b.Text + "(" + b.Nodes.Count + ")"))));
            var od = Controller.OdFile.Cast<telvedor.Fsp.ClsOdSdo>().Select(o => o.sIndexWithOffset + "=" + System.BitConverter.ToString(o.DataBytes) + (o.Sdo == null ? " not interpreted" : ""));
            Assert.True(inputs.Nodes[0].Nodes[0].Nodes.Count > 0, dump + "\n" + string.Join("\n", od));
            var from = (aClsBaseFunction)inputs.Nodes[0].Nodes[0];
            var to = (aClsBaseFunction)inputs.Nodes[1].Nodes[0];
            var protection = (ClsFuncProtection)from.Nodes[0];

            User.RightClick(protection);
            User.WhenShown<FrmMovePSS>(frm =>
            {
                User.Find<ListBox>(frm, "lbTargets").SelectedItem = to;
                User.Click(frm, "OK");
            });
            protection.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text.StartsWith("Move")).PerformClick();

            Assert.Empty(from.Nodes);
            Assert.Same(protection, to.Nodes[0]);
            Assert.Same(to, protection.BF);
        }
    }
}
