/*
 * Builds the I/O overview for one module and wires its context menus. The constructor sorts the
 * module's IOs into per-category tree views by node name, and puts settings functions into a
 * settings tree. It then removes empty tabs and sets the transmitter-output images for expansions.
 * Initialize enables and shows menu items from the text types returned by GetTextTypes and from
 * the hardware counters vAnaIn and vCalcAnaIn. The click handlers and AddBaseFunction add new
 * items under MnuDropDownNode, the node the menu was opened on, and mark Mk5Src as modified.
 * DetachNodesAndDispose removes every node from the trees before disposing them and the control.
 */
using telvedor;
using Mk5Common;
using Mk5Common.UI.Forms;
using Mk5Common.UI.UserControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using telvedor.PF.Mk5_Source;

namespace Mk5Common.UI.UserControls;

public partial class UcModuleBase : UserControl
{
    /// <summary>
    /// Chains to the parameterless constructor first, so the tree views, tabs and menus it sets up
    /// already exist when nodes are added below.
    /// </summary>
    public UcModuleBase(aClsModule module, aClsMk5Source mk5Source)
        : this()
    {
        // Module and Mk5Src are stored before the loops because every later step, and the menu
        // handlers, read them.
        this.Module = module;
        this.Mk5Src = mk5Source;
        // Each aClsIo is itself a tree node, and it is added to exactly one tree chosen by its
        // NodeName text; the match is exact and case-sensitive.
        foreach (aClsIo io in this.Module.IOs)
        {
            switch (io.NodeName)
            {
                // Kavlico is also the fallback: any NodeName not listed, for example "Analog
                // Input", lands in treeKavlico through the default branch.
                case "Kavlico Input":
                    this.treeKavlico.Nodes.Add(io);
                    break;
                // These three node names share one tree, so PT1000, PT100/1000 and internal NTC
                // inputs appear on the same tab.
                case "PT1000 Input":
                case "Internal NTC":
                case "PT100/1000 Input":
                    this.treePT1000.Nodes.Add(io);
                    break;
                case "Transmitter Input":
                    this.treeTransmitterInputs.Nodes.Add(io);
                    break;
                case "Transmitter Output":
                    this.treeTransmitterOutput.Nodes.Add(io);
                    break;
                case "Calculated Input":
                    this.treeCalcInput.Nodes.Add(io);
                    break;
                // Plain, STO and CAN digital inputs are grouped together.
                case "Digital Input":
                case "Digital Input STO":
                case "Digital CAN Input":
                    this.treeDI.Nodes.Add(io);
                    break;
                // All seven digital-output current ratings share treeDO.
                case "0.7A Digital Output":
                case "10A Digital Output":
                case "16A Digital Output":
                case "SSR Digital Output":
                case "1A Digital Output":
                case "2A Digital Output":
                case "10A/SSR Digital Output":
                    this.treeDO.Nodes.Add(io);
                    break;
                case "SPM":
                    this.treeSPM.Nodes.Add(io);
                    break;
                case "FIT Channel":
                    this.tvFITChannel.Nodes.Add(io);
                    break;
                case "Stepper Motor":
                    this.treeStepperMotor.Nodes.Add(io);
                    break;
                case "CAN Input":
                    this.treeCANInputs.Nodes.Add(io);
                    break;
                case "IO2Plus Settings":
                    this.tvIO2PlusSettings.Nodes.Add(io);
                    break;
                default:
                    this.treeKavlico.Nodes.Add(io);
                    break;
            }
            // Expands each base function under the IO just added, so the tree opens with its child
            // function nodes visible.
            foreach (aClsBaseFunction baseFunction in io.Nodes)
            {
                baseFunction.ExpandAll();
            }
        }
        // Only functions whose TypeName is one of the five settings names are shown here. Every
        // other function is skipped and gets no node in this control.
        foreach (aClsFunction function in this.Module.Functions)
        {
            switch (function.TypeName)
            {
                case "CAN Module Settings":
                case "FIT Bearing Settings":
                case "STC Valve Settings":
                case "IO2Plus Settings":
                case "CAN Device Settings":
                    this.treeModuleSettings.Nodes.Add(function);
                    break;
                default:
                    break;
            }
        }
        // ToList takes a snapshot of the tab pages, so removing a page inside the loop does not
        // change the collection being enumerated.
        foreach (TabPage tabPage in this.tabOverviewIO.TabPages.Cast<TabPage>().ToList())
        {
            // GetTree returns the tree hosted on the page. A page without a
            // UcTreeViewWithCollapsAllExpandAll keeps its place, and the user gets a message
            // naming it.
            if (GetTree(tabPage) is UcTreeViewWithCollapsAllExpandAll tree)
            {
                // Tabs whose tree received no nodes are removed, so only categories this module
                // actually has are shown.
                if (tree.Nodes.Count == 0)
                    this.tabOverviewIO.TabPages.Remove(tabPage);
                else if (this.Module is ClsExpansion expansion)
                {
                    // IO5 expansions get image 28 on the transmitter-output tab and its nodes,
                    // and other expansions get 27. Modules that are not ClsExpansion keep their
                    // images. This block reruns for every non-empty tab with the same result.
                    if (expansion.ModuleType == telvedor.Ixnera.eExpansions.IO5)
                    {
                        // Sets the tab icon and each node's normal and selected icons together, so
                        // the icon does not change when a node is selected.
                        this.tabTransmitterOutput.ImageIndex = 28;
                        foreach (TreeNode node in this.treeTransmitterOutput.Nodes)
                        {
                            node.ImageIndex = 28;
                            node.SelectedImageIndex = 28;
                        }
                    }
                    else
                    {
                        this.tabTransmitterOutput.ImageIndex = 27;
                        foreach (TreeNode node in this.treeTransmitterOutput.Nodes)
                        {
                            node.ImageIndex = 27;
                            node.SelectedImageIndex = 27;
                        }
                    }
                }
            }
            else
                MessageBox.Show("No treeview on tabpage: " + tabPage.Name);
        }
        // When every tab was removed, the empty tab control is hidden and a red label is added in
        // its place. The label width is taken from the control's Width at construction time, for
        // example 400 gives 380.
        if (this.tabOverviewIO.TabPages.Count == 0)
        {
            this.tabOverviewIO.Visible = false;
            this.Controls.Add(new Label()
            {
                Text = "The master Module doesn't contain I/O",
                ForeColor = Color.Red,
                Left = 10,
                Top = 10,
                Width = this.Width - 20,
                Height = 100
            });
        }
    }

