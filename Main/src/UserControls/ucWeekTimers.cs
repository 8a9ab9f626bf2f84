/*
 * Hosts a week-timer editor: StartWeekTimers stores the cores, controller and download blocks,
 * then fills the tree with the controller's timer function nodes. One editor is built per timer's
 * first dataset and kept in a dictionary keyed by that dataset node. Selecting a dataset node
 * moves its cached editor and the shared toolbar into the right-hand group. Right-clicking a node
 * picks a context menu whose handlers add, copy or remove datasets, keep the dictionary in step
 * with the tree, and mark the controller's source as modified.
 */
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using FlexCell;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Main.UserControls
{
    /// <summary>
    /// Settings panel for week timers: the tree lists timer functions with their datasets, and the
    /// right-hand group shows the cached grid editor of the selected dataset.
    /// </summary>
    public class ucWeekTimers : UserControl
    {
        #region fields
        /// <summary>
        /// Set by StartWeekTimers and read when each editor is built, for its unit settings from
        /// cores.Dc5.
        /// </summary>
        private ClsCores cores;
        /// <summary>
        /// Editors are kept here after first use, so switching between nodes reuses them instead of
        /// building new ones; the removal handlers take entries out again.
        /// </summary>
        private readonly Dictionary<ClsSdoWeekTimer, UcWeekTimer> _dicWeekTimers = new Dictionary<ClsSdoWeekTimer, UcWeekTimer>();
        private IContainer components;
        private SplitContainer splitContainerWeekTimers;
        private TreeView treeWeekTimers;
        private GroupBox groupWeekTimersDataset;
        private ImageList imageListWeekTimers;
        private ToolStrip tsSdo;
        private ToolStripButton tbtnSdoFind;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tbtnViewParameters;
        private ContextMenuStrip mnuFunctions;
        private ToolStripMenuItem mnuAddDataset;
        private ToolStripMenuItem mnuCopyOtherWeekTimer;
        private ToolStripMenuItem mnuCopyWeekTimer1;
        private ToolStripMenuItem mnuCopyWeekTimer2;
        private ToolStripMenuItem mnuCopyWeekTimer3;
        private ToolStripMenuItem mnuCopyWeekTimer4;
        private ToolStripMenuItem mnuCopyWeekTimer5;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem mnuRemoveAllDatasets;
        private ContextMenuStrip mnuDataSet;
        private ToolStripMenuItem mnuRenameDataset;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem mnuRemoveDataSet;
        #endregion

        #region Public Properties

        /// <summary>
        /// Set only in StartWeekTimers; Source.WeekTimers supplies the tree nodes, and ResMem and
        /// FreeCSIs are passed on whenever a dataset is added.
        /// </summary>
        public aClsController Controller { get; private set; }
        public downloadBlocks DlBlocks { get; private set; }
        /// <summary>
        /// Returns the live dictionary, not a copy, so callers see and change the same cache this
        /// control uses.
        /// </summary>
        public Dictionary<ClsSdoWeekTimer, UcWeekTimer> DicWeekTimers { get { return _dicWeekTimers; } }

        /// <summary>
        /// Read fresh from the tree selection on each call; the toolbar handlers rely on it.
        /// </summary>
        private UcWeekTimer SelectedWeekTimer
        {
            get
            {
                // Null for function nodes, the placeholder node, or no selection.
                if (treeWeekTimers.SelectedNode is ClsSdoWeekTimer
                    && DicWeekTimers.ContainsKey((ClsSdoWeekTimer)treeWeekTimers.SelectedNode))
                {
                    return DicWeekTimers[(ClsSdoWeekTimer)treeWeekTimers.SelectedNode];
                }

                return null;
            }
        }

        #endregion
        /// <summary>
        /// Only the designer controls exist after this; the tree stays empty until StartWeekTimers.
        /// </summary>
        public ucWeekTimers()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before any other member, since the layout in AddToDictionary reads cores.
        /// </summary>
        public void StartWeekTimers(ClsCores cores, aClsController controller, downloadBlocks dlBlocks)
        {
            this.cores = cores;
            this.Controller = controller;
            this.DlBlocks = dlBlocks;
            // Runs last because building the tree reads Controller, which is assigned just above.
            BuildTreeAndDictionary();
        }

        #region Private Methods

        private void BuildTreeAndDictionary()
        {
            // Only the tree is cleared, not the dictionary, so a second call would throw on the
            // first dataset already registered.
            treeWeekTimers.Nodes.Clear();

            if (Controller.Source.WeekTimers.Count == 0)
            {
                // The placeholder is a plain TreeNode, so selection and the context menus ignore
                // it.
                treeWeekTimers.Nodes.Add("No weektimers found");
            }

            // With no timers this loop does nothing, and the placeholder is the only node.
            foreach (var itemFunction in Controller.Source.WeekTimers)
            {
                if (itemFunction.Nodes.Count > 0)
                {
                    // Only the first dataset of each timer gets an editor; adding or copying is
                    // only offered while a timer has none.
                    AddToDictionary((ClsSdoWeekTimer)itemFunction.Nodes[0]);
                }

                // The source's own function objects are the tree nodes, so their dataset children
                // appear under them without any copying.
                treeWeekTimers.Nodes.Add(itemFunction);
            }
        }

        private void AddToDictionary(ClsSdoWeekTimer sdoWeekTimer)
        {
            // Dictionary.Add throws on a dataset already present. With the toolbar 25 high and the
            // group 557 by 470, the editor sits at top 52, is 547 wide and 408 high, leaving 10 px
            // below.
            DicWeekTimers.Add(sdoWeekTimer, new UcWeekTimer(sdoWeekTimer, new ClsUnitSettings(cores.Dc5, false))
            {
                //top is tsObject+10 + 17px(caption-height)
                Top = tsSdo.Height + 27,
                Left = 5,
                Width = groupWeekTimersDataset.Width - 10,
                Height = groupWeekTimersDataset.Height - 37 - tsSdo.Height,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            });
        }

        /// <summary>
        /// The View Parameters button is shown only when Core5Funcs.Mk5trukenDoosContains returns
        /// true for the given key; this is checked again on each dataset selection.
        /// </summary>
        private void BuildToolbar()
        {
            tbtnViewParameters.Visible = Core5Funcs.Mk5trukenDoosContains("Modi5_Power_User");
            // The designer creates the toolbar hidden, so it has to be shown here once it sits in
            // the group.
            tsSdo.Show();
        }
        #endregion

        #region Events

        /// <summary>
        /// BeforeSelect runs before the selection moves, so e.Node is the node about to be
        /// selected; for function nodes and the placeholder the group is left empty.
        /// </summary>
        private void treeWeekTimers_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Clearing only detaches the controls, so the cached editors and the toolbar are
            // reused on the next selection.
            groupWeekTimersDataset.Controls.Clear();

            if (e.Node is ClsSdoWeekTimer)
            {
                groupWeekTimersDataset.Controls.Add(tsSdo);
                // Throws if the dataset was never registered, so every path must call
                // AddToDictionary before the node can be selected.
                groupWeekTimersDataset.Controls.Add(DicWeekTimers[(ClsSdoWeekTimer)e.Node]);
                BuildToolbar();
            }
        }

        private void treeWeekTimers_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Reset on every click so a menu set for an earlier node never appears for a left
            // click or the placeholder.
            treeWeekTimers.ContextMenuStrip = null;

            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            var node = e.Node;
            // Selecting the clicked node makes SelectedNode match what the menu handlers read. It
            // also fires BeforeSelect, so the group switches to that node's content.
            treeWeekTimers.SelectedNode = node;

            if (node is ClsFuncWeekTimer funcWeekTimer)
            {
                // Add and Copy only while the timer has no dataset; Remove only while it has one.
                mnuAddDataset.Enabled = mnuCopyOtherWeekTimer.Enabled = funcWeekTimer.GetAllDatasets().Length == 0;
                mnuRemoveAllDatasets.Enabled = !mnuAddDataset.Enabled;
                // Each copy entry is hidden when the node's text ends with its own digit or the
                // timer does not exist, and is disabled when that timer has no dataset.
                mnuCopyWeekTimer1.Visible = !node.Text.EndsWith("1") && !(Controller.Source.WeekTimers.Count < 1);
                mnuCopyWeekTimer2.Visible = !node.Text.EndsWith("2") && !(Controller.Source.WeekTimers.Count < 2);
                mnuCopyWeekTimer3.Visible = !node.Text.EndsWith("3") && !(Controller.Source.WeekTimers.Count < 3);
                mnuCopyWeekTimer4.Visible = !node.Text.EndsWith("4") && !(Controller.Source.WeekTimers.Count < 4);
                mnuCopyWeekTimer5.Visible = !node.Text.EndsWith("5") && !(Controller.Source.WeekTimers.Count < 5);
                // Example: with three timers and a node whose text ends in "2", items 1 and 3 are
                // visible and items 4 and 5 are hidden; item 1 is enabled only if WeekTimers[0]
                // has a dataset node.
                mnuCopyWeekTimer1.Enabled = Controller.Source.WeekTimers.Count >= 1 && Controller.Source.WeekTimers[0].Nodes.Count > 0;
                mnuCopyWeekTimer2.Enabled = Controller.Source.WeekTimers.Count >= 2 && Controller.Source.WeekTimers[1].Nodes.Count > 0;
                mnuCopyWeekTimer3.Enabled = Controller.Source.WeekTimers.Count >= 3 && Controller.Source.WeekTimers[2].Nodes.Count > 0;
                mnuCopyWeekTimer4.Enabled = Controller.Source.WeekTimers.Count >= 4 && Controller.Source.WeekTimers[3].Nodes.Count > 0;
                mnuCopyWeekTimer5.Enabled = Controller.Source.WeekTimers.Count >= 5 && Controller.Source.WeekTimers[4].Nodes.Count > 0;
                treeWeekTimers.ContextMenuStrip = mnuFunctions;

                return;
            }

            // Dataset nodes get the dataset menu; any other node keeps the null menu set above.
            if (node is ClsSdoWeekTimer)
            {
                treeWeekTimers.ContextMenuStrip = mnuDataSet;
                return;
            }
        }

        private void tbtnSdoFind_Click(object sender, EventArgs e)
        {
            if (SelectedWeekTimer != null)
            {
                // The Find window is shown modeless and owned by this control, and it gets the
                // selected editor.
                new FrmFind(SelectedWeekTimer).Show(this);
            }
        }

        private void tbtnViewParameters_Click(object sender, EventArgs e)
        {
            if (SelectedWeekTimer != null)
            {
                SelectedWeekTimer.Sdo.ShowDebugWindow();
                // Rebuild runs after ShowDebugWindow returns and refreshes the selected editor.
                SelectedWeekTimer.Rebuild();
            }
        }

        private void mnuAddDataset_Click(object sender, EventArgs e)
        {
            if (treeWeekTimers.SelectedNode is ClsFuncWeekTimer funWeekTimer)
            {
                // The new dataset node is returned and then cast to ClsSdoWeekTimer for the
                // dictionary key.
                var newSdo = funWeekTimer.AddDataset(Controller.ResMem, Controller.FreeCSIs);

                // Must come before the selection change below, because BeforeSelect looks the node
                // up in the dictionary.
                AddToDictionary((ClsSdoWeekTimer)newSdo);

                treeWeekTimers.SelectedNode = newSdo;

                // Marking the source modified is the only change-tracking step here; the same call
                // ends the copy and removal paths.
                Controller.Source.State = eFamilyState.modified;
            }
        }

        private void CopyWeekTimer(object sender, EventArgs e)
        {
            if (!(treeWeekTimers.SelectedNode is ClsFuncWeekTimer selectedNode))
            {
                return;
            }

            // All five copy items share this handler, so the clicked item's name is the only way
            // to tell which timer was chosen.
            string name = ((ToolStripMenuItem)sender).Name;

            // The last character of the item name is the 1-based timer number, e.g.
            // "mnuCopyWeekTimer4" reads WeekTimers[3]. The bounds and dataset checks are repeated
            // here rather than relying on the menu state.
            if (byte.TryParse(name.Substring(name.Length - 1), out byte number)
                && Controller.Source.WeekTimers.Count >= number
                && Controller.Source.WeekTimers[number - 1].Nodes.Count >= 1)
            {
                // The new dataset goes under the selected function, and the source of the copy is
                // the other timer's first dataset node.
                var newSdo = selectedNode.AddDataset(Controller.ResMem, Controller.FreeCSIs);

                // Bytes are copied before the editor is built, so the new grid shows the copied
                // schedule.
                newSdo.FromBytes(((ClsSdo)Controller.Source.WeekTimers[number - 1].Nodes[0]).ToBytes());
                AddToDictionary((ClsSdoWeekTimer)newSdo);

                // Selecting the node comes after AddToDictionary, for the same reason as in
                // mnuAddDataset_Click.
                treeWeekTimers.SelectedNode = newSdo;

                Controller.Source.State = eFamilyState.modified;
            }
        }

        private void mnuRemoveDataSet_Click(object sender, EventArgs e)
        {
            if (treeWeekTimers.SelectedNode is ClsSdoWeekTimer sdosel
                && MessageBox.Show("Are you sure to remove this dataset?", "remove dataset", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
                    == DialogResult.Yes)
            {
                // The dictionary entry goes first, then the node is detached through its parent.
                // The cast assumes dataset nodes sit directly under function nodes, as
                // BuildTreeAndDictionary places them.
                DicWeekTimers.Remove(sdosel);
                ((ClsFuncWeekTimer)sdosel.Parent).Remove(sdosel);

                Controller.Source.State = eFamilyState.modified;
            }
        }

        private void mnuRemoveAllDatasets_Click(object sender, EventArgs e)
        {
            if (treeWeekTimers.SelectedNode is ClsFuncWeekTimer funWeekTimer
                && MessageBox.Show("Are you sure to remove the dataset from this function?", "remove dataset", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
                == DialogResult.Yes)
            {
                // The datasets are collected before RemoveAllDatasets, which would otherwise leave
                // nothing to list.
                foreach (ClsSdoWeekTimer item in funWeekTimer.GetAllDatasets())
                {
                    DicWeekTimers.Remove(item);
                }

                // Removing the datasets from the function happens after their dictionary entries
                // are gone, so no cached editor is left keyed to a detached node.
                funWeekTimer.RemoveAllDatasets();
                Controller.Source.State = eFamilyState.modified;
            }
        }
        #endregion Events

        #region Windows Generated Code

        /// <summary>
        /// The components container holds the image list and both context menus. The base call
        /// disposes the child controls still attached to this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the tree fills the left panel at 280 px, and the group fills the right
        /// panel. The toolbar starts hidden, and the tree's BeforeSelect and NodeMouseClick events
        /// and all menu Click events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucWeekTimers));
            this.splitContainerWeekTimers = new System.Windows.Forms.SplitContainer();
            this.treeWeekTimers = new System.Windows.Forms.TreeView();
            this.imageListWeekTimers = new System.Windows.Forms.ImageList(this.components);
            this.groupWeekTimersDataset = new System.Windows.Forms.GroupBox();
            this.tsSdo = new System.Windows.Forms.ToolStrip();
            this.tbtnSdoFind = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnViewParameters = new System.Windows.Forms.ToolStripButton();
            this.mnuFunctions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAddDataset = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopyOtherWeekTimer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopyWeekTimer1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopyWeekTimer2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopyWeekTimer3 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopyWeekTimer4 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopyWeekTimer5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRemoveAllDatasets = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataSet = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuRenameDataset = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRemoveDataSet = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerWeekTimers)).BeginInit();
            this.splitContainerWeekTimers.Panel1.SuspendLayout();
            this.splitContainerWeekTimers.Panel2.SuspendLayout();
            this.splitContainerWeekTimers.SuspendLayout();
            this.groupWeekTimersDataset.SuspendLayout();
            this.tsSdo.SuspendLayout();
            this.mnuFunctions.SuspendLayout();
            this.mnuDataSet.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerWeekTimers
            // 
            this.splitContainerWeekTimers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerWeekTimers.Location = new System.Drawing.Point(0, 0);
            this.splitContainerWeekTimers.Name = "splitContainerWeekTimers";
            // 
            // splitContainerWeekTimers.Panel1
            // 
            this.splitContainerWeekTimers.Panel1.Controls.Add(this.treeWeekTimers);
            // 
            // splitContainerWeekTimers.Panel2
            // 
            this.splitContainerWeekTimers.Panel2.Controls.Add(this.groupWeekTimersDataset);
            this.splitContainerWeekTimers.Size = new System.Drawing.Size(841, 470);
            this.splitContainerWeekTimers.SplitterDistance = 280;
            this.splitContainerWeekTimers.TabIndex = 0;
            // 
            // treeWeekTimers
            // 
            this.treeWeekTimers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeWeekTimers.ImageIndex = 0;
            this.treeWeekTimers.ImageList = this.imageListWeekTimers;
            this.treeWeekTimers.Location = new System.Drawing.Point(0, 0);
            this.treeWeekTimers.Name = "treeWeekTimers";
            this.treeWeekTimers.SelectedImageIndex = 0;
            this.treeWeekTimers.Size = new System.Drawing.Size(280, 470);
            this.treeWeekTimers.TabIndex = 0;
            this.treeWeekTimers.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeWeekTimers_BeforeSelect);
            this.treeWeekTimers.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeWeekTimers_NodeMouseClick);
            // 
            // imageListWeekTimers
            // 
            this.imageListWeekTimers.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListWeekTimers.ImageStream")));
            this.imageListWeekTimers.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListWeekTimers.Images.SetKeyName(0, "pijl subitem.bmp");
            this.imageListWeekTimers.Images.SetKeyName(1, "WT");
            // 
            // groupWeekTimersDataset
            // 
            this.groupWeekTimersDataset.Controls.Add(this.tsSdo);
            this.groupWeekTimersDataset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupWeekTimersDataset.Location = new System.Drawing.Point(0, 0);
            this.groupWeekTimersDataset.Name = "groupWeekTimersDataset";
            this.groupWeekTimersDataset.Size = new System.Drawing.Size(557, 470);
            this.groupWeekTimersDataset.TabIndex = 0;
            this.groupWeekTimersDataset.TabStop = false;
            this.groupWeekTimersDataset.Text = "Dataset";
            // 
            // tsSdo
            // 
            this.tsSdo.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsSdo.Items.AddRange(new ToolStripItem[] {
            this.tbtnSdoFind,
            this.toolStripSeparator1,
            this.tbtnViewParameters});
            this.tsSdo.Location = new System.Drawing.Point(3, 16);
            this.tsSdo.Name = "tsSdo";
            this.tsSdo.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tsSdo.Size = new System.Drawing.Size(551, 25);
            this.tsSdo.TabIndex = 2;
            this.tsSdo.Text = "Dataset Toolstrip";
            this.tsSdo.Visible = false;
            // 
            // tbtnSdoFind
            // 
            this.tbtnSdoFind.Image = ((System.Drawing.Image)(resources.GetObject("tbtnSdoFind.Image")));
            this.tbtnSdoFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnSdoFind.Name = "tbtnSdoFind";
            this.tbtnSdoFind.Size = new System.Drawing.Size(50, 22);
            this.tbtnSdoFind.Text = "Find";
            this.tbtnSdoFind.Click += new System.EventHandler(this.tbtnSdoFind_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tbtnViewParameters
            // 
            this.tbtnViewParameters.Image = ((System.Drawing.Image)(resources.GetObject("tbtnViewParameters.Image")));
            this.tbtnViewParameters.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnViewParameters.Name = "tbtnViewParameters";
            this.tbtnViewParameters.Size = new System.Drawing.Size(114, 22);
            this.tbtnViewParameters.Text = "View Parameters";
            this.tbtnViewParameters.Click += new System.EventHandler(this.tbtnViewParameters_Click);
            // 
            // mnuFunctions
            // 
            this.mnuFunctions.Items.AddRange(new ToolStripItem[] {
            this.mnuAddDataset,
            this.mnuCopyOtherWeekTimer,
            this.toolStripMenuItem3,
            this.mnuRemoveAllDatasets});
            this.mnuFunctions.Name = "mnuFunctions";
            this.mnuFunctions.Size = new System.Drawing.Size(159, 76);
            this.mnuFunctions.Text = "Function";
            // 
            // mnuAddDataset
            // 
            this.mnuAddDataset.Image = ((System.Drawing.Image)(resources.GetObject("mnuAddDataset.Image")));
            this.mnuAddDataset.ImageTransparentColor = System.Drawing.SystemColors.Control;
            this.mnuAddDataset.Name = "mnuAddDataset";
            this.mnuAddDataset.Size = new System.Drawing.Size(158, 22);
            this.mnuAddDataset.Text = "Add dataSet";
            this.mnuAddDataset.Click += new System.EventHandler(this.mnuAddDataset_Click);
            // 
            // mnuCopyOtherWeekTimer
            // 
            this.mnuCopyOtherWeekTimer.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuCopyWeekTimer1,
            this.mnuCopyWeekTimer2,
            this.mnuCopyWeekTimer3,
            this.mnuCopyWeekTimer4,
            this.mnuCopyWeekTimer5});
            this.mnuCopyOtherWeekTimer.Image = ((System.Drawing.Image)(resources.GetObject("mnuCopyOtherWeekTimer.Image")));
            this.mnuCopyOtherWeekTimer.Name = "mnuCopyOtherWeekTimer";
            this.mnuCopyOtherWeekTimer.Size = new System.Drawing.Size(158, 22);
            this.mnuCopyOtherWeekTimer.Text = "Copy from";
            // 
            // mnuCopyWeekTimer1
            // 
            this.mnuCopyWeekTimer1.Image = ((System.Drawing.Image)(resources.GetObject("mnuCopyWeekTimer1.Image")));
            this.mnuCopyWeekTimer1.Name = "mnuCopyWeekTimer1";
            this.mnuCopyWeekTimer1.Size = new System.Drawing.Size(140, 22);
            this.mnuCopyWeekTimer1.Text = "Weektimer 1";
            this.mnuCopyWeekTimer1.Click += new System.EventHandler(this.CopyWeekTimer);
            // 
            // mnuCopyWeekTimer2
            // 
            this.mnuCopyWeekTimer2.Image = ((System.Drawing.Image)(resources.GetObject("mnuCopyWeekTimer2.Image")));
            this.mnuCopyWeekTimer2.Name = "mnuCopyWeekTimer2";
            this.mnuCopyWeekTimer2.Size = new System.Drawing.Size(140, 22);
            this.mnuCopyWeekTimer2.Text = "Weektimer 2";
            this.mnuCopyWeekTimer2.Click += new System.EventHandler(this.CopyWeekTimer);
            // 
            // mnuCopyWeekTimer3
            // 
            this.mnuCopyWeekTimer3.Image = ((System.Drawing.Image)(resources.GetObject("mnuCopyWeekTimer3.Image")));
            this.mnuCopyWeekTimer3.Name = "mnuCopyWeekTimer3";
            this.mnuCopyWeekTimer3.Size = new System.Drawing.Size(140, 22);
            this.mnuCopyWeekTimer3.Text = "Weektimer 3";
            this.mnuCopyWeekTimer3.Click += new System.EventHandler(this.CopyWeekTimer);
            // 
            // mnuCopyWeekTimer4
            // 
            this.mnuCopyWeekTimer4.Image = ((System.Drawing.Image)(resources.GetObject("mnuCopyWeekTimer4.Image")));
            this.mnuCopyWeekTimer4.Name = "mnuCopyWeekTimer4";
            this.mnuCopyWeekTimer4.Size = new System.Drawing.Size(140, 22);
            this.mnuCopyWeekTimer4.Text = "Weektimer 4";
            this.mnuCopyWeekTimer4.Click += new System.EventHandler(this.CopyWeekTimer);
            // 
            // mnuCopyWeekTimer5
            // 
            this.mnuCopyWeekTimer5.Image = ((System.Drawing.Image)(resources.GetObject("mnuCopyWeekTimer5.Image")));
            this.mnuCopyWeekTimer5.Name = "mnuCopyWeekTimer5";
            this.mnuCopyWeekTimer5.Size = new System.Drawing.Size(140, 22);
            this.mnuCopyWeekTimer5.Text = "Weektimer 5";
            this.mnuCopyWeekTimer5.Click += new System.EventHandler(this.CopyWeekTimer);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(155, 6);
            // 
            // mnuRemoveAllDatasets
            // 
            this.mnuRemoveAllDatasets.Image = ((System.Drawing.Image)(resources.GetObject("mnuRemoveAllDatasets.Image")));
            this.mnuRemoveAllDatasets.ImageTransparentColor = System.Drawing.SystemColors.Control;
            this.mnuRemoveAllDatasets.Name = "mnuRemoveAllDatasets";
            this.mnuRemoveAllDatasets.Size = new System.Drawing.Size(158, 22);
            this.mnuRemoveAllDatasets.Text = "Remove dataset";
            this.mnuRemoveAllDatasets.Click += new System.EventHandler(this.mnuRemoveAllDatasets_Click);
            // 
            // mnuDataSet
            // 
            this.mnuDataSet.Items.AddRange(new ToolStripItem[] {
            this.mnuRenameDataset,
            this.toolStripMenuItem2,
            this.mnuRemoveDataSet});
            this.mnuDataSet.Name = "mnuDataSet";
            this.mnuDataSet.Size = new System.Drawing.Size(161, 54);
            // 
            // mnuRenameDataset
            // 
            this.mnuRenameDataset.Enabled = false;
            this.mnuRenameDataset.Image = ((System.Drawing.Image)(resources.GetObject("mnuRenameDataset.Image")));
            this.mnuRenameDataset.Name = "mnuRenameDataset";
            this.mnuRenameDataset.Size = new System.Drawing.Size(160, 22);
            this.mnuRenameDataset.Text = "Rename Dataset";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(157, 6);
            // 
            // mnuRemoveDataSet
            // 
            this.mnuRemoveDataSet.Image = ((System.Drawing.Image)(resources.GetObject("mnuRemoveDataSet.Image")));
            this.mnuRemoveDataSet.ImageTransparentColor = System.Drawing.SystemColors.Control;
            this.mnuRemoveDataSet.Name = "mnuRemoveDataSet";
            this.mnuRemoveDataSet.Size = new System.Drawing.Size(160, 22);
            this.mnuRemoveDataSet.Text = "Remove DataSet";
            this.mnuRemoveDataSet.Click += new System.EventHandler(this.mnuRemoveDataSet_Click);
            // 
            // ucWeekTimers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerWeekTimers);
            this.Name = "ucWeekTimers";
            this.Size = new System.Drawing.Size(841, 470);
            this.splitContainerWeekTimers.Panel1.ResumeLayout(false);
            this.splitContainerWeekTimers.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerWeekTimers)).EndInit();
            this.splitContainerWeekTimers.ResumeLayout(false);
            this.groupWeekTimersDataset.ResumeLayout(false);
            this.groupWeekTimersDataset.PerformLayout();
            this.tsSdo.ResumeLayout(false);
            this.tsSdo.PerformLayout();
            this.mnuFunctions.ResumeLayout(false);
            this.mnuDataSet.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion Windows Generated Code
    }
}
