using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using telvedor;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using Main.Commissioning;
using static Main.Commissioning.UcFieldContainer;

namespace Main.Commissioning.Competitor_Interface
{
    public partial class UcCiCommissioning : UserControl
    {
        #region variables

        /// <summary>
        /// The controller
        /// </summary>
        public aClsController Controller { get; private set; }

        /// <summary>
        /// The download blocks.
        /// </summary>
        public obritia.be.Mk5LibCom.downloadBlocks DlBlocks { get; private set; }

        /// <summary>
        /// The factory
        /// </summary>
        public IFieldControlFactory Factory { get; private set; }
        
        /// <summary>
        /// Gets the resource memory.
        /// </summary>
        /// <value>
        /// The resource memory
        /// </value>
        public aClsResMem ResMem { get; private set; }

        /// <summary>
        /// Gets the free csis.
        /// </summary>
        /// <value>
        /// The free csis.
        /// </value>
        public List<ClsFreeCSI> FreeCSIs { get; private set; }

        #endregion variables

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UcCiCommissioning"/> class.
        /// </summary>
        public UcCiCommissioning()
        {
            this.InitializeComponent();

            // OverrideMetadata changes the default for every Control in the process, and it throws
            // if called a second time for the same type. It therefore runs only while this control
            // still reports the old default of false. Once the first instance has run it, the
            // value read here is already true.
            if ((bool)this.GetValue(ToolTipService.ShowOnDisabledProperty) == false)
            {
                // From here on, disabled controls anywhere in the application show their tooltips,
                // not only the ones on this screen.
                ToolTipService.ShowOnDisabledProperty.OverrideMetadata(typeof(Control), new FrameworkPropertyMetadata(true));
            }
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Method to start the commissioning dialog.
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="dlBlocks">A valid datablock from ECDK <br />
        /// Or a null parameter when the connection with a controller isn't available (e.g. for schedule export)</param>
        /// <param name="factory"></param>
        public void StartCommissioningWizard(aClsController controller, obritia.be.Mk5LibCom.downloadBlocks dlBlocks, IFieldControlFactory factory)
        {
            // Controller and Factory must be set before InitiateAllFieldContainers, which reads
            // them from these properties rather than from its arguments.
            this.Controller = controller;
            this.DlBlocks = dlBlocks;
            this.Factory = factory;
            // controller must not be null, since its ResMem and FreeCSIs are read here. dlBlocks
            // is only stored.
            this.ResMem = controller.ResMem;
            this.FreeCSIs = controller.FreeCSIs;

            InitiateAllFieldContainers(this.ResMem, this.FreeCSIs);
            // This must follow the initiation, because the layout methods read Field values and
            // re-initiate containers that are already bound.
            UpdateView();
        }

        #region private methods

        /// <summary>
        /// Returns all child controls for an object.
        /// </summary>
        /// <typeparam name="T">the type of the control to return</typeparam>
        /// <param name="dependencyObject">Object in witch to search</param>
        /// <returns>Child controls of given type</returns>
        private IEnumerable<T> GetControlsOfType<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            // Int32.MaxValue leaves the depth effectively unlimited.
            return GetControlsOfType<T>(dependencyObject, Int32.MaxValue);
        }

        /// <summary>
        /// Returns all child controls for an object.
        /// </summary>
        /// <typeparam name="T">the type of the control to return</typeparam>
        /// <param name="dependencyObject">Object in witch to search</param>
        /// <param name="maxLevelRecursion">Amount of levels the function can go recursive</param>
        /// <returns>Child controls of given type</returns>
        private IEnumerable<T> GetControlsOfType<T>(DependencyObject dependencyObject, Int32 maxLevelRecursion) where T : DependencyObject
        {
            // Depth counting starts at 0 for the direct children.
            return GetControlsOfType<T>(dependencyObject, 0, maxLevelRecursion);
        }

