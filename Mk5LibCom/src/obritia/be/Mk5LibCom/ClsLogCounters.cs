/*
 * Three fixed log categories (counters, internal data and special alarms) that derive from
 * aClsLogStuff. Each constructor only sets the display text and uses one image key for both the
 * normal and the selected state.
 */
using obritia.be.Mk5msg;
using telvedor;
using telvedor.Ixnera;
using System.Management;
using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
    public class ClsLogCounters : aClsLogStuff
    {
        public ClsLogCounters() 
        {
            Text = "Counters";
            ImageKey = "Counter";
            SelectedImageKey = "Counter";
        }
    }

    public class ClsLogIDatas : aClsLogStuff
    {
        public ClsLogIDatas()
        {
            Text = "Internal Datas";
            ImageKey = "IData";
            SelectedImageKey = "IData";
        }
    }


    public class ClsLogSpecialAlarms : aClsLogStuff
    {
        public ClsLogSpecialAlarms()
        {
            Text = "Special Alarms";
            ImageKey = "SpecAlarm";
            SelectedImageKey = "SpecAlarm";
        }
    }

}