    /// <summary>
    /// Tears the control down in a fixed order. The control is hidden and selections are cleared
    /// first, then every tree's Nodes are cleared before any tree is disposed. The node objects
    /// still belong to Module, so they are detached from the trees rather than disposed with them.
    /// The control must not be used afterwards.
    /// </summary>
    public void DetachNodesAndDispose()
    {
        this.Visible = false;
        // Selections are dropped while the nodes are still attached.
        this.DeleteAllSelections();
        this.treeKavlico.Nodes.Clear();
        this.treePT1000.Nodes.Clear();
        this.tvIO2PlusSettings.Nodes.Clear();
        this.treeTransmitterInputs.Nodes.Clear();
        this.treeTransmitterOutput.Nodes.Clear();
        this.treeCalcInput.Nodes.Clear();
        this.treeDI.Nodes.Clear();
        this.treeDO.Nodes.Clear();
        this.treeSPM.Nodes.Clear();
        this.tvFITChannel.Nodes.Clear();
        this.treeStepperMotor.Nodes.Clear();
        this.treeCANInputs.Nodes.Clear();
        this.treeModuleSettings.Nodes.Clear();
        // Disposal starts only after all thirteen trees have been emptied.
        this.treeKavlico.Dispose();
        this.treePT1000.Dispose();
        this.treeTransmitterInputs.Dispose();
        this.treeTransmitterOutput.Dispose();
        this.treeCalcInput.Dispose();
        this.treeDI.Dispose();
        this.treeDO.Dispose();
        this.treeSPM.Dispose();
        this.tvFITChannel.Dispose();
        this.treeStepperMotor.Dispose();
        this.treeCANInputs.Dispose();
        this.treeModuleSettings.Dispose();
        this.tvIO2PlusSettings.Dispose();
        // Disposes the control itself last, after its child trees.
        this.Dispose();
    }

