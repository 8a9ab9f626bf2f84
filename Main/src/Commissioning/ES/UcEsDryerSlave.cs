/*
 * Commissioning panel for one slave dryer of the ES system. It initialises the field containers
 * under spParams, and shows and edits this slave's entry in a running-hours array shared with the
 * caller. It shows or hides the service controls according to the communication-type field. On
 * cleanup it resets those fields and the running-hours entry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using telvedor;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace Main.Commissioning.ES
{
    public partial class UcEsDryerSlave : aUcEsSlave
    {
        public UcEsDryerSlave(UInt16 offset, Int32 expansion, UInt32[] runningHours, aClsController controller)
        {
            InitializeComponent();

            this.ParamsStackPanel = spParams;
            this.Offset = offset;
            // Only the array reference is kept, so values written at Offset are seen by whoever
            // owns the array.
            this.RunningHours = runningHours;
            this.Controller = controller;

            this.tbRunnHours.ToolTip = aClsFieldUserControl.GetWPFTooltip("Running hours",
                "The ES system must know the running hours of the slave dryer to decide which has to be started first.");
        }

        public void Rebuild()
        {
            aClsField field = (aClsField)UcCommType.Field;

            // The service set/reset controls appear only when the communication-type field exists
            // and holds 0; a null field or any other value collapses them.
            this.UcSetService.Visibility =
            this.UcResetService.Visibility =
                field != null && field.Int64Value == 0 ? Visibility.Visible : Visibility.Collapsed;

            this.lblResetService.Visibility = this.lblSetService.Visibility = this.UcResetService.Visibility;

            this.imgESDryer.Visibility = Visibility.Hidden;

        }

        public void InitiateAllFieldContainers(aClsMk5Source mk5Source, IFieldControlFactory factory,
            aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs)
        {
            foreach (UcFieldContainer ufc in aUcEsCommissioning.GetFieldContainers(this.spParams))
            {
                ufc.InitiateFieldControl(mk5Source, factory, resourceMemory, freeCSIs);
            }

            this.Rebuild();

            // A missing array, or one too short for Offset (for example length 2 with Offset 2),
            // shows a pink "???" instead of throwing.
            if (RunningHours == null || RunningHours.Length <= Offset)
            {
                this.tbRunnHours.Background = Brushes.LightPink;
                this.tbRunnHours.Text = "???";
            }
            else
            {
                this.tbRunnHours.Text = RunningHours[Offset].ToString();
            }

        }

        private void tbRunnHours_TextChanged(object sender, TextChangedEventArgs e)
        {
            UInt32 runningHours;
            // Only an unsigned 32-bit number is accepted, so negatives, blanks or text turn the
            // box pink and leave the stored value unchanged.
            if (RunningHours == null ||
                RunningHours.Length <= Offset ||
                !UInt32.TryParse(tbRunnHours.Text, out runningHours))
            {
                this.tbRunnHours.Background = Brushes.LightPink;
                return;
            }
            this.tbRunnHours.Background = Brushes.White;
            RunningHours[Offset] = runningHours;
        }

        private void UcCommType_ValueChanged(object sender, EventArgs e)
        {
            this.Rebuild();
        }

        public void Cleanup()
        {
            this.UcCommType.Field.Value = 0;
            // The five assignment fields all get the same not-assigned text through one chained
            // assignment.
            this.dlWarning.Field.Value =
            this.dlShutdown.Field.Value =
            this.dlStartStop.Field.Value =
            this.dlOpenCloseExtValve.Field.Value =
            this.idlPDP.Field.Value = "** Not Assigned **";
            if (RunningHours != null && RunningHours.Length > Offset)
                RunningHours[Offset] = 0;
        }

    }
}
