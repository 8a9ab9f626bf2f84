/*
 * Builds the ES/EQ compressor commissioning panel. It finds the general compressor settings record
 * and the per-compressor settings records in the controller application, shows one slave control
 * per configured participant, and keeps the 'Participants' field in step as slaves are added or
 * removed. Slave positions run through offsets 0 to 5 and then from 37 upward; the inherited
 * offset counter is advanced and rewound the same way by the initial fill, add and remove paths.
 * Rebuild refreshes button and group visibility from the slave count and the sequence principle,
 * then redraws a canvas diagram of unload, load and stop regions whose heights come from the
 * region fields. InitiateBackgroundValues must run before any slave is added, because
 * AddSlaveViewer reads the general settings record that it sets.
 */
using telvedor;
using telvedor.PF.Mk5_Source;
using Mk5LibCom;
using Main.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Main.Commissioning.ES
{
    /// <summary>
    /// Interaction logic for UC_ESCompCommissioning.xaml
    /// </summary>
    public partial class UcEsCompCommissioning : aUcEsCommissioning
    {
        
        //parameters for the canvas
        private const int WidthBlock = 80;
        private const int LeftMargin = 60;
        /// <summary>
        /// Base x position for the region blocks, which are staggered 60, 70 or 80 pixels past it;
        /// the constructor also uses its value, 10, as the starting slave cap.
        /// </summary>
        private const int LeftOffset = 10;
        /// <summary>
        /// Y coordinate where unload region 3 starts, and also the fixed height of load region 1.
        /// </summary>
        private const int TopMargin = 50;
        /// <summary>
        /// Pixel height of the Dp span, and the numerator for region heights: a field value v in
        /// tenths gives Dp / (v * 0.1), so v = 20 gives 100 / 2 = 50 pixels.
        /// </summary>
        private const double Dp = 100;


        /// <summary>
        /// True when the sequence principle field holds 1; Rebuild then shows the manual sequence
        /// grid and the group sequences box.
        /// </summary>
        private bool IsManualSequence
        {
            get{ return ucRegPrinciple.Field != null && ((aClsField)ucRegPrinciple.Field).Int64Value == 1;}
        }

        /// <summary>
        /// True when the sequence principle field holds 2; Rebuild then shows gbMultiVSD, and the
        /// diagram shows the three information boxes.
        /// </summary>
        private bool IsEqualWearPlus
        {
            get { return ucRegPrinciple.Field != null && ((aClsField)ucRegPrinciple.Field).Int64Value == 2; }
        }

        /// <summary>
        /// Default constructor for UC_ESCompCommissioning
        /// </summary>
        public UcEsCompCommissioning()
        {
            txtES = "Add ES/EQ Compressor";
            // The slave cap starts at 10, the value of LeftOffset, and SetEsLicNumberOfSlaves can
            // only lower it.
            m_MaxSlaves = LeftOffset;
            InitializeComponent();
            DataContext = this;
            // Changes to the region fields and to dpdtUnloadRegion2, dpdtUnloadRegion1 and
            // dpdtStopRegion1 redraw the whole diagram; the handlers for dpdtUnloadRegion3 and
            // dpdtLoadRegion1 to 3 only rewrite and reposition the dp/dt labels and leave the
            // geometry as is.
            UnloadRegion3.ValueChanged += (s, e) => { DrawEqualWearPlusDiagram(); };
            UnloadRegion2.ValueChanged += (s, e) => { DrawEqualWearPlusDiagram(); };
            UnloadRegion1.ValueChanged += (s, e) => { DrawEqualWearPlusDiagram(); };
            LoadRegion3.ValueChanged += (s, e) => { DrawEqualWearPlusDiagram(); };
            LoadRegion2.ValueChanged += (s, e) => { DrawEqualWearPlusDiagram(); };
            StopRegion1.ValueChanged += (s, e) => { DrawEqualWearPlusDiagram(); };
            dpdtUnloadRegion3.ValueChanged += (s, e) => { DrawArrowTextsDpDt(); };
            dpdtUnloadRegion2.ValueChanged += (s, e) => { DrawEqualWearPlusDiagram(); };
            dpdtUnloadRegion1.ValueChanged += (s, e) => { DrawEqualWearPlusDiagram(); };
            dpdtLoadRegion3.ValueChanged += (s, e) => { DrawArrowTextsDpDt(); };
            dpdtLoadRegion2.ValueChanged += (s, e) => { DrawArrowTextsDpDt(); };
            dpdtLoadRegion1.ValueChanged += (s, e) => { DrawArrowTextsDpDt(); };
            dpdtStopRegion1.ValueChanged += (s, e) => { DrawEqualWearPlusDiagram(); };
        }

        /// <summary>
        /// Limits the number of participant slaves that are displayed to the maximum number allowed by the licence.
        /// </summary>
        /// <param name="maximumNumber"></param>
        public void SetEsLicNumberOfSlaves(int maximumNumber)
        {
            // Math.Min means a licence can only reduce the cap and never raise it above its
            // current value.
            m_MaxSlaves = Math.Min(m_MaxSlaves, maximumNumber);
            if (m_FieldNSlaves.Int64Value > m_MaxSlaves)
            {
                MessageBox.Show(string.Format("Configuration declares {0} slaves, while only {1} are " +
                    "supported by ES licence!\n{2} will be removed", m_FieldNSlaves.Int64Value, m_MaxSlaves, m_FieldNSlaves.Int64Value - m_MaxSlaves));
                // Each removal call drops the last slave control, decrements Participants and
                // rewinds offset, so the loop ends once the field is down to the cap; each call
                // also runs Rebuild.
                while (m_FieldNSlaves.Int64Value > m_MaxSlaves)
                    btRemoveEsSlave_Click(null, null);
            }
        }

        /// <summary>
        /// Runs after every add, remove and sequence principle change. The remove button needs at
        /// least two slaves, so one slave always stays, and the add button hides once the count
        /// reaches m_MaxSlaves.
        /// </summary>
        public override void Rebuild()
        {
            //this will set enable/disable the remove button if the number of user controls changes
            btRemoveEsSlave.Visibility = (spSlaves.Children.Count > 1 ? Visibility.Visible : Visibility.Hidden);
            btAddEsSlave.Visibility = spSlaves.Children.Count < m_MaxSlaves ? Visibility.Visible : Visibility.Hidden;
            
            grdManSeq.Visibility = gbGroupSequences.Visibility = IsManualSequence ? Visibility.Visible : Visibility.Collapsed;
            gbMultiVSD.Visibility = IsEqualWearPlus ? Visibility.Visible : Visibility.Collapsed;

            // Each slave control refreshes itself before the diagram is redrawn.
            foreach (UcEsCompSlave s in spSlaves.Children)
                s.Rebuild();

            DrawEqualWearPlusDiagram();
        }

        /// <summary>
        /// Resolves settings records by hexadecimal index string and fills Slaves. It throws
        /// CommissioningNotPossibleException when the general record, or any of the first six
        /// compressor records, is undefined, empty or present more than once.
        /// </summary>
        public override void InitiateBackgroundValues()
        {
            //first find the ES general compressor settings
            ClsFuncGenSett fgs = Controller.Source.GenSettings.GetGenSettIx("2720");
            if (fgs == null)
                throw new CommissioningNotPossibleException(GlobalVar.txtES + " General Compressor Settings function not defined in controller application.");
            else if (fgs.Nodes.Count == 0)
                throw new CommissioningNotPossibleException(GlobalVar.txtES + " General Compressor Settings function not filled in.");
            else if (fgs.Nodes.Count > 1)
                throw new CommissioningNotPossibleException(GlobalVar.txtES + " General Compressor Settings function exists more than once.");
            SdoEsGenSetts = (ClsSdo)fgs.Nodes[0];
            //setting pointers for the first 6 slaves
            for (int i = 0; i < 6; i++)
            {
                // The index is 10017 + i written as lowercase hexadecimal, so i = 0 gives "2721"
                // and i = 5 gives "2726".
                string genSettIndex = Convert.ToString((10017 + i),16);
                fgs = Controller.Source.GenSettings.GetGenSettIx(genSettIndex);
                if (fgs == null)
                    throw new CommissioningNotPossibleException(string.Format("{0} Compressor {1} Settings function not defined in controller aplication.", GlobalVar.txtES, i + 1));
                else if (fgs.Nodes.Count == 0)
                    throw new CommissioningNotPossibleException(string.Format("{0} Compressor {1} Settings function not filled in.", GlobalVar.txtES, i + 1));
                else if (fgs.Nodes.Count > 1)
                    throw new CommissioningNotPossibleException(string.Format("{0} Compressor {1} Settings function exists more than once.", GlobalVar.txtES, i + 1));
                Slaves.Add((ClsSdo)fgs.Nodes[0]);
            }
            //setting pointers for the remaining compressors
            for (int i = 37; i < 47; i++)
            {
                // Compressors at offsets 37 to 46 are optional: a record that is undefined, empty
                // or duplicated is skipped instead of failing, so this call adds between 6 and 16
                // entries to Slaves.
                string genSettIndex = Convert.ToString(10017 + i, 16);
                fgs = Controller.Source.GenSettings.GetGenSettIx(genSettIndex);
                if (fgs == null || fgs.Nodes.Count != 1)
                    continue;
                Slaves.Add((ClsSdo)fgs.Nodes[0]);
            }
            //searching the parameter that tells how many participants are shown by default
            m_FieldNSlaves = SdoEsGenSetts["Participants", true];
            // The Participants value decides how many slave controls are created below, and the
            // add and remove buttons keep it updated.
            if (m_FieldNSlaves == null)
                throw new CommissioningNotPossibleException("Parameter 'Participants' can not be found in 'ES General Compressor Settings'");
            // Clearing the controls and resetting offset to 0 keeps the two in step when
            // background values are initiated again.
            spSlaves.Children.Clear();
            offset = 0;
            //the first 6 compressors use the offsets 0 to 5,
            //the remaining compressors continue at offset 37.
            for (ushort i = 0; i < m_FieldNSlaves.Int64Value; i++)
            {
                // Trace: with Participants = 8, controls are created at offsets 0 to 5, then at 37
                // and 38, leaving offset at 39 for the next add.
                AddSlaveViewer(offset);
                offset++;
                //when the first 6 compressors are defined continue at offset 37.
                if (offset == 6)
                    offset = 37;
            }
        }


        /// <summary>
        /// Adds a slave user control for the compressor at the given offset
        /// </summary>
        /// <param name="offset"></param>
        private void AddSlaveViewer(ushort offset)
        {
            //check which type of slaves must be displayed
            aClsField limits = SdoEsGenSetts["Slave Expansion", true];
            // A missing Slave Expansion parameter falls back to 0.
            int slaveExpansion = limits == null ? 0 : Convert.ToInt32(limits.Value);

            // The slave control gets its offset and the inherited running hours, controller and
            // licence. It is initialised with the panel's controller source, factory, resource
            // memory and free CSI list before it is added to the stack.
            UcEsCompSlave esComp = new UcEsCompSlave(offset, slaveExpansion, RunnHours, Controller, EsLicense);
            esComp.InitiateAllFieldContainers(Controller.Source, Factory, ResMem, FreeCSIs);
            spSlaves.Children.Add(esComp);
        }

        /// <summary>
        /// Initialises every field container in the general settings panel with the resource memory
        /// and free CSI list passed in; slaves instead take the ResMem and FreeCSIs members.
        /// </summary>
        public override void InitiateAllFieldContainers(aClsResMem resourceMemory, List<telvedor.sql.ClsFreeCSI> freeCSIs)
        {
            foreach (UcFieldContainer container in GetFieldContainers(spEsGeneral))
            {
                container.InitiateFieldControl(Controller.Source, Factory, resourceMemory, freeCSIs);
                // A field whose name contains 'Forced Switch Timer' changes the label text beside
                // it.
                if (container.Field != null && container.Field.Name.Contains("Forced Switch Timer"))
                    tbForcedDaysSwitch.Text = "Forced switch timer:";
            }
            // The sequence principle selector and its panel are hidden when the controller has no
            // such field, which also makes IsManualSequence and IsEqualWearPlus false.
            ucRegPrinciple.Visibility = ucRegPrinciple.Field != null ? Visibility.Visible : Visibility.Collapsed;
            spSeqPrinciple.Visibility = ucRegPrinciple.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btAddEsSlave_Click(object sender, RoutedEventArgs e)
        {
            // Adds at the current offset before advancing it, so offset always points one past the
            // last slave; Participants grows by one to match the controls.
            AddSlaveViewer(offset);
            m_FieldNSlaves.Value = m_FieldNSlaves.Int64Value + 1;
            offset++;
            // After offset 5, the next slave goes to offset 37, matching the jump in
            // InitiateBackgroundValues.
            if (offset == 6)
            {
                offset = 37;
            }
            Rebuild();
        }

        private void btRemoveEsSlave_Click(object sender, RoutedEventArgs e)
        {
            // Only the last slave is removed, so the used offsets stay contiguous in the 0 to 5,
            // 37 upward sequence.
            if (spSlaves.Children.Count >= 1)
            {
                spSlaves.Children.RemoveAt(spSlaves.Children.Count - 1);
                m_FieldNSlaves.Value = m_FieldNSlaves.Int64Value - 1;

                // Rewinds offset to the removed slave's position. From 37 the decrement gives 36,
                // which maps back to 5 because offsets 6 to 36 are never assigned.
                offset--;
                if (offset == 36)
                    offset = 5;
                Rebuild();
            }
        }

        /// <summary>
        /// Raised when the sequence principle changes, so visibility and the diagram follow the new
        /// mode.
        /// </summary>
        private void SeqPrinciple_ValueChanged(object sender, EventArgs e)
        {
            Rebuild();
        }

        /// <summary>
        /// Lays out the diagram from the top down: unload region 3, then unload regions 2 and 1
        /// starting at the same y, then load regions 3, 2 and 1. After that come the dp/dt labels,
        /// information boxes, stop region, arrowheads and Dp labels, each of which reads line
        /// coordinates set by the earlier steps.
        /// </summary>
        private void DrawEqualWearPlusDiagram()
        {
            //first remove all contained arrowheads
            canvasEqualWearPlus.Children.OfType<ArrowHead>().ToList().ForEach(arrowhead => { canvasEqualWearPlus.Children.Remove(arrowhead); });
            
            //Now draw the diagram
            {
                double top = TopMargin;

                
                top += DrawUnloadRegion3(top);
                // Unload region 2 does not advance top, so it and unload region 1 begin at the
                // same y and overlap.
                DrawUnloadRegion2(top);
                top += DrawUnloadRegion1(top);
                                
                // The z-order puts unload region 2 and its text above unload region 1 and its text
                // where they overlap.
                Panel.SetZIndex(unloadRegion1, 1);
                Panel.SetZIndex(textUnload1, 2);
                Panel.SetZIndex(unloadRegion2, 3);
                Panel.SetZIndex(textUnload2, 4);

                ushort lr3Int = (ushort)LoadRegion3.Field.Value;
                // Moves top so that load region 3 ends exactly Dp below unload region 3's bottom:
                // top becomes TopMargin + h3 + Dp - hL3. Trace with h3 = 50 and a load region 3
                // value of 40 (hL3 = 25): top = 175, and the region ends at 200 = 50 + 50 + 100.
                top += Dp - unloadRegion1.Height - (lr3Int == 0 ? 0 : Dp / (lr3Int * 0.1));

                top += DrawLoadRegion3(top);
                top += DrawLoadRegion2(top);
                DrawLoadRegion1(top);

                //draw dp/dt arrows
                DrawArrowTextsDpDt();

                //start drawing at the right of the widest arrow text
                textDpDtUnload1.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // Diagonal dp/dt lines end at X1 + height and their labels start at X1 + 20, so
                // left clears whichever of the two reaches further, plus a 10 pixel gap.
                var left = Math.Max(lineDpDtUnload1.X2, lineDpDtUnload1.X1 + 20 + textDpDtUnload1.DesiredSize.Width) + 10;

                if (IsEqualWearPlus)
                {
                    informationUnloadRegion2.Visibility = informationUnloadRegion1.Visibility = informationLoadRegion3.Visibility = Visibility.Visible;
                    textInformationUnloadRegion2.Visibility = textInformationUnloadRegion1.Visibility = textInformationLoadRegion3.Visibility = Visibility.Visible;
                    DrawInformationRectangleUnloadRegion2(left);
                    DrawInformationRectangleUnloadRegion1(left);
                    DrawInformationRectangleLoadRegion3(left);
                    // Moves past the 136 pixel information boxes plus a 10 pixel gap before the
                    // stop region is placed.
                    left += 146;
                }
                else
                {
                    // Outside equal wear plus mode, the boxes are collapsed and the stop region
                    // takes their x position.
                    informationUnloadRegion2.Visibility = informationUnloadRegion1.Visibility = informationLoadRegion3.Visibility = Visibility.Collapsed;
                    textInformationUnloadRegion2.Visibility = textInformationUnloadRegion1.Visibility = textInformationLoadRegion3.Visibility = Visibility.Collapsed;
                }

                DrawStopRegion1(left);

                DrawArrowHeads();
                DrawArrowTextsDp();
            }
        }

        /// <summary>
        /// Each vertical Dp line gets an up head at its first point and a down head at its second.
        /// Diagonal unload lines start bottom-left, so they point down-left and up-right; load
        /// lines start top-left, so they point up-left and down-right.
        /// </summary>
        private void DrawArrowHeads()
        {
            //Dp
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDp.X1, lineDp.Y1, eArrowHeadDirection.Up));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDp.X2, lineDp.Y2, eArrowHeadDirection.Down));
            
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpUnload3.X1, lineDpUnload3.Y1, eArrowHeadDirection.Up, Colors.Green));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpUnload3.X2, lineDpUnload3.Y2, eArrowHeadDirection.Down, Colors.Green));

            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpUnload2.X1, lineDpUnload2.Y1, eArrowHeadDirection.Up, Colors.Green));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpUnload2.X2, lineDpUnload2.Y2, eArrowHeadDirection.Down, Colors.Green));

            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpUnload1.X1, lineDpUnload1.Y1, eArrowHeadDirection.Up, Colors.Green));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpUnload1.X2, lineDpUnload1.Y2, eArrowHeadDirection.Down, Colors.Green));

            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpLoad3.X1, lineDpLoad3.Y1, eArrowHeadDirection.Up, Colors.Blue));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpLoad3.X2, lineDpLoad3.Y2, eArrowHeadDirection.Down, Colors.Blue));

            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpLoad2.X1, lineDpLoad2.Y1, eArrowHeadDirection.Up, Colors.Blue));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpLoad2.X2, lineDpLoad2.Y2, eArrowHeadDirection.Down, Colors.Blue));

            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpStopRegion1.X1, lineDpStopRegion1.Y1, eArrowHeadDirection.Up, Colors.Salmon));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpStopRegion1.X2, lineDpStopRegion1.Y2, eArrowHeadDirection.Down, Colors.Salmon));

            //Draw dp/dt Arrows
            //unload
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpDtUnload3.X1, lineDpDtUnload3.Y1, eArrowHeadDirection.DownLeft, Colors.Green));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpDtUnload3.X2, lineDpDtUnload3.Y2, eArrowHeadDirection.UpRight, Colors.Green));

            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpDtUnload2.X1, lineDpDtUnload2.Y1, eArrowHeadDirection.DownLeft, Colors.Green));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpDtUnload2.X2, lineDpDtUnload2.Y2, eArrowHeadDirection.UpRight, Colors.Green));

            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpDtUnload1.X1, lineDpDtUnload1.Y1, eArrowHeadDirection.DownLeft, Colors.Green));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpDtUnload1.X2, lineDpDtUnload1.Y2, eArrowHeadDirection.UpRight, Colors.Green));


            //Load
            //beginning at the stop region the arrow must point bottom right
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpDtLoad3.X1, lineDpDtLoad3.Y1, eArrowHeadDirection.UpLeft, Colors.Blue));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpDtLoad3.X2, lineDpDtLoad3.Y2, eArrowHeadDirection.DownRight, Colors.Blue));

            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpDtLoad2.X1, lineDpDtLoad2.Y1, eArrowHeadDirection.UpLeft, Colors.Blue));
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpDtLoad2.X2, lineDpDtLoad2.Y2, eArrowHeadDirection.DownRight, Colors.Blue));

            // Load region 1's dp/dt line gets a head only at its second point.
            canvasEqualWearPlus.Children.Add(new ArrowHead(lineDpDtLoad1.X2, lineDpDtLoad1.Y2, eArrowHeadDirection.DownRight, Colors.LightBlue));

        }

        /// <summary>
        /// Places each Dp label 5 pixels right of its vertical line, at the line's middle less 7
        /// pixels. The label shows the field value times 0.1, so 20 displays as Dp/2.
        /// </summary>
        private void DrawArrowTextsDp()
        {
            textDp.SetValue(Canvas.LeftProperty, lineBottomUnload1.X1);
            // Both endpoints of lineBottomUnload1 share one y, so the midpoint term is zero and
            // textDp sits 7 pixels above that line.
            textDp.SetValue(Canvas.TopProperty, lineBottomUnload1.Y1 + ((lineBottomUnload1.Y2 - lineBottomUnload1.Y1) / 2) - 7);

            textDpUnload3.Text = $"Dp/{((ushort)UnloadRegion3.Field.Value) * 0.1}";
            textDpUnload3.SetValue(Canvas.LeftProperty, lineDpUnload3.X1 + 5);
            textDpUnload3.SetValue(Canvas.TopProperty, lineDpUnload3.Y1 + ((lineDpUnload3.Y2 - lineDpUnload3.Y1) / 2) - 7);

            textDpUnload2.Text = $"Dp/{((ushort)UnloadRegion2.Field.Value) * 0.1}";
            textDpUnload2.SetValue(Canvas.LeftProperty, lineDpUnload2.X1 + 5);
            textDpUnload2.SetValue(Canvas.TopProperty, lineDpUnload2.Y1 + ((lineDpUnload2.Y2 - lineDpUnload2.Y1) / 2) - 7);

            textDpUnload1.Text = $"Dp/{((ushort)UnloadRegion1.Field.Value) * 0.1}";
            textDpUnload1.SetValue(Canvas.LeftProperty, lineDpUnload1.X1 + 5);
            textDpUnload1.SetValue(Canvas.TopProperty, lineDpUnload1.Y1 + ((lineDpUnload1.Y2 - lineDpUnload1.Y1) / 2) - 7);

            textDpLoad3.Text = $"Dp/{((ushort)LoadRegion3.Field.Value) * 0.1}";
            textDpLoad3.SetValue(Canvas.LeftProperty, lineDpLoad3.X1 + 5);
            textDpLoad3.SetValue(Canvas.TopProperty, lineDpLoad3.Y1 + ((lineDpLoad3.Y2 - lineDpLoad3.Y1) / 2) - 7);

            textDpLoad2.Text = $"Dp/{((ushort)LoadRegion2.Field.Value) * 0.1}";
            textDpLoad2.SetValue(Canvas.LeftProperty, lineDpLoad2.X1 + 5);
            textDpLoad2.SetValue(Canvas.TopProperty, lineDpLoad2.Y1 + ((lineDpLoad2.Y2 - lineDpLoad2.Y1) / 2) - 7);

            textDpStopRegion1.Text = $"Dp/{((ushort)StopRegion1.Field.Value) * 0.1}";
            textDpStopRegion1.SetValue(Canvas.LeftProperty, lineDpStopRegion1.X1 + 5);
            textDpStopRegion1.SetValue(Canvas.TopProperty, lineDpStopRegion1.Y1 + ((lineDpStopRegion1.Y2 - lineDpStopRegion1.Y1) / 2) - 7);
        }

        /// <summary>
        /// Each dp/dt label sits 20 pixels right of its diagonal line's start, at the line's
        /// vertical middle less 5 pixels. Unload labels use &gt;, load region 3 uses &lt;, and load
        /// regions 2 and 1 use &lt;=.
        /// </summary>
        private void DrawArrowTextsDpDt()
        {
            //Unload
            textDpDtUnload3.Text = $"Dp/Dt > {(short)dpdtUnloadRegion3.Field.Value * 0.1}";
            textDpDtUnload3.SetValue(Canvas.LeftProperty, lineDpDtUnload3.X1 + 20);
            textDpDtUnload3.SetValue(Canvas.TopProperty, lineDpDtUnload3.Y1 + ((lineDpDtUnload3.Y2 - lineDpDtUnload3.Y1) / 2) - 5);

            textDpDtUnload2.Text = $"Dp/Dt > {(short)dpdtUnloadRegion2.Field.Value * 0.1}";
            textDpDtUnload2.SetValue(Canvas.LeftProperty, lineDpDtUnload2.X1 + 20);
            textDpDtUnload2.SetValue(Canvas.TopProperty, lineDpDtUnload2.Y1 + ((lineDpDtUnload2.Y2 - lineDpDtUnload2.Y1) / 2) - 5);

            textDpDtUnload1.Text = $"Dp/Dt > {(short)dpdtUnloadRegion1.Field.Value * 0.1}";
            textDpDtUnload1.SetValue(Canvas.LeftProperty, lineDpDtUnload1.X1 + 20);
            textDpDtUnload1.SetValue(Canvas.TopProperty, lineDpDtUnload1.Y1 + ((lineDpDtUnload1.Y2 - lineDpDtUnload1.Y1) / 2) - 5);

            textDpDtLoad3.Text = $"Dp/Dt < {(short)dpdtLoadRegion3.Field.Value * 0.1}";
            textDpDtLoad3.SetValue(Canvas.LeftProperty, lineDpDtLoad3.X1 + 20);
            textDpDtLoad3.SetValue(Canvas.TopProperty, lineDpDtLoad3.Y1 + ((lineDpDtLoad3.Y2 - lineDpDtLoad3.Y1) / 2) - 5);

            textDpDtLoad2.Text = $"Dp/Dt <= {(short)dpdtLoadRegion2.Field.Value * 0.1}";
            textDpDtLoad2.SetValue(Canvas.LeftProperty, lineDpDtLoad2.X1 + 20);
            textDpDtLoad2.SetValue(Canvas.TopProperty, lineDpDtLoad2.Y1 + ((lineDpDtLoad2.Y2 - lineDpDtLoad2.Y1) / 2) - 5);

            textDpDtLoad1.Text = $"Dp/Dt <= {(short)dpdtLoadRegion1.Field.Value * 0.1}";
            textDpDtLoad1.SetValue(Canvas.LeftProperty, lineDpDtLoad1.X1 + 20);
            textDpDtLoad1.SetValue(Canvas.TopProperty, lineDpDtLoad1.Y1 + ((lineDpDtLoad1.Y2 - lineDpDtLoad1.Y1) / 2) - 5);
        }

        /// <summary>
        /// Places unload region 3 at top and returns its height so the caller can advance. A zero
        /// field gives zero height instead of the infinite result that double division by zero
        /// would produce.
        /// </summary>
        private double DrawUnloadRegion3(double top)
        {
            lineTopUnload3.Y1 = lineTopUnload3.Y2 = top;
            lineDpUnload3.Y1 = top;

            unloadRegion3.Width = WidthBlock;
            ushort Ul3Int = (ushort)UnloadRegion3.Field.Value;
            if (Ul3Int == 0)
                unloadRegion3.Height = 0;
            else
                unloadRegion3.Height = Dp / (Ul3Int * 0.1);
            unloadRegion3.SetValue(Canvas.LeftProperty, (double)(LeftOffset + 80));
            unloadRegion3.SetValue(Canvas.TopProperty, top);

            textUnload3.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            textUnload3.SetValue(Canvas.LeftProperty, (double)LeftOffset + 80 + ((unloadRegion3.Width - textUnload3.DesiredSize.Width) / 2));
            textUnload3.SetValue(Canvas.TopProperty, top + ((unloadRegion3.Height - textUnload3.DesiredSize.Height) / 2));

            
            // Every dp/dt line starts at x = Dp + WidthBlock = 180 and runs as far right as its
            // region is tall, giving a 45 degree diagonal from the region's bottom to its top.
            lineDpDtUnload3.X1 = Dp + unloadRegion3.Width;
            lineDpDtUnload3.X2 = lineDpDtUnload3.X1 + unloadRegion3.Height;
            lineDpDtUnload3.Y1 = top + unloadRegion3.Height;
            lineDpDtUnload3.Y2 = top;

            return unloadRegion3.Height;
        }

        /// <summary>
        /// Sets the top of the Dp span and of the unload 1 and 2 Dp lines, and ends unload region
        /// 3's Dp line, all at the same y. It returns nothing because the caller keeps top in place
        /// for unload region 1.
        /// </summary>
        private void DrawUnloadRegion2(double top)
        {
            lineTopUnLoad2.Y1 = lineTopUnLoad2.Y2 = top;
            lineDp.Y1 = lineDpUnload1.Y1 = lineDpUnload2.Y1 = top;
            lineDpUnload3.Y2 = top;

            unloadRegion2.Width = WidthBlock;
            ushort Ul2Int = (ushort)UnloadRegion2.Field.Value;
            if (Ul2Int == 0)
                unloadRegion2.Height = 0;
            else
                unloadRegion2.Height = Dp / (Ul2Int * 0.1);
            unloadRegion2.SetValue(Canvas.LeftProperty, (double)(LeftOffset + 70));
            unloadRegion2.SetValue(Canvas.TopProperty, top);

            textUnload2.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            textUnload2.SetValue(Canvas.LeftProperty, (double)LeftOffset + 70 + ((unloadRegion2.Width - textUnload2.DesiredSize.Width) / 2));
            textUnload2.SetValue(Canvas.TopProperty, top + ((unloadRegion2.Height - textUnload2.DesiredSize.Height) / 2));

            
            lineDpDtUnload2.X1 = Dp + unloadRegion3.Width;
            lineDpDtUnload2.X2 = lineDpDtUnload2.X1 + unloadRegion2.Height;
            lineDpDtUnload2.Y1 = top + unloadRegion2.Height;
            lineDpDtUnload2.Y2 = top;

            top += unloadRegion2.Height;
            lineBottomUnload2.Y1 = lineBottomUnload2.Y2 = top;

            lineDpUnload2.Y2 = top;
        }

        private double DrawUnloadRegion1(double top)
        {
            unloadRegion1.Width = WidthBlock;
            ushort Ul1Int = (ushort)UnloadRegion1.Field.Value;
            if (Ul1Int == 0)
                unloadRegion1.Height = 0;
            else
                unloadRegion1.Height = Dp / (Ul1Int * 0.1);
            // Unload region 1 sits 10 pixels left of unload region 2, which sits 10 pixels left of
            // unload region 3, so the overlapping blocks show as steps.
            unloadRegion1.SetValue(Canvas.LeftProperty, (double)LeftOffset + 60);
            unloadRegion1.SetValue(Canvas.TopProperty, top);

            textUnload1.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            textUnload1.SetValue(Canvas.LeftProperty, (double)LeftOffset + 60 + ((unloadRegion1.Width - textUnload1.DesiredSize.Width) / 2));
            textUnload1.SetValue(Canvas.TopProperty, top + ((unloadRegion1.Height - textUnload1.DesiredSize.Height) / 2));

            
            lineDpDtUnload1.X1 = Dp + unloadRegion3.Width;
            lineDpDtUnload1.X2 = lineDpDtUnload1.X1 + unloadRegion1.Height;
            lineDpDtUnload1.Y1 = top + unloadRegion1.Height;
            lineDpDtUnload1.Y2 = top;

            top += unloadRegion1.Height;
            // This bottom line also anchors the textDp label in DrawArrowTextsDp.
            lineBottomUnload1.Y1 = lineBottomUnload1.Y2 = top;

            lineDpUnload1.Y2 = top;

            return unloadRegion1.Height;
        }

        /// <summary>
        /// Load region dp/dt lines run from top-left to bottom-right, the reverse direction of the
        /// unload lines.
        /// </summary>
        private double DrawLoadRegion3(double top)
        {
            lineTopLoad3.Y1 = lineTopLoad3.Y2 = top;
            lineDpLoad3.Y1 = top;

            loadRegion3.Width = WidthBlock;

            ushort Lu3Int = (ushort)LoadRegion3.Field.Value;
            if (Lu3Int == 0)
                loadRegion3.Height = 0;
            else
                loadRegion3.Height = Dp / (Lu3Int * 0.1);
            loadRegion3.SetValue(Canvas.LeftProperty, (double)LeftOffset + 60);
            loadRegion3.SetValue(Canvas.TopProperty, top);

            textLoad3.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            textLoad3.SetValue(Canvas.LeftProperty, (double)LeftOffset + 60 + ((loadRegion3.Width - textLoad3.DesiredSize.Width) / 2));
            textLoad3.SetValue(Canvas.TopProperty, top + ((loadRegion3.Height - textLoad3.DesiredSize.Height) / 2));

            
            lineDpDtLoad3.X1 = Dp + unloadRegion3.Width;
            lineDpDtLoad3.X2 = lineDpDtLoad3.X1 + loadRegion3.Height;
            lineDpDtLoad3.Y1 = top;
            lineDpDtLoad3.Y2 = top + loadRegion3.Height;

            return loadRegion3.Height;
        }

        private double DrawLoadRegion2(double top)
        {
            lineTopLoad2.Y1 = lineTopLoad2.Y2 = top;
            // The Dp span ends here, at TopMargin + h3 + Dp, while it starts at TopMargin + h3, so
            // its length is always Dp whatever the region values.
            lineDp.Y2 = lineDpLoad3.Y2 = top;
            lineDpLoad2.Y1 = top;

            loadRegion2.Width = WidthBlock;

            ushort Lu2Int = (ushort)LoadRegion2.Field.Value;
            if (Lu2Int == 0)
                loadRegion2.Height = 0;
            else
                loadRegion2.Height = Dp / (Lu2Int * 0.1);
            loadRegion2.SetValue(Canvas.LeftProperty, (double)(LeftOffset + 70));
            loadRegion2.SetValue(Canvas.TopProperty, top);

            textLoad2.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            textLoad2.SetValue(Canvas.LeftProperty, (double)LeftOffset + 70 + ((loadRegion2.Width - textLoad2.DesiredSize.Width) / 2));
            textLoad2.SetValue(Canvas.TopProperty, top + ((loadRegion2.Height - textLoad2.DesiredSize.Height) / 2));

            
            lineDpDtLoad2.X1 = Dp + unloadRegion3.Width;
            lineDpDtLoad2.X2 = lineDpDtLoad2.X1 + loadRegion2.Height;
            lineDpDtLoad2.Y1 = top;
            lineDpDtLoad2.Y2 = top + loadRegion2.Height;

            return loadRegion2.Height;
        }

        /// <summary>
        /// Load region 1 has no field; its height is fixed at TopMargin.
        /// </summary>
        private void DrawLoadRegion1(double top)
        {
            lineTopLoad1.Y1 = lineTopLoad1.Y2 = top;
            lineDpLoad2.Y2 = top;

            loadRegion1.Width = WidthBlock;
            loadRegion1.Height = TopMargin;
            loadRegion1.SetValue(Canvas.LeftProperty, (double)(LeftOffset + 80));
            loadRegion1.SetValue(Canvas.TopProperty, top);

            textLoad1.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            textLoad1.SetValue(Canvas.LeftProperty, (double)LeftOffset + 80 + ((loadRegion1.Width - textLoad1.DesiredSize.Width) / 2));
            textLoad1.SetValue(Canvas.TopProperty, top + ((loadRegion1.Height - textLoad1.DesiredSize.Height) / 2));

            
            lineDpDtLoad1.X1 = Dp + unloadRegion3.Width;
            lineDpDtLoad1.X2 = lineDpDtLoad1.X1 + loadRegion1.Height;
            lineDpDtLoad1.Y1 = top;
            lineDpDtLoad1.Y2 = top + loadRegion1.Height;
        }

        /// <summary>
        /// The box sits 5 pixels above unload region 2's top line. Its text is capped at the box
        /// width, measured, and then centred horizontally inside the box.
        /// </summary>
        private void DrawInformationRectangleUnloadRegion2(double left)
        {
            informationUnloadRegion2.Width = 136;
            informationUnloadRegion2.Height = 30;
            informationUnloadRegion2.SetValue(Canvas.LeftProperty, left);
            informationUnloadRegion2.SetValue(Canvas.TopProperty, lineTopUnLoad2.Y1 - 5);

            textInformationUnloadRegion2.Text = $"Dp/Dt <= {(short)dpdtUnloadRegion2.Field.Value * 0.1} AND min. Time in Low Speed Zone";
            textInformationUnloadRegion2.MaxWidth = informationUnloadRegion2.Width;
            textInformationUnloadRegion2.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            textInformationUnloadRegion2.SetValue(Canvas.LeftProperty, left + ((informationUnloadRegion2.Width - textInformationUnloadRegion2.DesiredSize.Width) / 2));
            textInformationUnloadRegion2.SetValue(Canvas.TopProperty, lineTopUnLoad2.Y1 - 3);
        }

        /// <summary>
        /// The box sits 5 pixels below unload region 2's bottom line, with its text 2 pixels lower.
        /// </summary>
        private void DrawInformationRectangleUnloadRegion1(double left)
        {
            informationUnloadRegion1.Width = 136;
            informationUnloadRegion1.Height = 30;
            informationUnloadRegion1.SetValue(Canvas.LeftProperty, left);
            informationUnloadRegion1.SetValue(Canvas.TopProperty, lineBottomUnload2.Y1 + 5);

            textInformationUnloadRegion1.Text = $"Dp/Dt <= {(short)dpdtUnloadRegion1.Field.Value * 0.1} AND min. Time in Low Speed Zone";
            textInformationUnloadRegion1.MaxWidth = informationUnloadRegion1.Width;
            textInformationUnloadRegion1.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            textInformationUnloadRegion1.SetValue(Canvas.LeftProperty, left + ((informationUnloadRegion1.Width - textInformationUnloadRegion1.DesiredSize.Width) / 2));
            textInformationUnloadRegion1.SetValue(Canvas.TopProperty, lineBottomUnload2.Y1 + 7);
        }

        /// <summary>
        /// The box sits just below load region 3's top line and shows a fixed message.
        /// </summary>
        private void DrawInformationRectangleLoadRegion3(double left)
        {
            informationLoadRegion3.Width = 136;
            informationLoadRegion3.Height = 30;
            informationLoadRegion3.SetValue(Canvas.LeftProperty, left);
            informationLoadRegion3.SetValue(Canvas.TopProperty, lineTopLoad3.Y1 + 5);

            
            textInformationLoadRegion3.Text = "Wait min. Time in High Speed Zone";
            textInformationLoadRegion3.MaxWidth = informationLoadRegion3.Width;
            textInformationLoadRegion3.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            textInformationLoadRegion3.SetValue(Canvas.LeftProperty, left + ((informationLoadRegion3.Width - textInformationLoadRegion3.DesiredSize.Width) / 2));

            textInformationLoadRegion3.SetValue(Canvas.TopProperty, lineTopLoad3.Y1 + 7);
        }

        /// <summary>
        /// The stop region runs from unload region 3's top down to hSR above load region 2's top,
        /// so its height is Dp + h3 - hSR. Trace with an unload region 3 value of 20 (h3 = 50) and
        /// a stop value of 40 (hSR = 25): height 125, top 50, bottom 175, and load region 2's top
        /// at 200.
        /// </summary>
        private void DrawStopRegion1(double left)
        {
            stopRegion1.Width = WidthBlock;
            var Ul3val = (ushort)UnloadRegion3.Field.Value;
            var SRval = (ushort)StopRegion1.Field.Value;
            // A zero in either field gives height zero rather than an infinite term in the
            // formula.
            if(Ul3val == 0 || SRval == 0)
                stopRegion1.Height = 0;
            else
                stopRegion1.Height = Dp + Dp / (Ul3val *0.1) - Dp / (SRval * 0.1);
            stopRegion1.SetValue(Canvas.LeftProperty, left);
            stopRegion1.SetValue(Canvas.TopProperty, lineTopUnload3.Y1);

            textStopRegion1.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            textDpDtStopRegion1.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            
            textStopRegion1.SetValue(Canvas.LeftProperty, left + ((stopRegion1.Width - textStopRegion1.DesiredSize.Width) / 2));
            textStopRegion1.SetValue(Canvas.TopProperty, lineTopUnload3.Y1 + ((stopRegion1.Height - textStopRegion1.DesiredSize.Height - textDpDtStopRegion1.DesiredSize.Height) / 2));

            lineBottomStopRegion1.Y1 = lineTopUnload3.Y1 + stopRegion1.Height;
            lineBottomStopRegion1.Y2 = lineTopUnload3.Y1 + stopRegion1.Height;

            // The stop Dp line runs down the block's centre from its bottom to load region 2's
            // top, so its length equals hSR.
            lineDpStopRegion1.X1 = left + stopRegion1.Width / 2;
            lineDpStopRegion1.Y1 = lineBottomStopRegion1.Y1;
            lineDpStopRegion1.X2 = left + stopRegion1.Width / 2;
            lineDpStopRegion1.Y2 = lineTopLoad2.Y1;

            // Both texts are measured again after the dp/dt text is set, so the position below
            // uses the size of the new text.
            textDpDtStopRegion1.Text = $"Dp/Dt > {(short)dpdtStopRegion1.Field.Value * 0.1}";
            textStopRegion1.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            textDpDtStopRegion1.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            textDpDtStopRegion1.SetValue(Canvas.LeftProperty, left + ((stopRegion1.Width - textDpDtStopRegion1.DesiredSize.Width) / 2));
            // Placed 12 pixels below the y computed for the stop label, so the two texts stack
            // inside the block.
            textDpDtStopRegion1.SetValue(Canvas.TopProperty, lineTopUnload3.Y1 + ((stopRegion1.Height - textStopRegion1.DesiredSize.Height - textDpDtStopRegion1.DesiredSize.Height) / 2) + 12);
        }

    }//End Class
}//End Namespace