        /// <summary>
        /// Returns all child controls for an object.
        /// </summary>
        /// <typeparam name="T">the type of the control to return</typeparam>
        /// <param name="dependencyObject">Object in witch to search</param>
        /// <param name="currentLevelRecursion"></param>
        /// <param name="maxLevelRecursion">Amount of levels the function can go recursive</param>
        /// <returns>List of child controls</returns>
        private IEnumerable<T> GetControlsOfType<T>(DependencyObject dependencyObject, Int32 currentLevelRecursion, Int32 maxLevelRecursion) where T : DependencyObject
        {
            // The sequence is lazy. Nothing is walked until it is enumerated, and each enumeration
            // walks the tree again as it stands at that moment.
            if (dependencyObject != null)
            {
                // This walks the logical tree, so groups are found wherever SplitIOGroup or
                // MergeIOGroup has placed them. Children that aren't DependencyObjects, such as
                // plain strings, are skipped.
                foreach (var child in LogicalTreeHelper.GetChildren(dependencyObject).OfType<DependencyObject>())
                {
                    // A match is yielded before its own descendants, giving depth-first order with
                    // parents first. HideEmptyGroupBoxes relies on this order by reversing it.
                    if (child is T)
                    {
                        yield return (T)child;
                    }
                    // With maxLevelRecursion N, the walk reaches N + 1 levels below the start. For
                    // 1 that means the group's panel (level 0) and the containers in that panel
                    // (level 1), but not containers inside a nested group box.
                    if (currentLevelRecursion < maxLevelRecursion)
                    {
                        foreach (var item in GetControlsOfType<T>(child, currentLevelRecursion + 1, maxLevelRecursion))
                        {
                            yield return item;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initiates all controls of type UcFieldContainer in the UserControl.
        /// </summary>
        /// <param name="_ResMem">A ClsResMem object used to link the UserControl</param>
        /// <param name="_FreeCSIs">A list of clsFreeCSI objects used to link the UserControl</param>
        private void InitiateAllFieldContainers(aClsResMem _ResMem, List<ClsFreeCSI> _FreeCSIs)
        {
            // This runs over the whole tree before any group is moved between grids, so every
            // container is initiated wherever its group ends up. The result of each call is not
            // acted on here. HideNotFoundFields later treats any container whose Field is null as
            // not found.
            IEnumerable<UcFieldContainer> childControls = GetControlsOfType<UcFieldContainer>(this.cvCiCommissioning);
            foreach (UcFieldContainer uc in childControls)
            {
                uc.InitiateFieldControl(Controller.Source, this.Factory, _ResMem, _FreeCSIs);
            }
        }

        /// <summary>
        /// Sets the visbility of the childs depending on the overall machine type and the inverter type.
        /// </summary>
        private void UpdateView()
        {
            // Both selectors are read once. A later change to Regulation Type or Scheme Name does
            // not rebuild the layout.
            ClsSdo regulationSdo = (ClsSdo)Controller.Source.GenSettings.GetGenSettIx("2601").Nodes[0];
            aClsField regulationType = regulationSdo["Regulation Type", true];
            ClsSdo schemeSdo = (ClsSdo)Controller.Source.GenSettings.GetGenSettIx("276F").Nodes[0];
            aClsField schemeType = schemeSdo["Scheme Name", true];

            //0 - Centrifugal Compressor, 1 - Predefined Speed
            if (regulationType.Int64Value == 1)
            {
                // Any long casts to the enum without error. A value with no matching case keeps
                // the XAML visibility, apart from the not-found and empty-group hiding at the end.
                switch ((eSchemeName)schemeType.Int64Value)
                {
                    case eSchemeName.CIM_R: //0 - CIM_R
                        //fields not CIM specific
                        SetFieldsCIM_R();
                        break;

                    case eSchemeName.CIM_PS: //1 - CIM_PS
                        //fields not CIM specific
                        SetFieldsCIM_PS();
                        break;

                    case eSchemeName.CIB_PM: //2 - CIB_PM
                        //fields not CIB specific
                        SetFieldsCIB_PM();
                        break;

                    default:
                        break;
                }
            }
            else if (regulationType.Int64Value == 11 || regulationType.Int64Value == 12) //CIB - VC | CIB - VR
            {
                switch ((eSchemeName)schemeType.Int64Value)
                {
                    case eSchemeName.CIB_V: //3 - CIB_V
                        //fields not CIB specific
                        SetFieldsCIB_V();
                        break;

                    case eSchemeName.CIB_VR: //4 - CIB_VR
                        //fields not CIB specific
                        SetFieldsCIB_VR();
                        break;

                    default:
                        break;
                }

                // This must run after SetFieldsCIB_V or SetFieldsCIB_VR. Those make
                // SpeedCalculationGroup and every nested group visible, and this call then
                // collapses the current or power group the selected method doesn't use. It also
                // runs for a Regulation Type of 11 or 12 whose scheme matched no case.
                // MotorSpeedMethodField must already hold a Field here.
                SetMotorSpeedGroups(((aClsField)this.MotorSpeedMethodField.Field).Int64Value);
            }
            else if (schemeType.Int64Value == 5) //5 - CIB_T
            {
                // Only reached when Regulation Type is neither 1 nor 11 or 12. Scheme Name 5
                // combined with one of those regulation types takes an earlier branch, hits its
                // default case and gets no layout.
                SetFieldsCIB_T();

                // Runs after SetFieldsCIB_T, which shows both status-level rows, so the unused one
                // is collapsed again.
                SetMachineStatusDetectionStatusLevelGroup(((aClsField)this.DetectionMethodField.Field).Int64Value);
            }

            //DT-000004562, sync manual unload tim
            this.AutomaticUnloadTimeActualField.ValueChanged += (s, e) =>
            {
                // This is a one-way copy. The manual unload time is hidden in every scheme that
                // sets it, and it follows the automatic one. Values are copied only on a change,
                // so when the screen opens the two can still differ.
                this.ManualUnloadTimeActualField.Field.Value = this.AutomaticUnloadTimeActualField.Field.Value;
            };
            //sync manual remote stop delay
            this.UnloadToStopTimeField.ValueChanged += (s, e) =>
            {
                // Also one-way, although ManualRemoteStopDelayField is visible for CIB_V and
                // CIB_VR. A direct edit to it is not copied back, and the next change to
                // UnloadToStopTimeField overwrites it.
                this.ManualRemoteStopDelayField.Field.Value = this.UnloadToStopTimeField.Field.Value;
            };
            // Each call to UpdateView adds another set of these handlers, so a second call would
            // copy and re-bind twice per change. The sender is taken to be the aClsField, not the
            // container.
            this.MotorSpeedMethodField.ValueChanged += (s, e) =>
            {
                // Later changes re-run only SetMotorSpeedGroups. The not-found and empty-group
                // hiding below is not repeated.
                SetMotorSpeedGroups(((aClsField)s).Int64Value);
            };
            //DT-000008554
            this.DetectionMethodField.ValueChanged += (s, e) =>
            {
                SetMachineStatusDetectionStatusLevelGroup(((aClsField)s).Int64Value);
            };

            // Order matters here. HideNotFoundFields must follow every re-bind above so it judges
            // the final Field values. HideEmptyGroupBoxes must come last because it reads the
            // visibility left by all earlier steps.
            HideNotFoundFields();
            HideEmptyGroupBoxes();
        }

        /// <summary>
        /// Hides field containers which where not found in the .mc5
        /// </summary>
        private void HideNotFoundFields()
        {
            //find all fieldcontainers that weren't found in the mc5
            var notFoundFields = GetControlsOfType<UcFieldContainer>(this.cvCiCommissioning).Where(uc => uc.Field == null);
            // Every container name ends in "Field", and its label has the same name ending in
            // "Text". Replace swaps every occurrence, so "Field" must not appear anywhere else in
            // a name. For example, CompBovPositionMinimumField pairs with
            // CompBovPositionMinimumText. A container with no such label yields a null textblock
            // below.
            foreach (var field in notFoundFields)
            {
                // The query is lazy, so each container's Field is tested only when the loop
                // reaches it. The Duplicate containers follow the internal-pressure ones in XAML
                // order, so they are tested after any re-initiation below.
                switch (field.Name)
                {
                    // When an internal-pressure display or transmitter value is missing, its
                    // outlet-pressure counterpart is mirrored into the matching duplicate
                    // container. The missing internal field itself is still hidden by the code
                    // after the switch.
                    case "GeneratedInternalPressureDisplayMaximumField":
                        //use display max outlet pressure
                        if (this.DuplicateGeneratedOutletPressureDisplayMaximumField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs))
                        {
                            // The copy runs only when the outlet value changes, so the duplicate
                            // is not brought in line when the screen opens.
                            this.GeneratedOutletPressureDisplayMaximumField.ValueChanged += (s, e) =>
                            {
                                //sync pressures
                                this.DuplicateGeneratedOutletPressureDisplayMaximumField.Field.Value = this.GeneratedOutletPressureDisplayMaximumField.Field.Value;
                            };
                            //change visibility of orginal controls
                            this.DuplicateGeneratedOutletPressureDisplayMaximumText.Visibility = Visibility.Collapsed;
                            // The duplicate stays initiated but collapsed; it only carries the
                            // mirrored value.
                            this.DuplicateGeneratedOutletPressureDisplayMaximumField.Visibility = Visibility.Collapsed;
                        }
                        break;
                    case "GeneratedInternalPressureDisplayMinimumField":
                        //use display min outlet pressure
                        if (this.DuplicateGeneratedOutletPressureDisplayMinimumField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs))
                        {
                            this.GeneratedOutletPressureDisplayMinimumField.ValueChanged += (s, e) =>
                            {
                                //sync pressures
                                this.DuplicateGeneratedOutletPressureDisplayMinimumField.Field.Value = this.GeneratedOutletPressureDisplayMinimumField.Field.Value;
                            };
                            //change visibility of orginal controls
                            this.DuplicateGeneratedOutletPressureDisplayMinimumText.Visibility = Visibility.Collapsed;
                            this.DuplicateGeneratedOutletPressureDisplayMinimumField.Visibility = Visibility.Collapsed;
                        }
                        break;
                    case "GeneratedInternalPressureTransmitterMaximumField":
                        //use transmitter max outlet pressure
                        if (this.DuplicateGeneratedOutletPressureTransmitterMaximumField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs))
                        {
                            this.GeneratedOutletPressureTransmitterMaximumField.ValueChanged += (s, e) =>
                            {
                                //sync pressures
                                this.DuplicateGeneratedOutletPressureTransmitterMaximumField.Field.Value = this.GeneratedOutletPressureTransmitterMaximumField.Field.Value;
                            };
                            //change visibility of orginal controls
                            this.DuplicateGeneratedOutletPressureTransmitterMaximumText.Visibility = Visibility.Collapsed;
                            this.DuplicateGeneratedOutletPressureTransmitterMaximumField.Visibility = Visibility.Collapsed;
                        }
                        break;
                    case "GeneratedInternalPressureTransmitterMinimumField":
                        //use transmitter min outlet pressure
                        if (this.DuplicateGeneratedOutletPressureTransmitterMinimumField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs))
                        {
                            this.GeneratedOutletPressureTransmitterMinimumField.ValueChanged += (s, e) =>
                            {
                                //sync pressures
                                this.DuplicateGeneratedOutletPressureTransmitterMinimumField.Field.Value = this.GeneratedOutletPressureTransmitterMinimumField.Field.Value;
                            };
                            //change visibility of orginal controls
                            this.DuplicateGeneratedOutletPressureTransmitterMinimumText.Visibility = Visibility.Collapsed;
                            this.DuplicateGeneratedOutletPressureTransmitterMinimumField.Visibility = Visibility.Collapsed;
                        }
                        break;
                    default:
                        break;
                }

                //find the matching textblock name
                var textblock = (TextBlock)this.cvCiCommissioning.FindName(field.Name.Replace("Field", "Text"));
                //hide the field container and textblock
                textblock.Visibility = Visibility.Collapsed;
                field.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Hides groupboxes whichs dosent have any visiable childs
        /// </summary>
        private void HideEmptyGroupBoxes()
        {
            //get children in reverse order
            IEnumerable<GroupBox> groupBoxes = GetControlsOfType<GroupBox>(this.cvCiCommissioning).Reverse();
            // Pre-order lists a group before the groups nested in it, so Reverse puts each nested
            // group ahead of its parent. A parent is then judged after its children have been
            // collapsed. Reverse buffers the whole walk, so collapsing inside the loop doesn't
            // change which groups are visited.
            foreach (GroupBox gb in groupBoxes)
            {
                //find child controls
                IEnumerable<GroupBox> childGroupBoxes = GetControlsOfType<GroupBox>(gb);
                // Depth 1 covers only the containers in the group's own panel. Containers inside a
                // nested group box count through that group's visibility instead.
                IEnumerable<UcFieldContainer> childFields = GetControlsOfType<UcFieldContainer>(gb, 1);

                //all children grouboxes must be hidden to hide the parent
                if (childGroupBoxes.Count() > 0)
                {
                    // Child groups are searched to any depth. Only Collapsed counts as hidden, so
                    // a child set to Hidden keeps its parent shown.
                    if (!childGroupBoxes.All(sg => sg.Visibility == Visibility.Collapsed))
                        continue;
                }

                //all children fields must be hidden to hide the parent
                if (childFields.Count() > 0)
                {
                    if (!childFields.All(uc => uc.Visibility == Visibility.Collapsed))
                        continue;
                }

                // A group with no nested groups and no direct containers also ends up here. An
                // empty host grid, such as InputConfigGrid in merged mode, is collapsed this way.
                SetGroupBoxAndChildsVisibility(gb, Visibility.Collapsed);
            }
        }

        #region CIM methods

        /// <summary>
        /// Sets the visbility of the fields for CIM_R
        /// </summary>
        private void SetFieldsCIM_R()
        {
            //generic fields
            this.EnableRemoteLoadUnloadText.Visibility = Visibility.Visible;
            this.EnableRemoteLoadUnloadField.Visibility = Visibility.Visible;
            this.EnableRemoteLocalText.Visibility = Visibility.Visible;
            this.EnableRemoteLocalField.Visibility = Visibility.Visible;

            this.EnableOutletPressureText.Visibility = Visibility.Collapsed;
            this.EnableOutletPressureField.Visibility = Visibility.Collapsed;
            this.EnableInternalPressureText.Visibility = Visibility.Collapsed;
            this.EnableInternalPressureField.Visibility = Visibility.Collapsed;

            //setpoint control
            SetGroupBoxAndChildsVisibility(this.SetpointControlGroup, Visibility.Collapsed);
            //pressure regulation
            SetGroupBoxAndChildsVisibility(this.PressureRegulationGroup, Visibility.Collapsed);

            //io config
            MergeIOGroup();

            //digital inputs
            SetGroupBoxAndChildsVisibility(this.DigitalInputsGroup, Visibility.Visible);
            //Analog inputs
            SetGroupBoxAndChildsVisibility(this.AnalogInputsGroup, Visibility.Collapsed);
            //digital outputs
            SetGroupBoxAndChildsVisibility(this.DigitalOutputsGroup, Visibility.Visible);
            //analog outputs
            SetGroupBoxAndChildsVisibility(this.AnalogOutputsGroup, Visibility.Collapsed);
            //input signal scaling
            SetGroupBoxAndChildsVisibility(this.InputSignalScalingGroup, Visibility.Collapsed);

            //control timers
            SetGroupBoxAndChildsVisibility(this.ControlTimersGroup, Visibility.Visible);
            //control timers motor starter
            SetGroupBoxAndChildsVisibility(this.ControlTimersMotorStarterGroup, Visibility.Visible);

            // These rows are set after ControlTimersGroup is made visible, since that call shows
            // every label and container in the group.
            this.ManualUnloadTimeActualText.Visibility = Visibility.Collapsed;
            this.ManualUnloadTimeActualField.Visibility = Visibility.Collapsed;
            this.AutomaticUnloadTimeActualText.Visibility = Visibility.Visible;
            this.AutomaticUnloadTimeActualField.Visibility = Visibility.Visible;
            // MinimumStopTime and OverpressureIdleTime use SdoIndex 2640 for CIM_R, CIM_PS and
            // CIB_PM, and 2694 for CIB_V and CIB_VR. InitiateFieldControl is called again after
            // each change so that the new index is read.
            this.MinimumStopTimeActualField.SdoIndex = "2640";
            this.MinimumStopTimeActualField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
            this.UnloadToStopTimeText.Visibility = Visibility.Collapsed;
            this.UnloadToStopTimeField.Visibility = Visibility.Collapsed;
            this.ManualRemoteStopDelayText.Visibility = Visibility.Collapsed;
            this.ManualRemoteStopDelayField.Visibility = Visibility.Collapsed;
            this.OverpressureIdleTimeField.SdoIndex = "2640";
            this.OverpressureIdleTimeField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);

            //envelope shift timers
            SetGroupBoxAndChildsVisibility(this.ESTimersGroup, Visibility.Visible);
            //speed calculation
            SetGroupBoxAndChildsVisibility(this.SpeedCalculationGroup, Visibility.Collapsed);
            //pi speed control
            SetGroupBoxAndChildsVisibility(this.PISpeedControlGroup, Visibility.Collapsed);
            //cibt settings
            SetGroupBoxAndChildsVisibility(this.CIBTSettingsGroup, Visibility.Collapsed);
            //pi parameters capacity control bov
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlBOVGroup, Visibility.Collapsed);
            //pi parameters capacity control igv
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlIGVGroup, Visibility.Collapsed);
            //Machine status detection
            SetGroupBoxAndChildsVisibility(this.MachineStatusDetectionGroup, Visibility.Collapsed);
        }

