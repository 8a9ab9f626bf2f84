/*
 * Gateway commissioning panel that loads its configuration from a controller and adapts its layout
 * to the machine type. StartCommisioningWizard stores the controller, download blocks and factory,
 * then runs UpdateView, InitiateBackgroundValues and InitiateAllFieldContainers in that order. All
 * three steps read Controller.Source, so Controller must be set first. UpdateView switches labels
 * and parameter names between Modbus and RS-485 wording before the field containers are
 * initialised, so the containers see the final names. Missing or duplicated gateway settings stop
 * the wizard with a CommissioningNotPossibleException.
 */
using System;
using System.Collections.Generic;
using telvedor;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

namespace Main.Commissioning.Gateway
{
    public partial class UcGwCommissioning : UserControl
    {
        /// <summary>
        /// The setter discards any assigned value, so this index always reads "27FD"; the two index
        /// properties below work the same way.
        /// </summary>
        public static string GwCommParamIndex
        {
            get { return "27FD"; }
            set { }
        }
        /// <summary>
        /// Filled by InitiateBackgroundValues with the single node found under GwCommParamIndex.
        /// </summary>
        public ClsSdo SdoGwCommParam;

        public static string GwAddressMapIndex
        {
            get { return "27FE"; }
            set { }
        }
        /// <summary>
        /// Assigned by InitiateBackgroundValues together with SdoGwCommParam and SdoGwCANPrios.
        /// </summary>
        public ClsSdo SdoGwAddressMap;

        public static string GwCANPriosIndex
        {
            get { return "27FF"; }
            set { }
        }
        public ClsSdo SdoGwCANPrios;

        public aClsController Controller { get; private set; }
        public obritia.be.Mk5LibCom.downloadBlocks DlBlocks { get; private set; }

        public IFieldControlFactory Factory { get; private set; }

