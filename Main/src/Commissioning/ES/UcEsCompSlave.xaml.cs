/*
 * Shows and edits the settings of one slave compressor in the ES commissioning screen. The
 * constructor stores the offset, the shared running-hours array and the controller.
 * InitiateAllFieldContainers binds every field container in spParams, runs Rebuild, hides rows
 * whose field is null and shows this slave's running hours. Rebuild sets visibility from general
 * settings 2601 and 2720 and is rerun when the communication type changes. Edits to the
 * running-hours box write straight into the shared array.
 */
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Main.Commissioning.ES
{
    /// <summary>
    /// Interaction logic for UcEsCompSlave.xaml
    /// </summary>
    public partial class UcEsCompSlave : aUcEsSlave
    {
        public int EsLicense { get; private set; }

        /// <summary>
        /// runningHours is an array, so it is held by reference: later writes in
        /// tbRunnHours_TextChanged change the caller's array.
        /// </summary>
        public UcEsCompSlave(ushort offset, int expansion, uint[] runningHours, telvedor.aClsController controller, int eslicense = 0)
        {
            InitializeComponent();
            // REQUIRED TO START ANY UC CONTROLLER ->
            ParamsStackPanel = spParams;
            Offset = offset;
            RunningHours = runningHours;
            Controller = controller;
            EsLicense = eslicense;
            // <- END
            this.tbRunnHours.ToolTip = aClsFieldUserControl.GetWPFTooltip("Running hours", "The " + Classes.GlobalVar.txtES + " system must know the running hours of the slave compressor to decide which has to be started first.");
        }

        /// <summary>
        /// Reads the first dataset of settings 2601 and 2720 each time, so a change in those values
        /// shows up on the next call.
        /// </summary>
        public void Rebuild()
        {
            telvedor.ClsFuncGenSett generalSettingsFunction = (telvedor.ClsFuncGenSett)Controller.Source.GenSettings.GetGenSettIx("2601");
            telvedor.ClsSdo DefaultDataset = (telvedor.ClsSdo)generalSettingsFunction.Nodes[0];
            telvedor.aClsField regulationType_Field = DefaultDataset["Regulation Type", true];
            telvedor.aClsField machineType_Field = DefaultDataset["Machine Type", true];

            #region Disable VSD settings for Machine Type 8 with Regulation Type 69
            spVSDAllowedStartsPerDay.Visibility = (machineType_Field.Int64Value == 8 && regulationType_Field.Int64Value == 69? Visibility.Collapsed : Visibility.Visible);
            #endregion

            #region Digital link SPECIFIC -> SHOW ONLY, DL and HWL
            // The digital link panel is shown only when a communication type field exists and its
            // value is 1.
            spDigitalLink.Visibility = ((telvedor.aClsField)UcCommType.Field != null && ((telvedor.aClsField)UcCommType.Field).Int64Value == 1 ? Visibility.Visible : Visibility.Collapsed);
            #endregion

            // Uses "Sequence Principle" when that field exists and falls back to "Algorithm" when
            // it is null.
            telvedor.aClsField cssSegment = ((telvedor.aClsFunction)Controller.Source.GenSettings.GetGenSettIx("2720")).GetAllDatasets()[0]["Sequence Principle", false] ?? ((telvedor.aClsFunction)Controller.Source.GenSettings.GetGenSettIx("2720")).GetAllDatasets()[0]["Algorithm", false];
            UcManSeq.Visibility = lblManSeq.Visibility = cssSegment != null && cssSegment.Int64Value == 1 ? Visibility.Visible : Visibility.Collapsed;

            // Hidden keeps the image's layout space, unlike Collapsed.
            imgESCompressor.Visibility = Visibility.Hidden;
        }

        public void InitiateAllFieldContainers(telvedor.aClsMk5Source mk5Source, IFieldControlFactory factory, aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs)
        {
            foreach (var ucFC in aUcEsCommissioning.GetFieldContainers(spParams))
            {
                ucFC.InitiateFieldControl(mk5Source, factory, resourceMemory, freeCSIs);
            }

            // Rebuild must follow the binding loop, because it reads UcCommType.Field, which the
            // loop sets.
            Rebuild();

            lblCommType.Visibility = UcCommType.Visibility = UcCommType.Field == null ? Visibility.Collapsed : Visibility.Visible;
            lblFlow.Visibility = UcFlow.Visibility = UcFlow.Field == null ? Visibility.Collapsed : Visibility.Visible;
            // When the field exists, this keeps the visibility Rebuild chose from the sequence
            // setting instead of forcing Visible.
            lblManSeq.Visibility = UcManSeq.Visibility = UcManSeq.Field == null ? Visibility.Collapsed : UcManSeq.Visibility;

            int offs = Offset;
            // Offsets of 36 or less index the array as they are, and larger ones drop by 31, so 37
            // maps to 6.
            if (Offset > 36) // offset 49 should become 18.
            {
                offs = Offset - 31;
            }
            // A missing array or an index past its end shows "???" on pink instead of throwing.
            if (RunningHours == null || RunningHours.Length <= offs)
            {
                tbRunnHours.Background = Brushes.LightPink;
                tbRunnHours.Text = "???";
            }
            else
                tbRunnHours.Text = RunningHours[offs].ToString();
        }

        private void tbRunnHours_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            int offs = Offset;
            if (Offset > 36) // offset 49 should become 18.
            {
                offs = Offset - 31;
            }
            uint hours;
            // A failed parse or an index outside the array turns the box pink and leaves the
            // stored hours unchanged.
            if (RunningHours == null || RunningHours.Length <= offs || !uint.TryParse(tbRunnHours.Text, out hours))
            {
                tbRunnHours.Background = Brushes.LightPink;
            }
            else
            {
                tbRunnHours.Background = Brushes.White;
                RunningHours[offs] = hours;
            }
        }

        private void UcCommType_ValueChanged(object sender, EventArgs e)
        {
            Rebuild();
        }
    }
}