        /// <summary>
        /// Sets the visbility of the fields for CIM_PS
        /// </summary>
        private void SetFieldsCIM_PS()
        {
            //generic fields
            this.EnableRemoteLoadUnloadText.Visibility = Visibility.Visible;
            this.EnableRemoteLoadUnloadField.Visibility = Visibility.Visible;
            this.EnableRemoteLocalText.Visibility = Visibility.Collapsed;
            this.EnableRemoteLocalField.Visibility = Visibility.Collapsed;

            this.EnableOutletPressureText.Visibility = Visibility.Collapsed;
            this.EnableOutletPressureField.Visibility = Visibility.Collapsed;
            this.EnableInternalPressureText.Visibility = Visibility.Collapsed;
            this.EnableInternalPressureField.Visibility = Visibility.Collapsed;

            //setpoint control
            SetGroupBoxAndChildsVisibility(this.SetpointControlGroup, Visibility.Collapsed);
            //pressure regulation
            SetGroupBoxAndChildsVisibility(this.PressureRegulationGroup, Visibility.Visible);

            this.LoadLevelOffsetText.Visibility = Visibility.Collapsed;
            this.LoadLevelOffsetField.Visibility = Visibility.Collapsed;
            this.UnloadLevelOffsetText.Visibility = Visibility.Collapsed;
            this.UnloadLevelOffsetField.Visibility = Visibility.Collapsed;
            this.PressureRatingOffsetPressureRegulationText.Visibility = Visibility.Collapsed;
            this.PressureRatingOffsetPressureRegulationField.Visibility = Visibility.Collapsed;

            //input config
            MergeIOGroup();

            //digital inputs
            SetGroupBoxAndChildsVisibility(this.DigitalInputsGroup, Visibility.Visible);
            //Analog inputs
            SetGroupBoxAndChildsVisibility(this.AnalogInputsGroup, Visibility.Visible);
            this.CompInternalPressureSensorMinimumText.Visibility = Visibility.Collapsed;
            this.CompInternalPressureSensorMinimumField.Visibility = Visibility.Collapsed;
            this.CompInternalPressureSensorMaximumText.Visibility = Visibility.Collapsed;
            this.CompInternalPressureSensorMaximumField.Visibility = Visibility.Collapsed;
            this.CompBovPositionMinimumText.Visibility = Visibility.Collapsed;
            this.CompBovPositionMinimumField.Visibility = Visibility.Collapsed;
            this.CompBovPositionMaximumText.Visibility = Visibility.Collapsed;
            this.CompBovPositionMaximumField.Visibility = Visibility.Collapsed;
            this.CompIvPositionMinimumText.Visibility = Visibility.Collapsed;
            this.CompIvPositionMinimumField.Visibility = Visibility.Collapsed;
            this.CompIvPositionMaximumText.Visibility = Visibility.Collapsed;
            this.CompIvPositionMaximumField.Visibility = Visibility.Collapsed;
            this.MotorCurrentSensorMinimumText.Visibility = Visibility.Collapsed;
            this.MotorCurrentSensorMinimumField.Visibility = Visibility.Collapsed;
            this.MotorCurrentSensorMaximumText.Visibility = Visibility.Collapsed;
            this.MotorCurrentSensorMaximumField.Visibility = Visibility.Collapsed;
            //digital outputs
            SetGroupBoxAndChildsVisibility(this.DigitalOutputsGroup, Visibility.Visible);
            //analog outputs
            SetGroupBoxAndChildsVisibility(this.AnalogOutputsGroup, Visibility.Collapsed);
            //input signal scaling
            SetGroupBoxAndChildsVisibility(this.InputSignalScalingGroup, Visibility.Collapsed);

            //control timers
            SetGroupBoxAndChildsVisibility(this.ControlTimersGroup, Visibility.Visible);
            //control timers motor starter
            SetGroupBoxAndChildsVisibility(this.ControlTimersMotorStarterGroup, Visibility.Visible);

            this.ManualUnloadTimeActualText.Visibility = Visibility.Collapsed;
            this.ManualUnloadTimeActualField.Visibility = Visibility.Collapsed;
            this.AutomaticUnloadTimeActualText.Visibility = Visibility.Visible;
            this.AutomaticUnloadTimeActualField.Visibility = Visibility.Visible;
            this.MinimumStopTimeActualField.SdoIndex = "2640";
            this.MinimumStopTimeActualField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
            this.UnloadToStopTimeText.Visibility = Visibility.Collapsed;
            this.UnloadToStopTimeField.Visibility = Visibility.Collapsed;
            this.ManualRemoteStopDelayText.Visibility = Visibility.Collapsed;
            this.ManualRemoteStopDelayField.Visibility = Visibility.Collapsed;
            this.OverpressureIdleTimeField.SdoIndex = "2640";
            this.OverpressureIdleTimeField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);