        public UcGwCommissioning()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Depth-first search that yields every UcFieldContainer reachable through content
        /// controls, panels and borders, in child order. A container is returned without searching
        /// inside it. Any other element type, or a null Border child (which matches none of the
        /// tests), yields nothing.
        /// </summary>
        public static IEnumerable<UcFieldContainer> GetFieldContainers(Visual Element)
        {
            if (Element is UcFieldContainer)
            {
                yield return (UcFieldContainer)Element;
                yield break;
            }
            if (Element is ContentControl)
            {
                object content = ((ContentControl)Element).Content;
                // Non-visual content such as a plain string is skipped.
                if (content is Visual)
                {
                    foreach (UcFieldContainer child in GetFieldContainers((Visual)content))
                    {
                        yield return child;
                    }
                }
            }
            else if (Element is Panel)
            {
                foreach (Visual child in ((Panel)Element).Children)
                {
                    foreach (UcFieldContainer container in GetFieldContainers(child))
                    {
                        yield return container;
                    }
                }
            }
            else if (Element is Border)
            {
                foreach (UcFieldContainer child in GetFieldContainers((Visual)((Border)Element).Child))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Calling this again replaces the stored controller, blocks and factory, and reruns all
        /// three steps.
        /// </summary>
        public void StartCommisioningWizard(aClsController _Controller, obritia.be.Mk5LibCom.downloadBlocks _DlBlocks,
            IFieldControlFactory _Factory)
        {
            this.DlBlocks = _DlBlocks;

            // Update controller
            this.Controller = _Controller;
            // Refresh factory
            this.Factory = _Factory;

            UpdateView();

            // Retrieve background values
            InitiateBackgroundValues();

            // Initiate all field containers, update screen
            InitiateAllFieldContainers(_Controller.ResMem, _Controller.FreeCSIs);
        }

        private void InitiateBackgroundValues()
        {
            // Each of the three gateway settings must be defined and hold exactly one node; zero
            // nodes or more than one throws. The checks run in the order communication parameters,
            // address map, CAN priorities, so the first failure leaves the later SDO fields
            // unchanged.
            ClsFuncGenSett genSett = this.Controller.Source.GenSettings.GetGenSettIx(GwCommParamIndex);
            if (genSett == null)
                throw new CommissioningNotPossibleException("Gateway is not preconfigured in controller!\nReason: Communication Parameters function not defined in controller application.");
            if (genSett.Nodes.Count == 0)
                throw new CommissioningNotPossibleException("Gateway is not preconfigured in controller!\nReason: Communication Parameters function not filled in.");
            if (genSett.Nodes.Count > 1)
                throw new CommissioningNotPossibleException("Configuration error in controller!\nReason: Communication Parameters function exists more than once!");
            this.SdoGwCommParam = ((ClsSdo)genSett.Nodes[0]);
            genSett = this.Controller.Source.GenSettings.GetGenSettIx(GwAddressMapIndex);
            if (genSett == null)
                throw new CommissioningNotPossibleException("Gateway is not preconfigured in controller!\nReason: Address Mapping function not defined in controller application.");
            if (genSett.Nodes.Count == 0)
                throw new CommissioningNotPossibleException("Gateway is not preconfigured in controller!\nReason: Address Mapping function not filled in.");
            if (genSett.Nodes.Count > 1)
                throw new CommissioningNotPossibleException("Configuration error in controller!\nReason: Address Mapping function exists more than once!");
            this.SdoGwAddressMap = ((ClsSdo)genSett.Nodes[0]);
            genSett = this.Controller.Source.GenSettings.GetGenSettIx(GwCANPriosIndex);
            if (genSett == null)
                throw new CommissioningNotPossibleException("Gateway is not preconfigured in controller!\nReason: CAN Priorities function not defined in controller application.");
            if (genSett.Nodes.Count == 0)
                throw new CommissioningNotPossibleException("Gateway is not preconfigured in controller!\nReason: CAN Priorities function not filled in.");
            if (genSett.Nodes.Count > 1)
                throw new CommissioningNotPossibleException("Configuration error in controller!\nReason: CAN Priorities function exists more than once!");
            this.SdoGwCANPrios = ((ClsSdo)genSett.Nodes[0]);
        }

        private void InitiateAllFieldContainers(aClsResMem _ResMem, List<ClsFreeCSI> _FreeCSIs)
        {
            // Only containers inside spGwCommissioning are initialised, each with the controller's
            // source and the current factory.
            foreach (UcFieldContainer ufc in GetFieldContainers(spGwCommissioning))
            {
                ufc.InitiateFieldControl(Controller.Source, Factory, _ResMem, _FreeCSIs);
            }
        }

        private void UpdateView()
        {
            // The machine type is read from the first node of general setting "2601". A value of
            // 42 selects the xLeadAir layout; any other value selects the Modbus/Profibus layout.
            ClsFuncGenSett pClsFuncGenSetting = this.Controller.Source.GenSettings.GetGenSettIx("2601");
            ClsSdo pdo01_ = (ClsSdo)pClsFuncGenSetting.Nodes[0];
            aClsField field01_MachineType = pdo01_["Machine Type", true];
            UpdateView(field01_MachineType.Int64Value == 42);
        }

        /// <summary>
        /// With xLeadAir set, the Profibus group, the AM_17_31 group and the CAN priority grid are
        /// collapsed and headers are renamed. With it clear, they are all made visible again, so
        /// the view can switch back.
        /// </summary>
        private void UpdateView(bool xLeadAir)
        {
            GroupBox gb = this.spGwCommissioning.FindName("Engine_RS485") as GroupBox;
            gb.Header = xLeadAir ? "RS-485" : "Modbus";
            gb = this.spGwCommissioning.FindName("Engine_Profibus") as GroupBox;
            gb.Visibility = (xLeadAir ? Visibility.Collapsed : Visibility.Visible);
            gb = this.spGwCommissioning.FindName("AM_1_16") as GroupBox;
            gb.Header = xLeadAir ? "CAN nodes" : "CAN nodes 1 .. 16";
            gb = this.spGwCommissioning.FindName("AM_17_31") as GroupBox;
            gb.Visibility = (xLeadAir ? Visibility.Collapsed : Visibility.Visible);
            Grid graCanPrio = this.spGwCommissioning.FindName("grdGwCanPrio") as Grid;
            graCanPrio.Visibility = xLeadAir ? Visibility.Collapsed : Visibility.Visible;

            StackPanel sp = this.spGwCommissioning.FindName("spAM_1_16") as StackPanel;
            UpdateViewStackPanel(sp, xLeadAir);
            foreach (var item in sp.Children)
            {
                if (item is StackPanel)
                {
                    String name = (item as StackPanel).Name;
                    // Name comparison against the sixth entry: for example, spAM_1_16_07 sorts
                    // after spAM_1_16_06 and is hidden in xLeadAir mode, while _01 to _06 stay
                    // visible.
                    if (name.CompareTo("spAM_1_16_06") > 0)
                        (item as StackPanel).Visibility = (xLeadAir ? Visibility.Collapsed : Visibility.Visible);
                }
            }
            // This panel is renamed even when it is collapsed, so its names match if the layout is
            // switched back.
            sp = this.spGwCommissioning.FindName("spAM_17_31") as StackPanel;
            UpdateViewStackPanel(sp, xLeadAir);
            sp = this.spGwCommissioning.FindName("spEngine_RS485") as StackPanel;
            UpdateViewStackPanel(sp, xLeadAir);
        }

        /// <summary>
        /// Looks only one level down: the direct StackPanel children of stackPanel, and their
        /// TextBlock and UcFieldContainer children. Visible text uses "RS-485" while parameter
        /// names use "RS485", so each kind is swapped with its own spelling. Running it twice in
        /// the same mode changes nothing, because the searched word is already gone.
        /// </summary>
        private void UpdateViewStackPanel(StackPanel stackPanel, bool xLeadAir)
        {
            foreach (var item in stackPanel.Children)
            {
                if (item is StackPanel)
                {
                    foreach (var sp_child in (item as StackPanel).Children)
                    {
                        if (sp_child is TextBlock)
                        {
                            if (xLeadAir)
                            {
                                (sp_child as TextBlock).Text = (sp_child as TextBlock).Text.Replace("Modbus", "RS-485");
                            }
                            else
                            {
                                (sp_child as TextBlock).Text = (sp_child as TextBlock).Text.Replace("RS-485", "Modbus");
                            }
                        }
                        // ParamName is changed before InitiateAllFieldContainers runs, so the
                        // containers are initialised with the renamed parameter.
                        if (sp_child is UcFieldContainer)
                        {
                            if (xLeadAir)
                            {
                                (sp_child as UcFieldContainer).ParamName = (sp_child as UcFieldContainer).ParamName.Replace("Modbus", "RS485");
                            }
                            else
                            {
                                (sp_child as UcFieldContainer).ParamName = (sp_child as UcFieldContainer).ParamName.Replace("RS485", "Modbus");
                            }
                        }
                    }
                }
            }
        }
    }
}
