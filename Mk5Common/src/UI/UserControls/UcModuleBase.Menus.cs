/*
 * Context-menu handlers, node selection and menu setup for the IO trees on the module control's
 * tab pages. Right-clicking a node selects it, which raises BeforeSelect. BeforeSelect raises
 * SelectionLeft so listeners can cancel leaving the current node, then raises ShowFunction or
 * ShowSdo for the new one. Menu handlers act on MnuDropDownNode: they confirm with the user,
 * change the model and set Mk5Src.State to modified. SetIoContextMenu and
 * SetBaseFunctionContextMenu pick and shape the menu for a node, and ConfigurateIOContextMenu then
 * enables its items from the IO's lock state and child count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using telvedor;

namespace Mk5Common.UI.UserControls
{
    public partial class UcModuleBase : UserControl
    {
        #region ContextMenuClickEvents

        /// <summary>
        /// Only acts on base functions. A null or empty answer from the input box cancels the
        /// rename.
        /// </summary>
        private void mnuBaseFuncRename_Click(object sender, EventArgs e)
        {
            // rename Basefunction
            if (MnuDropDownNode is aClsBaseFunction)
            {
                string newName = FrmInputbox.AskString("Please enter the new name for this base function", "rename basefunction", MnuDropDownNode.Name);
                if (newName != null && newName != "")
                {
                    // Only Name is set here. Dataset.UpdateText runs next so the dataset picks up
                    // the new name.
                    MnuDropDownNode.Name = newName; 
                    ((aClsBaseFunction)MnuDropDownNode).Dataset.UpdateText();
                    Mk5Src.State = eFamilyState.modified;
                }
            }
        }

        /// <summary>
        /// Default button is No (Button2), so pressing Enter does not remove the base function. The
        /// owning IO performs the removal, so the node's parent must be an aClsIo.
        /// </summary>
        private void mnuBaseFuncRemoveThis_Click(object sender, EventArgs e)
        {
            // remove Basefunction
            if (MnuDropDownNode is aClsBaseFunction)
            {
                if (MessageBox.Show("Are you sure to remove this basefunction?", "remove basefunction", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    ((aClsIo)MnuDropDownNode.Parent).RemoveBaseFunction((aClsBaseFunction)MnuDropDownNode);
                    Mk5Src.State = eFamilyState.modified;
                }
            }

        }

        /// <summary>
        /// Sets Enabled on each given item and on its direct drop-down entries only, not deeper
        /// levels. Every drop-down entry must be a ToolStripMenuItem, because each one is cast
        /// directly.
        /// </summary>
        protected void SetMenuStatus(bool enabled, params ToolStripMenuItem[] menuItems)
        {
            foreach (var menuItem in menuItems)
            {
                menuItem.Enabled = enabled;
                foreach (var subMenu in menuItem.DropDownItems)
                {
                    ((ToolStripMenuItem)subMenu).Enabled = enabled;
                }
            }
        }
        /// <summary>
        /// The prompt counts the IO's child nodes. For example, an IO with 3 base functions asks
        /// "remove 3 basefunction(s)?". Derived controls can override this handler.
        /// </summary>
        protected virtual void mnuIoRemoveAllBaseFunctions_Click(object sender, EventArgs e)
        {
            // Remove all Basefunctions
            if (MnuDropDownNode is aClsIo)
            {
                if (MessageBox.Show(string.Format("Are you sure to remove {0} basefunction(s)?", ((aClsIo)MnuDropDownNode).Nodes.Count), "remove basefunction(s)", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    ((aClsIo)MnuDropDownNode).RemoveAllBaseFunctions();
                    Mk5Src.State = eFamilyState.modified;
                }
            }
        }

        /// <summary>
        /// Removes the function only when its tree parent is a base function, because that parent
        /// performs the removal. Any other parent is silently ignored.
        /// </summary>
        protected virtual void mnuFunctionRemove_Click(object sender, EventArgs e)
        {
            // remove this function
            if ((MnuDropDownNode is aClsFunction))
            {
                if ((MnuDropDownNode.Parent is aClsBaseFunction))
                {
                    if (MessageBox.Show("Are you sure to remove this Function?", "remove function", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        ((aClsBaseFunction)MnuDropDownNode.Parent).RemoveFunction((aClsFunction)MnuDropDownNode);
                        Mk5Src.State = eFamilyState.modified;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one does not check the node type, so it renames whatever
        /// node opened the menu. Name and Text both get the new value.
        /// </summary>
        protected virtual void mnuFunctionRename_Click(object sender, EventArgs e)
        {
            // rename selected function 
            string strNewText = FrmInputbox.AskString("please enter the new name of this function", "rename", MnuDropDownNode.Text);
            if (strNewText != null && strNewText != "")
            {
                MnuDropDownNode.Name = MnuDropDownNode.Text = strNewText;
                Mk5Src.State = eFamilyState.modified;
            }
        }

        /// <summary>
        /// The copy is added to the same parent function and built from the source's byte image.
        /// Nothing happens unless the node is a ClsSdo with an aClsFunction parent.
        /// </summary>
        private void tsmiDatasetCopy_Click(object sender, EventArgs e)
        {
            // copy dataset
            ClsSdo mnuSdo = MnuDropDownNode as ClsSdo;
            if (mnuSdo != null)
            {
                aClsFunction parentFunction = MnuDropDownNode.Parent as aClsFunction;
                if (parentFunction != null)
                {
                    // add new dataset
                    ClsSdo newDataset = parentFunction.AddDataset(Mk5Src.AppSettings.Cores.Tc5.Texts(Mk5Src.TextType));
                    newDataset.Name = "Copy of " + mnuSdo.Name;
                    newDataset.Text = "Copy of " + mnuSdo.Text;
                    // Init runs before FromBytes, so the copied byte image is loaded into a
                    // dataset that is already initialized.
                    newDataset.Init();
                    // copy dataset
                    newDataset.FromBytes(((ClsSdo)MnuDropDownNode).ToBytes());
                    // Select new branch
                    MnuDropDownNode.TreeView.SelectedNode = newDataset;
                    Mk5Src.State = eFamilyState.modified;
                }
            }
        }

        /// <summary>
        /// Only a null answer cancels. An empty string is applied as the dataset's name and text.
        /// </summary>
        protected virtual void mnuRenameThisDataset_Click(object sender, EventArgs e)
        {
            // rename dataset
            if (MnuDropDownNode is ClsSdo)
            {
                string newName = FrmInputbox.AskString("Please enter a new name for the dataset", "rename dataset", ((ClsSdo)MnuDropDownNode).Name);
                if (newName != null)
                {
                    MnuDropDownNode.Text = MnuDropDownNode.Name = newName;
                    Mk5Src.State = eFamilyState.modified;
                }
            }
        }

        /// <summary>
        /// A dataset whose parent is not an aClsFunction throws instead of being removed.
        /// </summary>
        protected virtual void mnuRemoveThisDataset_Click(object sender, EventArgs e)
        {
            // remove dataset
            if (MnuDropDownNode is ClsSdo)
            {
                if (MnuDropDownNode.Parent is aClsFunction)
                {
                    if (MessageBox.Show("Are you sure to remove this dataset?", "remove dataset", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        ((aClsFunction)MnuDropDownNode.Parent).Remove((ClsSdo)MnuDropDownNode);
                        // After removal, SelectionLeft is raised with the "hardremove" sender so
                        // listeners drop the deleted dataset. The cancel flag is ignored here
                        // because the removal has already happened.
                        OnSelectionLeftChanged("hardremove", new CancelEventArgs());
                        Mk5Src.State = eFamilyState.modified;
                    }
                }
                else throw new Exception();
            }
        }

        #endregion ContextMenuClickEvents
        #region Handling: SelectNode, IoSelectNode, IoMenuDroppedDown, IoMnuBlock_Clicked
        // get all possible text types
        protected virtual List<string> GetTextTypes()
        {
            // Base implementation has no text types. Derived controls override this to supply
            // theirs.
            return new List<string>();
        }

        /// <summary>
        /// Searches only the direct child controls of the tab page and returns the first tree
        /// found. Returns null when the page holds no such tree.
        /// </summary>
        protected static UcTreeViewWithCollapsAllExpandAll GetTree(TabPage tabPage)
        {
            foreach (Control ctl in tabPage.Controls)
            {
                UcTreeViewWithCollapsAllExpandAll tree = ctl as UcTreeViewWithCollapsAllExpandAll;
                if (tree != null) return tree;
            }
            return null;
        }

        /// <summary>
        /// Searches every tab's tree for the node and switches to the tab that contains it. The
        /// loop does not stop at a match, so if several trees contain the node, the last one wins.
        /// </summary>
        public void SelectNode(TreeNode node)
        {
            foreach (TabPage tabPage in tabOverviewIO.TabPages)
            {
                UcTreeViewWithCollapsAllExpandAll tree = GetTree(tabPage);
                if (tree == null) continue;
                if (TreeContains(tree, node))
                {
                    tabOverviewIO.SelectedTab = tabPage;
                    tree.SelectedNode = node;
                    var sdo = node as ClsSdo;
                    // A base function's dataset is found through its owner rather than as a child
                    // node, so the base function itself is selected in its place.
                    if (sdo != null && sdo.ParentFunction is aClsBaseFunction parentBaseFunction)
                    {
                        // Select the base function if node is its dataset
                        tree.SelectedNode = parentBaseFunction;
                    }
                }
            }
        }

        /// <summary>
        /// Checks each root node and then its descendants through NodeContains.
        /// </summary>
        private bool TreeContains(UcTreeViewWithCollapsAllExpandAll tree, TreeNode nodeToFind)
        {
            foreach (TreeNode node in tree.Nodes)
            {
                if (node == nodeToFind) return true;
                if (NodeContains(node, nodeToFind)) return true;
            }
            return false;
        }

        /// <summary>
        /// Depth-first search. A base function also counts as containing its Dataset, so datasets
        /// owned by base functions are found even when they are not child nodes.
        /// </summary>
        private bool NodeContains(TreeNode nodeToSearchIn, TreeNode nodeToFind)
        {
            foreach (TreeNode node in nodeToSearchIn.Nodes)
            {
                if (node == nodeToFind) return true;
                if (node is aClsBaseFunction baseFunction && baseFunction.Dataset == nodeToFind) return true;
                if (NodeContains(node, nodeToFind)) return true;
            }
            return false;
        }

        /// <summary>
        /// The checks run in order and the first match wins. A base function shows its own dataset,
        /// and a plain dataset shows itself. Other node types raise no event.
        /// </summary>
        private void IoSelectNode(aClsModule module, TreeNode node)
        {
            if (node is aClsFunction)
            {
                ShowFunction?.Invoke(this, new FunctionEventArgs((aClsFunction)node));
            }
            else if (node is aClsBaseFunction)
            {
                ShowSdo?.Invoke(this, new SdoEventArgs(((aClsBaseFunction)node).Dataset));
            }
            else if (node is ClsSdo)
            {
                ShowSdo?.Invoke(this, new SdoEventArgs((ClsSdo)node));
            }
        }

        /// <summary>
        /// Hook called after a right-click has chosen a node. It is empty here, and derived
        /// controls override it to prepare the node's menu.
        /// </summary>
        protected virtual void IoMenuDroppedDown(aClsModule module, TreeNode node)
        {
        }

        /// <summary>
        /// Toggles the IO's lock state. Unlocking needs OK on a power warning. Locking is only
        /// allowed when the IO has no base functions, and otherwise the user is told to remove them
        /// first.
        /// </summary>
        protected virtual void IoMnuBlock_Clicked(object sender, EventArgs e)
        {
            if (MnuDropDownNode is aClsIo)
            {
                aClsIo io = (aClsIo)MnuDropDownNode;
                if (io.IsBlocked)
                {
                    if (MessageBox.Show("Are you sure to unlock this IO ?" +
                                        "\n\nThis will require additional power (current) and therefor might cause electrical overload." +
                                        "\nPlease check electrical specifications and remove other IO if necessary !", "Unlock IO", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                    {
                        io.BlockIo(false);
                        Mk5Src.State = eFamilyState.modified;
                    }
                }
                else
                {
                    if (io.Nodes.Count == 0)
                    {
                        Mk5Src.State = eFamilyState.modified;
                        io.BlockIo(true);
                    }
                    else MessageBox.Show("Before locking this input, all basefunctions must be removed first !");
                }

            }
        }
        #endregion Handling: SelectNode, IoSelectNode, IoMenuDroppedDown, IoMnuBlock_Clicked

        /// <summary>
        /// The node's parent must be an aClsIo, since it is cast directly. Its IsAnalog flag
        /// chooses between the analog and digital hardware capability flags.
        /// </summary>
        protected void SetBaseFunctionContextMenu(TreeNode node)
        {
            bool analog = ((aClsIo)node.Parent).IsAnalog;
            // Digital-out, analog-out and SPM base functions get no service, start-check or
            // protection entries.
            bool noService = node is ClsBFDigOut || node is aClsBFAO || node is ClsBFSpm;

            node.ContextMenuStrip = mnuBaseFunction;
            tssBaseFunction.Visible = mnuBaseFuncAddProtection.Visible = !noService;
            // FIT channel base functions keep the protection entry but hide service and start
            // check.
            mnuBaseFuncAddService.Visible = mnuBaseFuncStartCheck.Visible = !noService && !(node is ClsBFFITChannel);

            // Enabled states only matter for the visible entries, so node types without service
            // entries stop here.
            if (noService) return;

            mnuBaseFuncAddService.Enabled = analog ? Mk5Src.App.Hardware.AnalService : Mk5Src.App.Hardware.DigiService;
            mnuBaseFuncStartCheck.Enabled = analog ? Mk5Src.App.Hardware.AnalStartCheck : Mk5Src.App.Hardware.DigiStartcheck;
            mnuBaseFuncAddProtection.Enabled = analog ? Mk5Src.App.Hardware.AnalProtection : Mk5Src.App.Hardware.DigiProtection;
        }

        /// <summary>
        /// Reads items from ioNode.ContextMenuStrip, so a menu must already be assigned to the
        /// node, for example by SetIoContextMenu. Items are matched by their Tag against
        /// IOContextMenuItems, and non-menu items such as separators are skipped.
        /// </summary>
        protected void ConfigurateIOContextMenu(aClsIo ioNode)
        {
            bool blocked = ioNode.IsBlocked;
            foreach (var menuItem in ioNode.ContextMenuStrip.Items)
            {
                var menu = menuItem as ToolStripMenuItem;
                if (menu == null) continue;
                switch (menu.Tag)
                {
                    case IOContextMenuItems.Add:
                        // Add is only ever disabled here, never re-enabled, so the menu's own
                        // default applies to unlocked IOs.
                        if (blocked) menu.Enabled = false;
                        break;
                    case IOContextMenuItems.Lock:
                        menu.Checked = blocked;
                        // A locked IO can always be unlocked, but an unlocked one can only be
                        // locked while it has no base functions.
                        menu.Enabled = blocked || ioNode.Nodes.Count == 0;
                        menu.Text = blocked ? "Unlock" : "Lock";
                        break;
                    case IOContextMenuItems.Remove:
                        // Remove-all is offered only when at least one base function exists.
                        menu.Enabled = ioNode.Nodes.Count > 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Picks a context menu by IO type, and the first matching branch wins. An unknown type
        /// shows a message, leaves the node without a menu and returns false.
        /// </summary>
        protected bool SetIoContextMenu(aClsModule module, TreeNode node, aClsIo io)
        {
            node.ContextMenuStrip = null;
            if (io is ClsIoPressPlusIn)
            {
                node.ContextMenuStrip = mnuPressPlus;
            }
            else if (io is ClsIoCalcIn)
            {
                node.ContextMenuStrip = mnuCalcIn;
            }
            else if (io is ClsIoTransmitterIn)
            {
                node.ContextMenuStrip = mnuTransmitterIn;
            }
            else if (io is ClsIoTransmitterOut)
            {
                node.ContextMenuStrip = mnuTransmitterOut;
            }
            else if (io is aClsIoPt)
            {
                node.ContextMenuStrip = mnuTemperature;
            }
            else if (io is aClsIoDI)
            {
                node.ContextMenuStrip = mnuDigIn;
            }
            else if (io is aClsIoDO)
            {
                node.ContextMenuStrip = mnuDigOut;
            }
            else if (io is ClsIoSPM)
            {
                node.ContextMenuStrip = mnuSPM;
            }
            else if (io is ClsIoFitChannel)
            {
                node.ContextMenuStrip = mnuFITChannel;
            }
            else if (io is ClsIoStepperMotor)
            {
                node.ContextMenuStrip = mnuStepperMotor;
            }
            else if (io is ClsIoCANIn)
            {
                node.ContextMenuStrip = mnuCANIn;

                // CAN-in unit entries are shown according to the module type code: PA, PA_ATEX or
                // IMF for pressure, PA or IMF for the 0.1 percentages, and IMF alone for the rest.
                tsmiCANInPressure_mBar.Visible = tsmiCANInInsPressure_mBar.Visible = module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_PA || module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_PA_ATEX || module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_IMF;
                tsmiCANInPercentage.Visible = module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_IMF;
                tsmiCANInPercentage_0_1.Visible = tsmiCANInInsPercentage_0_1.Visible = module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_PA || module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_IMF;
                tsmiCANInPercentage_0_01.Visible = module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_IMF;
                tsmiCANInFlow.Visible = module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_IMF;
                tsmiCANInFlow_0_1lm.Visible = module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_IMF;
                tsmiCANInHighFlow.Visible = module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_IMF;
                tsmiCANInFlow_m3h.Visible = module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_IMF;
                tsmiCANInNoUnit.Visible = module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_IMF;
                tsmiCANInSpeed.Visible = module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_IMF;

                // For PA modules, the sequence number narrows the pressure, percentage and
                // temperature entries further.
                if (Module.ModuleTypeCode == (int)MK5TypeCodes.MK5_MT_PA)
                {
                    // Sequence numbers 0 to 2 offer temperature only.
                    if (io.SequenceNumber < 3)
                    {
                        tsmiCANInPressure_mBar.Visible = false;
                        tsmiCANInInsPressure_mBar.Visible = false;
                        tsmiCANInPercentage_0_1.Visible = false;
                        tsmiCANInInsPercentage_0_1.Visible = false;
                        tsmiCANInTemperature.Visible = true;
                        tsmiCANInInsTemperature.Visible = true;
                    }
                    else if (!(io.SequenceNumber <= 2 || io.SequenceNumber >= 5) || io.SequenceNumber > 6)
                    {
                        tsmiCANInPressure_mBar.Visible = true;
                        tsmiCANInInsPressure_mBar.Visible = true;
                        tsmiCANInPercentage_0_1.Visible = false;
                        tsmiCANInInsPercentage_0_1.Visible = false;
                        tsmiCANInTemperature.Visible = false;
                        tsmiCANInInsTemperature.Visible = false;
                    }
                    else if (io.SequenceNumber > 4 && io.SequenceNumber < 7)
                    {
                        tsmiCANInPressure_mBar.Visible = false;
                        tsmiCANInInsPressure_mBar.Visible = false;
                        tsmiCANInPercentage_0_1.Visible = true;
                        tsmiCANInInsPercentage_0_1.Visible = true;
                        tsmiCANInTemperature.Visible = false;
                        tsmiCANInInsTemperature.Visible = false;
                    }
                }
            }
            else
            {
                MessageBox.Show("Unknown IO-type " + node.GetType().ToString());
                return (false);
            }
            return (true);
        }
        /// <summary>
        /// Sender may be a tree, the tab control or the string "hardremove". Listeners can set
        /// Cancel to keep the current selection.
        /// </summary>
        protected virtual void OnSelectionLeftChanged(object sender, CancelEventArgs e)
        {
            SelectionLeft?.Invoke(sender, e);
        }

        /// <summary>
        /// Raised when the already-selected node is right-clicked. Listeners can set Cancel to stop
        /// the menu from being prepared.
        /// </summary>
        protected virtual void OnSelectionTryToSaveChanged(object sender, CancelEventArgs e)
        {
            SelectionTryToSave?.Invoke(sender, e);
        }
        /// <summary>
        /// Shared BeforeSelect handler for the IO trees. If a listener cancels leaving the current
        /// node, the change is blocked and its highlight stays.
        /// </summary>
        private void treeXXX_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (((TreeView)sender).SelectedNode != null)
            {
                CancelEventArgs args = new CancelEventArgs();
                OnSelectionLeftChanged(sender, args);
                if (args.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                ((TreeView)sender).SelectedNode.BackColor = SystemColors.ControlLightLight;
                ((TreeView)sender).SelectedNode.ForeColor = SystemColors.ControlText;
            }
            else
            {
                // With nothing selected there is nothing to cancel, so listeners are told with the
                // "hardremove" sender and the result is ignored.
                OnSelectionLeftChanged("hardremove", new CancelEventArgs());
            }
            // Raises the show event for the new node before its highlight is applied.
            IoSelectNode(Module, e.Node);
            if (e.Node != null)
            {
                e.Node.BackColor = SystemColors.Control;
                e.Node.ForeColor = Color.Blue;
            }
            // A node that no longer belongs to a tree, such as a removed node, cannot be selected.
            if (e.Node.TreeView == null)
            {
                e.Cancel = true;
            }
        }

        protected void tabOverviewIO_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Changing the tab leaves the current selection; cancel if it has unsaved modifications
            CancelEventArgs args = new CancelEventArgs();
            OnSelectionLeftChanged(tabOverviewIO, args);
            e.Cancel = args.Cancel;
            if (!args.Cancel)
            {
                DeleteAllSelections();
            }
        }

        /// <summary>
        /// Resets colors and clears the selection on every tab's tree, so no highlighted node stays
        /// behind on other tabs.
        /// </summary>
        protected void DeleteAllSelections()
        {
            foreach (TabPage tabPage in tabOverviewIO.TabPages)
            {
                UcTreeViewWithCollapsAllExpandAll tree = GetTree(tabPage);
                if (tree != null && tree.SelectedNode != null)
                {
                    tree.SelectedNode.BackColor = SystemColors.ControlLightLight;
                    tree.SelectedNode.ForeColor = SystemColors.ControlText;
                    tree.SelectedNode = null;
                }
            }
        }
        /// <summary>
        /// Only right-clicks on a node do anything. Clicking a different node selects it, which
        /// runs BeforeSelect and its cancel logic. Right-clicking the already-selected node asks
        /// listeners to save instead.
        /// </summary>
        private void tree_MouseDown(object sender, MouseEventArgs e)
        {
            if (sender is TreeView && ((TreeView)sender).GetNodeAt(e.X, e.Y) != null)
            {
                if (e.Button == MouseButtons.Right)
                {
                    TreeNode node = ((TreeView)sender).GetNodeAt(e.X, e.Y);
                    if (((TreeView)sender).SelectedNode == node)
                    {
                        CancelEventArgs args = new CancelEventArgs();
                        OnSelectionTryToSaveChanged(sender, args);
                        if (args.Cancel) return;
                    }
                    else
                    {
                        ((TreeView)sender).SelectedNode = node;
                    }
                    // Reached after a new selection or when the save request was not cancelled.
                    IoMenuDroppedDown(Module, node);
                }
            }
        }

        /// <summary>
        /// Disposes the designer's component container when disposing is true, then lets the base
        /// class release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
