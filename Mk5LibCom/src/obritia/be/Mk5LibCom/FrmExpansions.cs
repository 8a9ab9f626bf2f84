/*
 * Shows a window titled as an expansion mismatch, with the found hardware on the left and the
 * expected hardware on the right, each in a disabled tree view. The caller fills the two public
 * lists and then shows the form. The Shown handler clears both trees and passes every code through
 * AddItem, which turns one byte into a labelled row with an icon. Expected codes arrive as bytes
 * and found codes as hex strings, which are parsed to bytes first, so both sides go through the
 * same lookup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using telvedor;
using Ixnera = telvedor.Ixnera;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// The form only presents rows. Both trees are disabled, so nothing in them can be selected or
    /// edited.
    /// </summary>
    public class FrmExpansions : Form
    {
        #region Variables
        /// <summary>
        /// Both lists must be set before the form is shown, because the Shown handler reads them
        /// and throws if either is null. Expected codes are raw bytes; found codes are hex strings.
        /// </summary>
        public List<byte> requiredExpansions;
        public string[] currentExpansions;
        #endregion

        #region Winform stuff

        private System.ComponentModel.IContainer components;
        private TreeView tvCurrentLayout;
        private Panel panel1;
        private TreeView tvExpectedLayout;
        private Label label2;
        private Label label1;
        /// <summary>
        /// Both trees use this list, so an image index shows the same icon on either side.
        /// </summary>
        private ImageList ilTreeImages;

        /// <summary>
        /// Only builds the controls. The trees stay empty until Shown runs with the lists in place.
        /// </summary>
        public FrmExpansions()
        {
            InitializeComponent();
        }

        #endregion

        #region Form events

        /// <summary>
        /// Add an item to a treeview
        /// </summary>
        private void AddItem(TreeView treeView, byte controllerCode)
        {
            // Codes marked as not installed get no row, whereas None or an unknown code still gets
            // a row.
            if (controllerCode == (byte)Hi5spm.eExpansions_M5.NOT_INSTALLED)
                return;

            // Stays empty for None and for any code that no case below matches, which gives a
            // blank row.
            string strName = "";
            // Image index follows the ImageList key order: 0 master, 1 I/O, 2 pump, 3 gateway.
            int iImage = 0;
            // Master module codes are checked first, so a code defined in both enums is listed as
            // a master unit.
            if (Enum.IsDefined(typeof(Ixnera.eMasterModule), (int)controllerCode))
            {
                // The byte is cast back to the enum only after IsDefined has confirmed that it
                // names a member. For example, Mk5_GraphicPlus gets the label "Graphic+" instead
                // of its enum name.
                switch (((Ixnera.eMasterModule)controllerCode))
                {
                    case Ixnera.eMasterModule.None:
                        break;
                    case Ixnera.eMasterModule.Mk5_Standard:
                        strName = "Standard";
                        iImage = 0;
                        break;
                    case Ixnera.eMasterModule.Mk5_StandardPlus:
                        strName = "StandardPlus";
                        iImage = 0;
                        break;
                    case Ixnera.eMasterModule.Mk5_Graphic:
                        strName = Ixnera.eMasterModule.Mk5_Graphic.ToString();
                        iImage = 0;
                        break;
                    case Ixnera.eMasterModule.Mk5_GraphicPlus:
                        strName = "Graphic+";
                        iImage = 0;
                        break;
                    case Ixnera.eMasterModule.Mk5_DIN:
                        strName = Ixnera.eMasterModule.Mk5_DIN.ToString();
                        // The DIN and Gateway master units use the gateway icon (3) instead of the
                        // master icon (0).
                        iImage = 3;
                        break;
                    case Ixnera.eMasterModule.Mk5_Gateway:
                        strName = "Gateway";
                        iImage = 3;
                        break;
                    case Ixnera.eMasterModule.Mk5s_Touch:
                    // These variants are all labelled as Touch.
                    case Ixnera.eMasterModule.Mk5s_TouchNoIO:
                    case Ixnera.eMasterModule.Mk5s_TouchSSR:
                        strName = Ixnera.eMasterModule.Mk5s_Touch.ToString();
                        iImage = 0;
                        break;
                    case Ixnera.eMasterModule.Mk5s_Swipe:
                        strName = Ixnera.eMasterModule.Mk5s_Swipe.ToString();
                        iImage = 0;
                        break;
                    case Ixnera.eMasterModule.Mk5s_SwipePlus:
                        strName = "SwipePlus";
                        iImage = 0;
                        break;
                }
            }
            else if (Enum.IsDefined(typeof(Ixnera.eExpansions), (int)controllerCode))
            {
                // Expansion rows use the I/O icon (1), except SPM, which uses icon 2. An expansion
                // value with no case here keeps icon 0 and an empty name.
                Ixnera.eExpansions eMaster = (Ixnera.eExpansions)controllerCode;
                switch (eMaster)
                {
                    case Ixnera.eExpansions.IO2:
                    case Ixnera.eExpansions.IO2SSR:
                    case Ixnera.eExpansions.IO2Plus:
                        strName = eMaster.ToString();
                        iImage = 1;
                        break;
                    case Ixnera.eExpansions.IO34:
                    case Ixnera.eExpansions.IO5:
                    case Ixnera.eExpansions.IODIN:
                    case Ixnera.eExpansions.IOYaskawa:
                    case Ixnera.eExpansions.IONeos:
                    case Ixnera.eExpansions.IONeos2:
                    case Ixnera.eExpansions.IOMDND:
                    case Ixnera.eExpansions.IOMAM:
                    case Ixnera.eExpansions.IODrive:
                        strName = eMaster.ToString();
                        iImage = 1;
                        break;
                    case Ixnera.eExpansions.FITBearing:
                    case Ixnera.eExpansions.CANIO:
                    case Ixnera.eExpansions.CANDrain:
                    case Ixnera.eExpansions.CANICS:
                    case Ixnera.eExpansions.STCValve:
                    case Ixnera.eExpansions.CANDevice:
                        strName = eMaster.ToString();
                        iImage = 1;
                        break;
                    case Ixnera.eExpansions.SPM:
                        strName = "SPM";
                        iImage = 2;
                        break;

                }
            }
            // Codes that match no case (values outside both enums) still add a node,
            // with an empty name and the master icon.
            TreeNode newNode = new TreeNode(strName, iImage, iImage);
            // Rows are added at root level with no children, which matches ShowPlusMinus being
            // turned off on both trees.
            treeView.Nodes.Add(newNode);
        }

        /// <summary>
        /// Remove all items from a treeview
        /// </summary>
        private void RemoveAllItems(TreeView treeView)
        {
            foreach (TreeNode node in treeView.Nodes)
            {
                node.Remove();
            }
        }

        /// <summary>
        /// Add expansions to treeview. These are the complete layout of expansions.
        /// </summary>
        private void FrmExpansions_Shown(object sender, EventArgs e)
        {
            // Clearing first means each tree shows only the rows built from the current lists.
            RemoveAllItems(tvCurrentLayout);
            RemoveAllItems(tvExpectedLayout);

            // Nodes appear in the same order as the source list, so both trees can be compared row
            // by row.
            foreach (byte controller in requiredExpansions)
            {
                AddItem(tvExpectedLayout, controller);
            }

            foreach (string strController in currentExpansions)
            {
                // Strings are plain hex digits with no "0x" prefix, e.g. "1A" gives 26. Anything
                // that is not hex, or is above "FF", makes the parse throw inside Shown.
                AddItem(tvCurrentLayout, byte.Parse(strController, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
        }

        #endregion

        #region Winform

        /// <summary>
        /// Cleaning up
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The image list was created on components, so disposing components also releases its
            // images.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out two equal trees anchored to opposite sides, with a label above each. The icons
        /// are loaded from the form's resources. The Shown event is wired here, so the lists are
        /// read when the form first appears and not at construction.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmExpansions));
            tvCurrentLayout = new TreeView();
            panel1 = new Panel();
            label2 = new Label();
            label1 = new Label();
            tvExpectedLayout = new TreeView();
            ilTreeImages = new ImageList(components);
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // tvCurrentLayout
            // 
            tvCurrentLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            tvCurrentLayout.Enabled = false;
            tvCurrentLayout.ImageIndex = 0;
            tvCurrentLayout.ImageList = ilTreeImages;
            tvCurrentLayout.Location = new System.Drawing.Point(34, 32);
            tvCurrentLayout.Name = "tvCurrentLayout";
            tvCurrentLayout.SelectedImageIndex = 0;
            tvCurrentLayout.ShowPlusMinus = false;
            tvCurrentLayout.Size = new System.Drawing.Size(125, 274);
            tvCurrentLayout.TabIndex = 2;
            // 
            // panel1
            // 
            panel1.Controls.Add(label2);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(tvExpectedLayout);
            panel1.Controls.Add(tvCurrentLayout);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(370, 318);
            panel1.TabIndex = 0;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label2.Location = new System.Drawing.Point(202, 9);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(146, 20);
            label2.TabIndex = 5;
            label2.Text = "Expected hardware";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label1.Location = new System.Drawing.Point(34, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(125, 20);
            label1.TabIndex = 4;
            label1.Text = "Found hardware";
            // 
            // tvExpectedLayout
            // 
            tvExpectedLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            tvExpectedLayout.Enabled = false;
            tvExpectedLayout.ImageIndex = 0;
            tvExpectedLayout.ImageList = ilTreeImages;
            tvExpectedLayout.Location = new System.Drawing.Point(212, 32);
            tvExpectedLayout.Name = "tvExpectedLayout";
            tvExpectedLayout.SelectedImageIndex = 0;
            tvExpectedLayout.ShowPlusMinus = false;
            tvExpectedLayout.Size = new System.Drawing.Size(125, 274);
            tvExpectedLayout.TabIndex = 3;
            // 
            // ilTreeImages
            // 
            ilTreeImages.ImageStream = (ImageListStreamer)resources.GetObject("ilTreeImages.ImageStream");
            ilTreeImages.TransparentColor = System.Drawing.Color.Transparent;
            ilTreeImages.Images.SetKeyName(0, "Mk5master.png");
            ilTreeImages.Images.SetKeyName(1, "Mk5io.png");
            ilTreeImages.Images.SetKeyName(2, "Mk5spm.png");
            ilTreeImages.Images.SetKeyName(3, "Mk5gateway.png");
            // 
            // FrmExpansions
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(370, 318);
            Controls.Add(panel1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "FrmExpansions";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Expansion Mismatch!";
            Shown += new EventHandler(FrmExpansions_Shown);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
        #endregion


    }
}