            //envelope shift timers
            SetGroupBoxAndChildsVisibility(this.ESTimersGroup, Visibility.Visible);
            //speed calculation
            SetGroupBoxAndChildsVisibility(this.SpeedCalculationGroup, Visibility.Collapsed);
            //pi speed control
            SetGroupBoxAndChildsVisibility(this.PISpeedControlGroup, Visibility.Collapsed);
            //cibt settings
            SetGroupBoxAndChildsVisibility(this.CIBTSettingsGroup, Visibility.Collapsed);
            //pi parameters capacity control bov
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlBOVGroup, Visibility.Collapsed);
            //pi parameters capacity control igv
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlIGVGroup, Visibility.Collapsed);
            //Machine status detection
            SetGroupBoxAndChildsVisibility(this.MachineStatusDetectionGroup, Visibility.Collapsed);
        }

        /// <summary>
        /// Sets the visbility of the fields for CIB_PM
        /// </summary>
        private void SetFieldsCIB_PM()
        {
            //generic fields
            this.EnableRemoteLoadUnloadText.Visibility = Visibility.Collapsed;
            this.EnableRemoteLoadUnloadField.Visibility = Visibility.Collapsed;
            this.EnableRemoteLocalText.Visibility = Visibility.Collapsed;
            this.EnableRemoteLocalField.Visibility = Visibility.Collapsed;

            this.EnableOutletPressureText.Visibility = Visibility.Visible;
            this.EnableOutletPressureField.Visibility = Visibility.Visible;
            this.EnableInternalPressureText.Visibility = Visibility.Visible;
            this.EnableInternalPressureField.Visibility = Visibility.Visible;

            //setpoint control
            SetGroupBoxAndChildsVisibility(this.SetpointControlGroup, Visibility.Collapsed);
            //pressure regulation
            SetGroupBoxAndChildsVisibility(this.PressureRegulationGroup, Visibility.Visible);

            //io config
            SplitIOGroup();

            //digital inputs
            SetGroupBoxAndChildsVisibility(this.DigitalInputsGroup, Visibility.Visible);
            //Analog inputs
            SetGroupBoxAndChildsVisibility(this.AnalogInputsGroup, Visibility.Visible);
            this.CompBovPositionMinimumText.Visibility = Visibility.Collapsed;
            this.CompBovPositionMinimumField.Visibility = Visibility.Collapsed;
            this.CompBovPositionMaximumText.Visibility = Visibility.Collapsed;
            this.CompBovPositionMaximumField.Visibility = Visibility.Collapsed;
            this.CompIvPositionMinimumText.Visibility = Visibility.Collapsed;
            this.CompIvPositionMinimumField.Visibility = Visibility.Collapsed;
            this.CompIvPositionMaximumText.Visibility = Visibility.Collapsed;
            this.CompIvPositionMaximumField.Visibility = Visibility.Collapsed;
            //digital outputs
            SetGroupBoxAndChildsVisibility(this.DigitalOutputsGroup, Visibility.Visible);
            //analog outputs
            SetGroupBoxAndChildsVisibility(this.AnalogOutputsGroup, Visibility.Visible);
            //input signal scaling
            SetGroupBoxAndChildsVisibility(this.InputSignalScalingGroup, Visibility.Visible);

            //control timers
            SetGroupBoxAndChildsVisibility(this.ControlTimersGroup, Visibility.Visible);
            //control timers motor starter
            SetGroupBoxAndChildsVisibility(this.ControlTimersMotorStarterGroup, Visibility.Visible);

            this.ManualUnloadTimeActualText.Visibility = Visibility.Collapsed;
            this.ManualUnloadTimeActualField.Visibility = Visibility.Collapsed;
            this.AutomaticUnloadTimeActualText.Visibility = Visibility.Visible;
            this.AutomaticUnloadTimeActualField.Visibility = Visibility.Visible;
            this.MinimumStopTimeActualField.SdoIndex = "2640";
            this.MinimumStopTimeActualField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
            this.UnloadToStopTimeText.Visibility = Visibility.Collapsed;
            this.UnloadToStopTimeField.Visibility = Visibility.Collapsed;
            this.ManualRemoteStopDelayText.Visibility = Visibility.Collapsed;
            this.ManualRemoteStopDelayField.Visibility = Visibility.Collapsed;
            this.OverpressureIdleTimeField.SdoIndex = "2640";
            this.OverpressureIdleTimeField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);

            //envelope shift timers
            SetGroupBoxAndChildsVisibility(this.ESTimersGroup, Visibility.Visible);
            //speed calculation
            SetGroupBoxAndChildsVisibility(this.SpeedCalculationGroup, Visibility.Visible);
            // For CIB_PM, SpeedCalculationGroup serves as a current-correction group. Only the
            // loaded-low rows are kept, relabelled and pointed at the single loaded parameters;
            // the high rows and the speed rows are hidden.
            this.SpeedCalculationGroup.Header = "Current Correction";
            this.MotorSpeedMethodText.Visibility = Visibility.Collapsed;
            this.MotorSpeedMethodField.Visibility = Visibility.Collapsed;
            SetGroupBoxAndChildsVisibility(this.MotorSpeedsGroup, Visibility.Collapsed);
            this.MotorCurrentGroup.Header = "Motor Current - State Calibration";
            this.LoadedLowMotorCurrentText.Text = "Loaded Motor Current";
            // A new ParamName is always followed by a fresh InitiateFieldControl, which reads it.
            // The same holds for every ParamName, MPL or SdoIndex change in this class.
            this.LoadedLowMotorCurrentField.ParamName = "Loaded Motor Current";
            this.LoadedLowMotorCurrentField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
            this.LoadedHighMotorCurrentText.Visibility = Visibility.Collapsed;
            this.LoadedHighMotorCurrentField.Visibility = Visibility.Collapsed;
            this.LoadedLowMotorPowerText.Text = "Loaded Motor Power";
            this.LoadedLowMotorPowerField.ParamName = "Loaded Motor Power";
            this.LoadedLowMotorPowerField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
            this.LoadedHighMotorPowerText.Visibility = Visibility.Collapsed;
            this.LoadedHighMotorPowerField.Visibility = Visibility.Collapsed;
            //pi speed control
            SetGroupBoxAndChildsVisibility(this.PISpeedControlGroup, Visibility.Collapsed);
            //cibt settings
            SetGroupBoxAndChildsVisibility(this.CIBTSettingsGroup, Visibility.Collapsed);
            //pi parameters capacity control bov
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlBOVGroup, Visibility.Collapsed);
            //pi parameters capacity control igv
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlIGVGroup, Visibility.Collapsed);
            //Machine status detection
            SetGroupBoxAndChildsVisibility(this.MachineStatusDetectionGroup, Visibility.Collapsed);
        }

        #endregion CIM methods

        #region CIB methods

        /// <summary>
        /// Sets the visbility of the fields for CIB_V
        /// </summary>
        private void SetFieldsCIB_V()
        {
            //generic fields
            this.EnableRemoteLoadUnloadText.Visibility = Visibility.Visible;
            this.EnableRemoteLoadUnloadField.Visibility = Visibility.Visible;
            this.EnableRemoteLocalText.Visibility = Visibility.Visible;
            this.EnableRemoteLocalField.Visibility = Visibility.Visible;

            this.EnableOutletPressureText.Visibility = Visibility.Visible;
            this.EnableOutletPressureField.Visibility = Visibility.Visible;
            this.EnableInternalPressureText.Visibility = Visibility.Visible;
            this.EnableInternalPressureField.Visibility = Visibility.Visible;

            //setpoint control
            SetGroupBoxAndChildsVisibility(this.SetpointControlGroup, Visibility.Visible);
            //pressure regulation
            SetGroupBoxAndChildsVisibility(this.PressureRegulationGroup, Visibility.Collapsed);

            //io config
            SplitIOGroup();

            //digital inputs
            SetGroupBoxAndChildsVisibility(this.DigitalInputsGroup, Visibility.Visible);
            //Analog inputs
            SetGroupBoxAndChildsVisibility(this.AnalogInputsGroup, Visibility.Visible);
            this.CompBovPositionMinimumText.Visibility = Visibility.Collapsed;
            this.CompBovPositionMinimumField.Visibility = Visibility.Collapsed;
            this.CompBovPositionMaximumText.Visibility = Visibility.Collapsed;
            this.CompBovPositionMaximumField.Visibility = Visibility.Collapsed;
            this.CompIvPositionMinimumText.Visibility = Visibility.Collapsed;
            this.CompIvPositionMinimumField.Visibility = Visibility.Collapsed;
            this.CompIvPositionMaximumText.Visibility = Visibility.Collapsed;
            this.CompIvPositionMaximumField.Visibility = Visibility.Collapsed;
            //digital outputs
            SetGroupBoxAndChildsVisibility(this.DigitalOutputsGroup, Visibility.Visible);
            //analog outputs
            SetGroupBoxAndChildsVisibility(this.AnalogOutputsGroup, Visibility.Visible);
            //input signal scaling
            SetGroupBoxAndChildsVisibility(this.InputSignalScalingGroup, Visibility.Visible);

            //control timers
            SetGroupBoxAndChildsVisibility(this.ControlTimersGroup, Visibility.Visible);
            //control timers motor starter
            SetGroupBoxAndChildsVisibility(this.ControlTimersMotorStarterGroup, Visibility.Collapsed);

            this.ManualUnloadTimeActualText.Visibility = Visibility.Collapsed;
            this.ManualUnloadTimeActualField.Visibility = Visibility.Collapsed;
            this.AutomaticUnloadTimeActualText.Visibility = Visibility.Collapsed;
            this.AutomaticUnloadTimeActualField.Visibility = Visibility.Collapsed;
            // The counterpart of SetFieldsCIM_R: 2694 here instead of 2640.
            this.MinimumStopTimeActualField.SdoIndex = "2694";
            this.MinimumStopTimeActualField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
            this.UnloadToStopTimeText.Visibility = Visibility.Visible;
            this.UnloadToStopTimeField.Visibility = Visibility.Visible;
            this.ManualRemoteStopDelayText.Visibility = Visibility.Visible;
            this.ManualRemoteStopDelayField.Visibility = Visibility.Visible;
            this.OverpressureIdleTimeField.SdoIndex = "2694";
            this.OverpressureIdleTimeField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);

            //envelope shift timers
            SetGroupBoxAndChildsVisibility(this.ESTimersGroup, Visibility.Collapsed);
            //speed calculation
            SetGroupBoxAndChildsVisibility(this.SpeedCalculationGroup, Visibility.Visible);
            // Headers, labels and parameter names are set back explicitly, so the result doesn't
            // depend on an earlier CIB_PM layout.
            this.SpeedCalculationGroup.Header = "Speed Calculation";
            this.MotorCurrentGroup.Header = "Motor Current - Speed Calibration";
            this.LoadedLowMotorCurrentText.Text = "Loaded Low Motor Current";
            this.LoadedLowMotorCurrentField.ParamName = "Loaded Low Motor Current";
            this.LoadedLowMotorCurrentField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
            this.LoadedLowMotorPowerText.Text = "Loaded Low Motor Power";
            this.LoadedLowMotorPowerField.ParamName = "Loaded Low Motor Power";
            this.LoadedLowMotorPowerField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
            //pi speed control
            SetGroupBoxAndChildsVisibility(this.PISpeedControlGroup, Visibility.Visible);
            //cibt settings
            SetGroupBoxAndChildsVisibility(this.CIBTSettingsGroup, Visibility.Collapsed);
            //pi parameters capacity control bov
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlBOVGroup, Visibility.Collapsed);
            //pi parameters capacity control igv
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlIGVGroup, Visibility.Collapsed);
            //Machine status detection
            SetGroupBoxAndChildsVisibility(this.MachineStatusDetectionGroup, Visibility.Collapsed);
        }

        /// <summary>
        /// Sets the visbility of the fields for CIB_VR
        /// </summary>
        private void SetFieldsCIB_VR()
        {
            //generic fields
            this.EnableRemoteLoadUnloadText.Visibility = Visibility.Visible;
            this.EnableRemoteLoadUnloadField.Visibility = Visibility.Visible;
            this.EnableRemoteLocalText.Visibility = Visibility.Visible;
            this.EnableRemoteLocalField.Visibility = Visibility.Visible;

            this.EnableOutletPressureText.Visibility = Visibility.Visible;
            this.EnableOutletPressureField.Visibility = Visibility.Visible;
            this.EnableInternalPressureText.Visibility = Visibility.Visible;
            this.EnableInternalPressureField.Visibility = Visibility.Visible;

            //setpoint control
            SetGroupBoxAndChildsVisibility(this.SetpointControlGroup, Visibility.Visible);
            //pressure regulation
            SetGroupBoxAndChildsVisibility(this.PressureRegulationGroup, Visibility.Collapsed);

            //io config
            SplitIOGroup();

            //digital inputs
            SetGroupBoxAndChildsVisibility(this.DigitalInputsGroup, Visibility.Visible);
            //Analog inputs
            SetGroupBoxAndChildsVisibility(this.AnalogInputsGroup, Visibility.Visible);
            this.CompInternalPressureSensorMinimumText.Visibility = Visibility.Collapsed;
            this.CompInternalPressureSensorMinimumField.Visibility = Visibility.Collapsed;
            this.CompInternalPressureSensorMaximumText.Visibility = Visibility.Collapsed;
            this.CompInternalPressureSensorMaximumField.Visibility = Visibility.Collapsed;
            this.CompBovPositionMinimumText.Visibility = Visibility.Collapsed;
            this.CompBovPositionMinimumField.Visibility = Visibility.Collapsed;
            this.CompBovPositionMaximumText.Visibility = Visibility.Collapsed;
            this.CompBovPositionMaximumField.Visibility = Visibility.Collapsed;
            this.CompIvPositionMinimumText.Visibility = Visibility.Collapsed;
            this.CompIvPositionMinimumField.Visibility = Visibility.Collapsed;
            this.CompIvPositionMaximumText.Visibility = Visibility.Collapsed;
            this.CompIvPositionMaximumField.Visibility = Visibility.Collapsed;
            //digital outputs
            SetGroupBoxAndChildsVisibility(this.DigitalOutputsGroup, Visibility.Visible);
            //analog outputs
            SetGroupBoxAndChildsVisibility(this.AnalogOutputsGroup, Visibility.Visible);
            //input signal scaling
            SetGroupBoxAndChildsVisibility(this.InputSignalScalingGroup, Visibility.Visible);
            // Only the internal-pressure analog outputs are hidden for CIB_VR. The outlet ones
            // stay as the group call above left them.
            this.GeneratedInternalPressureTransmitterMinimumText.Visibility = Visibility.Collapsed;
            this.GeneratedInternalPressureTransmitterMinimumField.Visibility = Visibility.Collapsed;
            this.GeneratedInternalPressureTransmitterMaximumText.Visibility = Visibility.Collapsed;
            this.GeneratedInternalPressureTransmitterMaximumField.Visibility = Visibility.Collapsed;
            this.GeneratedInternalPressureDisplayMinimumText.Visibility = Visibility.Collapsed;
            this.GeneratedInternalPressureDisplayMinimumField.Visibility = Visibility.Collapsed;
            this.GeneratedInternalPressureDisplayMaximumText.Visibility = Visibility.Collapsed;
            this.GeneratedInternalPressureDisplayMaximumField.Visibility = Visibility.Collapsed;

            //control timers
            SetGroupBoxAndChildsVisibility(this.ControlTimersGroup, Visibility.Visible);
            //control timers motor starter
            SetGroupBoxAndChildsVisibility(this.ControlTimersMotorStarterGroup, Visibility.Collapsed);

            this.ManualUnloadTimeActualText.Visibility = Visibility.Collapsed;
            this.ManualUnloadTimeActualField.Visibility = Visibility.Collapsed;
            this.AutomaticUnloadTimeActualText.Visibility = Visibility.Collapsed;
            this.AutomaticUnloadTimeActualField.Visibility = Visibility.Collapsed;
            this.MinimumStopTimeActualField.SdoIndex = "2694";
            this.MinimumStopTimeActualField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
            this.UnloadToStopTimeText.Visibility = Visibility.Visible;
            this.UnloadToStopTimeField.Visibility = Visibility.Visible;
            this.ManualRemoteStopDelayText.Visibility = Visibility.Visible;
            this.ManualRemoteStopDelayField.Visibility = Visibility.Visible;
            this.OverpressureIdleTimeField.SdoIndex = "2694";
            this.OverpressureIdleTimeField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);

            //envelope shift timers
            SetGroupBoxAndChildsVisibility(this.ESTimersGroup, Visibility.Collapsed);
            //speed calculation
            SetGroupBoxAndChildsVisibility(this.SpeedCalculationGroup, Visibility.Visible);
            this.SpeedCalculationGroup.Header = "Speed Calculation";
            this.MotorCurrentGroup.Header = "Motor Current - Speed Calibration";
            this.LoadedLowMotorCurrentText.Text = "Loaded Low Motor Current";
            this.LoadedLowMotorCurrentField.ParamName = "Loaded Low Motor Current";
            this.LoadedLowMotorCurrentField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
            this.LoadedLowMotorPowerText.Text = "Loaded Low Motor Power";
            this.LoadedLowMotorPowerField.ParamName = "Loaded Low Motor Power";
            this.LoadedLowMotorPowerField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
            //pi speed control
            SetGroupBoxAndChildsVisibility(this.PISpeedControlGroup, Visibility.Visible);
            //cibt settings
            SetGroupBoxAndChildsVisibility(this.CIBTSettingsGroup, Visibility.Collapsed);
            //pi parameters capacity control bov
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlBOVGroup, Visibility.Collapsed);
            //pi parameters capacity control igv
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlIGVGroup, Visibility.Collapsed);
            //Machine status detection
            SetGroupBoxAndChildsVisibility(this.MachineStatusDetectionGroup, Visibility.Collapsed);
        }

        /// <summary>
        /// Sets the visbility of the fields for CIB_T
        /// </summary>
        private void SetFieldsCIB_T()
        {
            //generic fields
            this.EnableRemoteLoadUnloadText.Visibility = Visibility.Visible;
            this.EnableRemoteLoadUnloadField.Visibility = Visibility.Visible;
            this.EnableRemoteLocalText.Visibility = Visibility.Visible;
            this.EnableRemoteLocalField.Visibility = Visibility.Visible;

            this.EnableOutletPressureText.Visibility = Visibility.Visible;
            this.EnableOutletPressureField.Visibility = Visibility.Visible;
            this.EnableInternalPressureText.Visibility = Visibility.Collapsed;
            this.EnableInternalPressureField.Visibility = Visibility.Collapsed;

            //setpoint control
            SetGroupBoxAndChildsVisibility(this.SetpointControlGroup, Visibility.Visible);
            //pressure regulation
            SetGroupBoxAndChildsVisibility(this.PressureRegulationGroup, Visibility.Collapsed);

            //io config
            SplitIOGroup();

            //digital inputs
            SetGroupBoxAndChildsVisibility(this.DigitalInputsGroup, Visibility.Visible);
            //Analog inputs
            SetGroupBoxAndChildsVisibility(this.AnalogInputsGroup, Visibility.Visible);
            // The BOV and IV sensor ranges are shown only for CIB_T; every other scheme collapses
            // them.
            this.CompInternalPressureSensorMinimumText.Visibility = Visibility.Collapsed;
            this.CompInternalPressureSensorMinimumField.Visibility = Visibility.Collapsed;
            this.CompInternalPressureSensorMaximumText.Visibility = Visibility.Collapsed;
            this.CompInternalPressureSensorMaximumField.Visibility = Visibility.Collapsed;
            this.CompBovPositionMinimumText.Visibility = Visibility.Visible;
            this.CompBovPositionMinimumField.Visibility = Visibility.Visible;
            this.CompBovPositionMaximumText.Visibility = Visibility.Visible;
            this.CompBovPositionMaximumField.Visibility = Visibility.Visible;
            this.CompIvPositionMinimumText.Visibility = Visibility.Visible;
            this.CompIvPositionMinimumField.Visibility = Visibility.Visible;
            this.CompIvPositionMaximumText.Visibility = Visibility.Visible;
            this.CompIvPositionMaximumField.Visibility = Visibility.Visible;
            this.MotorCurrentSensorMinimumText.Visibility = Visibility.Visible;
            this.MotorCurrentSensorMinimumField.Visibility = Visibility.Visible;
            this.MotorCurrentSensorMaximumText.Visibility = Visibility.Visible;
            this.MotorCurrentSensorMaximumField.Visibility = Visibility.Visible;
            //digital outputs
            SetGroupBoxAndChildsVisibility(this.DigitalOutputsGroup, Visibility.Visible);
            //analog outputs
            SetGroupBoxAndChildsVisibility(this.AnalogOutputsGroup, Visibility.Visible);
            //input signal scaling
            SetGroupBoxAndChildsVisibility(this.InputSignalScalingGroup, Visibility.Visible);

            //control timers
            SetGroupBoxAndChildsVisibility(this.ControlTimersGroup, Visibility.Collapsed);

            //speed calculation
            SetGroupBoxAndChildsVisibility(this.SpeedCalculationGroup, Visibility.Collapsed);
            //pi speed control
            SetGroupBoxAndChildsVisibility(this.PISpeedControlGroup, Visibility.Collapsed);
            //cibt settings
            SetGroupBoxAndChildsVisibility(this.CIBTSettingsGroup, Visibility.Visible);
            //pi parameters capacity control bov
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlBOVGroup, Visibility.Visible);
            //pi parameters capacity control igv
            SetGroupBoxAndChildsVisibility(this.PIParametersCapacityControlIGVGroup, Visibility.Visible);
            //Machine status detection
            SetGroupBoxAndChildsVisibility(this.MachineStatusDetectionGroup, Visibility.Visible);
        }

        #endregion CIB methods

        /// <summary>
        /// Split the IO group into 4 seperate i/o groups.
        /// </summary>
        private void SplitIOGroup()
        {
            //clear the IO groups in the io config
            if (this.IOConfigGrid.Children.Contains(this.DigitalInputsGroup))
                this.IOConfigGrid.Children.Remove(this.DigitalInputsGroup);
            // An element can have only one logical parent, and Panel.Children.Add throws if it
            // already has one. So every group is taken out of its current grid before it is added
            // to another. The Contains checks let the method run whatever the current placement
            // is.
            if (this.IOConfigGrid.Children.Contains(this.AnalogInputsGroup))
                this.IOConfigGrid.Children.Remove(this.AnalogInputsGroup);
            if (this.IOConfigGrid.Children.Contains(this.DigitalOutputsGroup))
                this.IOConfigGrid.Children.Remove(this.DigitalOutputsGroup);
            if (this.IOConfigGrid.Children.Contains(this.AnalogOutputsGroup))
                this.IOConfigGrid.Children.Remove(this.AnalogOutputsGroup);
            if (this.IOConfigGrid.Children.Contains(this.InputSignalScalingGroup))
                this.IOConfigGrid.Children.Remove(this.InputSignalScalingGroup);

            //(re)add the io groups to the c/i io group
            if (!this.InputConfigGrid.Children.Contains(this.DigitalInputsGroup))
                this.InputConfigGrid.Children.Add(this.DigitalInputsGroup);
            // The Grid.Row set in XAML travels with each group: DigitalInputs 0, AnalogInputs 1,
            // DigitalOutputs 2, AnalogOutputs 3, InputSignalScaling 4. Every host grid therefore
            // keeps at least five Auto rows, and rows left empty take no height.
            if (!this.InputConfigGrid.Children.Contains(this.DigitalOutputsGroup))
                this.InputConfigGrid.Children.Add(this.DigitalOutputsGroup);

            //(re)add the io groups to the c/i outputconfig group
            if (!this.OutputConfigGrid.Children.Contains(this.AnalogOutputsGroup))
                this.OutputConfigGrid.Children.Add(this.AnalogOutputsGroup);
            if (!this.OutputConfigGrid.Children.Contains(this.InputSignalScalingGroup))
                this.OutputConfigGrid.Children.Add(this.InputSignalScalingGroup);

            //(re)add the analog inputs to the speedcalculation grid
            if (!this.SpeedCalculationGrid.Children.Contains(this.AnalogInputsGroup))
                this.SpeedCalculationGrid.Children.Add(this.AnalogInputsGroup);

            //onlu make the input config and output config visible
            this.IOConfigGroup.Visibility = Visibility.Collapsed;
            // IOConfigGroup is collapsed but kept, because MergeIOGroup moves the groups back into
            // it.
            this.InputConfigGroup.Visibility = Visibility.Visible;
            this.OutputConfigGroup.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Merge the IO groups into one io group.
        /// </summary>
        private void MergeIOGroup()
        {
            //clear the IO groups in the input config
            if (this.InputConfigGrid.Children.Contains(this.DigitalInputsGroup))
                this.InputConfigGrid.Children.Remove(this.DigitalInputsGroup);
            if (this.InputConfigGrid.Children.Contains(this.DigitalOutputsGroup))
                this.InputConfigGrid.Children.Remove(this.DigitalOutputsGroup);

            //clear the IO groups in the outputconfig group
            if (this.OutputConfigGrid.Children.Contains(this.DigitalOutputsGroup))
                this.OutputConfigGrid.Children.Remove(this.DigitalOutputsGroup);
            if (this.OutputConfigGrid.Children.Contains(this.AnalogOutputsGroup))
                this.OutputConfigGrid.Children.Remove(this.AnalogOutputsGroup);
            if (this.OutputConfigGrid.Children.Contains(this.InputSignalScalingGroup))
                this.OutputConfigGrid.Children.Remove(this.InputSignalScalingGroup);

            //remove all io fromthe speedcalculation grid
            if (this.SpeedCalculationGrid.Children.Contains(this.AnalogInputsGroup))
                this.SpeedCalculationGrid.Children.Remove(this.AnalogInputsGroup);

            //(re)add the io groups to the io group
            if (!this.IOConfigGrid.Children.Contains(this.DigitalInputsGroup))
                this.IOConfigGrid.Children.Add(this.DigitalInputsGroup);
            // AnalogInputsGroup is declared inside SpeedCalculationGrid, so this move also happens
            // on the very first call.
            if (!this.IOConfigGrid.Children.Contains(this.AnalogInputsGroup))
                this.IOConfigGrid.Children.Add(this.AnalogInputsGroup);
            if (!this.IOConfigGrid.Children.Contains(this.AnalogOutputsGroup))
                this.IOConfigGrid.Children.Add(this.AnalogOutputsGroup);
            if (!this.IOConfigGrid.Children.Contains(this.InputSignalScalingGroup))
                this.IOConfigGrid.Children.Add(this.InputSignalScalingGroup);

            //only make the io grouo visible
            this.IOConfigGroup.Visibility = Visibility.Visible;
            // This mirrors SplitIOGroup: only one of the two layouts is ever shown.
            this.InputConfigGroup.Visibility = Visibility.Collapsed;
            this.OutputConfigGroup.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Sets the visbility for the groupbox and all childscontrols.
        /// </summary>
        /// <param name="groupBox">the commissioning groupbox.</param>
        /// <param name="visibility">The visibility.</param>
        private void SetGroupBoxAndChildsVisibility(GroupBox groupBox, Visibility visibility)
        {
            // All three lookups cover every depth, so any per-row visibility set earlier inside
            // the group is overwritten. Callers therefore set the group first and then adjust
            // single rows. The panels in between are not touched.
            IEnumerable<GroupBox> groupBoxes = GetControlsOfType<GroupBox>(groupBox);
            IEnumerable<TextBlock> tbs = GetControlsOfType<TextBlock>(groupBox);
            IEnumerable<UcFieldContainer> ucs = GetControlsOfType<UcFieldContainer>(groupBox);

            groupBox.Visibility = visibility;
            foreach (GroupBox gb in groupBoxes)
                gb.Visibility = visibility;
            foreach (TextBlock tb in tbs)
                tb.Visibility = visibility;
            foreach (UcFieldContainer uc in ucs)
                uc.Visibility = visibility;
        }

        /// <summary>
        /// The speed answer method can either be based on power or on current method.
        /// The other method will also calcualte the expected values for the speed answer values.
        /// </summary>
        /// <param name="selectedMotorSpeed"></param>
        private void SetMotorSpeedGroups(long selectedMotorSpeed)
        {
            switch ((eMotorSpeedMethod)selectedMotorSpeed)
            {
                // MotorSpeedInput shows neither the current nor the power calibration group.
                case eMotorSpeedMethod.MotorSpeedInput:
                    this.MotorCurrentGroup.Visibility = Visibility.Collapsed;
                    this.MotorPowerGroup.Visibility = Visibility.Collapsed;
                    //update the motor speeds maxima
                    this.MotorCurrentSensorMinimumText.Text = "Motor Speed - Sensor Range Minimum";
                    // The same two sensor-range containers serve speed, current and power. Each
                    // method relabels them and re-initiates them with its own MPL and parameter
                    // name.
                    this.MotorCurrentSensorMinimumField.MPL = 1716;
                    this.MotorCurrentSensorMinimumField.ParamName = "Minimum Range";//display the fieldname of the minimum motor speed sensor bit size
                    this.MotorCurrentSensorMinimumField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);

                    this.MotorCurrentSensorMaximumText.Text = "Motor Speed - Sensor Range Maximum";
                    this.MotorCurrentSensorMaximumField.MPL = 1716;
                    this.MotorCurrentSensorMaximumField.ParamName = "Maximum Range";//display the fieldname of the maximum motor speed sensor bit size
                    this.MotorCurrentSensorMaximumField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
                    break;
                case eMotorSpeedMethod.CurrentInput:
                    this.MotorCurrentGroup.Visibility = Visibility.Visible;
                    this.MotorPowerGroup.Visibility = Visibility.Collapsed;
                    //update the motor speeds maxima
                    this.MotorCurrentSensorMinimumText.Text = "Motor Current - Sensor Range Minimum";
                    //MPL's adapted to not match with the correct formula, but are added to meet same result like mk5
                    this.MotorCurrentSensorMinimumField.MPL = 1600;//Tk82: field / 32768 * 4580
                    this.MotorCurrentSensorMinimumField.ParamName = "Minimum Range";//display the fieldname of the minimum motor current sensor bit size
                    this.MotorCurrentSensorMinimumField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);

                    this.MotorCurrentSensorMaximumText.Text = "Motor Current - Sensor Range Maximum";
                    //MPL's adapted to not match with the correct formula, but are added to meet same result like mk5
                    this.MotorCurrentSensorMaximumField.MPL = 1600;//Tk82: field / 32768 * 4580
                    this.MotorCurrentSensorMaximumField.ParamName = "Maximum Range";//display the fieldname of the maximum motor current sensor bit size
                    this.MotorCurrentSensorMaximumField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
                    break;
                case eMotorSpeedMethod.PowerMeterValue:
                    this.MotorCurrentGroup.Visibility = Visibility.Collapsed;
                    this.MotorPowerGroup.Visibility = Visibility.Visible;
                    //update the motor speeds maxima
                    this.MotorCurrentSensorMinimumText.Text = "Motor Power - Sensor Range Minimum";
                    //MPL's adapted to not match with the correct formula, but are added to meet same result like mk5
                    this.MotorCurrentSensorMinimumField.MPL = 4580;//Tk82: field / 32768 * 4580
                    this.MotorCurrentSensorMinimumField.ParamName = "Minimum Range";//display the fieldname of the minimum motor power sensor bit size
                    this.MotorCurrentSensorMinimumField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);

                    this.MotorCurrentSensorMaximumText.Text = "Motor Power - Sensor Range Maximum";
                    //MPL's adapted to not match with the correct formula, but are added to meet same result like mk5
                    this.MotorCurrentSensorMaximumField.MPL = 4580;//Tk82: field / 32768 * 4580
                    this.MotorCurrentSensorMaximumField.ParamName = "Maximum Range";//display the fieldname of the maximum motor power sensor bit size
                    this.MotorCurrentSensorMaximumField.InitiateFieldControl(this.Controller.Source, this.Factory, this.ResMem, this.FreeCSIs);
                    break;
                // An unknown method leaves the groups, labels and bindings as they were.
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the machine status detection status level group visibility.
        /// </summary>
        private void SetMachineStatusDetectionStatusLevelGroup(long selectedDetectionMethod)
        {
            // Detection Method's raw value is cast to eMotorSpeedMethod here, so 1 shows the
            // current level and 2 the power level. Any other value, 0 included, leaves both rows
            // as they were; after SetFieldsCIB_T that means both are shown.
            switch ((eMotorSpeedMethod)selectedDetectionMethod)
            {
                case eMotorSpeedMethod.CurrentInput:
                    this.StoppedMotorCurrentTurboText.Visibility = Visibility.Visible;
                    this.StoppedMotorCurrentTurboField.Visibility = Visibility.Visible;
                    this.StoppedMotorPowerTurboText.Visibility = Visibility.Collapsed;
                    this.StoppedMotorPowerTurboField.Visibility = Visibility.Collapsed;
                    break;
                case eMotorSpeedMethod.PowerMeterValue:
                    this.StoppedMotorCurrentTurboText.Visibility = Visibility.Collapsed;
                    this.StoppedMotorCurrentTurboField.Visibility = Visibility.Collapsed;
                    this.StoppedMotorPowerTurboText.Visibility = Visibility.Visible;
                    this.StoppedMotorPowerTurboField.Visibility = Visibility.Visible;
                    break;
            }
        }

        #endregion private methods

        #endregion methods

        #region enums

        /// <summary>
        /// Sdo scheme index value.
        /// </summary>
        private enum eSchemeName : long
        {
            /// <summary>
            /// CIM_R
            /// </summary>
            CIM_R = 0,

            /// <summary>
            /// CIM_PS
            /// </summary>
            CIM_PS,

            /// <summary>
            /// CIB_PM
            /// </summary>
            CIB_PM,

            /// <summary>
            /// CIB_V
            /// </summary>
            CIB_V,

            /// <summary>
            /// CIB_VR
            /// </summary>
            CIB_VR,

            /// <summary>
            /// CIB_T
            /// </summary>
            CIB_T
        }

        /// <summary>
        /// Sdo motor speed value.
        /// </summary>
        private enum eMotorSpeedMethod : long
        {
            /// <summary>
            /// MotorSpeedInput
            /// </summary>
            MotorSpeedInput = 0,

            /// <summary>
            /// CurrentInput
            /// </summary>
            CurrentInput,

            /// <summary>
            /// PowerMeterValue
            /// </summary>
            PowerMeterValue
        }

        /// <summary>
        /// Sdo RPM adjust mode value.
        /// </summary>
        private enum eRPMAdjustMode : long
        {
            /// <summary>
            /// Only two values are used
            /// </summary>
            TwoValuesUsed = 2,

            /// <summary>
            /// All 5 values are used
            /// </summary>
            FiveValuesUsed = 5
        }

        #endregion enums
    }
}