    /// <summary>
    /// Sets Enabled on menu items by text-type name, then sets Visible on some of them from the
    /// hardware counters. Enabled depends only on whether a type name appears in the list; Visible
    /// depends only on the counters.
    /// </summary>
    protected virtual void Initialize()
    {
        // Membership is tested by comparing with each eTextTypes value's ToString name. For
        // example, if the list holds "CTEMP", then CTEMP.ToString() matches it and the
        // calculated-temperature item is enabled.
        List<string>? associatedUnits = this.GetTextTypes();
        // Calculated-input groups are switched through SetMenuStatus, which receives one flag and
        // the items it applies to. Here the four calculated pressure units share the CPRES flag.
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CPRES.ToString()),
            this.mnuCalcInCalcPress_mBar,
            this.mnuCalcInCalcPress_cBar,
            this.mnuCalcInCalcPress_dBar,
            this.mnuCalcInCalcPress_Pa
        );
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CTEMP.ToString()),
            this.mnuCalcInCalcTemperature
        );
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CVIBRA.ToString()),
            this.mnuCalcInCalcVibration,
            this.mnuCalcInCalcHighVibration
        );
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CLEVEL.ToString()),
            this.mnuCalcInCalcLevel
        );
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CCOND.ToString()),
            this.mnuCalcInCalcConductivity
        );
        // All five calculated flow variants are enabled or disabled together by CFLOW.
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CFLOW.ToString()),
            this.mnuCalcInFlow_m3h,
            this.mnuCalcInCalcFlow,
            this.mnuCalcInCalcFlow_0_1lm,
            this.mnuCalcInCalcHighFlow,
            this.mnuCalcInFlow_0_0001m3h
        );
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CCURR.ToString()),
            this.mnuCalcInCalcCurrent,
            this.mnuCalcInCurrent_A
        );
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CSPEED.ToString()),
            this.mnuCalcInCalcSpeed,
            this.mnuCalcInCalcHighSpeed
        );
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CVELOCITY.ToString()),
            this.mnuCalcInCalcVelocity
        );
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CPERCT.ToString()),
            this.mnuCalcInCalcPercentageOSCI,
            this.mnuCalcInCalcPercentage_0_01,
            this.mnuCalcInCalcPercentage
        );
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CCONC.ToString()),
            this.mnuCalcInCalcConcentration_001ppm,
            this.mnuCalcInCalcConcentration
        );
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CPOWER.ToString()),
            this.mnuCalcInCalcPower
        );
        this.SetMenuStatus(
            associatedUnits.Contains(eTextTypes.CNOUNIT.ToString()),
            this.mnuCalcInCalcNoUnit
        );
        // From here on, plain measurement types are set with chained assignments. Each line gives
        // every item in the chain the same Enabled value, so the Add and Insert entries of the
        // Transmitter and Kavlico menus stay in step.
        this.tsmiTemperatureAdd.Enabled = this.mnuTransInTemperature.Enabled = this.mnuKavAddTemperature.Enabled = associatedUnits.Contains(eTextTypes.TEMP.ToString());
        this.tsmiTemperatureIns.Enabled = this.mnuTransInInsTemperature.Enabled = this.mnuKavInsTemperature.Enabled = associatedUnits.Contains(eTextTypes.TEMP.ToString());
        this.mnuTransInInsVibration.Enabled = this.mnuTransInVibration.Enabled = associatedUnits.Contains(eTextTypes.VIBRA.ToString());
        this.mnuKavAddLevel.Enabled = this.mnuTransInLevel.Enabled = associatedUnits.Contains(eTextTypes.LEVEL.ToString());
        this.mnuKavInsLevel.Enabled = this.mnuTransInInsLevel.Enabled = associatedUnits.Contains(eTextTypes.LEVEL.ToString());
        this.mnuKavAddConductivity.Enabled = this.mnuTransInConductivity.Enabled = associatedUnits.Contains(eTextTypes.COND.ToString());
        this.mnuKavInsConductivity.Enabled = this.mnuTransInInsConductivity.Enabled = associatedUnits.Contains(eTextTypes.COND.ToString());
        this.mnuTransInInsFlow.Enabled = this.mnuTransInFlow.Enabled = associatedUnits.Contains(eTextTypes.FLOW.ToString());
        this.mnuTransInInsFlow_0_1lm.Enabled = this.mnuTransInFlow_0_1lm.Enabled = associatedUnits.Contains(eTextTypes.FLOW.ToString());
        this.mnuTransInInsHighFlow.Enabled = this.mnuTransInHighFlow.Enabled = associatedUnits.Contains(eTextTypes.FLOW.ToString());
        this.mnuTransInInsFlow_m3h.Enabled = this.mnuTransInFlow_m3h.Enabled = associatedUnits.Contains(eTextTypes.FLOW.ToString());
        this.mnuTransInInsFlow_0_0001m3h.Enabled = this.mnuTransInFlow_0_0001m3h.Enabled = associatedUnits.Contains(eTextTypes.FLOW.ToString());
        this.mnuTransInCurrent_A.Enabled = this.mnuKavAddCurrent.Enabled = this.mnuTransInCurrent.Enabled = associatedUnits.Contains(eTextTypes.CURR.ToString());
        this.mnuTransInInsCurrent_A.Enabled = this.mnuKavInsCurrent.Enabled = this.mnuTransInInsCurrent.Enabled = associatedUnits.Contains(eTextTypes.CURR.ToString());
        this.mnuTransInHighSpeed.Enabled = this.mnuTransInSpeed.Enabled = associatedUnits.Contains(eTextTypes.SPEED.ToString());
        this.mnuTransInInsHighSpeed.Enabled = this.mnuTransInInsSpeed.Enabled = associatedUnits.Contains(eTextTypes.SPEED.ToString());
        this.mnuTransInInsVelocity.Enabled = this.mnuTransInVelocity.Enabled = associatedUnits.Contains(eTextTypes.VELOCITY.ToString());
        // PERCT controls all five percentage entries in the Add menus, and the next line does the
        // same for the Insert menus.
        this.mnuTransInPercentageOSCI.Enabled = this.mnuTransInPercentage.Enabled = this.mnuKavAddPercentage.Enabled = this.mnuKavAddPercentageOSCI.Enabled = this.mnuKavAddPercentage0_01.Enabled = associatedUnits.Contains(eTextTypes.PERCT.ToString());
        this.mnuTransInInsPercentageOSCI.Enabled = this.mnuTransInInsPercentage.Enabled = this.mnuKavInsPercentage.Enabled = this.mnuKavInsPercentageOSCI.Enabled = this.mnuKavInsPercentage0_01.Enabled = associatedUnits.Contains(eTextTypes.PERCT.ToString());
        this.mnuTransInInsConcentration_ppm.Enabled = this.mnuTransInInsConcentration_001ppm.Enabled = this.mnuTransInConcentration_ppm.Enabled = this.mnuTransInConcentration_001ppm.Enabled = associatedUnits.Contains(eTextTypes.CONC.ToString());
        this.mnuTransInInsPower.Enabled = this.mnuTransInPower.Enabled = associatedUnits.Contains(eTextTypes.POWER.ToString());
        this.mnuTransInInsNoUnit.Enabled = this.mnuTransInNoUnit.Enabled = associatedUnits.Contains(eTextTypes.NOUNIT.ToString());
        // The four pressure lines give the Kavlico and Transmitter Add and Insert pressure entries
        // the same PRES-based state.
        this.mnuKavAddPressMbar.Enabled = this.mnuKavAddPressCbar.Enabled = this.mnuKavAddPressDbar.Enabled = this.mnuKavAddPressPascal.Enabled = associatedUnits.Contains(eTextTypes.PRES.ToString());
        this.mnuTransInPressure_mBar.Enabled = this.mnuTransInPressure_cBar.Enabled = this.mnuTransInPressure_dBar.Enabled = this.mnuTransInPressure_Pa.Enabled = associatedUnits.Contains(eTextTypes.PRES.ToString());
        this.mnuKavInsPressMbar.Enabled = this.mnuKavInsPressCbar.Enabled = this.mnuKavInsPressDbar.Enabled = this.mnuKavInsPressPascal.Enabled = associatedUnits.Contains(eTextTypes.PRES.ToString());
        this.mnuTransInInsPressure_mBar.Enabled = this.mnuTransInInsPressure_cBar.Enabled = this.mnuTransInInsPressure_dBar.Enabled = this.mnuTransInInsPressure_Pa.Enabled = associatedUnits.Contains(eTextTypes.PRES.ToString());
        // Each block shows a group of menu items once vAnaIn reaches a threshold. Only when that
        // group is shown is the calculated counterpart's Visible set from vCalcAnaIn; otherwise
        // the counterpart keeps its previous visibility. Example: with vAnaIn = 6 and vCalcAnaIn =
        // 2, high flow and vibration are shown and their calculated items too (2 >= 1). Power is
        // shown, but calculated power is hidden (2 < 3). The no-unit block leaves calculated
        // no-unit unchanged (6 < 7).
        bool visible = this.Module.Mk5Src.App.Hardware.vAnaIn >= 2;
        this.mnuTransInHighFlow.Visible = this.mnuTransInHighVib.Visible = this.mnuTransInInsHighFlow.Visible = this.mnuTransInInsHighVibration.Visible = visible;
        if (visible)
            this.mnuCalcInCalcHighFlow.Visible = this.mnuCalcInCalcHighVibration.Visible = this.Module.Mk5Src.App.Hardware.vCalcAnaIn >= 1;
        visible = this.Module.Mk5Src.App.Hardware.vAnaIn >= 6;
        this.mnuTransInInsPower.Visible = this.mnuTransInPower.Visible = visible;
        if (visible)
            this.mnuCalcInCalcPower.Visible = this.Module.Mk5Src.App.Hardware.vCalcAnaIn >= 3;
        visible = this.Module.Mk5Src.App.Hardware.vAnaIn >= 7;
        this.mnuTransInInsNoUnit.Visible = this.mnuTransInNoUnit.Visible = visible;
        if (visible)
            this.mnuCalcInCalcNoUnit.Visible = this.Module.Mk5Src.App.Hardware.vCalcAnaIn >= 4;
        // The vAnaIn thresholds rise from block to block (2, 6, 7, 11, 12, 15, 16, 19, 20, 24),
        // but each block is checked on its own.
        visible = this.Module.Mk5Src.App.Hardware.vAnaIn >= 11;
        this.mnuTransInInsFlow_m3h.Visible = this.mnuTransInFlow_m3h.Visible = visible;
        if (visible)
            this.mnuCalcInFlow_m3h.Visible = this.Module.Mk5Src.App.Hardware.vCalcAnaIn >= 5;
        visible = this.Module.Mk5Src.App.Hardware.vAnaIn >= 12;
        this.mnuTransInInsPressure_dBar.Visible = this.mnuKavAddPressDbar.Visible = this.mnuTransInPressure_dBar.Visible = this.mnuKavInsPressDbar.Visible = visible;
        if (visible)
            this.mnuCalcInCalcPress_dBar.Visible = this.Module.Mk5Src.App.Hardware.vCalcAnaIn >= 5;
        visible = this.Module.Mk5Src.App.Hardware.vAnaIn >= 15;
        this.mnuTransInInsPressure_Pa.Visible = this.mnuKavAddPressPascal.Visible = this.mnuTransInPressure_Pa.Visible = this.mnuKavInsPressPascal.Visible = visible;
        if (visible)
            this.mnuCalcInCalcPress_Pa.Visible = this.Module.Mk5Src.App.Hardware.vCalcAnaIn >= 9;
        visible = this.Module.Mk5Src.App.Hardware.vAnaIn >= 16;
        this.mnuTransInInsCurrent_A.Visible = this.mnuTransInCurrent_A.Visible = visible;
        if (visible)
            this.mnuCalcInCurrent_A.Visible = this.Module.Mk5Src.App.Hardware.vCalcAnaIn >= 10;
        visible = this.Module.Mk5Src.App.Hardware.vAnaIn >= 19;
        this.mnuTransInInsVelocity.Visible = this.mnuTransInVelocity.Visible = visible;
        if (visible)
            this.mnuCalcInCalcVelocity.Visible = this.Module.Mk5Src.App.Hardware.vCalcAnaIn >= 12;
        visible = this.Module.Mk5Src.App.Hardware.vAnaIn >= 20;
        this.mnuTransInInsFlow_0_0001m3h.Visible = this.mnuTransInFlow_0_0001m3h.Visible = visible;
        if (visible)
            this.mnuCalcInFlow_0_0001m3h.Visible = this.Module.Mk5Src.App.Hardware.vCalcAnaIn >= 14;
        // In this block the item set from vCalcAnaIn is tsmiCANInFlow_0_1lm.
        visible = this.Module.Mk5Src.App.Hardware.vAnaIn >= 24;
        this.mnuTransInInsFlow_0_1lm.Visible = this.mnuTransInFlow_0_1lm.Visible = visible;
        if (visible)
            this.tsmiCANInFlow_0_1lm.Visible = this.Module.Mk5Src.App.Hardware.vCalcAnaIn >= 16;
        // Every calculated-average item shares a single condition: all of them are visible exactly
        // when vCalcAnaIn is at least 2.
        this.mnuCalcPress_mBarAverage.Visible = this.mnuCalcPress_cBarAverage.Visible = this.mnuCalcPress_dBarAverage.Visible = this.mnuCalcPress_PaAverage.Visible = this.mnuCalcTempAverage.Visible = this.mnuCalcVibAverage.Visible = this.mnuCalcHVibAverage.Visible = this.mnuCalcLevelAverage.Visible = this.mnuCalcCondAverage.Visible = this.mnuCalcFlowAverage.Visible = this.mnuCalcHFlowAverage.Visible =
        this.mnuCalcFlow_m3hAverage.Visible = this.mnuCalcCurrAverage.Visible = this.mnuCalcSpeedAverage.Visible = this.mnuCalcHSpeedAverage.Visible = this.mnuCalcPctAverage.Visible = this.mnuCalcPctCentAverage.Visible = this.mnuCalcPctOSCIAverage.Visible = this.mnuCalcConcAverage.Visible = this.mnuCalcConc001ppmAverage.Visible = this.mnuCalcPowerAverage.Visible = this.mnuCalcVelocityAverage.Visible = this.Module.Mk5Src.App.Hardware.vCalcAnaIn >= 2;
    }

    /// <summary>
    /// Marks the new base function's text with a " [new]" suffix, adds it under the right-clicked
    /// node and marks the source as modified. MnuDropDownNode must be an aClsIo; the cast throws
    /// InvalidCastException if it is not.
    /// </summary>
    protected void AddBaseFunction(aClsBaseFunction baseFunction)
    {
        baseFunction.Text = baseFunction.Name + " [new]";
        ((aClsIo)this.MnuDropDownNode).AddBaseFunction(baseFunction);
        // The modified state is set before the selection attempt, so it holds even if selecting
        // fails.
        this.Mk5Src.State = eFamilyState.modified;
        try
        {
            // Selecting the new node needs the node to belong to a tree view. Any exception is
            // caught and reported in a message, and the added function and modified state are
            // kept.
            this.MnuDropDownNode.TreeView.SelectedNode = baseFunction;
        }
        catch
        {
            MessageBox.Show("Autoselect of new basefunction doesn't work");
        }
    }

    /// <summary>
    /// Adds a Protection function to the base function the menu was opened on.
    /// </summary>
    private void mnuBaseFuncAddProtection_Click(object sender, EventArgs e)
    {
        // Does nothing unless the menu was opened on a base-function node.
        if (!(this.MnuDropDownNode is aClsBaseFunction mnuDropDownNode))
            return;
        ClsFuncProtection clsFunction = new("Protection", this.Mk5Src);
        // BF is set to the owning node before the function is added to it.
        clsFunction.BF = mnuDropDownNode;
        mnuDropDownNode.AddFunction(clsFunction);
        // Any addition marks the whole source as modified.
        this.Mk5Src.State = eFamilyState.modified;
    }

    /// <summary>
    /// Adds a Service function in the same way as the Protection handler: same guard, BF link,
    /// AddFunction call and modified state.
    /// </summary>
    private void mnuBaseFuncAddService_Click(object sender, EventArgs e)
    {
        if (!(this.MnuDropDownNode is aClsBaseFunction mnuDropDownNode))
            return;
        ClsFuncService clsFunction = new("Service", this.Mk5Src);
        clsFunction.BF = mnuDropDownNode;
        mnuDropDownNode.AddFunction(clsFunction);
        this.Mk5Src.State = eFamilyState.modified;
    }

    /// <summary>
    /// Adds a Start Check function with the same guard, link, add and modified-state steps as the
    /// other two handlers.
    /// </summary>
    private void mnuBaseFuncStartCheck_Click(object sender, EventArgs e)
    {
        if (!(this.MnuDropDownNode is aClsBaseFunction mnuDropDownNode))
            return;
        ClsFuncStartCheck clsFunction = new("Start Check", this.Mk5Src);
        clsFunction.BF = mnuDropDownNode;
        mnuDropDownNode.AddFunction(clsFunction);
        this.Mk5Src.State = eFamilyState.modified;
    }
}
