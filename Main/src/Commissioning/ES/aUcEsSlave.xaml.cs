/*
 * Base user control for a slave's commissioning view, holding its controller, running hours and
 * parameter panel; setting Offset pushes the value into every field container found in
 * ParamsStackPanel.
 */
using System.Windows.Controls;
using System.Windows;
using Resource = Main.Properties.Resources;
using telvedor;
using System.Timers;

namespace Main.Commissioning.ES
{
    public class aUcEsSlave : UserControl
    {
        public ushort Offset
        {
            get { return offset; }
            set
            {
                offset = value;
                // The offset is pushed only when set, so fields added to ParamsStackPanel
                // afterwards don't receive it.
                foreach (UcFieldContainer Field in aUcEsCommissioning.GetFieldContainers(ParamsStackPanel)) { Field.SdoIndexOffset = value; }
            }
        }
        ushort offset;
        public aClsController Controller;
        public uint[] RunningHours;
        public StackPanel ParamsStackPanel;
    }
}
